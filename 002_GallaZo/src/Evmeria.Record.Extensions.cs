/*
 * Extension methods that turn survey-file records into DisplayItem rows appended to a Record's
 * Fields list. Lookups go through GetRecord, which returns null for ids not in the file's record
 * database. The field builders resolve station setups, optical targets and observations to the
 * PointMetadata or target settings they refer to. GetMetadata maps each supported observation type
 * to the id field that names its point. The Outline variants take an indent level; the plain ones
 * either call them with indent 0 or repeat their body without Indent, and in the data and record
 * builders null or empty text becomes "---".
 */
using SurveyFileDll;
using SurveyFileDll.Records;
using Tormero.Core;
using Tormero.DataExchange;
using System;
using GallaZo.Properties;
using System.Collections.Generic;
using static SurveyFileDll.Records.OpticalObservation;

namespace GallaZo
{
    public static class RecordExtensions
    {
        /// <summary>
        /// Returns null rather than throwing when recordId is absent, so a caller that follows it
        /// with an as-cast gets null both for a missing record and for one of another type.
        /// </summary>
        public static SurveyFileRecord GetRecord(this SurveyFile surveyFile, DbId recordId)
        {
            if (surveyFile.Records.Database.ContainsKey(recordId))
            {
                return surveyFile.Records.Database[recordId];
            }
            return null;
        }

        /// <summary>
        /// A null id and an id whose ID is 0 are both treated as unset.
        /// </summary>
        public static bool IsValid(this DbId id)
        {
            return id != null && id.ID != 0;
        }

        /// <summary>
        /// Null counts as not deleted; otherwise only the Deleted bit is tested, so other flags set
        /// alongside it do not matter.
        /// </summary>
        public static bool IsDeleted(this SurveyFileRecord surveyFileRecord)
        {
            if (surveyFileRecord == null)
            {
                return false;
            }
            return (surveyFileRecord.RecordFlags & RecordFlags.Deleted) == RecordFlags.Deleted;
        }

        /// <summary>
        /// Null or empty text is shown as "---"; Indent and RecordID are not set here.
        /// </summary>
        public static void AddDataField(this Record record, string label, string text, DisplayItemType type = DisplayItemType.Generic)
        {
            DisplayItem item = new DisplayItem()
            {
                Label = label,
                Text = string.IsNullOrEmpty(text) ? "---" : text,
                Type = type
            };
            record.Fields.Add(item);
        }

        /// <summary>
        /// Same as AddDataField but also stores recordId so the row refers to that record; type has
        /// no default in this overload.
        /// </summary>
        public static void AddRecordField(this Record record, string label, string text, DisplayItemType type, uint recordId)
        {
            DisplayItem item = new DisplayItem()
            {
                Label = label,
                Text = string.IsNullOrEmpty(text) ? "---" : text,
                Type = type,
                RecordID = recordId
            };
            record.Fields.Add(item);
        }
        /// <summary>
        /// Delegates with indent 0, so a null point throws ArgumentNullException as it does there.
        /// </summary>
        public static void AddPointField(this Record record, string label, PointMetadata point, DisplayItemType type = DisplayItemType.Point)
        {
            AddOutlinePointField(record, 0, label, point, type);
        }
        public static void AddOutlineDataField(this Record record, uint indent, string label, string text, DisplayItemType type = DisplayItemType.Generic)
        {
            DisplayItem item = new DisplayItem()
            {
                Indent = indent,
                Label = label,
                Text = string.IsNullOrEmpty(text) ? "---" : text,
                Type = type
            };
            record.Fields.Add(item);
        }

        public static void AddOutlineRecordField(this Record record, uint indent, string label, string text, DisplayItemType type, uint recordId)
        {
            DisplayItem item = new DisplayItem()
            {
                Indent = indent,
                Label = label,
                Text = string.IsNullOrEmpty(text) ? "---" : text,
                Type = type,
                RecordID = recordId
            };
            record.Fields.Add(item);
        }
        /// <summary>
        /// Unlike the text builders, no "---" substitution happens here, so a point's name is used
        /// as-is even when empty.
        /// </summary>
        public static void AddOutlinePointField(this Record record, uint indent, string label, PointMetadata point, DisplayItemType type = DisplayItemType.Point)
        {

            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            DisplayItem item = new DisplayItem()
            {
                Label = label,
                Text = point.PointName,
                PointName = point.PointName,
                Type = type,
                Summary = point.PointDescription,
                Indent = indent
            };
            // A deleted point keeps its name in Text but loses PointName and is marked Removed, so
            // the row still reads but no longer names a point.
            if ((point.RecordFlags & RecordFlags.Deleted) == RecordFlags.Deleted)
            {
                item.PointName = null;
                item.State = DisplayItemState.Removed;
            }
            record.Fields.Add(item);
        }

