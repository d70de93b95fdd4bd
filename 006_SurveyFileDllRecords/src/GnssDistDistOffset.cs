using System;
using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Offset record measured from two reference points, with a slope distance, zenith angle and
    /// laser heights for each. Unlike GnssDistDistOffsetV1, it starts with an Options flag field.
    /// </summary>
    public class GnssDistDistOffset : SurveyFileRecord
    {
        /// <summary>
        /// Bit flags stored in a 16-bit field, so values must fit in 0x0000 to 0xFFFF.
        /// </summary>
        [Flags]
        public enum OffsetOptions
        {
            LaserUsed = 0x0001,
        };


        private UInt16FlagField<OffsetOptions> _options = new UInt16FlagField<OffsetOptions>("Options");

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

        public GnssDistDistOffset() : base(StorageClass.Append)
        {
        }

        public override string RecordName
        {
            get { return "GnssDistDistOffset"; }
        }

        public override RecordType Type
        {
            get { return RecordType.GnssDistDistOffset; }
        }

        /// <summary>
        /// Field order here is the binary layout. Options comes first, so inserting or moving a
        /// field breaks reading of existing records.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                var fields = new List<ISurveyFileRecordField>();

                fields.Add(_options);
                fields.Add(_referencePoint1ID);
                fields.Add(_referencePoint2ID);
                // Each measurement group keeps the order distance, zenith angle, HI, HR, and the
                // group for point 1 comes before the group for point 2.
                fields.Add(_slopeDistance1);
                fields.Add(_zenithAngle1);
                fields.Add(_laserHI1);
                fields.Add(_laserHR1);
                fields.Add(_slopeDistance2);
                fields.Add(_zenithAngle2);
                fields.Add(_laserHI2);
                fields.Add(_laserHR2);
                fields.Add(_solutionIndex);
                fields.Add(_metadataID);

                return fields;
            }
        }

        /// <summary>
        /// Setting this replaces every flag at once. Combine with the existing value to change a
        /// single bit.
        /// </summary>
        public OffsetOptions Options
        {
            get { return _options.Value; }
            set { _options.Value = value ; }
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

        /// <summary>
        /// The measurement values are nullable, so an unset value is kept apart from a zero.
        /// </summary>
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
