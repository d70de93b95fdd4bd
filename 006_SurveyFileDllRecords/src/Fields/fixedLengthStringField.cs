using System;
using System.Text;
using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Always takes length characters plus a 2-byte prefix, e.g. length 10 takes 22 bytes. Shorter
    /// text is zero-padded.
    /// </summary>
    public class FixedLengthStringField : ISurveyFileRecordField
    {
        private ushort _length;
        private string _name;

        public String Value { get; set; }

        public FixedLengthStringField(string name, ushort length)
        {
            _name = name;
            _length = length;
        }

        #region ISurveyFileRecordField Members

        public string Name
        {
            get { return _name; }
        }

        public uint Size
        {
            get { return (uint)(_length) * 2 + 2; }
        }

        public void ToFile(BinaryWriter writer)
        {
            if (Value.Length > _length)
            {
                throw new ArgumentOutOfRangeException("String to long");
            }
            // The prefix holds the full capacity, not the text length, so readers take the whole
            // padded block.
            writer.Write(_length);
            byte[] bytes = new byte[_length * 2];
            byte[] encoded = Encoding.Unicode.GetBytes(Value);
            Array.Copy(encoded, bytes, encoded.Length);

            writer.Write(bytes);
        }

        public void FromFile(BinaryReader reader)
        {
            byte[] bytes = new byte[reader.ReadUInt16() * 2];
            reader.Read(bytes, 0, bytes.Length);
            Value = Encoding.Unicode.GetString(bytes, 0, bytes.Length);

            // Removes the zero padding written by ToFile.
            Value = Value.TrimEnd('\0');
        }

        public XElement ToXml()
        {
            return new XElement(_name, Value.ToString());
        }

        #endregion
    }
}
