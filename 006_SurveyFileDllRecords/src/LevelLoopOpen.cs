using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Opens a leveling loop with a name, the opening benchmark and a description.
    /// </summary>
    public class LevelLoopOpen : SurveyFileRecord
    {
        private VariableStringField _loopName = new VariableStringField("LoopName");
        /// <summary>
        /// The stored field name is the same one LevelLoopClose uses for its closing benchmark.
        /// </summary>
        private DbidField _openingBenchmarkId = new DbidField("CBM_ID");
        private VariableStringField _description = new VariableStringField("Description");

        public LevelLoopOpen() : base(StorageClass.Append) { }

        public override string RecordName
        {
            get { return "LevelLoopOpen"; }
        }

        public override RecordType Type
        {
            get { return RecordType.LevelLoopOpen; }
        }

        /// <summary>
        /// Binary layout order. Changing it breaks reading of existing records.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                var fields = new List<ISurveyFileRecordField>();

                fields.Add(_loopName);
                fields.Add(_openingBenchmarkId);
                fields.Add(_description);

                return fields;
            }
        }

        public string LoopName
        {
            get { return _loopName.Value; }
            set { _loopName.Value = value; }
        }

        public DbId OpeningBenchmarkID
        {
            get { return _openingBenchmarkId.Value; }
            set { _openingBenchmarkId.Value = value; }
        }

        public string LoopDescription
        {
            get { return _description.Value; }
            set { _description.Value = value; }
        }
    }
}