        /// <summary>
        /// Joins items with ", ": ["A","B","C"] gives "A, B, C", a single item gives just that
        /// item, and an empty list gives "". A null list throws on list.Count.
        /// </summary>
        public static void AddOutlineListField(this Record record, uint indent,  string label, List<string> list)
        {
            string result = "";
            for (int i = 0; i < list.Count; i++)
            {
                if (i == 0)
                {
                    result = list[i];
                }
                else
                {
                    result = result + ", " + list[i];
                }
            }
            // The row type is always Unstored and no RecordID is set, whatever the list holds.
            DisplayItem item = new DisplayItem()
            {
                Label = label,
                Text = result,
                Type = DisplayItemType.Unstored,
                Indent = indent
            };
            record.Fields.Add(item);

        }
        public static void AddListField(this Record record, string label, List<string> list)
        {
            AddOutlineListField(record, 0, label, list);
        }

        /// <summary>
        /// Resolves recordId to the occupied point: StationSetup uses OccupyID directly; for V1 and
        /// V2, when the Resection flag is set, OccupyID names a Resection whose FinalPointID holds
        /// the point, otherwise OccupyID names the point itself.
        /// </summary>
        public static void AddStationSetupField(this Record record, SurveyFile surveyFile, DbId recordId)
        {
            SurveyFileRecord surveyFileRecord = surveyFile.GetRecord(recordId);
            PointMetadata metadata = null;
            if (surveyFileRecord is StationSetup)
            {
                StationSetup ss = surveyFileRecord as StationSetup;
                metadata = surveyFile.GetRecord(ss.OccupyID) as PointMetadata;
            }
            else if (surveyFileRecord is StationSetupV2)
            {

                StationSetupV2 ssv2 = surveyFileRecord as StationSetupV2;
                if (ssv2.SetupFlag.HasFlag(StationSetupV2.SetupFlags.Resection))
                {
                    var resection = surveyFile.GetRecord(ssv2.OccupyID) as Resection;
                    metadata = surveyFile.GetRecord(resection.FinalPointID) as PointMetadata;
                }
                else
                {
                    metadata = surveyFile.GetRecord(ssv2.OccupyID) as PointMetadata;
                }
            }
            else
            {
                if (surveyFileRecord is StationSetupV1)
                {
                    StationSetupV1 ssv1 = surveyFileRecord as StationSetupV1;
                    if (ssv1.SetupFlag.HasFlag(StationSetupV1.SetupFlags.Resection))
                    {
                        var resection = surveyFile.GetRecord(ssv1.OccupyID) as Resection;
                        metadata = surveyFile.GetRecord(resection.FinalPointID) as PointMetadata;
                    }
                    else
                    {
                        metadata = surveyFile.GetRecord(ssv1.OccupyID) as PointMetadata;
                    }
                }
            }
            // Needs metadata to be non-null: a recordId that is none of the three setup types, or
            // whose point lookup yields no PointMetadata, leaves it null and reading PointName
            // throws NullReferenceException. The label is always Strings.StationSetup.
            DisplayItem item = new DisplayItem()
            {
                Type = DisplayItemType.LinkedPoint,
                RecordID = recordId.ID,
                Label = Strings.StationSetup,
                Text = metadata.PointName
            };

            record.Fields.Add(item);
        }

        public static void AddOpticalTargetField(this Record record, string label,SurveyFile surveyFile, DbId recordId)
        {
            AddOutlineOpticalTargetField(record, 0, label, surveyFile, recordId);
        }

