using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
  /// <summary> Contains the Resection Solution</summary>
  public class ResectionPoint : SurveyFileRecord
  {
    /// <summary>
    /// Single bits that may be combined, such as UsedInSolution | UsedHorizontal = 0x03.
    /// </summary>
    [System.Flags]
    public enum SolutionFlags
    {
      UsedInSolution = 0x01,
      UsedHorizontal = 0x02,
      UsedVertical = 0x04
    }

    #region Fields

    /// <summary>
    /// The stored name "Flags" is the same as in RepetitionSet but belongs to this record only; the
    /// value is kept as a 16-bit number.
    /// </summary>
    private UInt16FlagField<SolutionFlags> _solutionFlags = new UInt16FlagField<SolutionFlags>("Flags");

    private DbidField _pointID = new DbidField("PointID");

    private DbidListField _measuredSets = new DbidListField("MeasuredSets");

    #endregion Fields

    #region  Constructors

    public ResectionPoint()
      : base(StorageClass.Append)
    {
      // Starts with no flags set, meaning the point is not marked as used in the solution.
      this.Flags = (ResectionPoint.SolutionFlags)0;
    }

    #endregion

    /// <summary>
    /// See base class for description.
    /// </summary>
    public override string RecordName { get { return "ResectionPoint"; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override RecordType Type { get { return RecordType.ResectionPoint; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override System.Collections.Generic.IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        System.Collections.Generic.List<ISurveyFileRecordField> recordFields = new System.Collections.Generic.List<ISurveyFileRecordField>();
        recordFields.Add(_solutionFlags);
        // The serialized order is flags, point, then measured sets.
        recordFields.Add(_pointID);
        recordFields.Add(_measuredSets);

        return recordFields;
      }
    }

    #region Properties

    public SolutionFlags Flags { get { return _solutionFlags.Value; } set { _solutionFlags.Value = value; } }

    /// <summary>
    /// PointID of the result for the point
    /// </summary>
    public DbId PointID { get { return _pointID.Value; } set { _pointID.Value = value; } }

    /// <summary>
    /// List of RepetitionSets in the resection.
    /// </summary>
    public System.Collections.Generic.IList<DbId> MeasuredSets { get { return _measuredSets.Value; } }

    #endregion Properties
  }
}
