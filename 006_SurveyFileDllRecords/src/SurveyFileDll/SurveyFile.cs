using System;
using System.IO;
using System.Text;
using SurveyFileDll.Records;

namespace SurveyFileDll
{
    public class SurveyFile
	{
		/// <summary>
		/// Reasonable return values for methods.
		/// </summary>
		public enum ReturnCode
		{
			Success,
			UnknownFailure,
			InvalidFile,
			UnrecognizedRecord,
            InvalidMode, //Tried to save with a read-only mode
		}

        #region Data Properties
		/// <summary>
		/// Signature is 29 bytes, the exact UTF-8 length of the expected text, and Open reads
		/// exactly this many bytes.
		/// </summary>
		private byte[] _signature = new byte[29];
		/// <summary>
		/// 0xFFFF maps to Unknown in FileVersion until a header is read or written.
		/// </summary>
		private ushort _version = 0xFFFF;
		private ulong _creationTime;
		private uint _offsetOfFirstRecord;
        #endregion          //Private Data

        public SurveyFile(SurveyDatabase.DatabaseMode databaseMode)
		{
		    switch (databaseMode)
		    {
		        case SurveyDatabase.DatabaseMode.Diagnostic:
		            Records = new SurveyDatabase(databaseMode);
		            break;
		        case SurveyDatabase.DatabaseMode.ReadOnly:
		            Records = new SurveyDatabase(databaseMode);
		            break;
		    }
		    // Restarts ID generation for each file, so generated IDs depend only on the IDs this
		    // file loads.
		    DbId.ResetSeed();
		}

