using System;
using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// One levelling peg test: four staff readings taken in two setups, the distance between the
    /// pegs, and the resulting reading error, stored as a single appended record.
    /// </summary>
    public class LevelPegTest : SurveyFileRecord
    {
        #region Fields
        DoubleField _readingA1 = new DoubleField("ReadingA1");
        DoubleField _readingB1 = new DoubleField("ReadingB1");
        DoubleField _readingA2 = new DoubleField("ReadingA2");
        DoubleField _readingB2 = new DoubleField("ReadingB2");
        DoubleField _horizontalDistance = new DoubleField("HorizontalDistance");
        DoubleField _readingError = new DoubleField("ReadingError");
        #endregion

        #region Constructors
        public LevelPegTest()
            : base(StorageClass.Append)
        {
            // Every value starts null so a record built in code holds no readings until they are
            // set; null marks a reading as not given, as distinct from zero.
            ReadingA1 = null;
            ReadingB1 = null;
            ReadingA2 = null;
            ReadingB2 = null;
            HorizontalDistance = null;
            ReadingError = null;
        }
        #endregion

        #region Attributes
        /// <summary>
        /// This name and the Type below identify the record in the file and must stay in step with
        /// each other.
        /// </summary>
        public override string RecordName
        {
            get { return "LevelPegTest"; }
        }

        public override RecordType Type
        {
            get { return RecordType.LevelPegTest; }
        }

        /// <summary>
        /// The list order is the order fields are stored and read back, so reordering or inserting
        /// entries here changes the file layout and breaks reading of existing files.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> rval = new List<ISurveyFileRecordField>();
                rval.Add(_readingA1);
                rval.Add(_readingB1);
                rval.Add(_readingA2);
                rval.Add(_readingB2);
                rval.Add(_horizontalDistance);
                rval.Add(_readingError);
                return rval;
            }
        }

        public double? ReadingA1 { get { return _readingA1.Value; } set { _readingA1.Value = value; } }

        public double? ReadingB1 { get { return _readingB1.Value; } set { _readingB1.Value = value; } }
        
        public double? ReadingA2 { get { return _readingA2.Value; } set { _readingA2.Value = value; } }
        
        public double? ReadingB2 { get { return _readingB2.Value; } set { _readingB2.Value = value; } }

        public double? HorizontalDistance { get { return _horizontalDistance.Value; } set { _horizontalDistance.Value = value; } }

        public double? ReadingError { get { return _readingError.Value; } set { _readingError.Value = value; } }
        #endregion
    }
}
