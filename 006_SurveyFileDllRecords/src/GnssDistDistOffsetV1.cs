using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Earlier layout of the two-point offset record. It has the same fields as GnssDistDistOffset
    /// but no leading Options field, so it carries no laser-used flag.
    /// </summary>
    public class GnssDistDistOffsetV1 : SurveyFileRecord
    {
        private DbidField _referencePoint1ID = new DbidField("ReferencePoint1ID");
        private DbidField _referencePoint2ID = new DbidField("ReferencePoint2ID");

        private DoubleField _slopeDistance1 = new DoubleField("SlopeDistance1");
        private DoubleField _zenithAngle1 = new DoubleField("ZenithAngle1");
        private DoubleField _laserHI1 = new DoubleField("LaserHI1");
        private DoubleField _laserHR1 = new DoubleField("LaserHR1");

        private DoubleField _slopeDistance2 = new DoubleField("SlopeDistance2");
        private DoubleField _zenithAngle2 = new DoubleField("ZenithAngle2");
        private DoubleField _laserHI2 = new DoubleField("LaserHI2");
        private DoubleField _laserHR2 = new DoubleField("LaserHR2");

        private ByteField _solutionIndex = new ByteField("SolutionIndex");

        private DbidField _metadataID = new DbidField("MetadataID");

        public GnssDistDistOffsetV1() : base(StorageClass.Append)
        {
        }

        public override string RecordName
        {
            get { return "GnssDistDistOffsetV1"; }
        }

        public override RecordType Type
        {
            get { return RecordType.GnssDistDistOffsetV1; }
        }

        /// <summary>
        /// Binary layout order, which starts directly at the first reference point ID. It must stay
        /// as it is so records of this type already in files still read correctly.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                var fields = new List<ISurveyFileRecordField>();

                fields.Add(_referencePoint1ID);
                fields.Add(_referencePoint2ID);
                fields.Add(_slopeDistance1);
                fields.Add(_zenithAngle1);
                fields.Add(_laserHI1);
                fields.Add(_laserHR1);
                fields.Add(_slopeDistance2);
                fields.Add(_zenithAngle2);
                fields.Add(_laserHI2);
                fields.Add(_laserHR2);
                // Solution index is a single byte, so it is limited to 0 to 255.
                fields.Add(_solutionIndex);
                fields.Add(_metadataID);

                return fields;
            }
        }

        public DbId ReferencePoint1ID
        {
            get { return _referencePoint1ID.Value; }
            set { _referencePoint1ID.Value = value; }
        }

        public DbId ReferencePoint2ID
        {
            get { return _referencePoint2ID.Value; }
            set { _referencePoint2ID.Value = value; }
        }

        public double? SlopeDistance1
        {
            get { return _slopeDistance1.Value; }
            set { _slopeDistance1.Value = value; }
        }

        public double? ZenithAngle1
        {
            get { return _zenithAngle1.Value; }
            set { _zenithAngle1.Value = value; }
        }

        public double? LaserHI1
        {
            get { return _laserHI1.Value; }
            set { _laserHI1.Value = value; }
        }

        public double? LaserHR1
        {
            get { return _laserHR1.Value; }
            set { _laserHR1.Value = value; }
        }

        public double? SlopeDistance2
        {
            get { return _slopeDistance2.Value; }
            set { _slopeDistance2.Value = value; }
        }

        public double? ZenithAngle2
        {
            get { return _zenithAngle2.Value; }
            set { _zenithAngle2.Value = value; }
        }

        public double? LaserHI2
        {
            get { return _laserHI2.Value; }
            set { _laserHI2.Value = value; }
        }

        public double? LaserHR2
        {
            get { return _laserHR2.Value; }
            set { _laserHR2.Value = value; }
        }

        public byte SolutionIndex
        {
            get { return _solutionIndex.Value; }
            set { _solutionIndex.Value = value; }
        }

        public DbId MetadataID
        {
            get { return _metadataID.Value; }
            set { _metadataID.Value = value; }
        }

    }
}
