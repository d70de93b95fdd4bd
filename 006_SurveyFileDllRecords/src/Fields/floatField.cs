using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Four-byte single-precision value. The XML text is formatted with the current culture, so the
    /// decimal separator can vary.
    /// </summary>
    public class FloatField : ISurveyFileRecordField
    {
        private string _name;

        public float Value
        {
            get;
            set;
        }

        public string Name
        {
            get { return _name; }
        }

        public uint Size
        {
            get { return 4; }
        }

        public FloatField(string name)
        {
            _name = name;
        }

        #region ISurveyFileRecordField Members

        public void ToFile(BinaryWriter writer)
        {
            writer.Write(Value);
        }

        public void FromFile(BinaryReader reader)
        {
            Value = reader.ReadSingle();
        }

        public XElement ToXml()
        {
            return new XElement(_name, Value.ToString());
        }

        #endregion
    }
}