        /// <summary>
        /// Load the given filename. Assumes this instance was created with
        /// a ReadOnly mode.
        /// </summary>
        /// <param name="datastream"></param>
        /// <returns></returns>
        public ReturnCode Open(Stream datastream)
		{
		    try
		    {
		        // Always reads from the start, whatever the stream position was.
		        datastream.Seek(0, SeekOrigin.Begin);
		        // Leaves the stream open on dispose; the caller owns it.
		        using (BinaryReader reader = new BinaryReader(datastream, Encoding.UTF8, true))
		        {
		            _signature = reader.ReadBytes(_signature.Length);
		            var sig = Encoding.UTF8.GetString(_signature, 0, _signature.Length);
		            // A file shorter than the signature gives fewer bytes, fails this check and
		            // returns InvalidFile.
		            if (sig != "Tormero Precision Survey File")
		                return ReturnCode.InvalidFile;

		            // One byte between signature and version; Save writes a zero here.
		            reader.ReadByte();
		            _version = reader.ReadUInt16();
		            _creationTime = reader.ReadUInt64();
		            // The header is 29 + 1 + 2 + 8 + 4 = 44 bytes. The stored offset is kept but
		            // not used for seeking; records are read straight after the header.
		            _offsetOfFirstRecord = reader.ReadUInt32();

		            // Records run back to back to the end of the stream; a record that stops short
		            // throws and ends with UnknownFailure.
		            while (reader.BaseStream.Position != reader.BaseStream.Length)
		            {
		                SurveyFileRecord record = null;

		                try
		                {
		                    // An unreadable type or a type without a case returns
		                    // UnrecognizedRecord and stops loading, so records after it are never
		                    // read.
		                    SurveyFileRecord.RecordType type = SurveyFileRecord.ReadTypeFromFile(reader);
		                    switch (type)
		                    {
		                        case SurveyFileRecord.RecordType.Units:
		                            record = new Units();
		                            break;
		                        case SurveyFileRecord.RecordType.Note:
		                            record = new Note();
		                            break;
		                        case SurveyFileRecord.RecordType.Projection:
		                            record = new Projection();
		                            break;
		                        case SurveyFileRecord.RecordType.PointMetadata:
		                            record = new PointMetadata();
		                            break;
		                        case SurveyFileRecord.RecordType.PointReduction:
		                            record = new PointReduction();
		                            break;
		                        case SurveyFileRecord.RecordType.PointKeyin:
		                            record = new KeyinPoint();
		                            break;
		                        case SurveyFileRecord.RecordType.ExternalFile:
		                            record = new ExternalFile();
		                            break;
                                case SurveyFileRecord.RecordType.Feature:
		                            record = new Feature();
		                            break;
		                        case SurveyFileRecord.RecordType.StationSetupV1:
		                            record = new StationSetupV1();
		                            break;
		                        case SurveyFileRecord.RecordType.OpticalInstrumentV1:
		                            record = new OpticalInstrument_V1();
		                            break;
		                        case SurveyFileRecord.RecordType.OpticalInstrument:
		                            record = new OpticalInstrument();
		                            break;
		                        case SurveyFileRecord.RecordType.OpticalTargetV1:
		                            record = new OpticalTarget_V1();
		                            break;
		                        case SurveyFileRecord.RecordType.OpticalTarget:
		                            record = new OpticalTarget();
		                            break;
		                        case SurveyFileRecord.RecordType.OpticalObservation:
		                            record = new OpticalObservation();
		                            break;
		                        case SurveyFileRecord.RecordType.Residuals:
		                            record = new Residuals();
		                            break;
                                case SurveyFileRecord.RecordType.RepetitionStore:
                                    record = new RepetitionStore();
                                    break;
                                case SurveyFileRecord.RecordType.RepetitionSet:
                                    record = new RepetitionSet();
		                            break;
                                case SurveyFileRecord.RecordType.RepetitionObservation:
                                    record = new RepetitionObservation();
                                    break;
                                case SurveyFileRecord.RecordType.RepetitionRadial:
                                    record = new RepetitionRadial();
                                    break;
                                case SurveyFileRecord.RecordType.Basemap:
                                    record = new Basemap();
                                    break;
		                        case SurveyFileRecord.RecordType.ResectionPoint:
		                            record = new ResectionPoint();
		                            break;
		                        case SurveyFileRecord.RecordType.Resection:
		                            record = new Resection();
		                            break;
		                        case SurveyFileRecord.RecordType.GnssBase:
		                            record = new GnssBase();
		                            break;
		                        case SurveyFileRecord.RecordType.GnssControl:
		                            record = new GnssControl();
		                            break;
		                        case SurveyFileRecord.RecordType.GnssCalibrationResiduals:
		                            record = new GnssCalibrationResiduals();
		                            break;
		                        case SurveyFileRecord.RecordType.GnssAntenna:
		                            record = new GnssAntenna();
		                            break;
		                        case SurveyFileRecord.RecordType.GnssAntenna_V1:
		                            record = new GnssAntenna_V1();
		                            break;
		                        case SurveyFileRecord.RecordType.GnssInstrument:
		                            record = new GnssInstrument();
		                            break;
		                        case SurveyFileRecord.RecordType.GnssObservationV1:
		                            record = new GnssObservationV1();
		                            break;
		                        case SurveyFileRecord.RecordType.GnssObservationCoordinateV1:
		                            record = new GnssObservationCoordinateV1();
		                            break;
		                        case SurveyFileRecord.RecordType.OpticalOffsetDistance:
		                            record = new OpticalOffsetDistance();
		                            break;
		                        case SurveyFileRecord.RecordType.OpticalOffsetAngle:
		                            record = new OpticalOffsetAngle();
		                            break;
		                        case SurveyFileRecord.RecordType.PointInDirection:
		                            record = new PointInDirection();
		                            break;
		                        case SurveyFileRecord.RecordType.GnssOffset:
		                            record = new GnssOffset();
		                            break;
		                        case SurveyFileRecord.RecordType.Layer:
		                            record = new Layer();
		                            break;
		                        case SurveyFileRecord.RecordType.ShootFromTwoEnds:
		                            record = new ShootFromTwoEnds();
		                            break;
		                        case SurveyFileRecord.RecordType.StakeoutPoint:
		                            record = new StakeoutPoint();
		                            break;
		                        case SurveyFileRecord.RecordType.StakeoutLine:
		                            record = new StakeoutLine();
		                            break;
		                        case SurveyFileRecord.RecordType.StakeoutSlope:
		                            record = new StakeoutSlope();
		                            break;
		                        case SurveyFileRecord.RecordType.StakeoutPointSlope:
		                            record = new StakeoutPointSlope();
		                            break;
		                        case SurveyFileRecord.RecordType.RemoteElevation:
		                            record = new OpticalRemoteElevation();
		                            break;
		                        case SurveyFileRecord.RecordType.Adjustments:
		                            record = new Adjustment();
		                            break;
		                        case SurveyFileRecord.RecordType.Road:
		                            record = new Road();
		                            break;
		                        case SurveyFileRecord.RecordType.Polyline:
		                            record = new Polyline();
		                            break;
		                        case SurveyFileRecord.RecordType.Alignment:
		                            record = new Alignment();
		                            break;
		                        case SurveyFileRecord.RecordType.LevelLoopOpen:
		                            record = new LevelLoopOpen();
		                            break;
		                        case SurveyFileRecord.RecordType.LevelPegTest:
		                            record = new LevelPegTest();
		                            break;
		                        case SurveyFileRecord.RecordType.LevelLoopClose:
		                            record = new LevelLoopClose();
		                            break;
		                        case SurveyFileRecord.RecordType.LevelReduced:
		                            record = new LevelReduced();
		                            break;
		                        case SurveyFileRecord.RecordType.LevelObservation:
		                            record = new LevelObservation();
		                            break;
		                        case SurveyFileRecord.RecordType.PointVerticalKeyin:
		                            record = new VerticalKeyinPoint();
		                            break;
		                        case SurveyFileRecord.RecordType.LevelStakeout:
		                            record = new StakeoutLevel();
		                            break;
		                        case SurveyFileRecord.RecordType.StationSetupV2:
		                            record = new StationSetupV2();
		                            break;
		                        case SurveyFileRecord.RecordType.DualPrismOffset:
		                            record = new OpticalDualPrismOffset();
		                            break;
		                        case SurveyFileRecord.RecordType.DtmV1:
		                            record = new DtmV1();
		                            break;
		                        case SurveyFileRecord.RecordType.RXLRoad:
		                            record = new RxlRoad();
		                            break;
		                        case SurveyFileRecord.RecordType.StationSetup:
		                            record = new StationSetup();
		                            break;
		                        case SurveyFileRecord.RecordType.GnssObservation:
		                            record = new GnssObservation();
		                            break;
		                        case SurveyFileRecord.RecordType.GnssObservationCoordinate:
		                            record = new GnssObservationCoordinate();
		                            break;
                                case SurveyFileRecord.RecordType.GnssDistDistOffsetV1:
                                    record = new GnssDistDistOffsetV1();
                                    break;
		                        case SurveyFileRecord.RecordType.Dtm:
		                            record = new Dtm();
		                            break;
		                        case SurveyFileRecord.RecordType.GnssDistDistOffset:
		                            record = new GnssDistDistOffset();
		                            break;
		                        case SurveyFileRecord.RecordType.DesignPoints:
		                            record = new DesignPoints();
		                            break;

                                default:
                                    throw new Exception("Unknown record type: " + type);
		                    }
		                }
		                catch (Exception)
		                {
		                    return ReturnCode.UnrecognizedRecord;
		                }

		                if (record == null)
		                {
		                    return ReturnCode.UnrecognizedRecord;
		                }

		                // The header version is passed on so each record can read the layout of
		                // that version.
		                record.Load(reader, FileVersion);
		                // In ReadOnly mode a repeated ID replaces the earlier record.
		                Records.AddRecord(record);
		            }
		        }
		    }
		    catch (Exception)
		    {
		        // Any read failure drops the rest of the file, but records already added stay in
		        // Records.
		        return ReturnCode.UnknownFailure;
		    }
		    return ReturnCode.Success;
		}

