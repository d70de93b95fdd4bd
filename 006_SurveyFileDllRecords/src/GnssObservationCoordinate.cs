using System.Collections.Generic;

using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
	/// <summary>
	/// A GNSS observation record with position, precision, satellite-quality limits and timing. It
	/// is the V1 layout with TiltX and TiltY appended at the end, so the first nineteen fields keep
	/// the same positions as GnssObservationCoordinateV1.
	/// </summary>
	public class GnssObservationCoordinate
		: SurveyFileRecord
	{
		/// <summary>
		/// Field names given here label the stored values. Renaming one changes what is written, so
		/// old files may no longer match.
		/// </summary>
		private DbidField _roverAntennaID = new DbidField("RoverAntennaID");
		private DoubleField _latitude = new DoubleField("Latitude");
		private DoubleField _longitude = new DoubleField("Longitude");
		private DoubleField _height = new DoubleField("Height");
		private DoubleField _horizontalPrecision = new DoubleField("HorizontalPrecision");
		private DoubleField _verticalPrecision = new DoubleField("VerticalPrecision");
		private EnumField<GnssSurveyMethods> _surveyMethod = new EnumField<GnssSurveyMethods>("SurveyMethod");
		private EnumField<GnssObservationClassifications> _clasification = new EnumField<GnssObservationClassifications>("Classification");
		private DbidField _metadataID = new DbidField("MetadataID");
		private UInt16Field _minimumSvsTracked = new UInt16Field("MinimumSvsTracked");
		private DoubleField _maximumPdop = new DoubleField("MaximumPdop");
		private DoubleField _maximumHdop = new DoubleField("MaximumHdop");
		private DoubleField _maximumVdop = new DoubleField("MaximumVdop");
		private DoubleField _scalarRms = new DoubleField("ScalarRms");
		private UInt32Field _positionsInSolution = new UInt32Field("PositionsInSolution");
		private UInt16Field _gpsStartWeek = new UInt16Field("GpsStartWeek");
		private DoubleField _gpsStartSecond = new DoubleField("GpsStartSecond");
		private UInt16Field _gpsEndWeek = new UInt16Field("GpsEndWeek");
		private DoubleField _gpsEndSecond = new DoubleField("GpsEndSecond");
		private DoubleField _levelTiltX = new DoubleField("TiltX");
		private DoubleField _levelTiltY = new DoubleField("TiltY");

		/// <summary>
		/// Storage is by append. Nullable doubles start as null, meaning "not set", and counts
		/// start at zero. RoverAntennaID and MetadataID keep whatever default DbidField gives them.
		/// </summary>
		public GnssObservationCoordinate()
			: base(StorageClass.Append)
		{
			this.Latitude = null;
			this.Longitude = null;
			this.Height = null;
			this.HorizontalPrecision = null;
			this.VerticalPrecision = null;
			this.SurveyMethod = GnssSurveyMethods.Unknown;
			this.Classification = GnssObservationClassifications.Unknown;
			this.MinimumSvsTracked = 0;
			this.MaximumPdop = null;
			this.MaximumHdop = null;
			this.MaximumVdop = null;
			this.ScalarRms = null;
			this.PositionsInSolution = 0;
			// A week of zero together with a null second means no timing was recorded. Do not
			// treat it as a real GPS epoch.
			this.GpsStartWeek = 0;
			this.GpsStartSecond = null;
			this.GpsEndWeek = 0;
			this.GpsEndSecond = null;
			this.LevelTiltX = null;
			this.LevelTiltY = null;
		}

		/// <summary>
		/// This name differs from the V1 name by a single suffix. Both strings must stay distinct
		/// so the two layouts are not confused.
		/// </summary>
		public override string RecordName
		{
			get { return "GnssObservationCoord"; }
		}

		public override RecordType Type
		{
			get { return RecordType.GnssObservationCoordinate; }
		}
	
		/// <summary>
		/// The order of this list is the storage order. Reordering, inserting or removing an entry
		/// shifts every later field and breaks existing files. New fields go only at the end, as
		/// the tilt pair did. A fresh list is built on each call, but it holds the live field
		/// objects, so reads and writes through it reach this record.
		/// </summary>
		public override IList<ISurveyFileRecordField> RecordFields
		{
			get
			{
				List<ISurveyFileRecordField> fields = new List<ISurveyFileRecordField>();
				
				fields.Add(_roverAntennaID);
				fields.Add(_latitude);
				fields.Add(_longitude);
				fields.Add(_height);
				fields.Add(_horizontalPrecision);
				fields.Add(_verticalPrecision);
				fields.Add(_surveyMethod);
				fields.Add(_clasification);
				fields.Add(_metadataID);
				fields.Add(_minimumSvsTracked);
				fields.Add(_maximumPdop);
				fields.Add(_maximumHdop);
				fields.Add(_maximumVdop);
				fields.Add(_scalarRms);
				fields.Add(_positionsInSolution);
				fields.Add(_gpsStartWeek);
				fields.Add(_gpsStartSecond);
				fields.Add(_gpsEndWeek);
				fields.Add(_gpsEndSecond);
				// The tilt values sit last, which keeps the list aligned with the V1 layout for
				// every earlier position.
				fields.Add(_levelTiltX);
				fields.Add(_levelTiltY);

				return fields;
			}
		}

		public DbId RoverAntennaID
		{
			get { return _roverAntennaID.Value; }
			set { _roverAntennaID.Value = value; }
		}

		public double? Latitude
		{
			get { return _latitude.Value; }
			set { _latitude.Value = value; }
		}

		public double? Longitude
		{
			get { return _longitude.Value; }
			set { _longitude.Value = value; }
		}

		public double? Height
		{
			get { return _height.Value; }
			set { _height.Value = value; }
		}

		public double? HorizontalPrecision
		{
			get { return _horizontalPrecision.Value; }
			set { _horizontalPrecision.Value = value; }
		}

		public double? VerticalPrecision
		{
			get { return _verticalPrecision.Value; }
			set { _verticalPrecision.Value = value; }
		}

		public GnssSurveyMethods SurveyMethod
		{
			get { return _surveyMethod.Value; }
			set { _surveyMethod.Value = value; }
		}

		public GnssObservationClassifications Classification
		{
			get { return _clasification.Value; }
			set { _clasification.Value = value; }
		}


		public DbId MetadataID
		{
			get { return _metadataID.Value; }
			set { _metadataID.Value = value; }
		}

		public ushort MinimumSvsTracked
		{
			get { return _minimumSvsTracked.Value; }
			set { _minimumSvsTracked.Value = value; }
		}

		public double? MaximumPdop
		{
			get { return _maximumPdop.Value; }
			set { _maximumPdop.Value = value; }
		}

		public double? MaximumHdop
		{
			get { return _maximumHdop.Value; }
			set { _maximumHdop.Value = value; }
		}

		public double? MaximumVdop
		{
			get { return _maximumVdop.Value; }
			set { _maximumVdop.Value = value; }
		}

		public double? ScalarRms
		{
			get { return _scalarRms.Value; }
			set { _scalarRms.Value = value; }
		}

		public uint PositionsInSolution
		{
			get { return _positionsInSolution.Value; }
			set { _positionsInSolution.Value = value; }
		}

		public ushort GpsStartWeek
		{
			get { return _gpsStartWeek.Value; }
			set { _gpsStartWeek.Value = value; }
		}

		public double? GpsStartSecond
		{
			get { return _gpsStartSecond.Value; }
			set { _gpsStartSecond.Value = value; }
		}

		public ushort GpsEndWeek
		{
			get { return _gpsEndWeek.Value; }
			set { _gpsEndWeek.Value = value; }
		}

		public double? GpsEndSecond
		{
			get { return _gpsEndSecond.Value; }
			set { _gpsEndSecond.Value = value; }
		}

		/// <summary>
		/// The tilt values are null unless they are set. They are stored after GpsEndSecond.
		/// </summary>
		public double? LevelTiltX
		{
			get { return _levelTiltX.Value; }
			set { _levelTiltX.Value = value; }
		}

		public double? LevelTiltY
		{
			get { return _levelTiltY.Value; }
			set { _levelTiltY.Value = value; }
		}
	}
}
