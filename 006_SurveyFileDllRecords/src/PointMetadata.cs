using SurveyFileDll.Records.Fields;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    public class PointMetadata : SurveyFileRecord
    {
        #region Private fields

        private VariableStringField _name = new VariableStringField("PointName");
        private VariableStringField _description = new VariableStringField("PointDescription");
        private DbidField _reductionId = new DbidField("ReductionID");

        #endregion Private fields

        #region Default constructors

        /// <summary>
        /// No defaults are set, so every field keeps its own initial value.
        /// </summary>
        public PointMetadata()
            : base(StorageClass.Append)
        {
        }

        #endregion Default constructors

        #region Overrides

        public override string RecordName
        {
            get { return "PointMetadata"; }
        }

        public override RecordType Type
        {
            get { return RecordType.PointMetadata; }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> fields = new List<ISurveyFileRecordField>();
                // Name, description, reduction id is the stored order; changing it breaks reading
                // existing files.
                fields.Add(this._name);
                fields.Add(this._description);
                fields.Add(this._reductionId);
                return fields;
            }
        }

        #endregion Overrides

        #region Properties

        public string PointName
        {
            get { return _name.Value; }
            set { _name.Value = value; }
        }

        public string PointDescription
        {
            get { return _description.Value; }
            set { _description.Value = value; }
        }

        /// <summary>
        /// Links to the PointReduction record holding the computed coordinates for this point.
        /// </summary>
        public DbId ReductionID
        {
            get { return this._reductionId.Value; }
            set { this._reductionId.Value = value; }
        }

        #endregion Properties
    }
}
