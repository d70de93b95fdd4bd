using System;
using System.Collections.Generic;
using System.Linq;

using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
	/// <summary>
	/// A keyed-in point whose three source values are read as either grid or geographic
	/// coordinates, depending on SourceType.
	/// </summary>
	public class KeyinPoint
		: SurveyFileRecord
	{
		public enum CoordinateType
		{
			/// <summary>
			/// Unknown is -1 so that zero stays unused in this enum. Values are stored as numbers,
			/// so existing ones must not be renumbered.
			/// </summary>
			Unknown = -1,
			Grid = 1,
			WGS84 = 2,
			Local_LLH = 3
		};

		public enum ClassificationType
		{
			Unknown = -1,
			/// <summary>
			/// Control is 0, so a zeroed field reads as Control, not Unknown. That is why the
			/// constructor sets Unknown explicitly.
			/// </summary>
			Control = 0,
			Averaged = 1,
			NetworkAdjusted = 2,
			Normal = 3,
			Cogo = 4,
			FromBaseSetup = 5
		};

		private EnumField<CoordinateType> _sourceType = new EnumField<CoordinateType>("SourceType");
		private DoubleField _sourceA = new DoubleField("SourceA");
		private DoubleField _sourceB = new DoubleField("SourceB");
		private DoubleField _sourceC = new DoubleField("SourceC");
		private DbidField _sourceProjection = new DbidField("SourceProjection");
		private DbidField _metadataID = new DbidField("MetadataID");
		private EnumField<ClassificationType> _classification = new EnumField<ClassificationType>("Classification");
		private DbidField _residualsID = new DbidField("ResidualsID");

		/// <summary>
		/// The source values are set through the fields directly. The named properties would drop
		/// writes depending on SourceType.
		/// </summary>
		public KeyinPoint()
			: base(StorageClass.Append)
		{
			this.SourceType = CoordinateType.Unknown;
			_sourceA.Value = null;
			_sourceB.Value = null;
			_sourceC.Value = null;
			this.Classification = ClassificationType.Unknown;
		}

		public override string RecordName
		{
			get { return "KeyinPoint"; }
		}

		public override SurveyFileRecord.RecordType Type
		{
			get { return SurveyFileRecord.RecordType.PointKeyin; }
		}

		/// <summary>
		/// SourceA, SourceB and SourceC are stored in that order for every coordinate type. Only
		/// SourceType says how to read them.
		/// </summary>
		public override IList<ISurveyFileRecordField> RecordFields
		{
			get
			{
				List<ISurveyFileRecordField> fields = new List<ISurveyFileRecordField>();

				fields.Add(_sourceType);
				fields.Add(_sourceA);
				fields.Add(_sourceB);
				fields.Add(_sourceC);
				fields.Add(_sourceProjection);
				fields.Add(_metadataID);
				fields.Add(_classification);
				fields.Add(_residualsID);

				return fields;
			}
		}

		public DbId SourceProjectionID
		{
			get { return _sourceProjection.Value; }
			set { _sourceProjection.Value = value; }
		}

		public CoordinateType SourceType
		{
			get { return _sourceType.Value; }
			set { _sourceType.Value = value; }
		}

		public DbId MetadataID
		{
			get { return _metadataID.Value; }
			set { _metadataID.Value = value; }
		}

		public ClassificationType Classification
		{
			get { return _classification.Value; }
			set { _classification.Value = value; }
		}

		public DbId ResidualsID
		{
			get { return _residualsID.Value; }
			set { _residualsID.Value = value; }
		}

		/// <summary>
		/// Northing, Easting and Elevation share storage with Latitude, Longitude and Height, using
		/// SourceA, SourceB and SourceC. Only one set of names is live at a time: the grid names
		/// when SourceType is Grid, otherwise the geographic names. A write through the inactive
		/// set is silently ignored, and a read through it returns null. So SourceType must be set
		/// before the values. Setting Northing while the type is still Unknown stores nothing.
		/// </summary>
		public double? Northing
		{
			get { return (CoordinateType.Grid == this.SourceType) ? _sourceA.Value : null; }
			set { if (CoordinateType.Grid == this.SourceType) _sourceA.Value = value; }
		}

		public double? Easting
		{
			get { return (CoordinateType.Grid == this.SourceType) ? _sourceB.Value : null; }
			set { if (CoordinateType.Grid == this.SourceType) _sourceB.Value = value; }
		}

		public double? Elevation
		{
			get { return (CoordinateType.Grid == this.SourceType) ? _sourceC.Value : null; }
			set { if (CoordinateType.Grid == this.SourceType) _sourceC.Value = value; }
		}

		/// <summary>
		/// Every non-Grid type counts as geographic, including Unknown, WGS84 and Local_LLH. So
		/// with the default type, Latitude is the one that reads and writes SourceA.
		/// </summary>
		public double? Latitude
		{
			get { return (CoordinateType.Grid != this.SourceType) ? _sourceA.Value : null; }
			set { if (CoordinateType.Grid != this.SourceType) _sourceA.Value = value; }
		}

		public double? Longitude
		{
			get { return (CoordinateType.Grid != this.SourceType) ? _sourceB.Value : null; }
			set { if (CoordinateType.Grid != this.SourceType) _sourceB.Value = value; }
		}

		public double? Height
		{
			get { return (CoordinateType.Grid != this.SourceType) ? _sourceC.Value : null; }
			set { if (CoordinateType.Grid != this.SourceType) _sourceC.Value = value; }
		}
	}
}
