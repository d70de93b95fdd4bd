using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// One entry of a ListField. Subclasses expose their fields in SubFields, whose order is the
    /// on-disk order, and need a parameterless constructor.
    /// </summary>
    public abstract class ListFieldBaseClass
    {
        protected string _name;
        protected abstract IList<ISurveyFileRecordField> SubFields { get; }

        public ListFieldBaseClass(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Sum of the subfield sizes, recomputed on each call.
        /// </summary>
        public uint Size
        {
            get {
                uint size = 0;
                foreach (ISurveyFileRecordField f in SubFields)
                {
                    size += f.Size;
                }
                return size;
            }
        }

        public void ToFile(BinaryWriter writer)
        {
            foreach (ISurveyFileRecordField f in SubFields)
            {
                f.ToFile(writer);
            }
        }

        public void FromFile(BinaryReader reader)
        {
            foreach (ISurveyFileRecordField f in SubFields)
            {
                f.FromFile(reader);
            }
        }

        public XElement ToXml()
        {
            XElement element = new XElement(_name);
            foreach (ISurveyFileRecordField f in SubFields)
            {
                element.Add(f.ToXml());
            }
            return element;
        }
    }

    /// <summary>
    /// Written as a 2-byte count followed by each entry's subfields.
    /// </summary>
    public class ListField<T> : ISurveyFileRecordField where T : ListFieldBaseClass, new()
    {
        private string _name;

        public List<T> Value { get; set; }

        public string Name
        {
            get { return _name; }
        }

        public uint Size
        {
            get {
                uint size = 2;
                foreach (T t in Value)
                {
                    size += t.Size;
                }
                return size;
            }
        }

        public ListField(string name)
        {
            _name = name;
            Value = new List<T>();
        }

        #region ISurveyFileRecordField Members

        public void ToFile(BinaryWriter writer)
        {
            ushort count = (ushort)Value.Count;
            writer.Write(count);
            foreach (T t in Value)
            {
                t.ToFile(writer);
            }
        }

        /// <summary>
        /// Appends to Value, so loading into a list that already has entries keeps the old ones.
        /// </summary>
        public void FromFile(BinaryReader reader)
        {
            ushort count = reader.ReadUInt16();
            for (ushort i = 0; i < count; i++)
            {
                T t = new T();
                t.FromFile(reader);
                Value.Add(t);
            }
        }

        public XElement ToXml()
        {
            XElement element = new XElement(_name);
            foreach (T t in Value)
            {
                element.Add(t.ToXml());
            }

            return element;
        }

        #endregion
    }
}
