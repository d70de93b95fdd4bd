using System;
using System.Collections.Generic;
using System.IO;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Terrain surface record whose triangle data is a blob sized from TriangleCount. It overrides
    /// Load so the blob length is known before the blob is read.
    /// </summary>
    public class DtmV1 : SurveyFileRecord
    {
        public enum SourceTypes
        {
            Unknown = 0,
            Layer = 1,
            DxfFile = 2,
            DtmFile = 3,
            LandXmlFile = 4,
        };

        /// <summary>
        /// Bytes per triangle in the Triangles blob. Load multiplies TriangleCount by this, so
        /// changing it changes how existing files are read.
        /// </summary>
        private const UInt32 SizeOfDtmTriangle = 76;

        private VariableStringField _surfaceName = new VariableStringField("SurfaceName");
        private EnumField<SourceTypes> _sourceType = new EnumField<DtmV1.SourceTypes>("SourceType");
        private DbidField _layerID = new DbidField("LayerID");
        private DbidField _boundaryID = new DbidField("BoundaryID");
        private DbidListField _breaklines = new DbidListField("Breaklines");
        private UInt32Field _triangleCount = new UInt32Field("TriangleCount");
        private DoubleField _northBoundary = new DoubleField("NorthBoundary");
        private DoubleField _eastBoundary = new DoubleField("EastBoundary");
        private DoubleField _southBoundary = new DoubleField("SouthBoundary");
        private DoubleField _westBoundary = new DoubleField("WestBoundary");
        private BlobField _triangles = new BlobField("Triangles");

        /// <summary>
        /// Starts with no source, zero triangles and all four boundary extents null, meaning not
        /// set.
        /// </summary>
        public DtmV1()
            : base(StorageClass.Append)
        {
            Source = SourceTypes.Unknown;
            TriangleCount = 0;

            NorthBoundary = null;
            EastBoundary = null;
            SouthBoundary = null;
            WestBoundary = null;
        }

        /// <summary>
        /// Reads the record header and then every field in RecordFields order. The blob's size has
        /// to be set from the triangle count, which has already been read by the time the blob
        /// comes up.
        /// </summary>
        public override void Load(BinaryReader reader, SurveyFileVersion version)
        {
            Timestamp = reader.ReadUInt64();
            UInt32 version1;
            version1 = reader.ReadUInt32();
            this.RecordId.ID = version1;
            RecordFlags = reader.ReadUInt16();

            // Files before Version200 have no stored record size, so nothing is read for it there.
            if (version >= SurveyFileVersion.SurveyPro5_2_0)
            {
                RecordSize = reader.ReadUInt32();
            }

            foreach (ISurveyFileRecordField field in RecordFields)
            {
                // The blob carries no length of its own. It relies on _triangleCount coming before
                // _triangles in RecordFields, so reordering those fields would size the blob from
                // a stale count.
                if (field is BlobField)
                {
                    // The multiply is done in 64 bits so a large count cannot wrap. For example,
                    // 1,000 triangles give 76,000 bytes, while 60,000,000 triangles give
                    // 4,560,000,000, which is over UInt32.MaxValue.
                    UInt64 blobSize = (UInt64)_triangleCount.Value * SizeOfDtmTriangle;
                    // A size that does not fit the UInt32 blob size is rejected. On a seekable
                    // stream, so is a size longer than the bytes left, which fails before any
                    // large buffer is set up.
                    if (blobSize > UInt32.MaxValue ||
                        (reader.BaseStream.CanSeek &&
                         (Int64)blobSize > reader.BaseStream.Length - reader.BaseStream.Position))
                    {
                        throw new EndOfStreamException();
                    }

                    (field as BlobField).Size = (UInt32)blobSize;
                }

                field.FromFile(reader);
            }
        }

        public override string RecordName
        {
            get { return "DTMV1"; }
        }

        public override RecordType Type
        {
            get { return RecordType.DtmV1; }
        }

        /// <summary>
        /// Field order here is the binary layout on disk. A new list is built on every call.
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
                fields.Add(_triangleCount);
                fields.Add(_northBoundary);
                fields.Add(_eastBoundary);
                fields.Add(_southBoundary);
                fields.Add(_westBoundary);
                fields.Add(_triangles);

                return fields;
            }
        }

        public String SurfaceName
        {
            get { return _surfaceName.Value; }
            set { _surfaceName.Value = value; }
        }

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
        /// Read-only property: callers change the list itself rather than replacing it.
        /// </summary>
        public IList<DbId> Breaklines
        {
            get { return _breaklines.Value; }
        }

        public UInt32 TriangleCount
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

        /// <summary>
        /// Raw triangle bytes. The length is expected to equal TriangleCount times 76 for the
        /// record to read back consistently.
        /// </summary>
        public Byte[] Triangles
        {
            get { return _triangles.Value; }
            set { _triangles.Value = value; }
        }
    }
}
