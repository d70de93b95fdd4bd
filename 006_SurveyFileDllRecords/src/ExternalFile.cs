using SurveyFileDll.Records.Fields;
using System;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Records a file attached to the job: its type, its state flags, a link to another record, and
    /// its name.
    /// </summary>
    public class ExternalFile : SurveyFileRecord
    {
        /// <summary>
        /// The values are numbered from Unknown = 0 in declaration order. Inserting or reordering
        /// members changes the meaning of values already stored, so new types belong at the end.
        /// </summary>
        public enum ExternalFileTypes
        {
            Unknown = 0,
            Feature,
            Picture,
            Basemap,
            Road,
            PostProcess,
            ResultsText,
            XsltReport,
        }

        /// <summary>
        /// These are bit flags stored in a 16-bit field, so at most 16 flags fit. A value of 0
        /// means no flag is set.
        /// </summary>
        [Flags]
        public enum FileFlags
        {
            Loaded = 0x0001,
            CsvWithHeader = 0x0002,
        }


        /// <summary>
        /// This is the storage order of the fields: flags, type, link, name. The variable-length
        /// name comes last.
        /// </summary>
        private UInt16FlagField<FileFlags> _fileFlags = new UInt16FlagField<FileFlags>("FileFlags");
        private EnumField<ExternalFileTypes> _fileType = new EnumField<ExternalFileTypes>("FileType");
        private DbidField _linkedRecordID = new DbidField("LinkedRecordID");
        private VariableStringField _fileName = new VariableStringField("FileName");

        public ExternalFile() : base(StorageClass.Append)
        {
            FileType = ExternalFileTypes.Unknown;
            // A new record starts with no flags set: not loaded, and no CSV header.
            FileFlag = (FileFlags)0;
        }
        public override string RecordName { get { return "ExternalFile"; } }

        public override RecordType Type
        {
            get { return RecordType.ExternalFile; }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                var ret = new List<ISurveyFileRecordField>();

                ret.Add(_fileFlags);
                ret.Add(_fileType);
                ret.Add(_linkedRecordID);
                ret.Add(_fileName);

                return ret;
            }
        }

        public FileFlags FileFlag { get { return _fileFlags.Value; } set { _fileFlags.Value = value; } }
        public ExternalFileTypes FileType { get { return _fileType.Value; } set { _fileType.Value = value; } }
        public DbId LinkedRecordID { get { return _linkedRecordID.Value; } set { _linkedRecordID.Value = value; } }
        public string FileName { get { return _fileName.Value; } set { _fileName.Value = value; } }

        /// <summary>
        /// This property is read-only. The Loaded bit can only be changed through FileFlag.
        /// </summary>
        public bool FileLoaded
        {
            get
            {
                return FileFlag.HasFlag(FileFlags.Loaded);
            }
        }

        public bool CsvFileWithHeader
        {
            get
            {
                return FileFlag.HasFlag(FileFlags.CsvWithHeader);
            }
            // Only the CsvWithHeader bit is set or cleared here, and the other flags are kept. For
            // example, flags of 0x0001 with value true give 0x0003, and then false gives 0x0001
            // again.
            set
            {
                if (value)
                {
                    FileFlag |= FileFlags.CsvWithHeader;
                }
                else
                {
                    FileFlag &= ~FileFlags.CsvWithHeader;
                }
            }
        }

    }
}
