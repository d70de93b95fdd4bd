using SurveyFileDll.Records.Fields;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    public class PointInDirection : SurveyFileRecord
    {
        #region Private fields

        private DbidField _sourcePointID = new DbidField("SourcePointID");
        private DbidField _metadataID = new DbidField("MetadataID");
        private UInt32FlagField<PiDOptions> _options = new UInt32FlagField<PiDOptions>("Options");
        private DoubleField _azimuth = new DoubleField("Azimuth");
        private DoubleField _horizontalDistance = new DoubleField("HorizontalDistance");
        private DoubleField _verticalDistanceElevation = new DoubleField("VerticalDistanceElevation");

        #endregion Private fields

        #region Default constructor

        /// <summary>
        /// All measurements start as null, so an unset value stays distinguishable from a measured
        /// zero.
        /// </summary>
        public PointInDirection()
            : base(StorageClass.Append)
        {
            // defaults to empty
            this.Options = (PiDOptions)0;
            this.Azimuth = null;
            this.HorizontalDistance = null;
            this.VerticalDistanceElevation = null;
        }
        #endregion Default constructor

        #region Overrides

        public override string RecordName
        {
            get { return "PointInDirection"; }
        }

        public override RecordType Type
        {
            get { return RecordType.PointInDirection; }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> r = new List<ISurveyFileRecordField>();
                // Stored order is fixed: source, metadata, options, then the three measurements.
                // Keep this sequence for file compatibility.
                r.Add(this._sourcePointID);
                r.Add(this._metadataID);
                r.Add(this._options);
                r.Add(this._azimuth);
                r.Add(this._horizontalDistance);
                r.Add(this._verticalDistanceElevation);
                return r;
            }
        }

        #endregion Overrides

        #region Properties

        /// <summary>
        /// Identifies the point that the azimuth and horizontal distance are measured from.
        /// </summary>
        public DbId SourcePointID
        {
            get { return this._sourcePointID.Value; }
            set { this._sourcePointID.Value = value; }
        }

        /// <summary>
        /// Links to a PointMetadata record holding the name and description of this point.
        /// </summary>
        public DbId MetadataID
        {
            get { return this._metadataID.Value; }
            set { this._metadataID.Value = value; }
        }

        public PiDOptions Options
        {
            get { return this._options.Value; }
            set { this._options.Value = value; }
        }

        public double? Azimuth
        {
            get { return this._azimuth.Value; }
            set { this._azimuth.Value = value; }
        }

        public double? HorizontalDistance
        {
            get { return this._horizontalDistance.Value; }
            set { this._horizontalDistance.Value = value; }
        }

        /// <summary>
        /// Whether this holds a vertical distance or an elevation is chosen by the UseElevation
        /// flag in Options.
        /// </summary>
        public double? VerticalDistanceElevation
        {
            get { return this._verticalDistanceElevation.Value; }
            set { this._verticalDistanceElevation.Value = value; }
        }

        #endregion Properties

        #region Enums

        /// <summary>
        /// Only bit 0 is defined; the field is 32 bits wide, leaving room for more flags.
        /// </summary>
        [System.Flags]
        public enum PiDOptions : int
        {
            UseElevation = 0x00000001,
        }
        #endregion Enums
    }
}
