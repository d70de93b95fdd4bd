using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
  /// <summary>
  /// Repetition Set.
  /// StorageClass: Append
  /// </summary>
  public class RepetitionSet : SurveyFileRecord
  {
    /// <summary>
    /// Bit flags that combine; AllUsed is the three single bits ORed together, 1 | 2 | 4 = 7.
    /// </summary>
    [System.Flags]
    public enum SetFlags
    {
      HorizontalAngleUsed = 0x0001,
      VerticalAngleUsed = 0x0002,
      SlopeDistanceUsed = 0x0004,
      AllUsed = 0x0007
    }

    #region Fields

    /// <summary>
    /// Stored as a 16-bit value, so any new flag must fit below 0x10000.
    /// </summary>
    private UInt16FlagField<SetFlags> _flags = new UInt16FlagField<SetFlags>("Flags");

    private DbidListField _observations = new DbidListField("ObservationList");

    #endregion Fields

    #region  Constructors

    public RepetitionSet()
      : base(StorageClass.Append)
    {
      // Zero means no component of the set is marked as used.
      this.Flags = (RepetitionSet.SetFlags)0;
    }

    #endregion

    /// <summary>
    /// See base class for description.
    /// </summary>
    public override string RecordName { get { return "RepetitionSet"; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override RecordType Type { get { return RecordType.RepetitionSet; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override System.Collections.Generic.IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        System.Collections.Generic.List<ISurveyFileRecordField> recordFields = new System.Collections.Generic.List<ISurveyFileRecordField>();
        recordFields.Add(_flags);
        recordFields.Add(_observations);

        return recordFields;
      }
    }

    #region Properties

    /// <summary>
    /// Test single components with a bitwise AND, since the value may hold any mix of flags.
    /// </summary>
    public SetFlags Flags { get { return _flags.Value; } set { _flags.Value = value; } }

    /// <summary>
    /// List of all observations in this set
    /// </summary>
    public System.Collections.Generic.IList<DbId> ObservationList { get { return _observations.Value; } }

    #endregion Properties
  }
}
