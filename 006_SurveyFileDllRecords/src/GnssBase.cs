using SurveyFileDll.Records.Fields;
using System;
using System.Collections.Generic;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Describes a base station that can be used as a source of real-time measurements.
    /// </summary>
    public class GnssBase : SurveyFileRecord
    {
        /// <summary>
        /// The order in which fields are added in RecordFields is the stored field order, so a new
        /// field belongs at the end of that list and the declaration order here does not matter.
        /// </summary>
        private DbidField _basePointID = new DbidField("BasePointID");
        private DbidField _baseAntennaID = new DbidField("BaseAntennaID");
        private UInt16FlagField<BaseFlags> _baseFlags = new UInt16FlagField<BaseFlags>("BaseFlags");
        private VariableStringField _correctionType = new VariableStringField("Corrections");
        private UInt32Field _stationIndex = new UInt32Field("StationIndex");
        private VariableStringField _ipAddress = new VariableStringField("IpAddress");
        private UInt32Field _ipPort = new UInt32Field("IpPort");
        private VariableStringField _ntripMountpoint = new VariableStringField("NtripMountpoint");

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GnssBase() : base(StorageClass.Append)
        {
            Flags = 0;
            // UInt32.MaxValue is the starting StationIndex, so a fresh record carries the top of
            // the uint range until a caller sets an index.
            StationIndex = UInt32.MaxValue;
            // Assigning -1 through IpPort stores 0xFFFFFFFF in the unsigned field, which reads
            // back as -1 because the getter casts the same bits to Int32.
            IpPort = -1;
        }


        public override string RecordName
        {
            get
            {
                return "GnssBase";
            }
        }

        public override RecordType Type
        {
            get
            {
                return RecordType.GnssBase;
            }
        }

        public override IList<ISurveyFileRecordField> RecordFields
        {
            get
            {
                // A new list is built on every read, so adding to the returned list never changes
                // what the record stores.
                List<ISurveyFileRecordField> fields = new List<ISurveyFileRecordField>();
                // The stored order is BasePointID, BaseAntennaID, BaseFlags, Corrections,
                // StationIndex, IpAddress, IpPort, NtripMountpoint, and changing it alters the
                // record layout.
                fields.Add(_basePointID);
                fields.Add(_baseAntennaID);
                fields.Add(_baseFlags);
                fields.Add(_correctionType);
                fields.Add(_stationIndex);
                fields.Add(_ipAddress);
                fields.Add(_ipPort);
                fields.Add(_ntripMountpoint);
                return fields;
            }
        }

        /// <summary>
        /// GNSS point identifier corresponding to the reference station.
        /// </summary>
        public DbId BasePointID
        {
            get { return _basePointID.Value; }
            set { _basePointID.Value = value; }
        }

        /// <summary>
        /// Antenna system identifier used at this reference station.
        /// </summary>
        public DbId BaseAntennaID
        {
            get { return _baseAntennaID.Value; }
            set { _baseAntennaID.Value = value; }
        }

        /// <summary>
        /// Field containing flags representing various properties of the base station.
        /// </summary>
        public BaseFlags Flags
        {
            get { return _baseFlags.Value; }
            set { _baseFlags.Value = value; }
        }

        /// <summary>
        /// Field detailing the type of real-time corrections supported by the base station.
        /// </summary>
        public string Corrections
        {
            get { return _correctionType.Value; }
            set { _correctionType.Value = value; }
        }

        /// <summary>
        /// This is the [0-based] index of the default network station dataset that will be set as the
        /// 'selected station' by user action when setting up a GNSS-RTK survey using this base data.
        /// This index may also be passed into SetDgnStationIndex in the AP250 C++ dll. This index is
        /// not limited to U32_INVALID or U32_MAX_VALUE. Refer to the Public Documentation for details.
        /// </summary>
        public uint StationIndex
        {
            get { return _stationIndex.Value; }
            set { _stationIndex.Value = value; }
        }


        /// <summary>
        /// Name or IP address of the Trimble VRS Service.
        /// </summary>
        public string IpAddress
        {
            get { return _ipAddress.Value; }
            set { _ipAddress.Value = value; }
        }

        /// <summary>
        /// Port used by the Trimble VRS Service.
        /// </summary>
        public Int32 IpPort
        {
            // The unchecked cast maps stored values above Int32.MaxValue to negatives, for example
            // 4294967295 becomes -1.
            get { return (Int32)_ipPort.Value; }
            // A negative port wraps to a large unsigned value, for example -1 is stored as
            // 4294967295, so the round trip keeps the original Int32.
            set { _ipPort.Value = (UInt32)value; }
        }

        /// <summary>
        /// Mounpoint string supplied by a third party to ntrip.
        /// </summary>
        public string NtripMountpoint
        {
            get { return _ntripMountpoint.Value; }
            set { _ntripMountpoint.Value = value; }
        }


        /// <summary>
        /// Flags representing various properties of the base station.
        /// </summary>
        [Flags]
        public enum BaseFlags 
        {
            /// <summary>
            /// Base station position has not been directly measured.
            /// </summary>
            RemoteBase = 1 << 0,
            /// <summary>
            /// Base station uses network-RTK correction methods.
            /// </summary>
            NetworkRtk = 1 << 1,
            /// <summary>
            /// Base data is actually the network RTK solution itself.
            /// </summary>
            NetworkSolution = 1 << 2,
            /// <summary>
            /// Ntrip connection supplies base data.
            /// </summary>
            NtripBase = 1 << 3,
            /// <summary>
            /// VRS connection supplies base data.
            /// </summary>
            VrsBase = 1 << 4,
            /// <summary>
            /// PRS connection supplies base data.
            /// </summary>
            PrsBase = 1 << 5
        }
    }
}
