using System;
using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Flags enum held in 2 bytes. Convert.ToUInt16 throws if the enum value is negative or above
    /// 65535. XML shows four hex digits, e.g. 5 gives "0005".
    /// </summary>
    public class UInt16FlagField<T> : ISurveyFileRecordField where T : struct
    {
        private string _name;
        public T Value { get; set; }
        public string Name
        {
            get { return _name; }
        }

        public uint Size
        {
            get { return 2; }
        }

        public UInt16FlagField(string name)
        {
            _name = name;
        }

        #region ISurveyFileRecordField Members

        public void ToFile(BinaryWriter writer)
        {
            ushort flags = Convert.ToUInt16(Value);
            writer.Write(flags);
        }

        public void FromFile(BinaryReader reader)
        {
            ushort flags = reader.ReadUInt16();
            Value = (T)Enum.ToObject(typeof(T), flags);
        }

        public XElement ToXml()
        {
            ushort flags = Convert.ToUInt16(Value);
            return new XElement(Name, flags.ToString("X4"));
        }

        #endregion
    }
}
