using System;
using System.Collections.Generic;

using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Units record stored in place rather than appended. A new instance defaults to degrees,
    /// meters, Celsius, mmHg and a zero time-zone offset.
    /// </summary>
    public class Units : SurveyFileRecord
    {
        public Units() : base(StorageClass.InPlace)
        {
            AngleUnits = AngleUnit.Degree;
            DistanceUnits = DistanceUnit.Meters;
            TemperatureUnits = TemperatureUnit.Celcius;
            AirPressureUnits = AirPressureUnit.MmHg;
            TimeZoneOffset = 0.0f;
        }

        public enum AngleUnit
        {
            Degree,
            Grad,
            DecimalDegree,
            Mils
        }

        public enum DistanceUnit
        {
            Meters,
            InternationalFeet,
            UsFeet
        }

        public enum TemperatureUnit
        {
            Celcius,
            Farenheit
        }

        public enum AirPressureUnit
        {
            MmHg,
            Hpa,
            InHg,
            Bars
        }

        /// <summary>
        /// Each field is written as a 4-byte int of the enum's underlying value, so enum member
        /// order fixes the values stored in the file.
        /// </summary>
        private EnumField<AngleUnit> _angle = new EnumField<AngleUnit>("AngleUnit");
        public override string RecordName { get { return "Units"; } }
        public override RecordType Type { get { return RecordType.Units; } }
        private EnumField<DistanceUnit> _distance = new EnumField<DistanceUnit>("DistanceUnit");
        private FloatField _timeZoneOffset = new FloatField("TimeZoneOffset");
        private EnumField<TemperatureUnit> _temperature = new EnumField<TemperatureUnit>("TemperatureUnit");
        private EnumField<AirPressureUnit> _airPressure = new EnumField<AirPressureUnit>("AirPressureUnit");
        

        /// <summary>
        /// Order here is the on-disk field order: angle, distance, time-zone offset, temperature,
        /// air pressure. Reordering breaks reading existing files. Size is 4 x 5 = 20 bytes.
        /// </summary>
        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                List<ISurveyFileRecordField> list = new List<ISurveyFileRecordField>();

                list.Add(_angle);
                list.Add(_distance);
                list.Add(_timeZoneOffset);
                list.Add(_temperature);
                list.Add(_airPressure);

                return list;
            }
        }
 
        public AngleUnit AngleUnits
        {
            get { return _angle.Value; }
            set
            {
                _angle.Value = value;
            }
        }

        public DistanceUnit DistanceUnits
        {
            get { return _distance.Value; }
            set
            {
                _distance.Value = value;
            }
        }

        public float TimeZoneOffset
        {
            get { return _timeZoneOffset.Value; }
            set
            {
                _timeZoneOffset.Value = value;
            }
        }

        public TemperatureUnit TemperatureUnits
        {
            get { return _temperature.Value; }
            set
            {
                _temperature.Value = value;
            }
        }

        public AirPressureUnit AirPressureUnits
        {
            get { return _airPressure.Value; }
            set
            {
                _airPressure.Value = value;
            }
        }
    }
}
