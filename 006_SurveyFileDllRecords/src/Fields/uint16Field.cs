using System;
using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Two-byte unsigned value. XML shows it in decimal, and subclasses may override ToXml to
    /// change that.
    /// </summary>
    public class UInt16Field : ISurveyFileRecordField
    {
        private string _name;
        public UInt16 Value { get; set; }

        public UInt16Field(string name)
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
            get { return 2; }
        }

        public void ToFile(BinaryWriter writer)
        {
            writer.Write(Value);
        }

        public void FromFile(BinaryReader reader)
        {
            Value = reader.ReadUInt16();
        }

        public virtual XElement ToXml()
        {
            return new XElement(Name, Value.ToString());
        }

        #endregion
    }
}
