using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
  /// <summary>
  /// Records the relationship between Setups and Repetitions.
  /// StorageClass: Append
  /// </summary>
  public class RepetitionStore : SurveyFileRecord
  {
    #region Fields

    /// <summary>
    /// No constructor defaults are set here, so these fields keep whatever initial value DbidField
    /// and DbidListField give them.
    /// </summary>
    private DbidField _finalShotId = new DbidField("FinalShotID");
    private DbidField _setupId = new DbidField("SetupID");
    /// <summary>
    /// The order of the list is meaningful: sets run from SetupID toward the final shot.
    /// </summary>
    private DbidListField _setList = new DbidListField("SetList");

    #endregion Fields

    #region  Constructors

    public RepetitionStore()
      : base(StorageClass.Append)
    {
    }

    #endregion

    /// <summary>
    /// See base class for description.
    /// </summary>
    public override string RecordName { get { return "RepetitionStore"; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override RecordType Type { get { return RecordType.RepetitionStore; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override System.Collections.Generic.IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        System.Collections.Generic.List<ISurveyFileRecordField> recordFields = new System.Collections.Generic.List<ISurveyFileRecordField>();
        recordFields.Add(_finalShotId);
        // Field order for the file layer: final shot, setup, then the set list.
        recordFields.Add(_setupId);
        recordFields.Add(_setList);

        return recordFields;
      }
    }

    #region Properties

    /// <summary>
    /// Shot that ends the sequence of sets recorded in SetList.
    /// </summary>
    public DbId FinalShotID { get { return _finalShotId.Value; } set { _finalShotId.Value = value; } }

    /// <summary>
    /// Setup ID for the first setup that was occupied in the sequence of setups
    /// </summary>
    public DbId SetupID { get { return _setupId.Value; } set { _setupId.Value = value; } }

    /// <summary>
    /// An ordered list of RepetitionSet IDs that are observed from this setup to the final shot
    /// </summary>
    public System.Collections.Generic.IList<DbId> SetList { get { return _setList.Value; } }

    #endregion Properties
  }
}
