namespace SurveyFileDll.Records
{
    using SurveyFileDll.Records.Fields;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a StakeoutPointSlope record in a JobXML file
    /// </summary>
    public class StakeoutPointSlope : SurveyFileRecord
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the StakeoutPointSlope class
        /// </summary>
        public StakeoutPointSlope()
            : base(StorageClass.InPlace)
        {
            // Assigning 0 clears all delta flags. This runs after the field initializers, so the
            // field objects already exist when the setters are called.
            this.DeltaFlags = 0;
            // Measured and design values start as null, meaning "not recorded", so they can be
            // told apart from a real 0.
            this.DesignAzimuth = null;
            this.AsStakedElevation = null;
            this.DesignElevation = null;
            this.AheadOnStation = null;
            this.HorizontalToHinge = null;
            this.VerticalToHinge = null;

            // UsedSlope is not nullable and always holds a value. Cut is also the enum's zero
            // value, so this matches default(SlopeUsed).
            this.UsedSlope = SlopeUsed.Cut;
            // Slope and reference values start as null. Only the enum fields above get a concrete
            // starting value.
            this.DesignSlope = null;
            this.ObservedSlope = null;
            this.ReferenceOffset = null;
            this.ReferenceDesignNorth = null;
            this.ReferenceDesignEast = null;
            this.ReferenceDesignElevation = null;
            this.ReferenceDeltaNorth = null;
            this.ReferenceDeltaEast = null;
            this.ReferenceDeltaElevation = null;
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

        #region Properties

        /// <summary>
        /// Gets the name of the record
        /// </summary>
        public override string RecordName
        {
            // This name must match the record's name in the job file.
            get { return "StakeoutPointSlope"; }
        }

        /// <summary>
        /// Gets the Type of the record
        /// </summary>
        public override SurveyFileRecord.RecordType Type
        {
            // This must stay consistent with RecordName.
            get { return SurveyFileRecord.RecordType.StakeoutPointSlope; }
        }

        /// <summary>
        /// Gets the list of fields in the record
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                // A new list is built on every call. Changing the list does not change the record,
                // but the field objects in it belong to this record.
                List<ISurveyFileRecordField> fields = new List<ISurveyFileRecordField>();
                // The add order defines the field order in the file. UsedSlope sits between the
                // hinge offsets and the design slope, and moving it changes the layout.
                fields.Add(this._deltaFlags);
                fields.Add(this._asStakedObservationID);
                fields.Add(this._designPointID);
                fields.Add(this._designAzimuth);
                fields.Add(this._asStakedElevation);
                fields.Add(this._designElevation);
                fields.Add(this._aheadOnStation);
                fields.Add(this._horizontalToHinge);
                fields.Add(this._verticalToHinge);
                // The enum field is stored in the same position as the numeric fields. Its order
                // in the list matters just as much.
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
        /// Gets or sets the DesignPointID field
        /// </summary>
        public DbId DesignPointID
        {
            get { return this._designPointID.Value; }
            set { this._designPointID.Value = value; }
        }

        /// <summary>
        /// Gets or sets the DesignAzimuth field
        /// </summary>
        public double? DesignAzimuth
        {
            get { return this._designAzimuth.Value; }
            set { this._designAzimuth.Value = value; }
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
        /// Gets or sets the UsedSlope field
        /// </summary>
        public SlopeUsed UsedSlope
        {
            // Only the enum members Cut and Fill are declared. A value cast from any other number
            // is still accepted by the property.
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
        /// Field name strings are the names used in the file, not the C# names. They must be kept
        /// exactly as written to stay compatible with existing files.
        /// </summary>
        private UInt16FlagField<StakeDeltaFlags> _deltaFlags = new UInt16FlagField<StakeDeltaFlags>("DeltaFlags");
        private DbidField _asStakedObservationID = new DbidField("AsStakedObservationID");
        private DbidField _designPointID = new DbidField("DesignPointID");
        private DoubleField _designAzimuth = new DoubleField("DesignAzimuth");
        private DoubleField _asStakedElevation = new DoubleField("AsStakedElevation");
        private DoubleField _designElevation = new DoubleField("DesignElevation");
        private DoubleField _aheadOnStation = new DoubleField("AheadOnStation");
        private DoubleField _horizontalToHinge = new DoubleField("HorizontalToHinge");
        private DoubleField _verticalToHinge = new DoubleField("VerticalToHinge");
        /// <summary>
        /// This is declared as the SlopeUsed nested in this class. StakeoutSlope declares its own
        /// SlopeUsed, and the two are different types, even though their members match.
        /// </summary>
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
        /// This string is the name the field is read and written under, so changing it changes
        /// which element is matched in the file.
        /// </summary>
        private DoubleField _referenceDeltaElevation = new DoubleField("ReferenceDeltaElevaiton");

        #endregion
    }
}
