using System;
using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Database record containing an ordered list of centerline, profile or cross section segments.
    /// </summary>
    public class Alignment : SurveyFileRecord
    {
        private VariableStringField _description = new VariableStringField("Description");
        private DoubleField _startStation = new DoubleField("StartStation");
        private DbidField _startPointID = new DbidField("StartPointID");
        private DoubleField _startNorthing = new DoubleField("StartNorthing");
        private DoubleField _startEasting = new DoubleField("StartEasting");
        private DoubleField _startElevation = new DoubleField("StartElevation");
        private DbidField _layerID = new DbidField("LayerID");
        /// <summary>
        /// Each segment is a list element with its own sub-fields, stored after the start-point
        /// data.
        /// </summary>
        private ListField<Segment> _segments = new ListField<Segment>("Segments");

        #region constructor
        public Alignment()
            : base(StorageClass.Append)
        {
            // StartStation defaults to 0 while the start coordinates default to null, so a new
            // alignment has a station but no position.
            this.StartStation = 0;
            this.StartNorthing = null;
            this.StartEasting = null;
            this.StartElevation = null;
        }
        #endregion // constructor
        #region Properties
        #region SurveyFileRecord overrides
        /// <summary>
        /// The order of these fields is the storage order; the segment list comes last.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> items = new List<ISurveyFileRecordField>();
                items.Add(_description);
                items.Add(_startStation);
                items.Add(_startPointID);
                items.Add(_startNorthing);
                items.Add(_startEasting);
                items.Add(_startElevation);
                items.Add(_layerID);
                items.Add(_segments);
                return items;
            }
        }

        public override string RecordName { get { return "Alignment"; } }
        public override RecordType Type { get { return RecordType.Alignment; } }
        #endregion // SurveyFileRecord overrides

        public string Description
        {
            get { return _description.Value; }
            set { _description.Value = value; }
        }
        public double? StartStation
        {
            get { return _startStation.Value; }
            set { _startStation.Value = value; }
        }
        public DbId StartPointID
        {
            get { return _startPointID.Value; }
            set { _startPointID.Value = value; }
        }
        public double? StartNorthing
        {
            get { return _startNorthing.Value; }
            set { _startNorthing.Value = value; }
        }
        public double? StartEasting
        {
            get { return _startEasting.Value; }
            set { _startEasting.Value = value; }
        }
        public double? StartElevation
        {
            get {  return _startElevation.Value; }
            set {  _startElevation.Value = value; }
        }
        public DbId LayerID
        {
            get { return _layerID.Value; }
            set { _layerID.Value = value; }
        }
        public IList<Segment> Segments
        {
            get { return _segments.Value; }
        }

        #region Helper Class Segment
        public class Segment : ListFieldBaseClass
        {
            /// <summary>
            /// These plain segment-type numbers are separate from the type codes held in the low
            /// nibble of SegmentFlags.
            /// </summary>
            public enum SegementTypes
            {
                Line = 0,
                Arc = 1, 
                Spiral = 2, 
                VLine = 3, 
                VArc = 4, 
                VCirCurve = 5
            }

            /// <summary>
            /// Flags packs four 4-bit groups: bits 0-3 hold a segment type code (read with
            /// TypeMask), bits 4-7 hold options, bits 8-11 hold the first arc creation parameter,
            /// and bits 12-15 hold the second. Type codes are values, not single bits, so compare
            /// (Flags &amp; TypeMask) with a code instead of using HasFlag. For example, an arc
            /// built from radius and length that curves left is 0x2 | 0x10 | 0x100 | 0x2000 =
            /// 0x2112.
            /// </summary>
            [Flags]
            public enum SegmentFlags : int
            {
                TypeLine                = 0x1,
                TypeArc                 = 0x2,
                TypeSpiralClothoid      = 0x3,
                TypeVLine               = 0x4,
                TypeVArc                = 0x5,
                TypeVCirCurve           = 0x6,
                TypeInvalid             = 0x7,
                TypeSpiralCubic         = 0x8,
                TypeSpiralBloss         = 0x9,
                TypeSpiralKorean        = 0xA,
                TypeSpiralNSW           = 0xB,

                TypeMask                = 0xF,

                OptionCurveLeft         = 0x10,
                OptionStartFlat         = 0x20,
                OptionUsesPrev          = 0x40,
                OptionFlag              = 0xF0,

                /// <summary>
                /// CreationArcDefault is zero, so a new segment starts with no type code, no
                /// options and default creation values.
                /// </summary>
                CreationArcDefault      = 0x000,
                CreationArc1Radius      = 0x100,
                CreationArc1Delta       = 0x200,
                CreationArc1DegArc      = 0x300,
                CreationArc1DegCrd      = 0x400,
                CreationArc1Mask        = 0xF00,
                
                CreationArc2NotUsed     = 0x0000,
                CreationArc2Delta       = 0x1000,
                CreationArc2Length      = 0x2000,
                CreationArc2Chord       = 0x3000,
                CreationArc2Tangent     = 0x4000,
                CreationArc2Midord      = 0x5000,
                CreationArc2External    = 0x6000,
                CreationArc2Mask        = 0xF000,

                // Bits 16-23 of the 32 stored: how an arc was fitted (center known, tangency).
                CenterKnownRadChord     = 0x10000,
                CenterKnownRadMidPt     = 0x20000,
                CenterKnownChordChord   = 0x30000,
                CenterKnownChordMidPc   = 0x40000,
                CenterKnownMask         = 0xF0000,

                TangencyInPtOutPt       = 0x100000,
                TangencyInPtTan         = 0x200000,
                TangencyInTanOutPt      = 0x300000,
                TangencyInTanOutTan     = 0x400000,
                TangencyOutTan          = 0x500000,
                TangencyInTan           = 0x600000,
                TangencyMask            = 0xF00000
            }

            /// <summary>
            /// Stored as 32 bits, although only the low 16 bits are defined here.
            /// </summary>
            private UInt32FlagField<SegmentFlags> _flags            = new UInt32FlagField<SegmentFlags>("Flags");
            private DoubleField _northing                           = new DoubleField("Northing");
            private DoubleField _easting                            = new DoubleField("Easting");
            private DoubleField _elevation                          = new DoubleField("Elevation");
            private DoubleField _paramA                             = new DoubleField("ParamA");
            private DoubleField _paramB                             = new DoubleField("ParamB");
            private DoubleField _paramC                             = new DoubleField("ParamC");
            private DoubleField _startGrade                         = new DoubleField("StartGrade");
            private DoubleField _endGrade                           = new DoubleField("EndGrade");

            #region constructor
            public Segment() : base("AlignmentSegment")
            {
                this.Flags              = SegmentFlags.CreationArcDefault;
                this.Northing           = null;
                this.Easting            = null;
                this.Elevation          = null;
                this.ParamA             = null;
                this.ParamB             = null;
                this.ParamC             = null;
                this.StartGrade         = null;
                this.EndGrade           = null;
            }
            #endregion // constructor
            #region overrides
            /// <summary>
            /// Sub-field order is the storage order of each segment within the list.
            /// </summary>
            protected override IList<ISurveyFileRecordField> SubFields
            {
                get 
                {
                    List<ISurveyFileRecordField> items = new List<ISurveyFileRecordField>();
                    items.Add(_flags);
                    items.Add(_northing);
                    items.Add(_easting);
                    items.Add(_elevation);
                    items.Add(_paramA);
                    items.Add(_paramB);
                    items.Add(_paramC);
                    items.Add(_startGrade);
                    items.Add(_endGrade);
                    return items;
                }
            }

            #endregion

            #region properties
            public SegmentFlags Flags
            {
                get { return _flags.Value; }
                set { _flags.Value = value; }
            }

            public double? Northing
            {
                get { return _northing.Value; }
                set { _northing.Value = value; }
            }

            public double? Easting
            {
                get { return _easting.Value; }
                set { _easting.Value = value; }
            }

            public double? Elevation
            {
                get { return _elevation.Value; }
                set { _elevation.Value = value; }
            }

            public double? ParamA
            {
                get { return _paramA.Value; }
                set { _paramA.Value = value; }
            }

            public double? ParamB
            {
                get { return _paramB.Value; }
                set { _paramB.Value = value; }
            }

            public double? ParamC
            {
                get { return _paramC.Value; }
                set { _paramC.Value = value; }
            }

            public double? StartGrade
            {
                get { return _startGrade.Value; }
                set { _startGrade.Value = value; }
            }

            public double? EndGrade
            {
                get { return _endGrade.Value; }
                set { _endGrade.Value = value; }
            }
            #endregion
        }
        #endregion // segment helper class
        #endregion // properties
    }
}
