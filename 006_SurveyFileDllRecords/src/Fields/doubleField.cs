using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    public class DoubleField : ISurveyFileRecordField
    {
        private string _name;
        /// <summary>
        /// A null Value is written as -9.99E27. On read, anything at or below -9.99E7 counts as
        /// missing, so real values in that range come back as null.
        /// </summary>
        private readonly double _missing_value = -9.99E27;
        private readonly double _missing_limit = -9.99E7;

        public double? Value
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
            get { return 8; }
        }

        public DoubleField(string name)
        {
            _name = name;
        }

        #region ISurveyFileRecordField Members

        public void ToFile(BinaryWriter writer)
        {
            writer.Write(Value == null ? _missing_value : (double)Value);
        }

        public void FromFile(BinaryReader reader)
        {
            double temp = reader.ReadDouble();
            if (temp > _missing_limit)
            {
                Value = temp;
            }
            else
            {
                Value = null;
            }

        }

        /// <summary>
        /// A null value gives an empty element.
        /// </summary>
        public XElement ToXml()
        {
            return new XElement(_name, Value.ToString());
        }
        #endregion
    }
}
