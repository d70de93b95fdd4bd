using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Used to reference a different record stored in the file.
    /// </summary>
    public class DbidField : ISurveyFileRecordField
    {
        private string _name;
        public DbId Value { get; set; }

        public string Name
        {
            get { return _name; }
        }

        public uint Size
        {
            get { return 4; }
        }

        public DbidField(string name)
        {
            _name = name;
            Value = new DbId();
        }

        #region ISurveyFileRecordField Members

        public void ToFile(BinaryWriter writer)
        {
            writer.Write(Value.ID);
        }

        public void FromFile(BinaryReader reader)
        {
            uint id = reader.ReadUInt32();
            Value = new DbId(id);
        }

        public XElement ToXml()
        {
            // A null reference exports as an empty element rather than as its numeric id.
            if (Value.ID == DbId.NULL)
            {
                return new XElement(_name, "");
            }
            else
            {
                return new XElement(_name, Value.ToString());
            }
        }

        #endregion
    }
}
