using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
  /// <summary>
  /// Contains one or more Residual records, identified by the Type.
  /// </summary>
  public class Residuals : SurveyFileRecord
  {
    #region Enums

    /// <summary>
    /// Unknown is -1, so Coordinate is 0 and Angular is 1 in the file.
    /// </summary>
    public enum ResidualTypes
    {
      Unknown = -1,
      Coordinate,
      Angular
    }

    #endregion Enums

    #region Fields

    private EnumField<ResidualTypes> _type = new EnumField<ResidualTypes>("Type");

    /// <summary>
    /// The A, B and C deltas are read according to ResidualType; only C is documented as slope
    /// distance.
    /// </summary>
    private DoubleField _finalDeltaA = new DoubleField("FinalDeltaA");

    private DoubleField _finalDeltaB = new DoubleField("FinalDeltaB");

    private DoubleField _finalDeltaC = new DoubleField("FinalDeltaC");

    /// <summary>
    /// Holds nested Residual entries, each serialized through its own SubFields.
    /// </summary>
    private ListField<Residual> _residuals = new ListField<Residual>("ResidualList");

    #endregion Fields

    #region  Constructors

    public Residuals()
      : base(StorageClass.Append)
    {
      // A new record starts as Unknown rather than Coordinate, which is the zero value of the
      // enum.
      this.ResidualType = Residuals.ResidualTypes.Unknown;

      // Use Reset to set values to unknown if required.
      this.FinalDeltaA = null;
      // Null means no final delta was recorded, which differs from a zero residual.
      this.FinalDeltaB = null;
      this.FinalDeltaC = null;
    }

    #endregion

    /// <summary>
    /// Residual value
    /// </summary>
    public class Residual : ListFieldBaseClass
    {
      #region Fields

      private DbidField _linkedRecordID = new DbidField("LinkedRecordID");
      private DoubleField _deltaA = new DoubleField("DeltaA");
      private DoubleField _deltaB = new DoubleField("DeltaB");
      private DoubleField _deltaC = new DoubleField("DeltaC");

      #endregion

      #region  Constructors

      /// <summary> Constructor. </summary>
      public Residual()
        : base("Residual")
      {
        // The deltas start as null so an entry that was never filled in does not read as a zero
        // residual.
        this.DeltaA = null;
        this.DeltaB = null;
        this.DeltaC = null;
      }

      #endregion  Constructor(s)

      /// <summary>
      /// See base class for description.
      /// </summary>
      protected override IList<ISurveyFileRecordField> SubFields
      {
        get
        {
          List<ISurveyFileRecordField> recordFields = new List<ISurveyFileRecordField>();
          // The linked ID comes first and then deltas A, B and C; this order is the stored layout
          // of each entry.
          recordFields.Add(_linkedRecordID);
          recordFields.Add(_deltaA);
          recordFields.Add(_deltaB);
          recordFields.Add(_deltaC);

          return recordFields;
        }
      }

      #region Properties

      public DbId LinkedRecordID { get { return _linkedRecordID.Value; } set { _linkedRecordID.Value = value; } }

      public double? DeltaA { get { return _deltaA.Value; } set { _deltaA.Value = value; } }

      public double? DeltaB { get { return _deltaB.Value; } set { _deltaB.Value = value; } }

      public double? DeltaC { get { return _deltaC.Value; } set { _deltaC.Value = value; } }

      #endregion Properties
    }


    /// <summary>
    /// See base class for description.
    /// </summary>
    public override string RecordName { get { return "Residuals"; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override RecordType Type { get { return RecordType.Residuals; } }

    /// <summary>
    /// Builds one entry and appends it to ResidualList; any delta may be null to leave it
    /// unrecorded, and duplicate record IDs are not checked.
    /// </summary>
    public void AddResidualToList(DbId recordId, double? residualA, double? residualB, double? residualC)
    {
      Residual residual = new Residual();
      residual.LinkedRecordID = recordId;
      residual.DeltaA = residualA;
      residual.DeltaB = residualB;
      residual.DeltaC = residualC;

      ResidualList.Add(residual);
    }

    /// <summary>
    /// See base class for description.
    /// </summary>
    public override IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        List<ISurveyFileRecordField> recordFields = new List<ISurveyFileRecordField>();
        // The list field goes last, after the type and the final deltas.
        recordFields.Add(_type);
        recordFields.Add(_finalDeltaA);
        recordFields.Add(_finalDeltaB);
        recordFields.Add(_finalDeltaC);
        recordFields.Add(_residuals);

        return recordFields;
      }
    }

    #region Properties

    /// <summary>
    /// Residual measurement type
    /// </summary>
    public ResidualTypes ResidualType { get { return _type.Value; } set { _type.Value = value; } }

    /// <summary>
    /// Delta A of the final measurement
    /// </summary>
    public double? FinalDeltaA { get { return _finalDeltaA.Value; } set { _finalDeltaA.Value = value; } }

    /// <summary>
    /// Delta B of the final measurement
    /// </summary>
    public double? FinalDeltaB { get { return _finalDeltaB.Value; } set { _finalDeltaB.Value = value; } }

    /// <summary>
    /// Delta C (slope distance) of the final measurement
    /// </summary>
    public double? FinalDeltaC { get { return _finalDeltaC.Value; } set { _finalDeltaC.Value = value; } }

    /// <summary>
    /// A list of residual values corresponding to additional measurements linked to this residual 
    /// </summary>
    public IList<Residual> ResidualList { get { return _residuals.Value; } }

    #endregion Properties
  }
}
