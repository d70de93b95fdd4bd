using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// List of point record IDs and nothing else.
    /// </summary>
    public class DesignPoints : SurveyFileRecord
    {
        #region Fields
        /// <summary>
        /// IDs refer to other records in the same store.
        /// </summary>
        private readonly DbidListField _points = new DbidListField("Points");
        #endregion //Fields

        #region Constructor
        public DesignPoints() : base(StorageClass.Append) {}
        #endregion  //Constructor


        #region Properties
        public override string RecordName { get { return "DesignPoints"; } }
        public override RecordType Type { get { return RecordType.DesignPoints; } }
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                var fields = new List<ISurveyFileRecordField>();
                fields.Add(_points);
                return fields;
            }
        }
        public List<DbId> Points
        {
            get { return _points.Value; }
            set { _points.Value = value; }
        }

        #endregion //Properties
    }
}
