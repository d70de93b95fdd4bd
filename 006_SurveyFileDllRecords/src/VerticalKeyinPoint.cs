using System;
using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Database record representing the vertical components of a keyin point.
    /// </summary>
    public class VerticalKeyinPoint : SurveyFileRecord
    {
        public enum ClassificationType
        {
            /// <summary>
            /// Unknown is the constructor default, distinguishing an unset classification from
            /// Control, whose value is 0.
            /// </summary>
            Unknown = -1,
            Control = 0,
            Averaged = 1,
            NetworkAdjusted = 2,
            Normal = 3,
            Cogo = 4, 
            FromBaseSetup = 5 
        }

        private DoubleField _elevation = new DoubleField("Elevation");
        private DbidField _metadataID = new DbidField("MetadataID");
        /// <summary>
        /// Classification is stored through an enum field, so the numeric values of
        /// ClassificationType are what the file holds and must not be renumbered.
        /// </summary>
        private EnumField<ClassificationType> _classification = new EnumField<ClassificationType>("Classification");

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public VerticalKeyinPoint()
            : base(StorageClass.Append)
        {
            this.Elevation = null;
            this.Classification = ClassificationType.Unknown;
        }

        #endregion

        #region Properties
        #region SurveyFileRecord overrides
        public override string RecordName { get { return "VerticalKeyinPoint"; } }
        public override RecordType Type { get { return RecordType.PointVerticalKeyin; } }
        /// <summary>
        /// Storage order is elevation, metadata, classification; a new list is built on each call.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> items = new List<ISurveyFileRecordField>();
                items.Add(_elevation);
                items.Add(_metadataID);
                items.Add(_classification);
                return items;
            }
        }
        #endregion

        public DbId MetadataID
        {
            get { return _metadataID.Value; }
            set { _metadataID.Value = value; }
        }

        public ClassificationType Classification
        {
            get { return _classification.Value; }
            set { _classification.Value = value; }
        }

        public double? Elevation
        {
            get { return _elevation.Value; }
            set { _elevation.Value = value; }
        }
        #endregion // properties
    }
}
