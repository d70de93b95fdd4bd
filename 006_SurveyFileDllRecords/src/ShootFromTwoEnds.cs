using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
  /// <summary>
  /// ShootFromTwoEnds.
  /// Identifies the shots surrounding an intermediate setup.
  /// </summary>
  public class ShootFromTwoEnds : SurveyFileRecord
  {
    #region Fields

    /// <summary>
    /// The stored field name "FinalMeasuremntID" is spelled this way in the file format; correcting
    /// it would stop existing files from matching.
    /// </summary>
    private DbidField _finalMeasurementID = new DbidField("FinalMeasuremntID");
    private DbidField _setupID = new DbidField("SetupID");
    /// <summary>
    /// Null unless a new height of instrument is needed after the traverse.
    /// </summary>
    private DoubleField _postTraverseHeightOfInstrument = new DoubleField("PostTraverseHeightOfInstrument");
    /// <summary>
    /// PreTraverseSets lists RepetitionSets observed toward the two-way traverse, and
    /// PostTraverseSets those observed from it.
    /// </summary>
    private DbidListField _preTraverseSets = new DbidListField("PreTraverseSets");
    private DbidListField _postTraverseSets = new DbidListField("PostTraverseSets");

    #endregion Fields

    #region  Constructors

    /// <summary>
    /// Only the height is defaulted; the IDs and lists keep their field defaults.
    /// </summary>
    public ShootFromTwoEnds()
      : base(StorageClass.Append)
    {
      // Use Reset to set values to unknown if required.
      this.PostTraverseHeightOfInstrument = null;
    }

    #endregion

    /// <summary>
    /// See base class for description.
    /// </summary>
    public override string RecordName { get { return "ShootFromTwoEnds"; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override RecordType Type { get { return RecordType.ShootFromTwoEnds; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override System.Collections.Generic.IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        System.Collections.Generic.List<ISurveyFileRecordField> recordFields = new System.Collections.Generic.List<ISurveyFileRecordField>();
        recordFields.Add(_finalMeasurementID);
        recordFields.Add(_setupID);
        // In the file the height comes before the two set lists, even though the property is
        // declared last.
        recordFields.Add(_postTraverseHeightOfInstrument);
        recordFields.Add(_preTraverseSets);
        recordFields.Add(_postTraverseSets);

        return recordFields;
      }
    }

    #region Properties

    /// <summary>
    /// Observation that ties the rest of the observations back to the original coordinate system
    /// </summary>
    public DbId FinalMeasurementID { get { return _finalMeasurementID.Value; } set { _finalMeasurementID.Value = value; } }

    /// <summary>
    /// Leg that the 2WayTraverse Begins on
    /// </summary>
    public DbId SetupID { get { return _setupID.Value; } set { _setupID.Value = value; } }

    /// <summary>
    /// ID of RepetitionSet observed to the two way traverse
    /// </summary>
    public System.Collections.Generic.IList<DbId> PreTraverseSets { get { return _preTraverseSets.Value; } }

    /// <summary>
    /// ID of RepetitionSet observed from the two way traverse
    /// </summary>
    public System.Collections.Generic.IList<DbId> PostTraverseSets { get { return _postTraverseSets.Value; } }

    /// <summary>
    /// if the elevation direction got flipped then set a new height of instrument for post solution 
    /// </summary>
    public double? PostTraverseHeightOfInstrument { get { return _postTraverseHeightOfInstrument.Value; } set { _postTraverseHeightOfInstrument.Value = value; } }

    #endregion Properties
  }
}
