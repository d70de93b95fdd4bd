using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Linq;

using SurveyFileDll.Records.Fields;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Base of every record. A record writes a fixed header, then its fields in RecordFields order,
    /// and can chain an older copy of itself through History.
    /// </summary>
    public abstract class SurveyFileRecord
	{
        #region fields
        private uint _size;

        /// <summary>
        /// Older version of this record, saved ahead of it so the versions sit together in the
        /// file.
        /// </summary>
        public SurveyFileRecord History;

        #endregion

        #region Enums
        public enum StorageClass
        {
            Append,
            InPlace
        }

        /// <summary>
        /// Numeric values are written to the file as the record type tag, so existing values must
        /// not change.
        /// </summary>
        public enum RecordType
        {
            Unknown = -1,
            /// <summary>
            /// STNOTE2REC_TYPE
            /// </summary>
            Note = 1,
            Units = 2,
            Projection = 3,
            PointMetadata = 4,
            PointKeyin = 5,
            Obsolete1 = 6, //	0x0006	Settings COMPR_LEVEL_TYPE
            ExternalFile = 7,
            Feature = 8,
            StationSetupV1 = 9,    //old station setup v4.0 file for Tachy or MMR instrument
            OpticalInstrumentV1 = 10,
            OpticalTargetV1 = 11,
            OpticalObservation = 12,
            Residuals = 13,    //ADJ_TYPE
            RepetitionStore = 14,   //general storage,	reps_store_type,
            RepetitionSet = 15,   //general storage,	reps_store_type,
            RepetitionObservation = 16,   //point/sideshot specific,	point_set_type,
            RepetitionRadial = 17,   //point/sideshot specific,	rep_point_type,
            Basemap = 18,    // file write only to map file here for version compatibility.
            ResectionPoint = 19,
            Resection = 20,
            GnssBase = 21,
            GnssControl = 22,
            GnssAntenna_V1 = 23,    //GPS report point	zondy4rdf.h	GPS_REPORT_POINT_TYPE old version with Key_info
            GnssInstrument = 24,    //GPS_REPORT_SETTINGS_MODE_TYPE under GPSMode,	specific settings for GPS users(GPS mode).	Should include all GPS free functions.
            GnssObservationV1 = 25,    //S2 GPS fields, to replace the GPS report point.
            OpticalOffsetDistance = 26, //raw distances and DH of offset observations	offset_observation_type
            OpticalOffsetAngle = 27,  //raw angle of offset observation,	offset_observation_angle_type
            GnssObservationCoordinateV1 = 28,  //S2 GPS fields, to replace the GPS report point.
            PointReduction = 29,  //	zondy4rdf.h	point_reduction_type_point	: Zondy 5.1
            PointInDirection = 30,  //	point_in_direction_type	//: Zondy 5.1
            GnssOffset = 31,    //GPS offset data
            Polyline = 32,    //points on a line
            Alignment = 33,    //a series of polyline/station equation/vertical curve defines an alignment
            Layer = 34,    //layer fields for features
            ShootFromTwoEnds = 35,
            StakeoutPoint = 36,
            StakeoutLine = 37,
            RemoteElevation = 38,
            Obsolete2 = 39,
            Obsolete3 = 40,
            Adjustments = 41,  //adjustment result,	adj_type,	: Zondy 5.1
            Road = 42,  //RoadPak road design,                              : Zondy 5.1
            StakeoutSlope = 43,
            StakeoutPointSlope = 44,
            GnssCalibrationResiduals = 45,  //calibration resisuals.	gps_calibration_residuals_type,	: Zondy 5.1
            OpticalTarget = 46,   //targets for reference,	target_type,	: Zondy 5.1
            OpticalInstrument = 47,   //settings for a conventional/robotic instrument,	instrument_type,	: Zondy 5.1
            LevelLoopOpen = 48,   //differential level loop opener	level_field_type	: ex level field type shot
            LevelPegTest = 49,   //peg test for level with 4 sights.	LevelPegTestLevelPegTestType	: ex level field type set up
            LevelLoopClose = 50,   //differential level loop closer,	level_field_type
            LevelReduced = 51,   //reduced standard differential level loops	: level_reduced_type
            LevelObservation = 52,   //observation within a level leg,	: level_observation_type
            PointVerticalKeyin = 53,   //DZBALT,	aggregated into PointKeyin     	: for preset elevation for reduction, not in keyin file.
            LevelStakeout = 54,
            DualPrismOffset = 55,  //DualPrismOffsetResults	dual_prism_offset_results_type	: Zondy 5.2
            StationSetupV2 = 56,   //close replacement for 9    
            DtmV1 = 57,    //old version dtm: uses a string in external file.
            RXLRoad = 58,	//RXLRoadType	rxl_road_type
            StationSetup = 59,   //exact same as 56.   The "V2" was unnecessary.
            GnssObservation = 60,   //replacement for 25, with stakeout parameters.
            GnssObservationCoordinate = 61,   //replacement for 28, with stakeout parameters.
            GnssDistDistOffsetV1 = 62,   //v1 record of 5.4.5.
            Dtm = 63,   //DTM support.
            GnssDistDistOffset = 64,   //replacement for 62, with stakeout parameters.
            GnssAntenna = 65,   //replacement for 23, with stake parameters.
            DesignPoints = 66
        }
        #endregion

        #region Constructor
        public SurveyFileRecord(StorageClass storageClass)
        {
            _storageClass = storageClass;
            RecordId = new DbId();
        }
        #endregion

        #region Properties

        public DbId RecordId { get; set; }
        public ulong Timestamp { get; set; }
        public ushort RecordFlags { get; set; }
        public uint RecordSize { get { return _size; } protected set { _size = value; } }
        public abstract string RecordName { get; }
    
        public abstract RecordType Type { get; }

        public abstract IList<ISurveyFileRecordField> RecordFields
        {
            get;
        }

        private StorageClass _storageClass;
        #endregion

        #region Public methods
        /// <summary>
        /// Stores a record in the file in the format described. 
        /// </summary>
        public void Save(BinaryWriter writer, SurveyFileVersion version)
        {
            //Every field from 5.1 on always stack each version of itself together.
            //HISTORY
            if (History != null)
            {
                // Recursion writes the oldest version first, each version following the one before
                // it.
                History.Save(writer, version);
            }

            //ALL THE RECORDS
            writer.Seek(0, SeekOrigin.End);
            // Header order is type (4 bytes), timestamp (8), id (4), flags (2), then size (4) only
            // from 5.2.0 on.
            uint type = Convert.ToUInt32(Type);
            writer.Write(type);

            // Zero means unstamped. It gets whole seconds since 1970-01-01 UTC, and the stamp is
            // kept on the record, so later saves reuse it.
            if (Timestamp == 0)
            {
                DateTime _msUnixEpochStartDate = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc);
                TimeSpan tsm = (DateTime.UtcNow).Subtract(_msUnixEpochStartDate.ToUniversalTime());
                Timestamp = (ulong)(tsm.TotalSeconds);
            }

            writer.Write(Timestamp);
            writer.Write(RecordId.ID);
            writer.Write(RecordFlags);
            
            if (version >= SurveyFileVersion.SurveyPro5_2_0)
            {
                // The size is summed only when unset, so a size read by Load or set by a subclass
                // is written back unchanged.
                if (_size == 0)
                {
                    foreach (ISurveyFileRecordField f in RecordFields)
                    {
                        _size += f.Size;
                    }
                }
                writer.Write(_size);
            }

            foreach (ISurveyFileRecordField f in RecordFields)
            {
                f.ToFile(writer);
            }

        }


        /// <summary>
        /// Reads the record type from the current position in the file
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static RecordType ReadTypeFromFile(BinaryReader reader)
        {
            // Unlisted values still convert and give an enum value that has no name.
            uint type = reader.ReadUInt32();
            return (RecordType)Enum.ToObject(typeof(RecordType), type);
        }

        /// <summary>
        /// Reads the record from the current filestream to the end of the record.
        /// Assumes the filestream is positioned after the record type.
        /// </summary>
        public virtual void Load(BinaryReader reader, SurveyFileVersion version)
        {
            // Must mirror the header order in Save, minus the type, which the caller has already
            // read.
            Timestamp = reader.ReadUInt64();
            uint id = reader.ReadUInt32();
            RecordId.ID = id;
            RecordFlags = reader.ReadUInt16();
            if (version >= SurveyFileVersion.SurveyPro5_2_0)
            {
                _size = reader.ReadUInt32();
            }

            foreach (ISurveyFileRecordField f in RecordFields)
            {
                f.FromFile(reader);
            }
        }

        /// <summary>
        /// Element names come from RecordName and field names, so those must be valid XML names.
        /// </summary>
        public XElement ToXml()
        {
            XElement record = new XElement(RecordName);
            foreach (ISurveyFileRecordField f in RecordFields)
            {
                record.Add(f.ToXml());
            }
            return record;
        }

        #endregion
    }
}
