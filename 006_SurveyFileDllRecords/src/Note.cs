using SurveyFileDll.Records.Fields;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    public class Note : SurveyFileRecord
    {
        #region Private fields

        private EnumField<NoteTypes> _type = new EnumField<NoteTypes>("NoteType");
        /// <summary>
        /// Refers to another record by its DbId; nothing here checks that the target exists.
        /// </summary>
        private DbidField _linkedRecordID = new DbidField("LinkedRecord");
        private VariableStringField _text = new VariableStringField("NoteText");

        #endregion Private fields

        #region Default constructor

        /// <summary>
        /// Notes default to the User type; the values run from 1, so a zero type matches no named
        /// member.
        /// </summary>
        public Note()
            : base(StorageClass.Append)
        {
            this.NoteType = NoteTypes.User;
        }

        #endregion Default constructor

        #region Overrides

        public override string RecordName
        {
            get { return "Note"; }
        }

        public override RecordType Type
        {
            get { return RecordType.Note; }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> r = new List<ISurveyFileRecordField>();
                // Field order defines the stored layout; keep it unchanged for compatibility with
                // existing files.
                r.Add(this._type);
                r.Add(this._linkedRecordID);
                r.Add(this._text);
                return r;
            }
        }

        #endregion Overrides

        #region Properties

        public NoteTypes NoteType
        {
            get { return this._type.Value; }
            set { this._type.Value = value; }
        }

        public DbId LinkedRecord
        {
            get { return this._linkedRecordID.Value; }
            set { this._linkedRecordID.Value = value; }
        }

        /// <summary>
        /// Variable-length text, so notes have no fixed size limit in this class.
        /// </summary>
        public string NoteText
        {
            get { return this._text.Value; }
            set { this._text.Value = value; }
        }

        #endregion Properties

        #region Enum
        public enum NoteTypes : int
        {
            Debug = 1,
            System = 2,
            User = 3,
            Image = 4,
            Ruler = 5
        }
        #endregion Enum
    }
}
