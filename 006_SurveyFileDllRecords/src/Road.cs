using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
  /// <summary>
  /// This record is written when the user selects a road file and starting station in the Staking | Road screen. The information is used to compute and display the positional delta values between the occupied position of the robotic total station and the design position of the point that is staked on the roadway centerline.
  /// StorageClass: Append
  /// </summary>
  public class Road : SurveyFileRecord
  {
    #region Fields

    /// <summary>
    /// The IDs are DbId references even though the property comments speak of names.
    /// </summary>
    private DbidField _roadFileID = new DbidField("RoadFileID");
    private DbidField _centerlineID = new DbidField("CenterlineID");
    private DoubleField _startStation = new DoubleField("StartStation");
    /// <summary>
    /// POB stands for Point of Beginning, and its coordinates are stored beside the ID as well as
    /// referenced through it.
    /// </summary>
    private DbidField _pobID = new DbidField("POBID");
    private DoubleField _pobNorthing = new DoubleField("POBNorthing");
    private DoubleField _pobEasting = new DoubleField("POBEasting");
    private DoubleField _pobElevation = new DoubleField("POBElevation");

    #endregion Fields

    #region  Constructors

    /// <summary>
    /// The ID fields are not set here; only the numeric values start as null, meaning not known.
    /// </summary>
    public Road()
      : base(StorageClass.Append)
    {
      // Use Reset to set values to unknown if required.
      this.StartStation = null;
      // Null means not known, so a coordinate of zero is still stored as a real value.
      this.PobNorthing = null;
      this.PobEasting = null;
      this.PobElevation = null;
    }

    #endregion

    /// <summary>
    /// See base class for description.
    /// </summary>
    public override string RecordName { get { return "Road"; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override RecordType Type { get { return RecordType.Road; } }
    /// <summary>
    /// See base class for description.
    /// </summary>
    public override System.Collections.Generic.IList<ISurveyFileRecordField> RecordFields
    {
      get
      {
        System.Collections.Generic.List<ISurveyFileRecordField> recordFields = new System.Collections.Generic.List<ISurveyFileRecordField>();
        // Field order in the file: road file, centerline, start station, then the POB ID and its
        // coordinates.
        recordFields.Add(_roadFileID);
        recordFields.Add(_centerlineID);
        recordFields.Add(_startStation);
        recordFields.Add(_pobID);
        recordFields.Add(_pobNorthing);
        recordFields.Add(_pobEasting);
        recordFields.Add(_pobElevation);

        return recordFields;
      }
    }

    #region Properties

    /// <summary>
    /// This field contains the file name of the road file that was selected in the Road screen prior to entering the Staking screen that was used to collect the data.
    /// </summary>
    public DbId RoadFIleID { get { return _roadFileID.Value; } set { _roadFileID.Value = value; } }

    /// <summary>
    /// This field contains the alignment name of the roadway centerline that was selected in the Road screen prior to entering the Staking Screen that was used to collect the data.
    /// </summary>
    public DbId CenterlineID { get { return _centerlineID.Value; } set { _centerlineID.Value = value; } }

    /// <summary>
    /// This field contains the starting point of the roadway centerline that was selected in the Road screen prior to entering the Staking screen that was used to collect the data.
    /// </summary>
    public double? StartStation { get { return _startStation.Value; } set { _startStation.Value = value; } }

    /// <summary>
    /// This field contains the point name of the Point of Beginning point that was selected in the Road screen prior to entering the Staking screen that was used to collect the data.
    /// </summary>
    public DbId PobID { get { return _pobID.Value; } set { _pobID.Value = value; } }

    /// <summary>
    /// This field contains the northing coordinate of the Point of Beginning point that was selected in the Road screen prior to entering the Staking screen that was used to collect the data.
    /// </summary>
    public double? PobNorthing { get { return _pobNorthing.Value; } set { _pobNorthing.Value = value; } }

    /// <summary>
    /// This field contains the easting coordinate of the Point of Beginning point that was selected in the Road screen prior to entering the Staking screen that was used to collect the data.
    /// </summary>
    public double? PobEasting { get { return _pobEasting.Value; } set { _pobEasting.Value = value; } }

    /// <summary>
    /// This field contains the elevation coordinate of the Point of Beginning point that was selected in the Road screen prior to entering the Staking screen that was used to collect the data.
    /// </summary>
    public double? PobElevation { get { return _pobElevation.Value; } set { _pobElevation.Value = value; } }

    #endregion Properties
  }
}
