using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Four-byte unsigned value. XML shows it in decimal, and subclasses may override ToXml to
    /// change that.
    /// </summary>
    public class UInt32Field : ISurveyFileRecordField
    {
        private string _name;
        public uint Value { get; set; }

        public UInt32Field(string name)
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
            get { return 4; }
        }

        public void ToFile(BinaryWriter writer)
        {
            writer.Write(Value);
        }

        public void FromFile(BinaryReader reader)
        {
            Value = reader.ReadUInt32();
        }

        public virtual XElement ToXml()
        {
            return new XElement(Name, Value.ToString());
        }

        #endregion
    }
}
