using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
  /// <summary>Staking Data</summary>
  public class StakeoutLine : SurveyFileRecord
  {
    #region Fields

    /// <summary>
    /// Uses StakeDeltaFlags, a type defined outside this file, as a 16-bit value.
    /// </summary>
    private UInt16FlagField<StakeDeltaFlags> _deltaFlags = new UInt16FlagField<StakeDeltaFlags>("DeltaFlags");
    private DbidField _asStakedObservationID = new DbidField("AsStakedObservationID");
    private DbidField _designLineID = new DbidField("DesignLineID");
    private DoubleField _designStation = new DoubleField("DesignStation");
    private DoubleField _designOffset = new DoubleField("DesignOffset");
    private DoubleField _designNorthing = new DoubleField("DesignNorthing");
    private DoubleField _designEasting = new DoubleField("DesignEasting");
    private DoubleField _designElevation = new DoubleField("DesignElevation");
    private DoubleField _deltaNorthing = new DoubleField("DeltaNorthing");
    private DoubleField _deltaEasting = new DoubleField("DeltaEasting");
    private DoubleField _deltaElevation = new DoubleField("DeltaElevation");
    private DoubleField _asStakedStation = new DoubleField("AsStakedStation");
    private DoubleField _asStakedOffset = new DoubleField("AsStakedOffset");

    #endregion Fields

    #region  Constructors

    /// <summary>
    /// This is the only record here built with StorageClass.InPlace rather than Append.
    /// </summary>
    public StakeoutLine()
      : base(StorageClass.InPlace)
    {
      // Zero means no delta flags are set.
      this.DeltaFlags = (StakeDeltaFlags)0;

      // Use Reset to set values to unknown if required.
      this.DesignNorthing = null;
      // Null separates values that were not computed from real zero deltas or offsets.
      this.DesignEasting = null;
      this.DesignElevation = null;
      this.DeltaNorthing = null;
      this.DeltaEasting = null;
      this.DeltaElevation = null;
      // The station and offset fields are defaulted last, matching their position after the deltas
      // in the file.
      this.DesignStation = null;
      this.DesignOffset = null;
      this.AsStakedStation = null;
      this.AsStakedOffset = null;
    }

    #endregion

    /// <summary>
    /// See base class for description.
    /// </summary>
    public override string RecordName { get { return "StakeoutLine"; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override RecordType Type { get { return RecordType.StakeoutLine; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override System.Collections.Generic.IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        System.Collections.Generic.List<ISurveyFileRecordField> recordFields = new System.Collections.Generic.List<ISurveyFileRecordField>();
        // The serialized order differs from the declaration order: the design coordinates and the
        // deltas come before the station and offset fields, and the file layer follows this list,
        // not the declarations.
        recordFields.Add(_deltaFlags);
        recordFields.Add(_asStakedObservationID);
        recordFields.Add(_designLineID);
        recordFields.Add(_designNorthing);
        recordFields.Add(_designEasting);
        recordFields.Add(_designElevation);
        recordFields.Add(_deltaNorthing);
        recordFields.Add(_deltaEasting);
        recordFields.Add(_deltaElevation);
        // Station and offset are written after the deltas; moving them changes the stored layout.
        recordFields.Add(_designStation);
        recordFields.Add(_designOffset);
        recordFields.Add(_asStakedStation);
        recordFields.Add(_asStakedOffset);

        return recordFields;
      }
    }

    #region Properties

    public StakeDeltaFlags DeltaFlags { get { return _deltaFlags.Value; } set { _deltaFlags.Value = value; } }
    /// <summary>
    /// ID of AsStakedObservation used to comput the as staked values
    /// </summary>
    public DbId AsStakedObservationID { get { return _asStakedObservationID.Value; } set { _asStakedObservationID.Value = value; } }

    /// <summary>
    /// ID of Design Line this record is staked to
    /// </summary>
    public DbId DesignLineID { get { return _designLineID.Value; } set { _designLineID.Value = value; } }

    /// <summary>
    /// Northing to be staked
    /// </summary>
    public double? DesignNorthing { get { return _designNorthing.Value; } set { _designNorthing.Value = value; } }

    /// <summary>
    /// Easting to be staked
    /// </summary>
    public double? DesignEasting { get { return _designEasting.Value; } set { _designEasting.Value = value; } }

    /// <summary>
    /// Elevation to be staked
    /// </summary>
    public double? DesignElevation { get { return _designElevation.Value; } set { _designElevation.Value = value; } }

    /// <summary>
    /// Northing correction
    /// </summary>
    public double? DeltaNorthing { get { return _deltaNorthing.Value; } set { _deltaNorthing.Value = value; } }

    /// <summary>
    /// Easting correction
    /// </summary>
    public double? DeltaEasting { get { return _deltaEasting.Value; } set { _deltaEasting.Value = value; } }

    /// <summary>
    /// Elevation correction
    /// </summary>
    public double? DeltaElevation { get { return _deltaElevation.Value; } set { _deltaElevation.Value = value; } }

    /// <summary>
    /// Station offset from line
    /// </summary>
    public double? DesignStation { get { return _designStation.Value; } set { _designStation.Value = value; } }

    /// <summary>
    /// Lateral offset from line
    /// </summary>
    public double? DesignOffset { get { return _designOffset.Value; } set { _designOffset.Value = value; } }

    /// <summary>
    /// Station offset to where it was actually staked
    /// </summary>
    public double? AsStakedStation { get { return _asStakedStation.Value; } set { _asStakedStation.Value = value; } }

    /// <summary>
    /// Lateral offset to where it was actually staked
    /// </summary>
    public double? AsStakedOffset { get { return _asStakedOffset.Value; } set { _asStakedOffset.Value = value; } }

    #endregion Properties
  }
}
