using System;
using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Database record containing an ordered list of basemap layers.
    /// </summary>
    public class Basemap : SurveyFileRecord
    {
        #region nested classes
        /// <summary>
        /// The unit values overlap: UnitsUsFeet is 0x18, which contains both the UnitsMeters bit
        /// (0x08) and the UnitsIFeet bit (0x10). Units must therefore be compared against the value
        /// of the whole 0x18 group, because a HasFlag test for meters is also true for US feet.
        /// </summary>
        [Flags]
        public enum BasemapFlags : int
        {
            Visible         = 0x00000001,
            UseFill         = 0x00000002,
            Oriented        = 0x00000004,
            UnitsMeters     = 0x00000008,
            UnitsIFeet      = 0x00000010,
            UnitsUsFeet     = UnitsIFeet|0x00000008,
        }

        public class Layer : ListFieldBaseClass
        {
            /// <summary>
            /// Hidden is 0 and Selectable already includes the visible bit, so a layer that can be
            /// selected is always visible.
            /// </summary>
            [Flags]
            public enum LayerFlags : int
            {
                VisibibleBit = 0x0001,
                SelectableBit = 0x0002,
                Hidden = 0x0000,
                Visible = VisibibleBit,
                Selectable = VisibibleBit | SelectableBit

            }

            private VariableStringField _layerName = new VariableStringField("LayerName");
            private UInt16FlagField<LayerFlags> _layerFlags = new UInt16FlagField<LayerFlags>("LayerFlags");

            #region constructor
            public Layer()
                : base("BasemapLayer")
            {
                Flags = LayerFlags.Hidden;
            }
            #endregion // Constructor
            #region overrides
            protected override IList<ISurveyFileRecordField> SubFields
            {
                get 
                {
                    List<ISurveyFileRecordField> items = new List<ISurveyFileRecordField>();
                    items.Add(_layerName);
                    items.Add(_layerFlags);
                    return items;
                }
            }
            #endregion // override
            #region properties

            public string Name
            {
                get { return _layerName.Value; }
                set { _layerName.Value = value; }
            }

            public LayerFlags Flags
            {
                get { return _layerFlags.Value; }
                set { _layerFlags.Value = value; }
            }

            /// <summary>
            /// Clearing visibility sets Flags to Hidden, which also clears the selectable bit.
            /// Setting it only adds the visible bit and leaves selectability as it was.
            /// </summary>
            public bool Visiable
            {
                get { return Flags.HasFlag(LayerFlags.VisibibleBit); }
                set
                {
                    if (value)
                        Flags |= LayerFlags.VisibibleBit;
                    else
                        Flags = LayerFlags.Hidden;
                }
            }

            /// <summary>
            /// The getter requires both bits, so it returns false when only the selectable bit is
            /// set. Setting it also turns on visibility, while clearing it removes only the
            /// selectable bit.
            /// </summary>
            public bool Selectable 
            {
                get { return Flags.HasFlag(LayerFlags.Selectable); }
                set
                {
                    if (value)
                        Flags |= LayerFlags.Selectable;
                    else
                        Flags &= ~LayerFlags.SelectableBit;
                }
            }
            #endregion // properties
        }
        #endregion // nested classes

        #region fields
        /// <summary>
        /// Field order below is the storage order returned by RecordFields.
        /// </summary>
        private UInt32FlagField<BasemapFlags> _basemapFlags = new UInt32FlagField<BasemapFlags>("Flags");
        private UInt32Field _sortOrder = new UInt32Field("SortOrder");
        private UInt32Field _lineColor = new UInt32Field("LineColor");
        private UInt32Field _fillColor = new UInt32Field("FillColor");
        private UInt32Field _pointSymbol = new UInt32Field("PointSymbol");
        /// <summary>
        /// Affine0 to Affine8 are nine stored values, all defaulting to 0 in the constructor rather
        /// than null.
        /// </summary>
        private DoubleField _affine0 = new DoubleField("Affine0");
        private DoubleField _affine1 = new DoubleField("Affine1");
        private DoubleField _affine2 = new DoubleField("Affine2");
        private DoubleField _affine3 = new DoubleField("Affine3");
        private DoubleField _affine4 = new DoubleField("Affine4");
        private DoubleField _affine5 = new DoubleField("Affine5");
        private DoubleField _affine6 = new DoubleField("Affine6");
        private DoubleField _affine7 = new DoubleField("Affine7");
        private DoubleField _affine8 = new DoubleField("Affine8");
        private DbidField _fileID = new DbidField("FileID");
        private ListField<Layer> _layers = new ListField<Layer>("Layers");
        #endregion // fields
        
        #region constructor
        public Basemap()
            : base(StorageClass.Append)
        {
            this.Flags = 0;
            this.SortOrder = 0;
            this.LineColor = 0;
            this.FillColor = 0;
            // PointSymbol defaults to all bits set (0xFFFFFFFF), in contrast to the zero defaults
            // of the other fields.
            this.PointSymbol = 0xFFFFFFFF;
            this.Affine0 = 0;
            this.Affine1 = 0;
            this.Affine2 = 0;
            this.Affine3 = 0;
            this.Affine4 = 0;
            this.Affine5 = 0;
            this.Affine6 = 0;
            this.Affine7 = 0;
            this.Affine8 = 0;
        }
        #endregion // constructor

        #region overrides
        #region SurveyFileRecord overrides
        /// <summary>
        /// The layer list is stored last, after FileID; inserting a field anywhere else shifts how
        /// existing files are read.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> items = new List<ISurveyFileRecordField>();
                items.Add(_basemapFlags);
                items.Add(_sortOrder);
                items.Add(_lineColor);
                items.Add(_fillColor);
                items.Add(_pointSymbol);
                items.Add(_affine0);
                items.Add(_affine1);
                items.Add(_affine2);
                items.Add(_affine3);
                items.Add(_affine4);
                items.Add(_affine5);
                items.Add(_affine6);
                items.Add(_affine7);
                items.Add(_affine8);
                items.Add(_fileID);
                items.Add(_layers);
                return items;
            }
        }

        public override string RecordName { get { return "Basemap"; } }
        public override RecordType Type { get { return RecordType.Basemap; } }
        #endregion // SurveyFileRecord overrides
        #endregion // overrides
        #region properties
        #region Record properties

        public BasemapFlags Flags 
        {
            get { return _basemapFlags.Value; }
            set { _basemapFlags.Value = value; }
        }
        public uint SortOrder
        {
            get { return _sortOrder.Value; }
            set { _sortOrder.Value = value; }
        }
        public uint LineColor
        {
            get { return _lineColor.Value; }
            set { _lineColor.Value = value; }
        }
        public uint FillColor
        {
            get { return _fillColor.Value; }
            set { _fillColor.Value = value; }
        }
        public uint PointSymbol
        {
            get { return _pointSymbol.Value; }
            set { _pointSymbol.Value = value; }
        }
        public double? Affine0
        {
            get { return _affine0.Value; }
            set { _affine0.Value = value; }
        }
        public double? Affine1
        {
            get { return _affine1.Value; }
            set { _affine1.Value = value; }
        }
        public double? Affine2
        {
            get { return _affine2.Value; }
            set { _affine2.Value = value; }
        }
        public double? Affine3
        {
            get { return _affine3.Value; }
            set { _affine3.Value = value; }
        }
        public double? Affine4
        {
            get { return _affine4.Value; }
            set { _affine4.Value = value; }
        }
        public double? Affine5
        {
            get { return _affine5.Value; }
            set { _affine5.Value = value; }
        }
        public double? Affine6
        {
            get { return _affine6.Value; }
            set { _affine6.Value = value; }
        }
        public double? Affine7
        {
            get { return _affine7.Value; }
            set { _affine7.Value = value; }
        }
        public double? Affine8
        {
            get { return _affine8.Value; }
            set { _affine8.Value = value; }
        }
        public DbId FileID
        {
            get { return _fileID.Value; }
            set { _fileID.Value = value; }
        }

        /// <summary>
        /// Read-only property; layers are added to or removed from the list returned by the field,
        /// and their order is kept when stored.
        /// </summary>
        public IList<Layer> Layers
        {
            get { return _layers.Value; }
        }
        #endregion // properties
        #endregion // properties
    }
}
