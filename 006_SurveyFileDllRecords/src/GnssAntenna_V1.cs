using SurveyFileDll.Records.Fields;
using System;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// The earlier antenna layout with nine fields. It is stored under its own record type and
    /// name.
    /// </summary>
    public class GnssAntenna_V1 : SurveyFileRecord
    {
        public enum GnssAntennaMeasureTypes
        {
            Unknown,
            Raw,
            Corrected
        }

        DbidField _gnssInstrumentID = new DbidField("GnssInstrumentID");
        VariableStringField _iniType = new VariableStringField("IniType");
        UInt32Field _iniIndex = new UInt32Field("IniIndex");
        VariableStringField _serialNumber = new VariableStringField("SerialNumber");
        UInt32Field _measureMethod = new UInt32Field("MeasureMethod");
        DoubleField _measured = new DoubleField("Measured");
        DoubleField _phaseCenterOffset = new DoubleField("PhaseCenterOffset");
        /// <summary>
        /// The stored name "_slantRadius" includes the leading underscore and must match the name
        /// used in GnssAntenna.
        /// </summary>
        DoubleField _slantRadius = new DoubleField("_slantRadius");
        EnumField<MeasureMarkMethod> _measureMarkType = new EnumField<MeasureMarkMethod>("MeasureType");


        public GnssAntenna_V1() : base(StorageClass.Append)
        {
            IniIndex = 0;
            MeasureMethod = 0;
            Measured = null;
            PhaseCenterOffset = null;
            SlantRadius = null;
            MeasureMarkType = MeasureMarkMethod.Unknown;
        }

        /// <summary>
        /// This name and RecordType.GnssAntenna_V1 tell this layout apart from GnssAntenna.
        /// Changing either one separates it from records that were already stored.
        /// </summary>
        public override string RecordName { get { return "GnssAntenna_V1"; } }

        public override RecordType Type
        {
            get { return RecordType.GnssAntenna_V1; }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                // This is the storage order of the fields for this fixed layout. It must stay the
                // same as the first nine fields of GnssAntenna.
                var ret = new List<ISurveyFileRecordField>();
                ret.Add(_gnssInstrumentID);
                ret.Add(_iniType);
                ret.Add(_iniIndex);
                ret.Add(_serialNumber);
                ret.Add(_measureMethod);
                ret.Add(_measured);
                ret.Add(_phaseCenterOffset);
                ret.Add(_slantRadius);
                ret.Add(_measureMarkType);

                return ret;
            }
        }

        #region Properties
        public DbId GnssInstrumentID { get { return _gnssInstrumentID.Value; } set { _gnssInstrumentID.Value = value; } }
        public string IniType { get { return _iniType.Value; } set { _iniType.Value = value; } }
        public UInt32 IniIndex { get { return _iniIndex.Value; } set { _iniIndex.Value = value; } }
        public string SerialNumber { get { return _serialNumber.Value; } set { _serialNumber.Value = value; } }
        public UInt32 MeasureMethod { get { return _measureMethod.Value; } set { _measureMethod.Value = value; } }
        public Nullable<double> Measured { get { return _measured.Value; } set { _measured.Value = value; } }
        public Nullable<double> PhaseCenterOffset { get { return _phaseCenterOffset.Value; } set { _phaseCenterOffset.Value = value; } }

        public Nullable<double> SlantRadius { get { return _slantRadius.Value; } set { _slantRadius.Value = value; } }

        public MeasureMarkMethod MeasureMarkType { get { return _measureMarkType.Value; } set { _measureMarkType.Value = value; } }

        /// <summary>
        /// This uses the same height rule as GnssAntenna.ReducedHeight. It returns null if a value
        /// it needs is null, and NaN when SlantRadius is larger than Measured.
        /// </summary>
        public Nullable<double> ReducedHeight
        {
            get
            {
                // The vertical side is sqrt(Measured² − SlantRadius²) + PhaseCenterOffset. For
                // example, 1.5 and 0.9 give 1.2, and adding 0.05 gives 1.25.
                if (SlantRadius != null)
                {
                    if (Measured == null) return null;
                    double shorterSide = Math.Sqrt((double)(Measured * Measured) - (double)(SlantRadius * SlantRadius));
                    if (PhaseCenterOffset == null) return null;

                    return shorterSide + PhaseCenterOffset;
                }
                else
                {
                    if (Measured == null || PhaseCenterOffset == null) return null;
                    else return Measured + PhaseCenterOffset;
                }
            }
        }
        #endregion
    }
}
