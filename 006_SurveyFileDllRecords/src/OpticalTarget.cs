using SurveyFileDll.Records.Fields;
using System;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// A coded target record that adds UserName on top of the fields of OpticalTarget_V1. New
    /// records are written with StorageClass.Append.
    /// </summary>
    public class OpticalTarget : SurveyFileRecord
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
        /// UserName is a variable-length string. It stays last so that the fields before it keep
        /// the same order as in OpticalTarget_V1.
        /// </summary>
        VariableStringField _userName = new VariableStringField("UserName");

        public OpticalTarget() : base(StorageClass.Append)
        {
            // All numeric settings start as null, so "not entered" is kept apart from a real zero.
            // A prism constant of 0 is a valid value and must not be read as unset.
            UserHeightOfRod = null;
            UserEnteredVerticalOffset = null;
            PrismConstant = null;
            MeasureMark = MeasureMarkMethod.Unknown;
            SlantRadius = null;
            SlantOffset = null;
            TargetType = TargetTypes.Unknown;
            // The default prism type is Others, not an Unknown value. A new target therefore
            // starts as a non-prism target.
            PrismType = PrismTypes.Others;
            // UserName starts as an empty string rather than null.
            UserName = "";
        }
        public override string RecordName { get { return "OpticalTarget"; } }

        public override RecordType Type
        {
            get { return RecordType.OpticalTarget; }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                // This is the storage order of the fields. Reading and writing depend on it, so
                // reordering, inserting or removing an entry changes the layout of the stored
                // record. New fields go at the end.
                var ret = new List<ISurveyFileRecordField>();

                ret.Add(_prismConstant);
                ret.Add(_userHeightOfRod);
                ret.Add(_userEnteredVerticalOffset);
                ret.Add(_measureMark);
                ret.Add(_slantRadius);
                ret.Add(_slantOffset);
                ret.Add(_targetType);
                ret.Add(_prismType);
                ret.Add(_userName);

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
        /// <summary>
        /// 지오메트리에 유저가 이름을 강제로 설정하는 기능
        /// </summary>
        public string UserName { get { return _userName.Value; } set { _userName.Value = value; } }
    }
}
