namespace SurveyFileDll.Records
{
    using SurveyFileDll.Records.Fields;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a StakeoutSlope record in a JobXML file
    /// </summary>
    public class StakeoutSlope : SurveyFileRecord
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the StakeoutSlope class
        /// </summary>
        public StakeoutSlope()
            : base(StorageClass.InPlace)
        {
            // Clearing every flag with 0 relies on the C# implicit conversion of the literal 0 to
            // an enum. The field objects were already created by their initializers before this
            // body runs.
            DeltaFlags = 0;
            // Values start as null so that "not recorded" is kept apart from a measured or design
            // value of 0.
            DesignStation = null;
            AsStakedElevation = null;
            DesignElevation = null;
            AheadOnStation = null;
            HorizontalToHinge = null;
            VerticalToHinge = null;
            // The centreline offsets exist only on this record, not on StakeoutPointSlope. They
            // also start as null.
            HorizontalToCenterline = null;
            VerticalToCenterline = null;

            // Cut is the zero member of SlopeUsed, so this is the same as the enum default.
            UsedSlope = SlopeUsed.Cut;
            // StakingSide has no member with value 0, so an unset enum would hold an unnamed
            // value. Setting Right here makes sure a new record always starts with a declared
            // side.
            Side = StakingSide.Right;
            // All remaining slope and reference values start as unrecorded.
            DesignSlope = null;
            ObservedSlope = null;
            ReferenceOffset = null;
            ReferenceDesignNorth = null;
            ReferenceDesignEast = null;
            ReferenceDesignElevation = null;
            ReferenceDeltaNorth = null;
            ReferenceDeltaEast = null;
            ReferenceDeltaElevation = null;
        }

        #endregion

        /// <summary>
        /// An enumeration of the what slope is used when staking a point slope.
        /// </summary>
        public enum SlopeUsed
        {
            /// <summary>
            /// The cut slope is to be used
            /// </summary>
            Cut,

            /// <summary>
            /// The fill slope is to be used
            /// </summary>
            Fill
        }

        /// <summary>
        /// An enumeration of the side of the road where the offset occurred
        /// </summary>
        public enum StakingSide
        {
            /// <summary>
            /// The Right side of the road
            /// </summary>
            Right = 1,

            /// <summary>
            /// The left side of the road
            /// </summary>
            Left = 2
        }

        #region Properties

        /// <summary>
        /// Gets the name of the record
        /// </summary>
        public override string RecordName
        {
            // This name must match the record's name in the job file.
            get { return "StakeoutSlope"; }
        }

        /// <summary>
        /// Gets the Type of the record
        /// </summary>
        public override SurveyFileRecord.RecordType Type
        {
            // This must agree with RecordName.
            get { return SurveyFileRecord.RecordType.StakeoutSlope; }
        }

        /// <summary>
        /// Gets the list of fields in the record
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                // A fresh list is returned each time. Only the field objects in it are shared with
                // the record.
                var fields = new List<ISurveyFileRecordField>();
                // The list order is the file order. Side comes right after the hinge offsets and
                // before the centreline offsets, so reordering changes the layout.
                fields.Add(this._deltaFlags);
                fields.Add(this._asStakedObservationID);
                // This record points to a design line rather than a design point, which is what
                // StakeoutPoint and StakeoutPointSlope use.
                fields.Add(this._designLineID);
                fields.Add(this._designStation);
                fields.Add(this._asStakedElevation);
                fields.Add(this._designElevation);
                fields.Add(this._aheadOnStation);
                fields.Add(this._horizontalToHinge);
                fields.Add(this._verticalToHinge);
                // Side is stored as an enum field among the numeric fields. Its numbers are 1 for
                // Right and 2 for Left, not 0 and 1.
                fields.Add(this._side);
                fields.Add(this._horizontalToCenterline);
                fields.Add(this._verticalToCenterline);
                // UsedSlope comes after the centreline offsets here. In StakeoutPointSlope it
                // follows the hinge offsets instead, so the two layouts do not line up position
                // for position.
                fields.Add(this._usedSlope);
                fields.Add(this._designSlope);
                fields.Add(this._observedSlope);
                fields.Add(this._referenceOffset);
                fields.Add(this._referenceDesignNorth);
                fields.Add(this._referenceDesignEast);
                fields.Add(this._referenceDesignElevation);
                fields.Add(this._referenceDeltaNorth);
                fields.Add(this._referenceDeltaEast);
                fields.Add(this._referenceDeltaElevation);

