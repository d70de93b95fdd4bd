using System;
using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Database record for a level stakeout.
    /// </summary>
    public class StakeoutLevel : SurveyFileRecord
    {
        /// <summary>
        /// Field order below matches the order returned by RecordFields, which is the storage
        /// order; reordering the list changes how existing files are read and written.
        /// </summary>
        private  UInt16FlagField<StakeDeltaFlags> _deltaFlags = new UInt16FlagField<StakeDeltaFlags>("DeltaFlags");
        private DbidField _levelLoopID = new DbidField("LoopID");
        private DbidField _asStakedObservationID = new DbidField("AsStakedObservationID");
        private DbidField _designPointID = new DbidField("DesignPointID");
        private DbidField _asStatkedPointID = new DbidField("AsStakedPointID");
        private DoubleField _designElevation = new DoubleField("DesignElevation");
        private DoubleField _deltaElevation = new DoubleField("DeltaElevation");

        #region constructor
        /// <summary>
        /// StakeoutLevel is stored in place rather than appended, unlike the other records here.
        /// </summary>
        public StakeoutLevel()
            : base(StorageClass.InPlace)
        {
            this.DeltaFlags         = 0;
            // Null elevations mean "not recorded"; the setters pass null through to the field
            // unchanged.
            this.DesignElevation    = null;
            this.DeltaElevation     = null;
        }
        #endregion

        #region Properties
        #region SurveyFileRecord overrides
        public override string RecordName { get { return "StakeoutLevel"; } }
        public override RecordType Type { get { return RecordType.LevelStakeout; } }
        /// <summary>
        /// Returns a new list on every call; the order is the on-disk field order, so new fields
        /// belong at the end and existing ones must not move.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> items = new List<ISurveyFileRecordField>();
                items.Add(_deltaFlags);
                items.Add(_levelLoopID);
                items.Add(_asStakedObservationID);
                items.Add(_designPointID);
                // The field is registered as "AsStakedPointID" even though the member name
                // differs; the string is what the file uses.
                items.Add(_asStatkedPointID);
                items.Add(_designElevation);
                items.Add(_deltaElevation);
                return items;
            }
        }
        #endregion

        public StakeDeltaFlags DeltaFlags
        {
            get { return _deltaFlags.Value; }
            set { _deltaFlags.Value = value; }
        }

        public DbId LoopID
        {
            get { return _levelLoopID.Value; }
            set { _levelLoopID.Value = value; }
        }

        public DbId AsStakedObservationID
        {
            get { return _asStakedObservationID.Value; }
            set { _asStakedObservationID.Value = value; }
        }

        public DbId DesignPointID
        {
            get { return _designPointID.Value; }
            set { _designPointID.Value = value; }
        }

        public DbId AsStakedPointID
        {
            get { return _asStatkedPointID.Value; }
            set { _asStatkedPointID.Value = value; }
        }

        public double? DesignElevation
        {
            get { return this._designElevation.Value; }
            set { _designElevation.Value = value; }
        }

        public double? DeltaElevation
        {
            get { return this._deltaElevation.Value; }
            set { _deltaElevation.Value = value; }
        }
        #endregion // Properties
    }
}
