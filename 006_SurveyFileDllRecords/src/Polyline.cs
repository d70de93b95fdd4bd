using SurveyFileDll.Records.Fields;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SurveyFileDll.Records
{
    public class Polyline : SurveyFileRecord
    {
        #region Private fields

        private VariableStringField _description = new VariableStringField("Description");
        private DoubleField _startStation = new DoubleField("StartStation");
        /// <summary>
        /// The first vertex; each segment then adds one vertex through its PointID.
        /// </summary>
        private DbidField _startPointID = new DbidField("StartPointID");
        private DbidField _layerID = new DbidField("LayerID");
        private ListField<Segment> _segments = new ListField<Segment>("Segments");

        #endregion Private fields

        #region Default constructor

        public Polyline()
            : base(StorageClass.Append)
        {
            // Stationing begins at 0.0 by default, while the nullable type still allows clearing
            // it.
            this.StartStation = 0.0;
        }

        #endregion Default constructor

        #region Overrides

        public override string RecordName
        {
            get { return "Polyline"; }
        }

        public override RecordType Type
        {
            get { return RecordType.Polyline; }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> r = new List<ISurveyFileRecordField>();
                // Stored order ends with the segment list, after description, start station, start
                // point and layer.
                r.Add(this._description);
                r.Add(this._startStation);
                r.Add(this._startPointID);
                r.Add(this._layerID);
                r.Add(this._segments);
                return r;
            }
        }

        #endregion Overrides

        #region Properties

        public string Description
        {
            get { return this._description.Value; }
            set { this._description.Value = value; }
        }

        public double? StartStation
        {
            get { return this._startStation.Value; }
            set { this._startStation.Value = value; }
        }

        public DbId StartPointID
        {
            get { return this._startPointID.Value; }
            set { this._startPointID.Value = value; }
        }

        public DbId LayerID
        {
            get { return this._layerID.Value; }
            set { this._layerID.Value = value; }
        }

        /// <summary>
        /// Read-only; callers add or remove segments through the returned list.
        /// </summary>
        public IList<Segment> Segments
        {
            get { return this._segments.Value; }
        }

        #endregion Properties


        /// <summary>
        /// One vertex of the polyline together with how the step to it is drawn, either line or
        /// arc.
        /// </summary>
        public class Segment : ListFieldBaseClass
        {
            #region Private fields

            private UInt32FlagField<SegmentFlags> _flags = new UInt32FlagField<SegmentFlags>("Flags");
            private DbidField _pointID = new DbidField("PointID");

            // only defined if it is an arc
            private DoubleField _radiusEasting = new DoubleField("RadiusEasting");
            private DoubleField _radiusNorthing = new DoubleField("RadiusNorthing");

            #endregion Private fields

            #region Default constructor

            public Segment()
                : base("PolylineSegment")
            {
                // CreationArcDefault is zero, so a new segment starts with no bits set: neither
                // line nor arc type, and no options.
                this.Flags = SegmentFlags.CreationArcDefault;
                this.RadiusEasting = null;
                this.RadiusNorthing = null;
            }

            #endregion Default constructor

            #region Overrides

            protected override IList<ISurveyFileRecordField> SubFields
            {
                get
                {
                    List<ISurveyFileRecordField> r = new List<ISurveyFileRecordField>();
                    // Sub-field order is the stored layout of each segment; keep flags, point,
                    // then radius parts.
                    r.Add(this._flags);
                    r.Add(this._pointID);
                    r.Add(this._radiusEasting);
                    r.Add(this._radiusNorthing);
                    return r;
                }
            }

            #endregion Overrides

            #region Properties

            public SegmentFlags Flags
            {
                get { return this._flags.Value; }
                set { this._flags.Value = value; }
            }

            public DbId PointID
            {
                get { return this._pointID.Value; }
                set { this._pointID.Value = value; }
            }
            /// <summary>
            /// only defined if it is an arc
            /// </summary>
            public double? RadiusEasting
            {
                get { return this._radiusEasting.Value; }
                set { this._radiusEasting.Value = value; }
            }
            /// <summary>
            /// only defined if it is an arc
            /// </summary>
            public double? RadiusNorthing
            {
                get { return this._radiusNorthing.Value; }
                set { this._radiusNorthing.Value = value; }
            }
            #endregion Properties

            #region Enum

            /// <summary>
            /// These values differ from the TypeLine and TypeArc flag bits (1 and 2), so do not mix
            /// the two.
            /// </summary>
            public enum SegementTypes : int
            {
                Line = 0,
                Arc = 1
            }

            /// <summary>
            /// The 16 bits hold four 4-bit groups: type, options, first arc creation method, second
            /// arc creation method.
            /// </summary>
            [System.Flags]
            public enum SegmentFlags : int
            {
                // bit 0..3
                TypeLine = 0x0001,
                TypeArc = 0x0002,
                /// <summary>
                /// Mask out a group before comparing; for example (0x1312 &amp; TypeMask) ==
                /// TypeArc.
                /// </summary>
                TypeMask = 0x000f,

                // bit 4..7
                OptionCurveLeft = 0x0010,
                OptionStartFlat = 0x0020,
                OptionFlag = 0x00f0,


                // bit 8..11 Creation Arc1
                CreationArcDefault = 0x0000,
                CreationArc1Radius = 0x0100, // start/end stored with radius
                CreationArc1Delta = 0x0200,
                CreationArc1DegArc = 0x0300, // degrees per arc
                CreationArc1DegCrd = 0x0400, // degrees per chord
                CreationArc1Mask = 0x0f00,

                // bit 12..15 Creation Arc2
                CreationArc2NotUsed = 0x0000,
                CreationArc2Delta = 0x1000,
                CreationArc2Length = 0x2000,
                CreationArc2Chord = 0x3000,
                CreationArc2Tangent = 0x4000,
                CreationArc2Midord = 0x5000,
                CreationArc2External = 0x6000,
                CreationArc2Mask = 0xf000,

                // bit 16..19 and 20..23 of the 32 stored: how an arc was fitted
                CenterKnownRadChord = 0x10000,
                CenterKnownRadMidPt = 0x20000,
                CenterKnownChordChord = 0x30000,
                CenterKnownChordMidPc = 0x40000,
                CenterKnownMask = 0xf0000,

                TangencyInPtOutPt = 0x100000,
                TangencyInPtTan = 0x200000,
                TangencyInTanOutPt = 0x300000,
                TangencyInTanOutTan = 0x400000,
                TangencyOutTan = 0x500000,
                TangencyInTan = 0x600000,
                TangencyMask = 0xf00000
            }

            #endregion Enum
        }
    }
}
