using SurveyFileDll.Records.Fields;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    public class PointReduction : SurveyFileRecord
    {
        #region Private fields

        private DoubleField _north = new DoubleField("North");
        private DoubleField _east = new DoubleField("East");
        private DoubleField _elevation = new DoubleField("Elevation");
        /// <summary>
        /// Flags are stored in 16 bits, so new flags must stay below 0x10000.
        /// </summary>
        private UInt16FlagField<PointFlags> _flags = new UInt16FlagField<PointFlags>("Flags");

        /// <summary>
        /// Records the sources the horizontal and vertical positions came from, which may differ.
        /// </summary>
        private DbidField _horizontalSourceId = new DbidField("HorizontalSourceID");
        private DbidField _verticalSourceId = new DbidField("VerticalSourceID");
        private DbidField _layerId = new DbidField("LayerID");

        // latitude/longitude/height
        private DoubleField _latitude = new DoubleField("Latitude");
        /// <summary>
        /// These dual coordinates are meaningful together with the WGS84 and Geodetic flags.
        /// </summary>
        private DoubleField _longitude = new DoubleField("Longitude");
        private DoubleField _height = new DoubleField("Height");


        #endregion Private fields

        #region Default constructors

        /// <summary>
        /// Coordinates start as null and flags as zero, so an unset coordinate is never read as
        /// 0.0.
        /// </summary>
        public PointReduction()
            : base(StorageClass.Append)
        {
            // defaults to empty
            this.North = null;
            this.East = null;
            this.Elevation = null;
            this.Flags = (PointFlags)0;
            this.Latitude = null;
            this.Longitude = null;
            this.Height = null;
        }
        #endregion Default constructors

        #region Overrides

        public override string RecordName
        {
            get { return "PointReduction"; }
        }

        public override RecordType Type
        {
            get { return RecordType.PointReduction; }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> r = new List<ISurveyFileRecordField>();
                // Stored order: grid coordinates, flags, source and layer ids, then latitude,
                // longitude and height. Keep it unchanged.
                r.Add(this._north);
                r.Add(this._east);
                r.Add(this._elevation);
                r.Add(this._flags);
                r.Add(this._horizontalSourceId);
                r.Add(this._verticalSourceId);
                r.Add(this._layerId);
                r.Add(this._latitude);
                r.Add(this._longitude);
                r.Add(this._height);
                return r;
            }
        }

        #endregion Overrides

        #region Properties

        public double? North
        {
            get { return this._north.Value; }
            set { this._north.Value = value; }
        }

        public double? East
        {
            get { return this._east.Value; }
            set { this._east.Value = value; }
        }

        public double? Elevation
        {
            get { return this._elevation.Value; }
            set { this._elevation.Value = value; }
        }

        public PointFlags Flags
        {
            get { return this._flags.Value; }
            set { this._flags.Value = value; }
        }

        public DbId HorizontalSourceID
        {
            get { return this._horizontalSourceId.Value; }
            set { this._horizontalSourceId.Value = value; }
        }

        public DbId VerticalSourceID
        {
            get { return this._verticalSourceId.Value; }
            set { this._verticalSourceId.Value = value; }
        }

        public DbId LayerID
        {
            get { return this._layerId.Value; }
            set { this._layerId.Value = value; }
        }

        public double? Latitude
        {
            get { return this._latitude.Value; }
            set { this._latitude.Value = value; }
        }

        public double? Longitude
        {
            get { return this._longitude.Value; }
            set { this._longitude.Value = value; }
        }

        public double? Height
        {
            get { return this._height.Value; }
            set { this._height.Value = value; }
        }

        #endregion Properties

        #region Flags

        /// <summary>
        /// Bits combine; for example Control | WGS84 = 0x0005.
        /// </summary>
        [System.Flags]
        public enum PointFlags : int
        {
            Control = 0x0001,
            VrsBase = 0x0002,
            // dual coordinates are present and use the WGS84 coordinate system
            WGS84 = 0x0004,
            // both coordinate sets are of type Geodetic
            Geodetic = 0x0008
        }
        #endregion Flags
    }
}
