namespace SurveyFileDll.Records
{
    using SurveyFileDll.Records.Fields;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a StakeoutPoint record in a JobXML file
    /// </summary>
    public class StakeoutPoint : SurveyFileRecord
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the StakeoutPoint class
        /// </summary>
        public StakeoutPoint()
            : base(StorageClass.InPlace)
        {
            // The literal 0 converts implicitly to any enum in C#, so this clears every flag
            // without naming one. Field initializers run before this body, so each property setter
            // here writes into an existing field object.
            this.DeltaFlags = 0;

            // Design coordinates start as null rather than 0 so that a value that was never set
            // can be told apart from a real zero coordinate.
            this.DesignNorthing = null;
            this.DesignEasting = null;
            this.DesignElevation = null; ;

            // Initialize nullable properties
            this.DeltaNorthing = null;
            // Deltas start as null for the same reason: a delta of 0 would claim the point was
            // staked exactly on design.
            this.DeltaEasting = null;
            this.DeltaElevation = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the record
        /// </summary>
        public override string RecordName
        {
            // The record name is a constant and has to match the record's name in the job file for
            // reading and writing to line up.
            get { return "StakeoutPoint"; }
        }

        /// <summary>
        /// Gets the Type of the record
        /// </summary>
        public override SurveyFileRecord.RecordType Type
        {
            // This must agree with RecordName; both identify the same record kind.
            get { return SurveyFileRecord.RecordType.StakeoutPoint; }
        }

        /// <summary>
        /// Gets the list of fields in the record
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                // Each call builds a new list, so adding or removing items in the returned list
                // never changes the record itself. The field objects inside it are shared, though,
                // so setting a field's value through the list does change this record.
                List<ISurveyFileRecordField> fields = new List<ISurveyFileRecordField>();
                // The order of the adds is the field order in the file. Reordering, inserting or
                // dropping an entry changes how records are read and written.
                fields.Add(this._deltaFlags);
                fields.Add(this._asStakedObservationID);
                fields.Add(this._designPointID);
                fields.Add(this._designNorthing);
                fields.Add(this._designEasting);
                fields.Add(this._designElevation);
                fields.Add(this._deltaNorthing);
                fields.Add(this._deltaEasting);
                fields.Add(this._deltaElevation);

                return fields;
            }
        }

        /// <summary>
        /// Gets or sets the DeltaFlags field
        /// </summary>
        public StakeDeltaFlags DeltaFlags
        {
            // Every property forwards to its private field object, which holds the only copy of
            // the value. No value is stored twice.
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
        /// Gets or sets the DesignNorthing field
        /// </summary>
        public double? DesignNorthing
        {
            get { return this._designNorthing.Value; }
            set { this._designNorthing.Value = value; }
        }

        /// <summary>
        /// Gets or sets the DesignEasting field
        /// </summary>
        public double? DesignEasting
        {
            get { return this._designEasting.Value; }
            set { this._designEasting.Value = value; }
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
        /// Gets or sets the DeltaNorthing field
        /// </summary>
        public double? DeltaNorthing
        {
            get { return this._deltaNorthing.Value; }
            set { this._deltaNorthing.Value = value; }
        }

        /// <summary>
        /// Gets or sets the DeltaEasting field
        /// </summary>
        public double? DeltaEasting
        {
            get { return this._deltaEasting.Value; }
            set { this._deltaEasting.Value = value; }
        }

        /// <summary>
        /// Gets or sets the DeltaElevation field
        /// </summary>
        public double? DeltaElevation
        {
            get { return this._deltaElevation.Value; }
            set { this._deltaElevation.Value = value; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// The string given to each field is its name in the file and is separate from the C#
        /// member name. Renaming the member leaves the file format unchanged; changing the string
        /// does not.
        /// </summary>
        private UInt16FlagField<StakeDeltaFlags> _deltaFlags = new UInt16FlagField<StakeDeltaFlags>("DeltaFlags");
        private DbidField _asStakedObservationID = new DbidField("AsStakedObservationID");
        private DbidField _designPointID = new DbidField("DesignPointID");
        private DoubleField _designNorthing = new DoubleField("DesignNorthing");
        private DoubleField _designEasting = new DoubleField("DesignEasting");
        private DoubleField _designElevation = new DoubleField("DesignElevation");
        private DoubleField _deltaNorthing = new DoubleField("DeltaNorthing");
        private DoubleField _deltaEasting = new DoubleField("DeltaEasting");
        private DoubleField _deltaElevation = new DoubleField("DeltaElevation");

        #endregion
    }
}
