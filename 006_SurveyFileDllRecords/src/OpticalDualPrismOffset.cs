using System;
using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Links the two prism observations of a dual-prism offset to their setup and to the point they
    /// produced, with flags choosing whose prism height is used.
    /// </summary>
    public class OpticalDualPrismOffset : SurveyFileRecord
    {
        #region Enumerations
        /// <summary>
        /// Bit values so both options can be set at once: 1 | 2 gives 3, meaning both prism heights
        /// are used.
        /// </summary>
        [Flags]
        public enum OffsetFlags
        {
            UsePrismAHeight = 1,
            UsePrismBHeight = 2,
        }
        #endregion

        #region Private fields
        DbidField _prismAObservation = new DbidField("PrismAObservation");
        DbidField _prismBObservation = new DbidField("PrismBObservation");
        DbidField _setupID = new DbidField("SetupID");
        DbidField _storedPointID = new DbidField("StoredPoint");
        UInt32FlagField<OffsetFlags> _flags = new UInt32FlagField<OffsetFlags>("Flags");
        #endregion

        #region Constructors
        public OpticalDualPrismOffset()
            : base(StorageClass.Append)
        {
            // Zero means no option is set, so neither prism height is used.
            Flags = 0;
        }
        #endregion

        #region Attributes
        public override string RecordName
        {
            get { return "DualPrismOffset"; }
        }

        public override RecordType Type
        {
            get { return RecordType.DualPrismOffset; }
        }

        /// <summary>
        /// Stored in this order, with the flags last; changing the order changes the file layout.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> rval = new List<ISurveyFileRecordField>();
                rval.Add(_prismAObservation);
                rval.Add(_prismBObservation);
                rval.Add(_setupID);
                rval.Add(_storedPointID);
                rval.Add(_flags);
                return rval;
            }
        }

        public DbId PrismAObservationID { get { return _prismAObservation.Value; } set { _prismAObservation.Value = value; } }

        public DbId PrismBObservationID { get { return _prismBObservation.Value; } set { _prismBObservation.Value = value; } }
        
        public DbId SetupID { get { return _setupID.Value; } set { _setupID.Value = value; } }

        public DbId StoredPointID { get { return _storedPointID.Value; } set { _storedPointID.Value = value; } }

        public OffsetFlags Flags { get { return _flags.Value; } set { _flags.Value = value; } }
        #endregion
    }
}
