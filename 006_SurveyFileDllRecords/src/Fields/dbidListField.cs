using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Used to reference a different record stored in the file.
    /// </summary>
    public class DbidListField : ISurveyFileRecordField
    {
        private string _name;
        public List<DbId> Value { get; set; }

        public string Name
        {
            get { return _name; }
        }

        public uint Size
        {
            get { return (uint)(2 + Value.Count * 4); }
        }

        public DbidListField(string name)
        {
            _name = name;
            Value = new List<DbId>();
        }

        #region ISurveyFileRecordField Members

        public void ToFile(BinaryWriter writer)
        {
            ushort count = (ushort)Value.Count;
            writer.Write(count);
            foreach (DbId id in Value)
            {
                writer.Write(id.ID);
            }
        }

        /// <summary>
        /// Appends to the existing list without clearing it, so load into a fresh field.
        /// </summary>
        public void FromFile(BinaryReader reader)
        {
            ushort count = reader.ReadUInt16();
            for(ushort i = 0; i < count; i++)
            {
                DbId id = new DbId(reader.ReadUInt32());
                Value.Add(id);
            }
        }

        public XElement ToXml()
        {
            XElement element = new XElement(_name);
            foreach(DbId id in Value)
            {
                XElement e = new XElement("DbId", id.ID.ToString());
                element.Add(e);
            }

            return element;
        }

        #endregion
    }
}
