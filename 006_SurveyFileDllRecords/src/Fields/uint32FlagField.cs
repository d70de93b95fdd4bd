using System;
using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Flags enum held in 4 bytes. Convert.ToUInt32 throws on a negative value. XML shows eight hex
    /// digits, e.g. 0x12 gives "00000012".
    /// </summary>
    public class UInt32FlagField<T> : ISurveyFileRecordField where T : struct
    {
        private string _name;
        public T Value { get; set; }
        public string Name
        {
            get { return _name; }
        }

        public uint Size
        {
            get { return 4; }
        }

        public UInt32FlagField(string name)
        {
            _name = name;
        }

        #region ISurveyFileRecordField Members

        public void ToFile(BinaryWriter writer)
        {
            uint flags = Convert.ToUInt32(Value);
            writer.Write(flags);
        }

        public void FromFile(BinaryReader reader)
        {
            uint flags = reader.ReadUInt32();
            Value = (T)Enum.ToObject(typeof(T), flags);
        }

        public XElement ToXml()
        {
            uint flags = Convert.ToUInt32(Value);
            return new XElement(Name, flags.ToString("X8"));
        }

        #endregion
    }
}
