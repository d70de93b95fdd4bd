using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
  /// <summary>
  /// Contains point information for the last shot of a resection.
  /// StorageClass: Append
  /// </summary>
  public class Resection : SurveyFileRecord
  {
    #region Fields

    /// <summary>
    /// The two fields tie the resection result point to the ResectionPoint records that solved it.
    /// </summary>
    private DbidField _finalPointID = new DbidField("FinalPointID");
    private DbidListField _resectionPointIDs = new DbidListField("ResectionPointIDs");

    #endregion Fields

    #region  Constructors

    /// <summary>
    /// No defaults are set, so both IDs hold the field classes' initial values until assigned.
    /// </summary>
    public Resection()
      : base(StorageClass.Append)
    {
    }

    #endregion

    /// <summary>
    /// See base class for description.
    /// </summary>
    public override string RecordName { get { return "Resection"; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override RecordType Type { get { return RecordType.Resection; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override System.Collections.Generic.IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        System.Collections.Generic.List<ISurveyFileRecordField> recordFields = new System.Collections.Generic.List<ISurveyFileRecordField>();
        // The final point is listed before the point list; keep this order when adding fields.
        recordFields.Add(_finalPointID);
        recordFields.Add(_resectionPointIDs);

        return recordFields;
      }
    }

    #region Properties

    /// <summary>
    /// PointID of the result for the resection
    /// </summary>
    public DbId FinalPointID { get { return _finalPointID.Value; } set { _finalPointID.Value = value; } }

    /// <summary>
    /// ResectionPointRecord IDs used to solve the resection
    /// </summary>
    public System.Collections.Generic.IList<DbId> ResectionPointIDs { get { return _resectionPointIDs.Value; } }

    #endregion Properties
  }
}
