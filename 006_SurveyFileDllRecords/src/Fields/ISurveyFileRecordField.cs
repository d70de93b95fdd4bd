using System.IO;
using System.Xml.Linq;

namespace SurveyFileDll.Records.Fields
{
    /// <summary>
    /// Every field reports its byte Size, which is summed into the record size, and ToFile and
    /// FromFile must use the same layout.
    /// </summary>
    public interface ISurveyFileRecordField
    {
        string Name { get; }
        uint Size { get; }
        void ToFile(BinaryWriter writer);
        void FromFile(BinaryReader reader);
        XElement ToXml();
    }
}
