using System;
using System.Collections.Generic;
using System.Linq;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
	/// <summary>
	/// One angle-and-distance shot from a setup to a target, linked to its metadata by id.
	/// </summary>
	public class OpticalObservation : SurveyFileRecord
	{
		private DbidField _setupID = new DbidField("SetupID");
		private DbidField _targetID = new DbidField("TargetID");
		private EnumField<ClassificationType> _classification = new EnumField<ClassificationType>("Classificaiton");
		private DoubleField _angleRight = new DoubleField("AngleRight");
		private DoubleField _zenithAngle = new DoubleField("ZenithAngle");
		private DoubleField _slopeDistance = new DoubleField("SlopeDistance");
		private DbidField _metadataID = new DbidField("MetadataID");
		
		/// <summary>
		/// A new observation reads as zero angles and zero distance, not null, with Unknown
		/// classification.
		/// </summary>
		public OpticalObservation()
			: base(StorageClass.Append)
		{
			Classification = ClassificationType.Unknown;
			AngleRight = 0;
			ZenithAngle = 0;
			SlopeDistance = 0;
		}

		public override string RecordName
		{
			get { return "OpticalObservation"; }
		}

		public override SurveyFileRecord.RecordType Type
		{
			get { return SurveyFileRecord.RecordType.OpticalObservation; }
		}

		/// <summary>
		/// A new list on every read; SetupID and TargetID come first, then the classification and
		/// the measurements.
		/// </summary>
		public override IList<SurveyFileDll.Records.Fields.ISurveyFileRecordField> RecordFields
		{
			get
			{
				var fields = new List<ISurveyFileRecordField>();
				fields.Add(_setupID);
				fields.Add(_targetID);
				fields.Add(_classification);
				fields.Add(_angleRight);
				fields.Add(_zenithAngle);
				fields.Add(_slopeDistance);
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
		public ClassificationType Classification
		{
			get { return _classification.Value; }
			set { _classification.Value = value; }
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
		public DbId MetadataID
		{
			get { return _metadataID.Value; }
			set { _metadataID.Value = value; }
		}
		/// <summary>
		/// Values are explicit. Renumbering a member changes the meaning of any number already
		/// written. Unknown uses -1 so that it stays apart from Repetition at 0.
		/// </summary>
		public enum ClassificationType
		{
			Unknown = -1,
			Repetition = 0,
			Normal = 1,
			Stakeout = 2,
			Cogo_OBSOLETE = 3,
			Check = 4,
			ShootFromTwoEnds = 5
		}
	}
}