        /// <summary>
        /// Save the active file. Assumes this instance has an Mode set for
        /// a diagnostic store (write).
        /// </summary>
        /// <param name="datastream"></param>
        /// <returns></returns>
        public ReturnCode Save(Stream datastream)
		{
		    // Save needs Diagnostic mode and writes its records in the order they were added.
		    if (Records.Mode == SurveyDatabase.DatabaseMode.ReadOnly)
		        return ReturnCode.InvalidMode;

		    try
		    {
		        // Disposing the writer also closes the caller's stream.
		        using (BinaryWriter writer = new BinaryWriter(datastream))
		        {
		            _signature = Encoding.UTF8.GetBytes("Tormero Precision Survey File");
		            // Files are always written with this version, and records are saved in its
		            // layout whatever version they were read with.
		            _version = (ushort) SurveyFileVersion.SurveyPro5_2_0;

		            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		            // Seconds since 1970-01-01 UTC, truncated by the cast; the fraction of a
		            // second is lost.
		            TimeSpan ts = DateTime.UtcNow.Subtract(dt.ToUniversalTime());
		            _creationTime = (ulong)ts.TotalSeconds;

		            writer.Write(_signature);
		            writer.Write((byte) 0);
		            writer.Write(_version);
		            writer.Write(_creationTime);

		            // The offset is taken after the signature, pad, version and time, plus the 4
		            // bytes of this field: 29 + 1 + 2 + 8 + 4 = 44.
		            _offsetOfFirstRecord = (uint) (writer.BaseStream.Position + 4L);
		            writer.Write(_offsetOfFirstRecord);

		            foreach (var record in Records.DiagnosticRecords)
		            {
		                record.Save(writer, FileVersion);
		            }
		        }
		    }
		    catch (Exception)
		    {
		        return ReturnCode.UnknownFailure;
		    }

		    return ReturnCode.Success;
		}


