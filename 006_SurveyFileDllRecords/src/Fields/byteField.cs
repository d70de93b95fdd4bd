using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Written as one raw byte, exported to XML as two hex digits, e.g. 10 gives "0A".
    /// </summary>
    public class ByteField : ISurveyFileRecordField
    {
        private string _name;
        public byte Value { get; set; }

        public ByteField(string name)
        {
            _name = name;
        }

        #region ISurveyFileRecordField Members

        public string Name
        {
            get { return _name; }
        }

        public uint Size
        {
            get { return 1;  }
        }

        public void ToFile(BinaryWriter writer)
        {
            writer.Write(Value);
        }

        public void FromFile(BinaryReader reader)
        {
            Value = reader.ReadByte();
        }

        public XElement ToXml()
        {
            return new XElement(_name, Value.ToString("X2"));
        }

        #endregion
    }
}
