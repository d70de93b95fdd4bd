using System;
using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Serves as a summary of a single GNSS control point as applied to the grid system.
    /// </summary>
    public class GnssControl : SurveyFileRecord
    {
        /// <summary>
        /// Flags is stored first in this record, ahead of the two point IDs.
        /// </summary>
        private UInt32FlagField<ControlFlags> _flags = new UInt32FlagField<ControlFlags>("Flags");
        private DbidField _gridPointID = new DbidField("GridPointID");
        private DbidField _gnssPointID = new DbidField("GnssPointID");

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GnssControl() : base(StorageClass.InPlace)
        {
            // Zero leaves every bool flag property false until it is set.
            Flags = 0;
        }


        public override string RecordName
        {
            get
            {
                return "GnssControlPoint";
            }
        }

        public override RecordType Type
        {
            get
            {
                return RecordType.GnssControl;
            }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                // The stored order is Flags, GridPointID and GnssPointID, and the list is rebuilt
                // on every read.
                List<ISurveyFileRecordField> fields = new List<ISurveyFileRecordField>();
                fields.Add(_flags);
                fields.Add(_gridPointID);
                fields.Add(_gnssPointID);
                return fields;
            }


        }

        /// <summary>
        /// Flags controlling the behaviour of the GNSS control point used for this control point.
        /// </summary>
        public ControlFlags Flags
        {
            get { return _flags.Value; }
            set { _flags.Value = value; }
        }

        /// <summary>
        /// ID of the grid point used as the output control point.
        /// This value may be null or Nil.
        /// </summary>
        public DbId GridPointID
        {
            get { return _gridPointID.Value; }
            set { _gridPointID.Value = value; }
        }

        /// <summary>
        /// ID of the GNSS point used as the input control point.
        /// This value will never be null or Nil.
        /// </summary>
        public DbId GnssPointID
        {
            get { return _gnssPointID.Value; }
            set { _gnssPointID.Value = value; }
        }

        /// <summary>
        /// Indicates whether the component of this control which relates to the horizontal coordinate will
        /// be used.
        /// </summary>
        public bool UseHorizontal
        {
            // HasFlag tests one bit, so the other flags do not affect the result.
            get { return Flags.HasFlag(ControlFlags.UseHorizontal); }
            set
            {
                // Each setter sets or clears only its own bit and leaves the other flags as they
                // were.
                if (value)
                    Flags |= ControlFlags.UseHorizontal;
                else
                    Flags &= ~ControlFlags.UseHorizontal;
            }
        }

        /// <summary>
        /// Indicates whether the component of this control for the vertical coordinate will be used.
        /// </summary>
        public bool UseVertical
        {
            get { return Flags.HasFlag(ControlFlags.UseVertical); }
            set
            {
                if (value)
                    Flags |= ControlFlags.UseVertical;
                else
                    Flags &= ~ControlFlags.UseVertical;
            }
        }

        /// <summary>
        /// Indicates that this control point is 'crude' and should be used to help with in-field calibration.
        /// </summary>
        public bool Crude
        {
            get { return Flags.HasFlag(ControlFlags.Crude); }
            set
            {
                if (value)
                    Flags |= ControlFlags.Crude;
                else
                    Flags &= ~ControlFlags.Crude;
            }
        }

        /// <summary>
        /// Indicates whether the vertical component of this control form the local origin for a grid that
        /// uses the US state plane system for horizontal coordinates and a localised datum with a vertical
        /// coordinate system for the vertical component. If state plane and vertical values are both present
        /// then this flag determines which coordinate is the master.
        /// </summary>
        public bool Origin
        {
            get { return Flags.HasFlag(ControlFlags.Origin); }
            set
            {
                if (value)
                    Flags |= ControlFlags.Origin;
                else
                    Flags &= ~ControlFlags.Origin;
            }
        }


        /// <summary>
        /// Flags controlling the use of the GNSS control point used for this control point.
        /// </summary>
        [Flags]
        public enum ControlFlags
        {
            /// <summary>
            /// These bit values match
            /// GnssCalibrationResiduals.GnssControlPointResidual.ControlFlags one for one, so the
            /// two enums convert by value only while both stay the same.
            /// </summary>
            UseHorizontal = 1 << 0,
            UseVertical = 1 << 1,
            Crude = 1 << 2,
            Origin = 1 << 3,
        }
    }
}
