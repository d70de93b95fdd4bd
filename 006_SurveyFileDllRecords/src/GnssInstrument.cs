using SurveyFileDll.Records.Fields;
using System;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// An arbitrary access record to which the instrument profile of the computer capturing the data
    /// can be written. This record is required when exchanging Trimble .DC files, but is otherwise
    /// optional, and may be different to the receiver profile in the case of external station data.
    /// </summary>
    public class GnssInstrument : SurveyFileRecord
    {
        /// <summary>
        /// All nine fields are variable-length strings and are stored in the order given in
        /// RecordFields.
        /// </summary>
        private VariableStringField _profileName = new VariableStringField("ProfileName");
        private VariableStringField _brand = new VariableStringField("Brand");
        private VariableStringField _model = new VariableStringField("Model");
        private VariableStringField _serialNumber = new VariableStringField("SerialNumber");
        private VariableStringField _firmware = new VariableStringField("Firmware");
        private VariableStringField _option1Tag = new VariableStringField("Option1Tag");
        private VariableStringField _option1 = new VariableStringField("Option1");
        private VariableStringField _option2Tag = new VariableStringField("Option2Tag");
        private VariableStringField _option2 = new VariableStringField("Option2");


        /// <summary>
        /// Default constructor.
        /// </summary>
        public GnssInstrument() : base(StorageClass.InPlace)
        {

        }


        public override string RecordName
        {
            get
            {
                return "GnssInstrument";
            }
        }

        public override RecordType Type
        {
            get
            {
                return RecordType.GnssInstrument;
            }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                // The list is rebuilt on every read, and its order sets the stored layout: the
                // profile and identity fields first, then each option tag followed by its value.
                List<ISurveyFileRecordField> fields = new List<ISurveyFileRecordField>();
                fields.Add(_profileName);
                fields.Add(_brand);
                fields.Add(_model);
                fields.Add(_serialNumber);
                fields.Add(_firmware);
                // Each option tag is stored directly before its value, so Option1Tag names the
                // meaning of Option1 and Option2Tag names Option2.
                fields.Add(_option1Tag);
                fields.Add(_option1);
                fields.Add(_option2Tag);
                fields.Add(_option2);
                return fields;
            }
        }

        /// <summary>
        /// Descriptive name for instrument, such as "Located in truck 3".
        /// </summary>
        public string ProfileName
        {
            get { return _profileName.Value; }
            set { _profileName.Value = value; }
        }

        /// <summary>
        /// Brand of GNSS instrument, such as "Trimble".
        /// </summary>
        public string Brand
        {
            get { return _brand.Value; }
            set { _brand.Value = value; }
        }

        /// <summary>
        /// Model of GNSS instrument, such as "5800" or "99".
        /// </summary>
        public string Model
        {
            get { return _model.Value; }
            set { _model.Value = value; }
        }

        /// <summary>
        /// Serial number of this GNSS instrument.
        /// </summary>
        public string SerialNumber
        {
            get { return _serialNumber.Value; }
            set { _serialNumber.Value = value; }
        }

        /// <summary>
        /// Firmware version currently loaded onto this GNSS instrument.
        /// </summary>
        public string Firmware
        {
            get { return _firmware.Value; }
            set { _firmware.Value = value; }
        }

        /// <summary>
        /// First option tag value.
        /// </summary>
        public string Option1Tag
        {
            get { return _option1Tag.Value; }
            set { _option1Tag.Value = value; }
        }

        /// <summary>
        /// First option value.
        /// </summary>
        public string Option1
        {
            get { return _option1.Value; }
            set { _option1.Value = value; }
        }

        /// <summary>
        /// Second option tag value.
        /// </summary>
        public string Option2Tag
        {
            get { return _option2Tag.Value; }
            set { _option2Tag.Value = value; }
        }

        /// <summary>
        /// Second option value.
        /// </summary>
        public string Option2
        {
            get { return _option2.Value; }
            set { _option2.Value = value; }
        }
    }
}
