using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Closes a leveling loop. It references the loop and the closing benchmark, and may hold a
    /// known elevation at the close.
    /// </summary>
    public class LevelLoopClose : SurveyFileRecord
    {
        private DbidField _loopId = new DbidField("LoopID");
        private DbidField _closingBenchmarkId = new DbidField("CBM_ID");
        private VariableStringField _description = new VariableStringField("Description");
        private DoubleField _knownElevationAtClose = new DoubleField("KnownElevationAtClose");

        /// <summary>
        /// The known elevation starts null, so a close without a known elevation is kept apart from
        /// one at elevation zero.
        /// </summary>
        public LevelLoopClose() : base(StorageClass.Append)
        {
            KnownElevationAtClose = null;
        }
        
        public override string RecordName
        {
            get { return "LevelLoopClose"; }
        }

        public override RecordType Type
        {
            get { return RecordType.LevelLoopClose; }
        }

        /// <summary>
        /// Binary layout order. The loop ID is written first, then the benchmark, description and
        /// elevation.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                var fields = new List<ISurveyFileRecordField>();

                fields.Add(_loopId);
                fields.Add(_closingBenchmarkId);
                fields.Add(_description);
                fields.Add(_knownElevationAtClose);

                return fields;
            }
        }

        public DbId LoopID
        {
            get { return _loopId.Value; }
            set { _loopId.Value = value; }
        }

        public DbId ClosingBenchmarkID
        {
            get { return _closingBenchmarkId.Value; }
            set { _closingBenchmarkId.Value = value; }
        }

        public string LoopDescription
        {
            get { return _description.Value; }
            set { _description.Value = value; }
        }

        public double? KnownElevationAtClose
        {
            get { return _knownElevationAtClose.Value; }
            set { _knownElevationAtClose.Value = value; }
        }
    }
}
