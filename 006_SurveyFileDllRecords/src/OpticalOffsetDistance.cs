using System;
using System.Collections.Generic;
using System.Linq;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
	/// <summary>
	/// Shot with taped offsets in three directions (in/out, right/left, up/down) applied to the
	/// measured point.
	/// </summary>
	public class OpticalOffsetDistance : SurveyFileRecord
	{
		private DbidField _setupID = new DbidField("SetupID");
		private DbidField _targetID = new DbidField("TargetID");
		private DoubleField _angleRight = new DoubleField("AngleRight");
		private DoubleField _zenithAngle = new DoubleField("ZenithAngle");
		private DoubleField _slopeDistance = new DoubleField("SlopeDistance");
		private DoubleField _tapeInOut = new DoubleField("TapeInOut");
		private DoubleField _tapeRightLeft = new DoubleField("TapeRightLeft");
		private DoubleField _tapeUpDown = new DoubleField("TapeUpDown");
		private DbidField _metadataID = new DbidField("MetadataID");
		
		/// <summary>
		/// Every measurement and tape offset starts as null, so an unset offset is not confused
		/// with an offset of zero.
		/// </summary>
		public OpticalOffsetDistance()
			: base(StorageClass.Append)
		{
			AngleRight = null;
			ZenithAngle = null;
			SlopeDistance = null;
			TapeInOut = null;
			TapeRightLeft = null;
			TapeUpDown = null;
		}

		/// <summary>
		/// The stored name is shortened to "OpticalOffsetDist" and does not match the class name;
		/// files identify the record by this string.
		/// </summary>
		public override string RecordName
		{
			get { return "OpticalOffsetDist"; }
		}

		public override SurveyFileRecord.RecordType Type
		{
			get { return SurveyFileRecord.RecordType.OpticalOffsetDistance; }
		}

		/// <summary>
		/// The main shot comes before the three tape offsets, in the same order as the properties.
		/// </summary>
		public override IList<SurveyFileDll.Records.Fields.ISurveyFileRecordField> RecordFields
		{
			get
			{
				var fields = new List<ISurveyFileRecordField>();
				fields.Add(_setupID);
				fields.Add(_targetID);
				fields.Add(_angleRight);
				fields.Add(_zenithAngle);
				fields.Add(_slopeDistance);
				fields.Add(_tapeInOut);
				fields.Add(_tapeRightLeft);
				fields.Add(_tapeUpDown);
				fields.Add(_metadataID);

				return fields;
			}
		}
		public DbId SetupID
		{
			get { return _setupID.Value; }
			set { _setupID.Value = value; }
		}
		public DbId TargetID
		{
			get { return _targetID.Value; }
			set { _targetID.Value = value; }
		}
		public double? AngleRight
		{
			get { return _angleRight.Value; }
			set { _angleRight.Value = value; }
		}
		public double? ZenithAngle
		{
			get { return _zenithAngle.Value; }
			set { _zenithAngle.Value = value; }
		}
		public double? SlopeDistance
		{
			get { return _slopeDistance.Value; }
			set { _slopeDistance.Value = value; }
		}
		public double? TapeInOut
		{
			get { return _tapeInOut.Value; }
			set { _tapeInOut.Value = value; }
		}
		public double? TapeRightLeft
		{
			get { return _tapeRightLeft.Value; }
			set { _tapeRightLeft.Value = value; }
		}
		public double? TapeUpDown
		{
			get { return _tapeUpDown.Value; }
			set { _tapeUpDown.Value = value; }
		}
		public DbId MetadataID
		{
			get { return _metadataID.Value; }
			set { _metadataID.Value = value; }
		}
	}
}
