using SurveyFileDll.Records.Fields;
using System;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// The earlier layout of the optical target, without UserName. It has its own record type, so a
    /// stored record of this kind is read with exactly these eight fields.
    /// </summary>
    public class OpticalTarget_V1 : SurveyFileRecord
    {
        DoubleField _prismConstant = new DoubleField("PrismConstant");
        DoubleField _userHeightOfRod = new DoubleField("UserHeightOfRod");
        DoubleField _userEnteredVerticalOffset = new DoubleField("UserEnteredVerticalOffset");
        EnumField<MeasureMarkMethod> _measureMark = new EnumField<MeasureMarkMethod>("MeasureMark");
        DoubleField _slantRadius = new DoubleField("SlantRadius");
        DoubleField _slantOffset = new DoubleField("SlantOffset");
        EnumField<TargetTypes> _targetType = new EnumField<TargetTypes>("TargetType");
        EnumField<PrismTypes> _prismType = new EnumField<PrismTypes>("PrismType");

        /// <summary>
        /// The defaults match OpticalTarget, so both layouts describe an unset target the same way.
        /// </summary>
        public OpticalTarget_V1() : base(StorageClass.Append)
        {
            UserHeightOfRod = null;
            UserEnteredVerticalOffset = null;
            PrismConstant = null;
            MeasureMark = MeasureMarkMethod.Unknown;
            SlantRadius = null;
            SlantOffset = null;
            TargetType = TargetTypes.Unknown;
            PrismType = PrismTypes.Others;
        }
        /// <summary>
        /// This name and RecordType.OpticalTargetV1 tell this layout apart from OpticalTarget.
        /// Changing either one separates it from records that were already stored.
        /// </summary>
        public override string RecordName { get { return "OpticalTarget_V1"; } }

        public override RecordType Type
        {
            get { return RecordType.OpticalTargetV1; }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                // This is the storage order of the fields. It must stay the same as the first
                // eight fields of OpticalTarget, and no field may be added here, because this
                // layout is fixed.
                var ret = new List<ISurveyFileRecordField>();

                ret.Add(_prismConstant);
                ret.Add(_userHeightOfRod);
                ret.Add(_userEnteredVerticalOffset);
                ret.Add(_measureMark);
                ret.Add(_slantRadius);
                ret.Add(_slantOffset);
                ret.Add(_targetType);
                ret.Add(_prismType);

                return ret;
            }
        }
        /// <summary>
        /// 이건 Static TPS에서 Rover Rod 높이를 사용자가 메모잉 해두기 위한 공간인 듯 합니다. 다른 용도는 아직 모름. 
        /// Rover 높이를 표현할 때 추가로 쓰이는 Measured와 비슷한 개념
        /// </summary>
        public Nullable<double> UserHeightOfRod { get { return _userHeightOfRod.Value; } set { _userHeightOfRod.Value = value; } }
        /// <summary>
        /// 일부 System 및 Rover Rod가 연결된 Prism Target이 아닌 경우 설정되는 물건
        /// Rod 아래 그라운드와의 높이 차이
        /// </summary>
        public Nullable<double> UserEnteredVerticalOffset { get { return _userEnteredVerticalOffset.Value; } set { _userEnteredVerticalOffset.Value = value; } }
        /// <summary>
        /// PrismTypes.Others (Non-Prism)이 아닌 경우 설정되는 물건
        /// Prism이 쓰인 System의 경우 PrismConstant를 0으로 자동으로 맞쳐주는 경우가 발생
        /// </summary>
        public Nullable<double> PrismConstant { get { return _prismConstant.Value; } set { _prismConstant.Value = value; } }
        /// <summary>
        /// RTK의 Measure Mark
        /// </summary>
        public MeasureMarkMethod MeasureMark { get { return _measureMark.Value; } set { _measureMark.Value = value; } }
        /// <summary>
        /// Slant 높이 측정이 진행된 경우 측정 궤도 반지름 개념
        /// </summary>
        public Nullable<double> SlantRadius { get { return _slantRadius.Value; } set { _slantRadius.Value = value; } }
        /// <summary>
        /// 같은 이유. 이건 측정 위치 오프셋 개념
        /// </summary>
        public Nullable<double> SlantOffset { get { return _slantOffset.Value; } set { _slantOffset.Value = value; } }
        /// <summary>
        /// OpticalTarget에 사용하는 서베이 포인트 타입
        /// </summary>
        public TargetTypes TargetType { get { return _targetType.Value; } set { _targetType.Value = value; } }
        /// <summary>
        /// 기본 Target이 아닌 경우 (Non-Prism 형상이 아닌 경우) 선언되는 Types
        /// </summary>
        public PrismTypes PrismType { get { return _prismType.Value; } set { _prismType.Value = value; } }
    }
}