        public static void AddOutlineOpticalTargetField(this Record record, uint indent, string label, SurveyFile surveyFile, DbId recordId)
        {
            SurveyFileRecord surveyFileRecord = surveyFile.GetRecord(recordId);
            // Sentinel for a record that is neither target type; it matches no case below, so its
            // ToString number form becomes the name.
            TargetTypes targetType = unchecked((TargetTypes)(-1));
            // Starts at 0, not null, so an unrecognised record is shown with a formatted zero
            // height rather than the TwoD prefix.
            double? heightOfRod = 0;

            if (surveyFileRecord is OpticalTarget)
            {
                var opticalTarget = surveyFileRecord as OpticalTarget;
                targetType = opticalTarget.TargetType;
                heightOfRod = opticalTarget.UserHeightOfRod;
            }
            else if (surveyFileRecord is OpticalTarget_V1)
            {
                var opticalTargetV1 = surveyFileRecord as OpticalTarget_V1;
                targetType = opticalTargetV1.TargetType;
                heightOfRod = opticalTargetV1.UserHeightOfRod;
            }

            // Defaults to the enum name; only the four listed types are replaced by localized
            // strings.
            string targetName = targetType.ToString();
            switch (targetType)
            {
                case TargetTypes.Prism:
                    targetName = Strings.Prism;
                    break;
                case TargetTypes.DR:
                    targetName = Strings.Reflectorless;
                    break;
                case TargetTypes.LongRange:
                    targetName = Strings.LongRange;
                    break;
                case TargetTypes.OnGun:
                    targetName = Strings.OnInstrument;
                    break;
            }
            string text = "";
            // A null user height gives Strings.TwoD, a space, then the name; otherwise the name, a
            // space and the height, e.g. a Prism target with height 1.5 gives Strings.Prism + " "
            // + FormatDistance of 1.5.
            if (!heightOfRod.HasValue)
            {
                text = Strings.TwoD + " " + targetName;
            }
            else
            {
                text = targetName + " " + heightOfRod.FormatDistance();
            }
            DisplayItem item = new DisplayItem()
            {
                Type = DisplayItemType.LinkedTarget,
                RecordID = recordId.ID,
                Label = label,
                Text = text,
                Indent = indent
            };
            record.Fields.Add(item);
        }
        public static void AddObservationField(this Record record, string label, SurveyFile surveyFile, DbId recordId)
        {
            AddOutlineObservationField(record, 0, label, surveyFile, recordId);
        }
        /// <summary>
        /// Throws if recordId is absent; record types other than optical and the four GNSS kinds
        /// add nothing and return without error.
        /// </summary>
        public static void AddOutlineObservationField(this Record record, uint indent, string label, SurveyFile surveyFile, DbId recordId)
        {
            SurveyFileRecord surveyFileRecord = surveyFile.GetRecord(recordId);
            if (surveyFileRecord == null)
            {
                throw new ArgumentNullException("surveyFileRecord cannot be null.");
            }
            // Label starts as the caller's label, and each branch below applies its own default
            // only when that is null.
            DisplayItem item = new DisplayItem()
            {
                Indent = indent,
                Label = label,
                RecordID = recordId.ID
            };

            if (surveyFileRecord is OpticalObservation)
            {
                OpticalObservation observation = surveyFileRecord as OpticalObservation;
                PointMetadata metadata = GetMetadata(observation, surveyFile);
                string defaultLabel = Strings.OpticalObservation;

                // Repetition, shoot-from-two-ends, stakeout and check observations get their own
                // default labels; any other classification keeps the plain optical label.
                if (observation.Classification == ClassificationType.Repetition)
                {
                    defaultLabel = Strings.RepetitionObservation;
                }
                else if (ClassificationType.ShootFromTwoEnds == observation.Classification)
                {
                    defaultLabel = Strings.ShootFromTwoEnds;
                }
                else if (ClassificationType.Stakeout == observation.Classification)
                {
                    defaultLabel = Strings.OpticalObservation + " -- " + Strings.Stakeout;
                }
                else if ((ClassificationType.Check == observation.Classification))
                {
                    defaultLabel = Strings.OpticalObservation + " -- " + Strings.Check;
                }

                // Optical observations link as a point, whereas the GNSS branches below link as a
                // method.
                item.Type = DisplayItemType.LinkedPoint;
                item.Label = item.Label ?? defaultLabel;
                item.Text = metadata.PointName;
            }

            else if (surveyFileRecord is GnssObservationV1)
            {
                // The V1 types are tested before their unsuffixed counterparts; all four GNSS
                // branches build the same row apart from which type GetMetadata receives.
                PointMetadata metadata = GetMetadata(surveyFileRecord as GnssObservationV1, surveyFile);
                item.Type = DisplayItemType.LinkedMethod;
                item.Label = item.Label ?? Strings.GnssObservation;
                item.Text = metadata.PointName;
            }
            else if (surveyFileRecord is GnssObservation)
            {
                PointMetadata metadata = GetMetadata(surveyFileRecord as GnssObservation, surveyFile);
                item.Type = DisplayItemType.LinkedMethod;
                item.Label = item.Label ?? Strings.GnssObservation;
                item.Text = metadata.PointName;
            }
            else if (surveyFileRecord is GnssObservationCoordinateV1)
            {
                PointMetadata metadata = GetMetadata(surveyFileRecord as GnssObservationCoordinateV1, surveyFile);
                item.Type = DisplayItemType.LinkedMethod;
                item.Label = item.Label ?? Strings.GnssObservation;
                item.Text = metadata.PointName;
            }
            else if (surveyFileRecord is GnssObservationCoordinate)
            {
                PointMetadata metadata = GetMetadata(surveyFileRecord as GnssObservationCoordinate, surveyFile);
                item.Type = DisplayItemType.LinkedMethod;
                item.Label = item.Label ?? Strings.GnssObservation;
                item.Text = metadata.PointName;
            }

            else
            {
                // Unsupported record types leave record.Fields unchanged.
                return;
            }

            record.Fields.Add(item);
        }

