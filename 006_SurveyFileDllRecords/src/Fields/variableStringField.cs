using System.Text;
using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Length-prefixed UTF-16 text. The prefix counts characters, e.g. "ab" is stored as 2 then 4
    /// bytes, making 6 in all. Value must not be null.
    /// </summary>
    public class VariableStringField : ISurveyFileRecordField
    {
        private string _name;
        public string Value { get; set; }

        public VariableStringField(string name)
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
            get { return (uint)Value.Length * 2 + 2; }
        }

        public void ToFile(BinaryWriter writer)
        {
            writer.Write((ushort)Value.Length);
            writer.Write(Encoding.Unicode.GetBytes(Value));
        }

        public void FromFile(BinaryReader reader)
        {
            // The prefix holds a character count, so it is doubled to get the number of bytes.
            byte[] bytes = new byte[reader.ReadUInt16() * 2];
            reader.Read(bytes, 0, bytes.Length);
            Value = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        }

        public XElement ToXml()
        {
            return new XElement(_name, Value.ToString());
        }

        #endregion

    }
}
