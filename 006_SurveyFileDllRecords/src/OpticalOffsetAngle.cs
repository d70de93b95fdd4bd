using System;
using System.Collections.Generic;
using System.Linq;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
	/// <summary>
	/// Shot where the angles are taken to an offset point beside the target, with the offset
	/// horizontal and vertical angles recorded as well.
	/// </summary>
	public class OpticalOffsetAngle : SurveyFileRecord
	{
		private DbidField _setupID = new DbidField("SetupID");
		private DbidField _targetID = new DbidField("TargetID");
		private DoubleField _angleRight = new DoubleField("AngleRight");
		private DoubleField _zenithAngle = new DoubleField("ZenithAngle");
		private DoubleField _slopeDistance = new DoubleField("SlopeDistance");
		private DoubleField _offsetHorizontalAngle = new DoubleField("OffsetHorizontalAngle");
		private DoubleField _offsetVerticalAngle = new DoubleField("OffsetVerticalAngle");
		private DbidField _metadataID = new DbidField("MetadataID");
		
		/// <summary>
		/// Unlike OpticalObservation, all measurements start as null, so a value that was never set
		/// can be told apart from a measured zero.
		/// </summary>
		public OpticalOffsetAngle()
			: base(StorageClass.Append)
		{
			AngleRight = null;
			ZenithAngle = null;
			SlopeDistance = null;
			OffsetHorizontalAngle = null;
			OffsetVerticalAngle = null;
		}

		public override string RecordName
		{
			get { return "OpticalOffsetAngle"; }
		}

		public override SurveyFileRecord.RecordType Type
		{
			get { return SurveyFileRecord.RecordType.OpticalOffsetAngle; }
		}

		/// <summary>
		/// The setup and target ids come first, then the main shot, then the two offset angles,
		/// with the metadata id last.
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
				fields.Add(_offsetHorizontalAngle);
				fields.Add(_offsetVerticalAngle);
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
		public double? OffsetHorizontalAngle
		{
			get { return _offsetHorizontalAngle.Value; }
			set { _offsetHorizontalAngle.Value = value; }
		}
		public double? OffsetVerticalAngle
		{
			get { return _offsetVerticalAngle.Value; }
			set { _offsetVerticalAngle.Value = value; }
		}
		public DbId MetadataID
		{
			get { return _metadataID.Value; }
			set { _metadataID.Value = value; }
		}
	}
}
