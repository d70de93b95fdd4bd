using SurveyFileDll.Records.Fields;
using System;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Summarizes the residuals of the GNSS control points as applied to the grid system.
    /// </summary>
    public class GnssCalibrationResiduals : SurveyFileRecord
    {
        private DbidField _projectionID = new DbidField("ProjectionID");
        /// <summary>
        /// The list holds nested GnssControlPointResidual items, each written with its own
        /// sub-fields after ProjectionID.
        /// </summary>
        private ListField<GnssControlPointResidual> _residuals = new ListField<GnssControlPointResidual>("ResidualList");


        /// <summary>
        /// Default constructor.
        /// </summary>
        public GnssCalibrationResiduals() : base(StorageClass.Append) { }


        public override string RecordName
        {
            get
            {
                return "GnssCalibrationResiduals";
            }
        }

        public override RecordType Type
        {
            get
            {
                return RecordType.GnssCalibrationResiduals;
            }
        }

        /// <summary>
        /// Convenience method to add a GNSS calibration residual (control point) to the list.
        /// </summary>
        /// <param name="gnssPointId">The GNSS point being used as the input control point</param>
        /// <param name="gridPointId">The grid point being used as the output control point</param>
        /// <param name="flags">Flags describing the residual control</param>
        /// <param name="residualNorth">The northing residual</param>
        /// <param name="residualEast">The easting residual</param>
        /// <param name="residualElevation">The vertical residual</param>
        public void AddResidual(DbId gnssPointId, DbId gridPointId, GnssControlPointResidual.ControlFlags flags, double? residualNorth, double? residualEast, double? residualElevation)
        {
            // Every residual starts with zero flags and null residuals from its constructor, and
            // each value is then replaced by the argument given.
            GnssControlPointResidual residual = new GnssControlPointResidual();
            residual.GnssPointID = gnssPointId;
            residual.GridPointID = gridPointId;
            residual.Flags = flags;
            residual.ResidualNorth = residualNorth;
            residual.ResidualEast = residualEast;
            // The residualElevation argument is stored as ResidualVertical.
            residual.ResidualVertical = residualElevation;

            // No duplicate check is made, so adding the same pair of point IDs twice stores two
            // entries.
            ResidualList.Add(residual);
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get 
            {
                // The stored order is ProjectionID first and then the residual list, and the list
                // is rebuilt on every read.
                List<ISurveyFileRecordField> fields = new List<ISurveyFileRecordField>();
                fields.Add(_projectionID);
                fields.Add(_residuals);
                return fields;
            }
        }

        /// <summary>
        /// The grid projection system against which the residuals were computed.
        /// </summary>
        public DbId ProjectionID
        {
            get { return _projectionID.Value; }
            set { _projectionID.Value = value; }
        }

        /// <summary>
        /// The set individual GNSS control point residuals.
        /// </summary>
        public IList<GnssControlPointResidual> ResidualList
        {
            // This property has no setter, so callers change residuals by editing the returned
            // list in place.
            get { return _residuals.Value; }
        }


        /// <summary>
        /// Summarizes the residuals of a GNSS control point as applied to the grid system.
        /// </summary>
        public class GnssControlPointResidual : ListFieldBaseClass
        {
            private DbidField _gridPointID = new DbidField("GridPointID");
            private DbidField _gnssPointID = new DbidField("GnssPointID");
            /// <summary>
            /// These flags are held in a 32-bit field, while GnssBase keeps its flags in a 16-bit
            /// field.
            /// </summary>
            private UInt32FlagField<ControlFlags> _controlFlags = new UInt32FlagField<ControlFlags>("ControlFlags");
            private DoubleField _residualNorth = new DoubleField("ResidualNorth");
            private DoubleField _residualEast = new DoubleField("ResidualEast");
            private DoubleField _residualVertical = new DoubleField("ResidualVertical");

            /// <summary>
            /// Default constructor.
            /// </summary>
            public GnssControlPointResidual() : base("GnssControlPointResidual")
            {
                // Null residuals mean no value was computed, which is different from a residual of
                // zero.
                Flags       = 0;
                ResidualNorth   = null;
                ResidualEast    = null;
                ResidualVertical    = null;
            }


            protected override IList<ISurveyFileRecordField> SubFields
            {
                get 
                {
                    // Each item stores GridPointID before GnssPointID, the reverse of the
                    // AddResidual parameter order, so the order here is the one that sets the
                    // layout.
                    List<ISurveyFileRecordField> fields = new List<ISurveyFileRecordField>();
                    fields.Add(_gridPointID);
                    fields.Add(_gnssPointID);
                    fields.Add(_controlFlags);
                    fields.Add(_residualNorth);
                    fields.Add(_residualEast);
                    fields.Add(_residualVertical);
                    return fields;
                }
            }

            /// <summary>
            /// Grid point ID being used as the output control point.
            /// </summary>
            public DbId GridPointID
            {
                get { return _gridPointID.Value; }
                set { _gridPointID.Value = value; }
            }

            /// <summary>
            /// GNSS point ID being used as the input control point.
            /// </summary>
            public DbId GnssPointID
            {
                get { return _gnssPointID.Value; }
                set { _gnssPointID.Value = value; }
            }

            /// <summary>
            /// Flags controlling the behaviour of the GNSS control point used for this control point.
            /// </summary>
            public ControlFlags Flags
            {
                get { return _controlFlags.Value; }
                set { _controlFlags.Value = value; }
            }

            /// <summary>
            /// The northing residual.
            /// </summary>
            public double? ResidualNorth
            {
                get { return _residualNorth.Value; }
                set { _residualNorth.Value = value; }
            }

            /// <summary>
            /// The easting residual.
            /// </summary>
            public double? ResidualEast
            {
                get { return _residualEast.Value; }
                set { _residualEast.Value = value; }
            }

            /// <summary>
            /// The vertical residual.
            /// </summary>
            public double? ResidualVertical
            {
                get { return _residualVertical.Value; }
                set { _residualVertical.Value = value; }
            }


            /// <summary>
            /// Flags describing the results of the control point residual.
            /// </summary>
            [Flags]
            public enum ControlFlags
            {
                /// <summary>
                /// Use GNSS easting and northing values for horizontal calibration.
                /// </summary>
                UseHorizontal = 1 << 0,
                /// <summary>
                /// Use GNSS height value for vertical calibration.
                /// </summary>
                UseVertical = 1 << 1,
                /// <summary>
                /// This control point is crude, and will be used to help for in-field calibration.
                /// </summary>
                Crude = 1 << 2,
                /// <summary>
                /// This control point has special US state plane handling.
                /// </summary>
                Origin = 1 << 3
            }
        }
    }
}