		public SurveyDatabase Records { get; set; }

		/// <summary>
		/// Maps the raw header number to a known version; numbers not listed give Unknown.
		/// </summary>
		public SurveyFileVersion FileVersion
		{
			get
			{
				switch (_version)
				{
					case 1:
						return SurveyFileVersion.SurveyPro5_0_0;
					case 2:
						return SurveyFileVersion.SurveyPro5_0_1;
					case 100:
						return SurveyFileVersion.SurveyPro5_1_0;
					case 200:
						return SurveyFileVersion.SurveyPro5_2_0;
					case 300:
						return SurveyFileVersion.SurveyPro5_3_0;
					case 400:
						return SurveyFileVersion.SurveyPro5_4_0;
					case 500:
						return SurveyFileVersion.SurveyPro5_5_0;
					case 600:
						return SurveyFileVersion.SurveyPro5_6_0;
					case 700:
						return SurveyFileVersion.SurveyPro5_7_0;
					case 800:
						return SurveyFileVersion.SurveyPro5_8_0;
					case 900:
						return SurveyFileVersion.SurveyPro6_0_0;
						case 1000:
						return SurveyFileVersion.SurveyPro6_1_0;
						   case 1100:
						return SurveyFileVersion.SurveyPro6_2_0;
						   case 1200:
						return SurveyFileVersion.SurveyPro6_3_0;
					case 1300:
						return SurveyFileVersion.SurveyPro6_4_0;
                    case 1400:
                        return SurveyFileVersion.SurveyPro6_5_0;
                    case 1500:
                        return SurveyFileVersion.SurveyPro_Next;
					default:
						return SurveyFileVersion.Unknown;
				}
			}
		}

		public DateTime CreationTime
		{
			get
			{
			    // Reverses the Save encoding; the Kind is Unspecified, though the seconds count
			    // from UTC.
			    var dt = new DateTime(1970, 1, 1);
                dt = dt.AddSeconds(_creationTime);
                return dt;
			}
		}

		public uint OffsetOfFirstRecord
		{
			get
			{
				return _offsetOfFirstRecord;
			}
		}
	}
}
