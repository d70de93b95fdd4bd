using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
  /// <summary>
  /// Repetition Radial.
  /// StorageClass: Append
  /// This record controls the way the solver calculates the results of the repetition. If this record is present the repetition will be processed as radial.
  /// </summary>
  public class RepetitionRadial : SurveyFileRecord
  {
    #region Enums

    /// <summary>
    /// Unknown takes -1 so that Standard, Radial and MultipleSS keep the values 0, 1 and 2.
    /// </summary>
    public enum RepetitionTypes
    {
      Unknown = -1,
      Standard,
      Radial,
      MultipleSS
    }

    #endregion Enums

    #region Fields

    private EnumField<RepetitionTypes> _type = new EnumField<RepetitionTypes>("Type");
    /// <summary>
    /// Holds DbId references to RepetitionStore records; the list is exposed without a setter, so
    /// callers fill it in place.
    /// </summary>
    private DbidListField _storeList = new DbidListField("StoreList");

    #endregion Fields

    #region  Constructors

    public RepetitionRadial()
      : base(StorageClass.Append)
    {
      // Starts as Unknown, so a record whose type was never set stays distinguishable from
      // Standard.
      this.RepetitionType = RepetitionRadial.RepetitionTypes.Unknown;
    }

    #endregion

    /// <summary>
    /// See base class for description.
    /// </summary>
    public override string RecordName { get { return "RepetitionRadial"; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override RecordType Type { get { return RecordType.RepetitionRadial; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override System.Collections.Generic.IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        System.Collections.Generic.List<ISurveyFileRecordField> recordFields = new System.Collections.Generic.List<ISurveyFileRecordField>();
        // Type is listed before StoreList; keep this order when adding fields.
        recordFields.Add(_type);
        recordFields.Add(_storeList);

        return recordFields;
      }
    }

    #region Properties

    public RepetitionTypes RepetitionType { get { return _type.Value; } set { _type.Value = value; } }

    /// <summary>
    /// List of all RepetitionStore records refered to by this repetition record
    /// </summary>
    public System.Collections.Generic.IList<DbId> StoreList { get { return _storeList.Value; } }

    #endregion Properties
  }
}
