using System;
using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Enum stored as a 4-byte signed int, so values such as -1 for Unknown round-trip. XML shows
    /// the member name, or the number if the value has no name.
    /// </summary>
    public class EnumField<T> : ISurveyFileRecordField where T : struct
    {
        private string _name;

        public T Value
        {
            get; set;
        }

        public string Name
        {
            get { return _name; }
        }

        public uint Size
        {
            get { return 4;  }
        }

        public EnumField(string name)
        {
            _name = name;
        }

        #region ISurveyFileRecordField Members

        public void ToFile(BinaryWriter writer)
        {
            int i = Convert.ToInt32(Value);
            writer.Write(i);
        }

        public void FromFile(BinaryReader reader)
        {
            int i = reader.ReadInt32();
            Value = (T)Enum.ToObject(typeof(T), i);
        }

        public XElement ToXml()
        {
            return new XElement(_name, Value.ToString());
        }

        #endregion
    }
}
