using System;
using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// One reduced levelling shot within a loop: which point was sighted, whether it was a
    /// backsight or foresight, the kind of shot, and the computed heights and distances. Loop and
    /// point are held as database ids, not as the records themselves.
    /// </summary>
    public class LevelReduced : SurveyFileRecord
    {
        #region Fields
        DbidField _loopId = new DbidField("LoopID");
        EnumField<BacksightOrForesightTypes> _backsightOrForesight = new EnumField<BacksightOrForesightTypes>("BacksightOrForesight");
        DbidField _pointId = new DbidField("PointID");
        EnumField<ShotTypes> _shotType = new EnumField<ShotTypes>("ShotType");
        VariableStringField _description = new VariableStringField("Description");
        DbidListField _observations = new DbidListField("ObservationList");
        DoubleField _computedWorstResidual = new DoubleField("ComputedWorstResidual");
        DoubleField _verticalDistance = new DoubleField("VerticalDistance");
        DoubleField _computedHeightOfInstrument = new DoubleField("ComputedHeightOfInstrument");
        DoubleField _horizontalDistanceToBacksight = new DoubleField("HorizontalDistanceToBacksight");
        DoubleField _horizontalDistanceToForesight = new DoubleField("HorizontalDistanceToForesight");
        DoubleField _foresightElevation = new DoubleField("ForesightElevation");
        DoubleField _backsightElevation = new DoubleField("BacksightElevation");
        #endregion

        #region Constructor
        public LevelReduced()
            : base(StorageClass.Append)
        {
            // Unknown and Undefined are both -1, kept apart from the real values that start at 0,
            // so a shot that was never classified can be told from a backsight or a turning point.
            BacksightOrForesight = BacksightOrForesightTypes.Unknown;
            ShotType = ShotTypes.Undefined;
            // The computed and measured values start null so that a value never computed is not
            // read as zero.
            ComputedWorstResidual = null;
            VerticalDistance = null;
            ComputedHeightOfInstrument = null;
            HorizontalDistanceToBacksight = null;
            HorizontalDistanceToForesight = null;
            ForesightElevation = null;
            BacksightElevation = null;
        }
        #endregion

        #region Enumerations
        /// <summary>
        /// The numeric values are what is written to the file, so existing members must keep their
        /// numbers and new ones should take unused values.
        /// </summary>
        public enum BacksightOrForesightTypes
        {
            Unknown = -1,
            Backsight = 0,
            Foresight = 1,
        }

        public enum ShotTypes
        {
            Undefined = -1,
            TurningPoint = 0,
            BenchMark = 1,
            Sideshot = 2,
            PegTest = 3,
            Stakeout = 4,
            ControlBenchMark = 5,
            Rise = 6,
            Drop = 7,
            PointOnBM = 8
        }
        #endregion

        #region Attributes
        public override string RecordName
        {
            get { return "LevelReduced"; }
        }

        public override RecordType Type
        {
            get { return RecordType.LevelReduced; }
        }

        /// <summary>
        /// Field order here sets the stored layout, so entries may only be added at the end if
        /// older files are still to read correctly.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> rval = new List<ISurveyFileRecordField>();
                rval.Add(_loopId);
                rval.Add(_backsightOrForesight);
                rval.Add(_pointId);
                rval.Add(_shotType);
                rval.Add(_description);
                rval.Add(_observations);
                rval.Add(_computedWorstResidual);
                rval.Add(_verticalDistance);
                rval.Add(_computedHeightOfInstrument);
                rval.Add(_horizontalDistanceToBacksight);
                rval.Add(_horizontalDistanceToForesight);
                rval.Add(_foresightElevation);
                rval.Add(_backsightElevation);
                return rval;
            }
        }

        public DbId LoopID { get { return _loopId.Value; } set { _loopId.Value = value; } }

        public BacksightOrForesightTypes BacksightOrForesight { get { return _backsightOrForesight.Value; } set { _backsightOrForesight.Value = value; } }

        public DbId PointID { get { return _pointId.Value; } set { _pointId.Value = value; } }

        public ShotTypes ShotType { get { return _shotType.Value; } set { _shotType.Value = value; } }

        /// <summary>
        /// The property is named LoopDescription but is stored under the field name Description;
        /// renaming the field string would change what is written.
        /// </summary>
        public string LoopDescription { get { return _description.Value; } set { _description.Value = value; } }

        /// <summary>
        /// There is no setter: callers change the observations by editing the returned list in
        /// place rather than by replacing it.
        /// </summary>
        public IList<DbId> ObservationList { get { return _observations.Value; } }

        public double? ComputedWorstResidual { get { return _computedWorstResidual.Value; } set { _computedWorstResidual.Value = value; } }

        public double? VerticalDistance { get { return _verticalDistance.Value; } set { _verticalDistance.Value = value; } }

        public double? ComputedHeightOfInstrument { get { return _computedHeightOfInstrument.Value; } set { _computedHeightOfInstrument.Value = value; } }

        public double? HorizontalDistanceToBacksight { get { return _horizontalDistanceToBacksight.Value; } set { _horizontalDistanceToBacksight.Value = value; } }

        public double? HorizontalDistanceToForesight { get { return _horizontalDistanceToForesight.Value; } set { _horizontalDistanceToForesight.Value = value; } }

        public double? ForesightElevation { get { return _foresightElevation.Value; } set { _foresightElevation.Value = value; } }

        public double? BacksightElevation { get { return _backsightElevation.Value; } set { _backsightElevation.Value = value; } }
        #endregion
    }
}
