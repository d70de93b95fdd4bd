using System;
using System.Collections.Generic;
using System.Linq;
using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
	/// <summary>
	/// An offset measured from a reference point using angles and a slope distance. It is stored by
	/// append.
	/// </summary>
	public class GnssOffset
		: SurveyFileRecord
	{
		private DbidField _referencePointID = new DbidField("ReferencePointID");
		/// <summary>
		/// The options are stored as a 16-bit flag set. Only bit 0x0001 is defined here. Any new
		/// flag must fit in 16 bits.
		/// </summary>
		private UInt16FlagField<OffsetOptions> _options = new UInt16FlagField<OffsetOptions>("Options");
		private DoubleField _angleRight = new DoubleField("AngleRight");
		private DoubleField _zenithAngle = new DoubleField("ZenithAngle");
		private DoubleField _slopeDistance = new DoubleField("SlopeDistance");
		private DoubleField _heightOfInstrument = new DoubleField("HeightOfInstrument");
		private DoubleField _heightOfRod = new DoubleField("HeightOfRod");
		private DoubleField _magneticDeclination = new DoubleField("MagneticDeclination");
		private DbidField _metadataID = new DbidField("MetadataID");

		/// <summary>
		/// Flags can be combined with bitwise OR. A value of zero means no options are set.
		/// </summary>
		[Flags]
		public enum OffsetOptions
		{
			LaserUsed = 0x0001
		}

		public GnssOffset()
			: base(StorageClass.Append)
		{
			// The cast gives the empty flag set, because no named member has the value zero.
			this.Options = (OffsetOptions) 0;
			this.AngleRight = null;
			this.ZenithAngle = null;
			this.SlopeDistance = null;
			this.HeightOfInstrument = null;
			this.HeightOfRod = null;
			this.MagneticDeclination = null;
		}

		public override string RecordName
		{
			get { return "GnssOffset"; }
		}

		public override RecordType Type
		{
			get { return RecordType.GnssOffset; }
		}

		/// <summary>
		/// The storage order is fixed. ReferencePointID comes first and MetadataID comes last.
		/// Reordering breaks existing files.
		/// </summary>
		public override IList<ISurveyFileRecordField> RecordFields
		{
			get
			{
				List<ISurveyFileRecordField> fields = new List<ISurveyFileRecordField>();

				fields.Add(_referencePointID);
				fields.Add(_options);
				fields.Add(_angleRight);
				fields.Add(_zenithAngle);
				fields.Add(_slopeDistance);
				fields.Add(_heightOfInstrument);
				fields.Add(_heightOfRod);
				fields.Add(_magneticDeclination);
				fields.Add(_metadataID);

				return fields;
			}
		}

		public DbId ReferencePointID
		{
			get { return _referencePointID.Value; }
			set { _referencePointID.Value = value; }
		}

		public OffsetOptions Options
		{
			get { return _options.Value; }
			set { _options.Value = value; }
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

		public double? HeightOfInstrument
		{
			get { return _heightOfInstrument.Value; }
			set { _heightOfInstrument.Value = value; }
		}

		public double? HeightOfRod
		{
			get { return _heightOfRod.Value; }
			set { _heightOfRod.Value = value; }
		}

		public double? MagneticDeclination
		{
			get { return _magneticDeclination.Value; }
			set { _magneticDeclination.Value = value; }
		}

		public DbId MetadataID
		{
			get { return _metadataID.Value; }
			set { _metadataID.Value = value; }
		}
	}
}
