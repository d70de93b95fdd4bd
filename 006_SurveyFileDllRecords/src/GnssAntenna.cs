using SurveyFileDll.Records.Fields;
using System;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// The current antenna setup layout. It is the GnssAntenna_V1 layout with three more fields
    /// appended.
    /// </summary>
    public class GnssAntenna : SurveyFileRecord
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
        /// The stored field name is "_slantRadius", with a leading underscore. Renaming it changes
        /// the stored name and stops it matching the name in GnssAntenna_V1.
        /// </summary>
        DoubleField _slantRadius = new DoubleField("_slantRadius");
        /// <summary>
        /// This is stored under "MeasureType", while the property is named MeasureMarkType.
        /// </summary>
        EnumField<MeasureMarkMethod> _measureMarkType = new EnumField<MeasureMarkMethod>("MeasureType");
        //이하 추가 필드
        DoubleField _userOffset = new DoubleField("UserOffset");
        EnumField<PrismTypes> _opticalTargetType = new EnumField<PrismTypes>("OpticalTargetType");
        DoubleField _opticalTargetOffset = new DoubleField("OpticalTargetOffset");

        public GnssAntenna() : base(StorageClass.Append)
        {
            // The constructor leaves UserOffset, OpticalTargetType and OpticalTargetOffset at
            // their field defaults.
            IniIndex = 0;
            MeasureMethod = 0;
            Measured = null;
            PhaseCenterOffset = null;
            SlantRadius = null;
            MeasureMarkType = MeasureMarkMethod.Unknown;
        }

        public override string RecordName {  get { return "GnssAntenna"; } }

        public override RecordType Type
        {
            get { return RecordType.GnssAntenna; }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                // The first nine fields keep the exact order of GnssAntenna_V1, and the three
                // newer fields are appended after them. New fields go at the end.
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

                ret.Add(_userOffset);
                ret.Add(_opticalTargetType);
                ret.Add(_opticalTargetOffset);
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
        /// Antenna height worked out from the stored values. It is null whenever a value it needs
        /// is null. UserOffset and OpticalTargetOffset are not part of it.
        /// </summary>
        public Nullable<double> ReducedHeight
        {
            get
            {
                // With a slant radius, Measured is treated as the hypotenuse, and the vertical
                // side is sqrt(Measured² − SlantRadius²). For example, Measured 1.5 and
                // SlantRadius 0.9 give sqrt(2.25 − 0.81) = 1.2, and with PhaseCenterOffset 0.05
                // the result is 1.25.
                if (SlantRadius != null)
                {
                    if (Measured == null) return null;
                    // If SlantRadius is larger than Measured, the value under the root is
                    // negative, and Math.Sqrt returns NaN rather than throwing an exception.
                    double shorterSide = Math.Sqrt((double)(Measured * Measured) - (double)(SlantRadius * SlantRadius));
                    if (PhaseCenterOffset == null) return null;

                    return shorterSide + PhaseCenterOffset;
                }
                else
                {
                    // Without a slant radius, Measured is taken as vertical. For example, 1.5 +
                    // 0.05 gives 1.55.
                    if (Measured == null || PhaseCenterOffset == null) return null;
                    else return Measured + PhaseCenterOffset;
                }
            }
        }

        public Nullable<double> UserOffset { get { return _userOffset.Value; } set { _userOffset.Value = value; } }
        public PrismTypes OpticalTargetType { get { return _opticalTargetType.Value; } set { _opticalTargetType.Value = value; } }
        public Nullable<double> OpticalTargetOffset { get { return _opticalTargetOffset.Value; } set { _opticalTargetOffset.Value = value; } }
        #endregion
    }
}
