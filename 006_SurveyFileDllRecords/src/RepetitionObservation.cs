using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
  /// <summary> Repetition Observation.
  /// StorageClass: Append</summary>
  public class RepetitionObservation : SurveyFileRecord
  {
    #region Enums

    /// <summary>
    /// Unknown is -1 so the three default values from 0 upward stay BacksightDirect through
    /// ForesightReverse; adding a member anywhere but the end would change what stored numbers
    /// mean.
    /// </summary>
    public enum ShotTypes
    {
      Unknown = -1,
      BacksightDirect,
      BacksightReverse,
      ForesightDirect,
      ForesightReverse
    }

    #endregion Enums

    #region Fields

    /// <summary>
    /// Each field carries the name it is stored under in the file, so renaming a string breaks
    /// reading of existing files even if the property keeps its name.
    /// </summary>
    private DbidField _targetID = new DbidField("TargetID");
    private EnumField<ShotTypes> _shotType = new EnumField<ShotTypes>("ShotType");
    private DoubleField _angleRight = new DoubleField("AngleRight");
    private DoubleField _zenithAngle = new DoubleField("ZenithAngle");
    private DoubleField _slopeDistance = new DoubleField("SlopeDistance");

    #endregion Fields

    #region  Constructors

    public RepetitionObservation()
      : base(StorageClass.Append)
    {
      // A new observation starts as Unknown rather than BacksightDirect, which is the zero value
      // of the enum.
      this.ShotType = RepetitionObservation.ShotTypes.Unknown;

      // Use Reset to set values to unknown if required.
      this.AngleRight = null;
      // Null marks a value as not measured, which is distinct from zero.
      this.ZenithAngle = null;
      this.SlopeDistance = null;
    }

    #endregion

    /// <summary>
    /// See base class for description.
    /// </summary>
    public override string RecordName { get { return "RepetitionObservation"; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override RecordType Type { get { return RecordType.RepetitionObservation; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override System.Collections.Generic.IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        // A new list is built on every call; the order here is the order the file layer sees the
        // fields in.
        System.Collections.Generic.List<ISurveyFileRecordField> recordFields = new System.Collections.Generic.List<ISurveyFileRecordField>();
        recordFields.Add(_targetID);
        recordFields.Add(_shotType);
        recordFields.Add(_angleRight);
        recordFields.Add(_zenithAngle);
        recordFields.Add(_slopeDistance);

        return recordFields;
      }
    }

    #region Properties

    /// <summary>
    /// Target shot for this observation
    /// </summary>
    public DbId TargetID { get { return _targetID.Value; } set { _targetID.Value = value; } }

    /// <summary>
    /// Shot type of this observation
    /// </summary>
    public ShotTypes ShotType { get { return _shotType.Value; } set { _shotType.Value = value; } }

    /// <summary>
    /// Horizontal Angle in Radians
    /// </summary>
    public double? AngleRight { get { return _angleRight.Value; } set { _angleRight.Value = value; } }

    /// <summary>
    /// Zenith Angle
    /// </summary>
    public double? ZenithAngle { get { return _zenithAngle.Value; } set { _zenithAngle.Value = value; } }

    /// <summary>
    /// Slope Distance
    /// </summary>
    public double? SlopeDistance { get { return _slopeDistance.Value; } set { _slopeDistance.Value = value; } }

    #endregion Properties
  }
}
