using System;
using System.Collections.Generic;
using System.Linq;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// ADJUSTMENT record, containing an ordered list of dbids for both adjusted and replaced.
    /// </summary>
    public class Adjustment : SurveyFileRecord
    {
        public enum Types
        {
            Scale = 1,
            Translate = 2,
            Rotate = 3,
            Traverse = 4,
            Level = 5
        }
        /// <summary>
        /// Both sets are ordered lists of record ids; they expose no setter, so callers edit the
        /// list returned by the field in place.
        /// </summary>
        private DbidListField _adjustedSet = new DbidListField("AdjustedSet");
        private DbidListField _replacedSet = new DbidListField("ReplacedSet");
        private EnumField<Types> _adjustmentType = new EnumField<Types>("Type");

        #region constructor
        public Adjustment()
            : base(StorageClass.Append)
        {
            // A new adjustment defaults to Scale, since the Types enum has no zero or "none"
            // value.
            this.AdjustmentType = Types.Scale;
        }
        #endregion // constructor
        #region Properties
        #region SurveyFileRecord overrides
        /// <summary>
        /// The record name is plural here while the other records use the singular form.
        /// </summary>
        public override string RecordName { get { return "Adjustments"; } }
        public override RecordType Type { get { return RecordType.Adjustments; } }

        /// <summary>
        /// Storage order is adjusted set, replaced set, then type.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> items = new List<ISurveyFileRecordField>();
                items.Add(_adjustedSet);
                items.Add(_replacedSet);
                items.Add(_adjustmentType);
                return items;
            }
        }
        #endregion // SurveyFileRecord
        public Types AdjustmentType
        {
            get { return _adjustmentType.Value; }
            set { _adjustmentType.Value = value; }
        }

        public IList<DbId> AdjustedSet
        {
            get { return _adjustedSet.Value; }
        }

        public IList<DbId> ReplacedSet
        {
            get { return _replacedSet.Value; }
        }
        #endregion // properties
    }
}