                return fields;
            }
        }

        /// <summary>
        /// Gets or sets the DeltaFlags field
        /// </summary>
        public StakeDeltaFlags DeltaFlags
        {
            get { return this._deltaFlags.Value; }
            set { this._deltaFlags.Value = value; }
        }

        /// <summary>
        /// Gets or sets the AsStakedObservationID field
        /// </summary>
        public DbId AsStakedObservationID
        {
            get { return this._asStakedObservationID.Value; }
            set { this._asStakedObservationID.Value = value; }
        }

        /// <summary>
        /// Gets or sets the DesignLineID field
        /// </summary>
        public DbId DesignLineID
        {
            get { return this._designLineID.Value; }
            set { this._designLineID.Value = value; }
        }

        /// <summary>
        /// Gets or sets the DesignStation field
        /// </summary>
        public double? DesignStation
        {
            get { return this._designStation.Value; }
            set { this._designStation.Value = value; }
        }

        /// <summary>
        /// Gets or sets the AsStakedElevation field
        /// </summary>
        public double? AsStakedElevation
        {
            get { return this._asStakedElevation.Value; }
            set { this._asStakedElevation.Value = value; }
        }

        /// <summary>
        /// Gets or sets the DesignElevation field
        /// </summary>
        public double? DesignElevation
        {
            get { return this._designElevation.Value; }
            set { this._designElevation.Value = value; }
        }

        /// <summary>
        /// Gets or sets the AheadOnStation field
        /// </summary>
        public double? AheadOnStation
        {
            get { return this._aheadOnStation.Value; }
            set { this._aheadOnStation.Value = value; }
        }

        /// <summary>
        /// Gets or sets the HorizontalToHinge field
        /// </summary>
        public double? HorizontalToHinge
        {
            get { return this._horizontalToHinge.Value; }
            set { this._horizontalToHinge.Value = value; }
        }

        /// <summary>
        /// Gets or sets the VerticalToHinge field
        /// </summary>
        public double? VerticalToHinge
        {
            get { return this._verticalToHinge.Value; }
            set { this._verticalToHinge.Value = value; }
        }

        /// <summary>
        /// Gets or sets the Side field
        /// </summary>
        public StakingSide Side
        {
            // The property accepts any StakingSide value, including numbers other than 1 or 2 that
            // are cast to the enum. There is no range check here.
            get { return this._side.Value; }
            set { this._side.Value = value; }
        }

        /// <summary>
        /// Gets or sets the HorizontalToCenterline field
        /// </summary>
        public double? HorizontalToCenterline
        {
            get { return this._horizontalToCenterline.Value; }
            set { this._horizontalToCenterline.Value = value; }
        }

        /// <summary>
        /// Gets or sets the VerticalToCenterline field
        /// </summary>
        public double? VerticalToCenterline
        {
            get { return this._verticalToCenterline.Value; }
            set { this._verticalToCenterline.Value = value; }
        }

        /// <summary>
        /// Gets or sets the UsedSlope field
        /// </summary>
        public SlopeUsed UsedSlope
        {
            // This uses StakeoutSlope.SlopeUsed. Values from StakeoutPointSlope.SlopeUsed need a
            // cast to be assigned here.
            get { return this._usedSlope.Value; }
            set { this._usedSlope.Value = value; }
        }

        /// <summary>
        /// Gets or sets the DesignSlope field
        /// </summary>
        public double? DesignSlope
        {
            get { return this._designSlope.Value; }
            set { this._designSlope.Value = value; }
        }

        /// <summary>
        /// Gets or sets the ObservedSlope field
        /// </summary>
        public double? ObservedSlope
        {
            get { return this._observedSlope.Value; }
            set { this._observedSlope.Value = value; }
        }

        /// <summary>
        /// Gets or sets the ReferenceOffset field
        /// </summary>
        public double? ReferenceOffset
        {
            get { return this._referenceOffset.Value; }
            set { this._referenceOffset.Value = value; }
        }

        /// <summary>
        /// Gets or sets the ReferenceDesignNorth field
        /// </summary>
        public double? ReferenceDesignNorth
        {
            get { return this._referenceDesignNorth.Value; }
            set { this._referenceDesignNorth.Value = value; }
        }

        /// <summary>
        /// Gets or sets the ReferenceDesignEast field
        /// </summary>
        public double? ReferenceDesignEast
        {
            get { return this._referenceDesignEast.Value; }
            set { this._referenceDesignEast.Value = value; }
        }

        /// <summary>
        /// Gets or sets the ReferenceDesignElevation field
        /// </summary>
        public double? ReferenceDesignElevation
        {
            get { return this._referenceDesignElevation.Value; }
            set { this._referenceDesignElevation.Value = value; }
        }

        /// <summary>
        /// Gets or sets the ReferenceDeltaNorth field
        /// </summary>
        public double? ReferenceDeltaNorth
        {
            get { return this._referenceDeltaNorth.Value; }
            set { this._referenceDeltaNorth.Value = value; }
        }

        /// <summary>
        /// Gets or sets the ReferenceDeltaEast field
        /// </summary>
        public double? ReferenceDeltaEast
        {
            get { return this._referenceDeltaEast.Value; }
            set { this._referenceDeltaEast.Value = value; }
        }

        /// <summary>
        /// Gets or sets the ReferenceDeltaElevation field
        /// </summary>
        public double? ReferenceDeltaElevation
        {
            get { return this._referenceDeltaElevation.Value; }
            set { this._referenceDeltaElevation.Value = value; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The strings name the fields in the file and must stay exactly as written.
        /// </summary>
        private UInt16FlagField<StakeDeltaFlags> _deltaFlags = new UInt16FlagField<StakeDeltaFlags>("DeltaFlags");
        private DbidField _asStakedObservationID = new DbidField("AsStakedObservationID");
        private DbidField _designLineID = new DbidField("DesignLineID");
        private DoubleField _designStation = new DoubleField("DesignStation");
        private DoubleField _asStakedElevation = new DoubleField("AsStakedElevation");
        private DoubleField _designElevation = new DoubleField("DesignElevation");
        private DoubleField _aheadOnStation = new DoubleField("AheadOnStation");
        private DoubleField _horizontalToHinge = new DoubleField("HorizontalToHinge");
        private DoubleField _verticalToHinge = new DoubleField("VerticalToHinge");
        /// <summary>
        /// Side's field position follows the order in RecordFields, not the order these members are
        /// declared in.
        /// </summary>
        private EnumField<StakingSide> _side = new EnumField<StakingSide>("Side");
        private DoubleField _horizontalToCenterline = new DoubleField("HorizontalToCenterline");
        private DoubleField _verticalToCenterline = new DoubleField("VerticalToCenterline");
        private EnumField<SlopeUsed> _usedSlope = new EnumField<SlopeUsed>("UsedSlope");
        private DoubleField _designSlope = new DoubleField("DesignSlope");
        private DoubleField _observedSlope = new DoubleField("ObservedSlope");
        private DoubleField _referenceOffset = new DoubleField("ReferenceOffset");
        private DoubleField _referenceDesignNorth = new DoubleField("ReferenceDesignNorth");
        private DoubleField _referenceDesignEast = new DoubleField("ReferenceDesignEast");
        private DoubleField _referenceDesignElevation = new DoubleField("ReferenceDesignElevation");
        private DoubleField _referenceDeltaNorth = new DoubleField("ReferenceDeltaNorth");
        private DoubleField _referenceDeltaEast = new DoubleField("ReferenceDeltaEast");
        /// <summary>
        /// This string is the name under which the value is read and written. Changing it affects
        /// matching with existing files.
        /// </summary>
        private DoubleField _referenceDeltaElevation = new DoubleField("ReferenceDeltaElevaiton");

        #endregion
    }
}
