using System;
using System.Collections.Generic;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
	/// <summary>
	/// Elevation update derived from a benchmark elevation and a set of repetition sets, applied to
	/// either the occupied or the foresight point.
	/// </summary>
	public class OpticalRemoteElevation : SurveyFileRecord
	{
		private DbidField _metadataID = new DbidField("MetadataID");
		private DoubleField _finalElevation = new DoubleField("FinalElevation");
		private DoubleField _benchmarkElevation = new DoubleField("BenchmarkElevation");
		private DbidListField _repSets = new DbidListField("RepSets");
		private EnumField<UpdateTypes> _whatToUpdate = new EnumField<UpdateTypes>("WhatToUpdate");
		private DbidField _setupID = new DbidField("SetupID");

		/// <summary>
		/// Unlike the other optical records here, this one is built with StorageClass.InPlace
		/// rather than Append. Both elevations start as null.
		/// </summary>
		public OpticalRemoteElevation()
			: base(StorageClass.InPlace)
		{
			FinalElevation = null;
			BenchmarkElevation = null;
		}

		public override string RecordName
		{
			get { return "RemoteElevation"; }
		}

		public override SurveyFileRecord.RecordType Type
		{
			get { return SurveyFileRecord.RecordType.RemoteElevation; }
		}

		public override IList<ISurveyFileRecordField> RecordFields
		{
			get
			{
				var fields = new List<ISurveyFileRecordField>();
				fields.Add(_metadataID);
				fields.Add(_finalElevation);
				fields.Add(_benchmarkElevation);
				fields.Add(_repSets);
				fields.Add(_whatToUpdate);
				fields.Add(_setupID);

				return fields;
			}
		}
		public DbId MetadataID
		{
			get { return _metadataID.Value; }
			set { _metadataID.Value = value; }
		}

		/// <summary>
		/// This property has no setter; callers change the repetition sets by editing the returned
		/// list.
		/// </summary>
		public List<DbId> RepSets
		{
			get { return _repSets.Value; }
		}

		public double? FinalElevation
		{
			get { return _finalElevation.Value; }
			set { _finalElevation.Value = value; }
		}
		public double? BenchmarkElevation
		{
			get { return _benchmarkElevation.Value; }
			set { _benchmarkElevation.Value = value; }
		}

		public UpdateTypes WhatToUpdate
		{
			get { return _whatToUpdate.Value; }
			set { _whatToUpdate.Value = value; }
		}

		public DbId SetupID
		{
			get { return _setupID.Value; }
			set { _setupID.Value = value; }
		}
		/// <summary>
		/// There is no zero member: Occupy is 1 and Foresight is 2.
		/// </summary>
		public enum UpdateTypes
		{
			Occupy = 1, Foresight = 2
		}
	}

}
