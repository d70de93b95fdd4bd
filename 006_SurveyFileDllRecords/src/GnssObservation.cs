namespace SurveyFileDll.Records
{
    using SurveyFileDll;
    using SurveyFileDll.Records.Fields;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Observation record in its current layout, carrying the two level tilt fields after the
    /// covariance values. RecordFields lists every field in storage order, so the tilt values come
    /// last, after VCVyz.
    /// </summary>
    public class GnssObservation : SurveyFileRecord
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
        /// The member is spelled "_clasification", but its storage name is "Classification". The
        /// string is what the field is listed under, so fixing the member spelling would not change
        /// it.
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
        /// A GPS time is split into a week count and seconds within that week. The week is an
        /// unsigned 16-bit value and the seconds are a nullable double, so a start time needs both
        /// fields.
        /// </summary>
        private UInt16Field _gpsStartWeek = new UInt16Field("GpsStartWeek");
        private DoubleField _gpsStartSecond = new DoubleField("GpsStartSecond");
        private UInt16Field _gpsEndWeek = new UInt16Field("GpsEndWeek");
        private DoubleField _gpsEndSecond = new DoubleField("GpsEndSecond");
        private DoubleField _errorScale = new DoubleField("ErrorScale");
        /// <summary>
        /// The six covariance values are the upper triangle of a symmetric 3x3 matrix: xx, yy and
        /// zz on the diagonal, and xy, xz and yz off it. The lower half is not stored.
        /// </summary>
        private DoubleField _vCVxx = new DoubleField("VCVxx");
        private DoubleField _vCVyy = new DoubleField("VCVyy");
        private DoubleField _vCVzz = new DoubleField("VCVzz");
        private DoubleField _vCVxy = new DoubleField("VCVxy");
        private DoubleField _vCVxz = new DoubleField("VCVxz");
        private DoubleField _vCVyz = new DoubleField("VCVyz");
        /// <summary>
        /// The level tilt pair is what this layout adds over GnssObservationV1. The member is named
        /// "_levelTiltX", but the field is stored under the name "TiltX".
        /// </summary>
        private DoubleField _levelTiltX = new DoubleField("TiltX");
        private DoubleField _levelTiltY = new DoubleField("TiltY");

        /// <summary>
        /// Records are created with the Append storage class. The constructor sets a starting value
        /// for every settable property apart from the three DbId ones.
        /// </summary>
        public GnssObservation() : base(SurveyFileRecord.StorageClass.Append)
        {
            // Double values start as null, which means "not recorded". Counts and week numbers are
            // not nullable, so they start at 0 instead. A stored 0 therefore cannot be told apart
            // from a week or count that was never set.
            this.BaselineX = null;
            this.BaselineY = null;
            this.BaselineZ = null;
            this.HorizontalPrecision = null;
            this.VerticalPrecision = null;
            // Enum and flag fields start at their Unknown or None member rather than at a missing
            // value.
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
            // The tilt values start out missing, like every other double field.
            this.LevelTiltX = null;
            this.LevelTiltY = null;
        }

        /// <summary>
        /// RecordName and Type identify this layout. Each must stay distinct from the V1 record so
        /// the two layouts are not mixed up.
        /// </summary>
        public override string RecordName =>
            "GnssObservation";

        public override SurveyFileRecord.RecordType Type =>
            SurveyFileRecord.RecordType.GnssObservation;

        /// <summary>
        /// A new list is built on every read, in storage order. Adding, removing or reordering
        /// entries changes the field order this record's fields are listed in, and the current
        /// layout places the tilt fields last.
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
	            _vCVyz,
                _levelTiltX,
                _levelTiltY
            }
            /// <summary>
            /// The semicolon closes the expression-bodied RecordFields property.
            /// </summary>
            ;
        
        /// <summary>
        /// Each property reads and writes the Value of its backing field, so setting a property
        /// changes what the record exposes through RecordFields.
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
        /// This is an unsigned 16-bit count with no missing state, so 0 stands for both "not set"
        /// and a real zero.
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
        /// With the week at 0 and the seconds null, as set by the constructor, no start time has
        /// been given.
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

        /// <summary>
        /// An optional tilt value around X; null means no tilt was recorded.
        /// </summary>
        public double? LevelTiltX
        {
            get
            {
                return this._levelTiltX.Value;
            }
            
            set
            {
                this._levelTiltX.Value = value;
            }

        }

        /// <summary>
        /// An optional tilt value around Y; null means no tilt was recorded.
        /// </summary>
        public double? LevelTiltY
        {
            get
            {
                return this._levelTiltY.Value;
            }

            set
            {
                this._levelTiltY.Value = value;
            }

        }

    }
}
