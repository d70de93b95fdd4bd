using System.Collections.Generic;
using System.IO;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
	/// <summary>
	/// Triangulated surface record; the triangle blob length is not stored in the file and is taken
	/// from TriangleCount.
	/// </summary>
	public class Dtm : SurveyFileRecord
	{
        public enum SourceTypes
		{
            Unknown,
            Layer,
            DxfFile,
            DtmFile,
            LandXmlFile
		}

        #region Fields
        readonly VariableStringField _surfaceName = new VariableStringField("SurfaceName");
        readonly EnumField<SourceTypes> _sourceType = new EnumField<SourceTypes>("SourceType");
        readonly DbidField _layerID = new DbidField("LayerID");
        readonly DbidField _boundaryID = new DbidField("BoundaryID");
        readonly DbidListField _breaklines = new DbidListField("Breaklines");
        readonly DbidListField _points = new DbidListField("Points");
        readonly UInt32Field _triangleCount = new UInt32Field("TriangleCount");
        readonly DoubleField _northBoundary = new DoubleField("NorthBoundary");
        readonly DoubleField _eastBoundary = new DoubleField("EastBoundary");
        readonly DoubleField _southBoundary = new DoubleField("SouthBoundary");
        readonly DoubleField _westBoundary = new DoubleField("WestBoundary");
        readonly BlobField _triangles = new BlobField("Triangles");
        #endregion  //Fields

        #region Constructor
        // Any specified default are applicable only for object construction and will NOT be saved.
        public Dtm() : base(StorageClass.Append)
        {
            Source = SourceTypes.Unknown;
            TriangleCount = 0u;         //should be default anyways, but let's be explicit
            NorthBoundary = null;
            EastBoundary = null;
            SouthBoundary = null;
            WestBoundary = null;
        }
        /// <summary>
        /// Blob size is TriangleCount times this value, e.g. 1000 triangles take 76000 bytes.
        /// </summary>
        const uint SizeOfDtmTriangle = 76; // bytes per stored triangle
        /// <summary>
        /// Fields load in RecordFields order, and TriangleCount comes before the blob, so its value
        /// is set by the time the blob size is worked out.
        /// </summary>
        public override void Load(BinaryReader reader, SurveyFileVersion version)
        {
            Timestamp = reader.ReadUInt64();
            uint id = reader.ReadUInt32();
            RecordId.ID = id;
            RecordFlags = reader.ReadUInt16();

            // Files older than 5.2.0 have no record size field.
            if (version >= SurveyFileVersion.SurveyPro5_2_0)
                RecordSize = reader.ReadUInt32();

            foreach (var field in RecordFields)
            {
                // The size has to be set before FromFile, since the blob carries no length of its
                // own.
                if (field is BlobField)                                 // if we have a blob field, we calculate its size
                    (field as BlobField).Size = GetTriangleBlobSize(reader);
                field.FromFile(reader);
            }
        }

        /// <summary>
        /// Rejects counts that overflow uint or, on seekable streams, run past the end of the data,
        /// before any large read is tried.
        /// </summary>
        private uint GetTriangleBlobSize(BinaryReader reader)
        {
            // Widened to ulong so the product cannot overflow: uint.MaxValue triangles times 76
            // still fits.
            ulong size = (ulong)_triangleCount.Value * SizeOfDtmTriangle;
            if (size > uint.MaxValue)
                throw new EndOfStreamException("Triangle data exceeds the supported size.");

            var stream = reader.BaseStream;
            // Streams that cannot seek skip this check.
            if (stream.CanSeek && size > (ulong)(stream.Length - stream.Position))
                throw new EndOfStreamException("Triangle data extends past the end of the file.");

            return (uint)size;
        }

        #endregion //Constructor

        #region Properties
        public override string RecordName { get { return "DTM"; } }
        public override RecordType Type { get { return RecordType.Dtm; } }
        /// <summary>
        /// A new list on each call. The order here is the on-disk order and must not change.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                var fields = new List<ISurveyFileRecordField>();
                fields.Add(_surfaceName);
                fields.Add(_sourceType);
                fields.Add(_layerID);
                fields.Add(_boundaryID);
                fields.Add(_breaklines);
                fields.Add(_points);
                fields.Add(_triangleCount);
                fields.Add(_northBoundary);
                fields.Add(_eastBoundary);
                fields.Add(_southBoundary);
                fields.Add(_westBoundary);
                fields.Add(_triangles);
                return fields;
            }
        }
        public string SurfaceName
        {
            get { return _surfaceName.Value; }
            set { _surfaceName.Value = value; }
        }
        /// <summary>
        /// Identifies which kind of input asset was used to create the triangulation
        /// </summary>
        public SourceTypes Source
        {
            get { return _sourceType.Value; }
            set { _sourceType.Value = value; }
        }
        public DbId LayerID
        {
            get { return _layerID.Value; }
            set { _layerID.Value = value; }
        }
        public DbId BoundaryID
        {
            get { return _boundaryID.Value; }
            set { _boundaryID.Value = value; }
        }
        /// <summary>
        /// No setter; callers change the list held by the field.
        /// </summary>
        public IList<DbId> Breaklines
        {
            get { return _breaklines.Value; }
        }
        public IList<DbId> Points
        {
            get { return _points.Value; }
        }
        public uint TriangleCount
        {
            get { return _triangleCount.Value; }
            set { _triangleCount.Value = value; }
        }
        public double? NorthBoundary
        {
            get { return _northBoundary.Value; }
            set { _northBoundary.Value = value; }
        }
        public double? EastBoundary
        {
            get { return _eastBoundary.Value; }
            set { _eastBoundary.Value = value; }
        }
        public double? SouthBoundary
        {
            get { return _southBoundary.Value; }
            set { _southBoundary.Value = value; }
        }
        public double? WestBoundary
        {
            get { return _westBoundary.Value; }
            set { _westBoundary.Value = value; }
        }
        public byte[] Triangles
        {
            get { return _triangles.Value; }
            set { _triangles.Value = value; }
        }
 	#endregion //Properties
	}
}
