using System;
using System.Collections.Generic;
using System.Linq;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
	/// <summary>
	/// Total-station description: collimation corrections, angle and distance precisions and
	/// identification strings, all kept in one record.
	/// </summary>
	public class OpticalInstrument : SurveyFileRecord
	{
		private DoubleField _horizontalAngleCollimation = new DoubleField("HorizontalAngleCollimation");
		private DoubleField _verticalAngleCollimation = new DoubleField("VerticalAngleCollimation");
		private DoubleField _trunionCollimation = new DoubleField("TrunionCollimation");

		private VariableStringField _connectionMethod = new VariableStringField("ConnectionMethod");
		private VariableStringField _brand = new VariableStringField("Brand");
		private VariableStringField _model = new VariableStringField("Model");
		private VariableStringField _firmwareVersion = new VariableStringField("FirmwareVersion");
		private VariableStringField _serialNumber = new VariableStringField("SerialNumber");

		private DoubleField _horizontalAnglePrecision = new DoubleField("HorizontalAnglePrecision");
		private DoubleField _verticalAnglePrecision = new DoubleField("VerticalAnglePrecision");
		private DoubleField _edmPrecision = new DoubleField("EdmPrecision");
		private DoubleField _edmPpm = new DoubleField("EdmPpm");
		private DoubleField _centeringError = new DoubleField("CenteringError");

		/// <summary>
		/// Five arcseconds in radians: 5 / 3600 × π / 180 ≈ 2.424e-5, the default for both angle
		/// precisions.
		/// </summary>
		private readonly double FIVE_ARCSECOND = 2.42406840554768e-05;

		/// <summary>
		/// Collimation corrections start at zero and precisions at fixed defaults, so a new
		/// instrument carries values in every numeric field rather than nulls.
		/// </summary>
		public OpticalInstrument()
			: base(StorageClass.Append)
		{
			HorizontalAngleCollimation = 0;
			VerticalAngleCollimation = 0;
			TrunionCollimation = 0;
			
			// Both angle precisions share the five-arcsecond default, which is held in radians.
			HorizontalAnglePrecision = FIVE_ARCSECOND;
			VerticalAnglePrecision = FIVE_ARCSECOND;
			EdmPrecision = 0.005;
			EdmPpm = 5;
			CenteringError = 0;
		}

		public override string RecordName
		{
			get { return "OpticalInstrument"; }
		}

		public override SurveyFileRecord.RecordType Type
		{
			get { return SurveyFileRecord.RecordType.OpticalInstrument; }
		}


		/// <summary>
		/// A new list is built on each read, so adding or removing entries in the result does not
		/// change the record. The field objects themselves are shared, so setting a value on one
		/// does change the record. The numeric fields come first, then the identification strings.
		/// </summary>
		public override IList<ISurveyFileRecordField> RecordFields
		{
			get
			{
				var fields = new List<ISurveyFileRecordField>();

				fields.Add(_horizontalAngleCollimation);
				fields.Add(_verticalAngleCollimation);
				fields.Add(_trunionCollimation);
				
				fields.Add(_horizontalAnglePrecision);
				fields.Add(_verticalAnglePrecision);
				fields.Add(_edmPrecision);
				fields.Add(_edmPpm);
				fields.Add(_centeringError);
				
				fields.Add(_connectionMethod);
				fields.Add(_brand);
				fields.Add(_model);
				fields.Add(_firmwareVersion);
				fields.Add(_serialNumber);

				return fields;
			}
		}

		public double? HorizontalAngleCollimation
		{
			get { return _horizontalAngleCollimation.Value; }
			set { _horizontalAngleCollimation.Value = value; }
		}
		public double? VerticalAngleCollimation
		{
			get { return _verticalAngleCollimation.Value; }
			set { _verticalAngleCollimation.Value = value; }
		}
		public double? TrunionCollimation
		{
			get { return _trunionCollimation.Value; }
			set { _trunionCollimation.Value = value; }
		}
		public string ConnectionMethod
		{
			get { return _connectionMethod.Value; }
			set { _connectionMethod.Value = value; }
		}
		public string Brand
		{
			get { return _brand.Value; }
			set { _brand.Value = value; }
		}
		public string Model
		{
			get { return _model.Value; }
			set { _model.Value = value; }
		}
		public string FirmwareVersion
		{
			get { return _firmwareVersion.Value; }
			set { _firmwareVersion.Value = value; }
		}
		public string SerialNumber
		{
			get { return _serialNumber.Value; }
			set { _serialNumber.Value = value; }
		}
		public double? HorizontalAnglePrecision
		{
			get { return _horizontalAnglePrecision.Value; }
			set { _horizontalAnglePrecision.Value = value; }
		}
		public double? VerticalAnglePrecision
		{
			get { return _verticalAnglePrecision.Value; }
			set { _verticalAnglePrecision.Value = value; }
		}
		public double? EdmPrecision
		{
			get { return _edmPrecision.Value; }
			set { _edmPrecision.Value = value; }
		}
		public double? EdmPpm
		{
			get { return _edmPpm.Value; }
			set { _edmPpm.Value = value; }
		}
		public double? CenteringError
		{
			get { return _centeringError.Value; }
			set { _centeringError.Value = value; }
		}
	}

	/// <summary>
	/// Older layout of the instrument record. It has the same collimation and identification fields
	/// but no precision or centering fields. Its own RecordName and Type keep it separate from
	/// OpticalInstrument.
	/// </summary>
	public class OpticalInstrument_V1 : SurveyFileRecord
	{
		private DoubleField _horizontalAngleCollimation = new DoubleField("HorizontalAngleCollimation");
		private DoubleField _verticalAngleCollimation = new DoubleField("VerticalAngleCollimation");
		private DoubleField _trunionCollimation = new DoubleField("TrunionCollimation");

		private VariableStringField _connectionMethod = new VariableStringField("ConnectionMethod");
		private VariableStringField _brand = new VariableStringField("Brand");
		private VariableStringField _model = new VariableStringField("Model");
		private VariableStringField _firmwareVersion = new VariableStringField("FirmwareVersion");
		private VariableStringField _serialNumber = new VariableStringField("SerialNumber");

		/// <summary>
		/// Only the collimation corrections get defaults; the string fields are left as the fields
		/// construct them.
		/// </summary>
		public OpticalInstrument_V1()
			: base(StorageClass.Append)
		{
			HorizontalAngleCollimation = 0;
			VerticalAngleCollimation = 0;
			TrunionCollimation = 0;
		}

		public override string RecordName
		{
			get { return "OpticalInstrument_V1"; }
		}

		public override SurveyFileRecord.RecordType Type
		{
			get { return SurveyFileRecord.RecordType.OpticalInstrumentV1; }
		}


		/// <summary>
		/// Same order as OpticalInstrument without the five precision fields: collimation first,
		/// then the identification strings.
		/// </summary>
		public override IList<ISurveyFileRecordField> RecordFields
		{
			get
			{
				var fields = new List<ISurveyFileRecordField>();

				fields.Add(_horizontalAngleCollimation);
				fields.Add(_verticalAngleCollimation);
				fields.Add(_trunionCollimation);
				
				fields.Add(_connectionMethod);
				fields.Add(_brand);
				fields.Add(_model);
				fields.Add(_firmwareVersion);
				fields.Add(_serialNumber);

				return fields;
			}
		}

		public double? HorizontalAngleCollimation
		{
			get { return _horizontalAngleCollimation.Value; }
			set { _horizontalAngleCollimation.Value = value; }
		}
		public double? VerticalAngleCollimation
		{
			get { return _verticalAngleCollimation.Value; }
			set { _verticalAngleCollimation.Value = value; }
		}
		public double? TrunionCollimation
		{
			get { return _trunionCollimation.Value; }
			set { _trunionCollimation.Value = value; }
		}
		public string ConnectionMethod
		{
			get { return _connectionMethod.Value; }
			set { _connectionMethod.Value = value; }
		}
		public string Brand
		{
			get { return _brand.Value; }
			set { _brand.Value = value; }
		}
		public string Model
		{
			get { return _model.Value; }
			set { _model.Value = value; }
		}
		public string FirmwareVersion
		{
			get { return _firmwareVersion.Value; }
			set { _firmwareVersion.Value = value; }
		}
		public string SerialNumber
		{
			get { return _serialNumber.Value; }
			set { _serialNumber.Value = value; }
		}
	}
}