        /// <summary>
        /// Each supported type names its point through one id field: mostly MetadataID, but
        /// FinalPointID for Resection, StoredPointID for OpticalDualPrismOffset, OccupyID for
        /// StationSetup and PointID for LevelReduced. The direct casts throw InvalidCastException
        /// if the id resolves to a record that is not PointMetadata.
        /// </summary>
        public static PointMetadata GetMetadata(this SurveyFileRecord surveyFileRecord, SurveyFile surveyFile)
        {
            if (surveyFileRecord == null)
            {
                throw new ArgumentNullException("surveyFileRecord cannot be null.");
            }

            PointMetadata pointMetadata = null;

            if (surveyFileRecord is KeyinPoint)
            {
                var observation = surveyFileRecord as KeyinPoint;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.MetadataID);
            }
            else if (surveyFileRecord is OpticalObservation)
            {
                var observation = surveyFileRecord as OpticalObservation;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.MetadataID);
            }
            else if (surveyFileRecord is Resection)
            {
                var observation = surveyFileRecord as Resection;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.FinalPointID);
            }
            else if (surveyFileRecord is GnssObservationV1)
            {
                var observation = surveyFileRecord as GnssObservationV1;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.MetadataID);
            }
            else if (surveyFileRecord is OpticalOffsetDistance)
            {
                var observation = surveyFileRecord as OpticalOffsetDistance;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.MetadataID);
            }
            else if (surveyFileRecord is OpticalOffsetAngle)
            {
                var observation = surveyFileRecord as OpticalOffsetAngle;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.MetadataID);
            }
            else if (surveyFileRecord is GnssObservationCoordinateV1)
            {
                var observation = surveyFileRecord as GnssObservationCoordinateV1;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.MetadataID);
            }
            else if (surveyFileRecord is PointInDirection)
            {
                var observation = surveyFileRecord as PointInDirection;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.MetadataID);
            }
            else if (surveyFileRecord is GnssOffset)
            {
                var observation = surveyFileRecord as GnssOffset;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.MetadataID);
            }
            else if (surveyFileRecord is OpticalRemoteElevation)
            {
                var observation = surveyFileRecord as OpticalRemoteElevation;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.MetadataID);
            }
            else if (surveyFileRecord is LevelReduced)
            {
                var observation = surveyFileRecord as LevelReduced;
                // A nonzero PointID is looked up; zero means the shot has no stored point, which
                // is accepted only for PegTest and PointOnBM shots and throws for any other shot
                // type.
                if (observation.PointID.ID != 0)
                {
                    pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.PointID);
                }
                else
                {
                    if (LevelReduced.ShotTypes.PegTest != observation.ShotType && observation.ShotType != LevelReduced.ShotTypes.PointOnBM)
                    {
                        throw new InvalidOperationException("level observation should have been either TurningPoint or PegTest!");
                    }
                    else
                    {
                        // The only path that returns null instead of a point or an exception.
                        return null;
                    }
                }
            }
            else if (surveyFileRecord is OpticalDualPrismOffset)
            {
                var observation = surveyFileRecord as OpticalDualPrismOffset;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.StoredPointID);
            }
            else if (surveyFileRecord is StationSetup)
            {
                var observation = surveyFileRecord as StationSetup;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.OccupyID);
            }
            else if (surveyFileRecord is GnssObservation)
            {
                var observation = surveyFileRecord as GnssObservation;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.MetadataID);
            }
            else if (surveyFileRecord is GnssObservationCoordinate)
            {
                var observation = surveyFileRecord as GnssObservationCoordinate;
                pointMetadata = (PointMetadata)surveyFile.GetRecord(observation.MetadataID);
            }
          

            // Reached both for an unsupported record type and for an id missing from the file, so
            // the message does not tell the two apart.
            if (pointMetadata == null)
            {
                throw new InvalidOperationException("Cannot find the proper observation record type!");
            }

            return pointMetadata;
        }
    }
}
