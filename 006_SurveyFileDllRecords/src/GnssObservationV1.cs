namespace SurveyFileDll.Records
{
    using SurveyFileDll;
    using SurveyFileDll.Records.Fields;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// First version of the observation record. It is the same as GnssObservation except for the
    /// level tilt pair, so its field list ends at VCVyz. Keep its field list and order as they are,
    /// so data in this layout keeps its field order.
    /// </summary>
    public class GnssObservationV1 : SurveyFileRecord
    {
        /// <summary>
        /// Each field is built with its storage name. Renaming a string changes the name the field
        /// is listed under, even though the C# member name stays the same.
        /// </summary>
        private DbidField _gnssBaseID = new DbidField("GnssBaseID");
        private DbidField _roverAntennaID = new DbidField("RoverAntennaID");
        private DoubleField _baselineX = new DoubleField("BaselineX");
        private DoubleField _baselineY = new DoubleField("BaselineY");
        private DoubleField _baselineZ = new DoubleField("BaselineZ");
        private DoubleField _horizontalPrecision = new DoubleField("HorizontalPrecision");
        private DoubleField _verticalPrecision = new DoubleField("VerticalPrecision");
        private EnumField<GnssSurveyMethods> _surveyMethod = new EnumField<GnssSurveyMethods>("SurveyMethod");
        /// <summary>
        /// The member is spelled "_clasification", but its storage name is "Classification", which
        /// matches the current layout.
        /// </summary>
        private EnumField<GnssObservationClassifications> _clasification = new EnumField<GnssObservationClassifications>("Classification");
        /// <summary>
        /// Flags are held in a 16-bit flag field, so only values that fit in an unsigned 16-bit
        /// number can be carried by GnssPostProcessingFlags here.
        /// </summary>
        private UInt16FlagField<GnssPostProcessingFlags> _postProcessFlag = new UInt16FlagField<GnssPostProcessingFlags>("PostProcessFlag");
        private DbidField _metadataID = new DbidField("MetadataID");
        private UInt16Field _minimumSvsTracked = new UInt16Field("MinimumSvsTracked");
        private DoubleField _maximumPdop = new DoubleField("MaximumPdop");
        private DoubleField _maximumHdop = new DoubleField("MaximumHdop");
        private DoubleField _maximumVdop = new DoubleField("MaximumVdop");
        private DoubleField _scalarRms = new DoubleField("ScalarRms");
        private UInt32Field _positionsInSolution = new UInt32Field("PositionsInSolution");
        /// <summary>
        /// A GPS time is split into an unsigned 16-bit week count and nullable seconds within that
        /// week. Both are needed to place the start.
        /// </summary>
        private UInt16Field _gpsStartWeek = new UInt16Field("GpsStartWeek");
        private DoubleField _gpsStartSecond = new DoubleField("GpsStartSecond");
        private UInt16Field _gpsEndWeek = new UInt16Field("GpsEndWeek");
        private DoubleField _gpsEndSecond = new DoubleField("GpsEndSecond");
        private DoubleField _errorScale = new DoubleField("ErrorScale");
        /// <summary>
        /// These are the upper triangle of a symmetric 3x3 covariance matrix: xx, yy and zz on the
        /// diagonal, and xy, xz and yz off it.
        /// </summary>
        private DoubleField _vCVxx = new DoubleField("VCVxx");
        private DoubleField _vCVyy = new DoubleField("VCVyy");
        private DoubleField _vCVzz = new DoubleField("VCVzz");
        private DoubleField _vCVxy = new DoubleField("VCVxy");
        private DoubleField _vCVxz = new DoubleField("VCVxz");
        private DoubleField _vCVyz = new DoubleField("VCVyz");

        /// <summary>
        /// Records are created with the Append storage class. Every settable property except the
        /// DbId ones gets a starting value.
        /// </summary>
        public GnssObservationV1() : base(SurveyFileRecord.StorageClass.Append)
        {
            // Doubles start as null, meaning "not recorded", while counts and weeks start at 0.
            this.BaselineX = null;
            this.BaselineY = null;
            this.BaselineZ = null;
            this.HorizontalPrecision = null;
            this.VerticalPrecision = null;
            // Enum and flag fields start at Unknown or None.
            this.SurveyMethod = GnssSurveyMethods.Unknown;
            this.Classification = GnssObservationClassifications.Unknown;
            this.PostProcessFlags = GnssPostProcessingFlags.None;
            this.MinimumSvsTracked = 0;
            this.MaximumPdop = null;
            this.MaximumHdop = null;
            this.MaximumVdop = null;
            this.ScalarRms = null;  
            this.PositionsInSolution = 0;
            this.GpsStartWeek = 0;
            this.GpsStartSecond = null;
            this.GpsEndWeek = 0;
            this.GpsEndSecond = null;
            this.ErrorScale = null;
            this.VCVxx = null;
            this.VCVyy = null;
            this.VCVzz = null;
            this.VCVxy = null;
            this.VCVxz = null;
            this.VCVyz = null;
        }

        /// <summary>
        /// The name and type identify the first-version layout and must not be swapped with those
        /// of GnssObservation.
        /// </summary>
        public override string RecordName =>
            "GnssObservationV1";

        /// <summary>
        /// This maps to the V1 record type, which is distinct from GnssObservation.
        /// </summary>
        public override SurveyFileRecord.RecordType Type =>
            SurveyFileRecord.RecordType.GnssObservationV1;

        /// <summary>
        /// A new list is built on each read, in storage order. It has no tilt entries, and
        /// reordering it changes the field order this record's fields are listed in.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields =>        
            new List<ISurveyFileRecordField> 
            {
	            _gnssBaseID,
	            _roverAntennaID,
	            _baselineX,
	            _baselineY,
	            _baselineZ,
	            _horizontalPrecision,
	            _verticalPrecision,
	            _surveyMethod,
	            _clasification,
	            _postProcessFlag,
	            _metadataID,
	            _minimumSvsTracked,
	            _maximumPdop,
	            _maximumHdop,
	            _maximumVdop,
	            _scalarRms,
	            _positionsInSolution,
	            _gpsStartWeek,
	            _gpsStartSecond,
	            _gpsEndWeek,
	            _gpsEndSecond,
	            _errorScale,
	            _vCVxx,
	            _vCVyy,
	            _vCVzz,
	            _vCVxy,
	            _vCVxz,
	            _vCVyz
            }
            /// <summary>
            /// The semicolon closes the expression-bodied RecordFields property.
            /// </summary>
            ;

        /// <summary>
        /// Each property forwards to the Value of its backing field, so changes show up through
        /// RecordFields.
        /// </summary>
        public DbId GnssBaseID
        {
            get
            {
                return this._gnssBaseID.Value;
            }
            set
            {
                this._gnssBaseID.Value = value;
            }
        }

        public DbId RoverAntennaID
        {
            get
            {
                return this._roverAntennaID.Value;
            }
            set
            {
                this._roverAntennaID.Value = value;
            }
        }

        public double? BaselineX
        {
            get
            {
                return this._baselineX.Value;
            }
            set
            {
                this._baselineX.Value = value;
            }
        }

        public double? BaselineY
        {
            get
            {
                return this._baselineY.Value;
            }
            set
            {
                this._baselineY.Value = value;
            }
        }

        public double? BaselineZ
        {
            get
            {
                return this._baselineZ.Value;
            }
            set
            {
                this._baselineZ.Value = value;
            }
        }

        public double? HorizontalPrecision
        {
            get
            {
                return this._horizontalPrecision.Value;
            }
            set
            {
                this._horizontalPrecision.Value = value;
            }
        }

        public double? VerticalPrecision
        {
            get
            {
                return this._verticalPrecision.Value;
            }
            set
            {
                this._verticalPrecision.Value = value;
            }
        }

        public GnssSurveyMethods SurveyMethod
        {
            get
            {
                return this._surveyMethod.Value;
            }
            set
            {
                this._surveyMethod.Value = value;
            }
        }

        public GnssObservationClassifications Classification
        {
            get
            {
                return this._clasification.Value;
            }
            set
            {
                this._clasification.Value = value;
            }
        }

        public GnssPostProcessingFlags PostProcessFlags
        {
            get
            {
                return this._postProcessFlag.Value;
            }
            set
            {
                this._postProcessFlag.Value = value;
            }
        }

        public DbId MetadataID
        {
            get
            {
                return this._metadataID.Value;
            }
            set
            {
                this._metadataID.Value = value;
            }
        }

        /// <summary>
        /// An unsigned 16-bit count, so 0 stands for both "not set" and a real zero.
        /// </summary>
        public ushort MinimumSvsTracked
        {
            get
            {
                return this._minimumSvsTracked.Value;
            }
            set
            {
                this._minimumSvsTracked.Value = value;
            }
        }

        public double? MaximumPdop
        {
            get
            {
                return this._maximumPdop.Value;
            }
            set
            {
                this._maximumPdop.Value = value;
            }
        }

        public double? MaximumHdop
        {
            get
            {
                return this._maximumHdop.Value;
            }
            set
            {
                this._maximumHdop.Value = value;
            }
        }

        public double? MaximumVdop
        {
            get
            {
                return this._maximumVdop.Value;
            }
            set
            {
                this._maximumVdop.Value = value;
            }
        }

        public double? ScalarRms
        {
            get
            {
                return this._scalarRms.Value;
            }
            set
            {
                this._scalarRms.Value = value;
            }
        }

        /// <summary>
        /// An unsigned 32-bit count, which starts at 0.
        /// </summary>
        public uint PositionsInSolution
        {
            get
            {
                return this._positionsInSolution.Value;
            }
            set
            {
                this._positionsInSolution.Value = value;
            }
        }

        /// <summary>
        /// With the week at 0 and the seconds null, no start time has been given.
        /// </summary>
        public ushort GpsStartWeek
        {
            get
            {
                return this._gpsStartWeek.Value;
            }
            set
            {
                this._gpsStartWeek.Value = value;
            }
        }

        public double? GpsStartSecond
        {
            get
            {
                return this._gpsStartSecond.Value;
            }
            set
            {
                this._gpsStartSecond.Value = value;
            }
        }

        /// <summary>
        /// The end time uses the same week and seconds split as the start time.
        /// </summary>
        public ushort GpsEndWeek
        {
            get
            {
                return this._gpsEndWeek.Value;
            }
            set
            {
                this._gpsEndWeek.Value = value;
            }
        }

        public double? GpsEndSecond
        {
            get
            {
                return this._gpsEndSecond.Value;
            }
            set
            {
                this._gpsEndSecond.Value = value;
            }
        }

        /// <summary>
        /// An optional scale value that starts as null.
        /// </summary>
        public double? ErrorScale
        {
            get
            {
                return this._errorScale.Value;
            }
            set
            {
                this._errorScale.Value = value;
            }
        }

        public double? VCVxx
        {
            get
            {
                return this._vCVxx.Value;
            }
            set
            {
                this._vCVxx.Value = value;
            }
        }

        public double? VCVyy
        {
            get
            {
                return this._vCVyy.Value;
            }
            set
            {
                this._vCVyy.Value = value;
            }
        }

        public double? VCVzz
        {
            get
            {
                return this._vCVzz.Value;
            }
            set
            {
                this._vCVzz.Value = value;
            }
        }

        public double? VCVxy
        {
            get
            {
                return this._vCVxy.Value;
            }
            set
            {
                this._vCVxy.Value = value;
            }
        }

        public double? VCVxz
        {
            get
            {
                return this._vCVxz.Value;
            }
            set
            {
                this._vCVxz.Value = value;
            }
        }

        public double? VCVyz
        {
            get
            {
                return this._vCVyz.Value;
            }
            set
            {
                this._vCVyz.Value = value;
            }
        }

    }
}
