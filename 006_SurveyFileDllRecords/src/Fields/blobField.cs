using System;
using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Raw bytes of caller-set length. Size must be set before FromFile, because it decides how
    /// many bytes are read. ToFile writes Value as it is.
    /// </summary>
    public class BlobField : ISurveyFileRecordField
    {
        private string _name;
        public byte[] Value { get; set; }

        public string Name
        {
            get { return _name; }
        }

        public uint Size
        {
            get; set;
        }

        public BlobField(string name)
        {
            _name = name;
            Size = 0;
        }

        #region ISurveyFileRecordField Members

        public void ToFile(BinaryWriter writer)
        {
            writer.Write(Value);
        }

        public void FromFile(BinaryReader reader)
        {
            Value = reader.ReadBytes((int)Size);
        }

        public XElement ToXml()
        {
            String dataString = "";
            foreach (byte b in Value)
            {
                // Produces space-separated hex, e.g. {1, 255} gives "0x01 0xFF".
                dataString += "0x" + b.ToString("X2") + " ";
            }

            dataString = dataString.TrimEnd(' ');

            return new XElement(_name, dataString);
        }

        #endregion
    }
}
