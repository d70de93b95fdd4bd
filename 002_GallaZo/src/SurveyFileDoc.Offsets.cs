using System;
using System.Collections.Generic;
using System.Linq;
using Tormero.DataExchange;
using Tormero.Core;
using SurveyFileDll;
using SurveyFileDll.Records;

namespace GallaZo
{
    public partial class SurveyFileDoc : EvmeriaDoc
    {
        #region Create Display Records from SurveyFile records
        /// <summary>
        /// Builds the display entry for an optical offset shot. The point name comes from the
        /// record's own metadata, and the angle offsets appear only when the shot has them.
        /// </summary>
        private Record CreateOpticalOffsetAngle(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            OpticalOffsetAngle opticalOffsetAngle = surveyFileRecord as OpticalOffsetAngle;
            PointMetadata pointMetaData = opticalOffsetAngle.GetMetadata(surveyFile);
            var record = new Record()
            {
                Type = DisplayItemType.OpticalOffsetAngle,
                RecordID = (uint)surveyFileRecord.RecordId.ID,
                Label = GallaZo.Properties.Strings.OpticalOffsetAngle,
                Text = pointMetaData.PointName,
                Deleted = surveyFileRecord.IsDeleted()
            };
            // Notes go in first, so any attached note fields sit above the Time field in the
            // entry.
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, record.Fields);
            record.AddDataField(GallaZo.Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            record.AddPointField(GallaZo.Properties.Strings.PointName, pointMetaData);
            record.AddStationSetupField(surveyFile, opticalOffsetAngle.SetupID);
            record.AddOpticalTargetField(GallaZo.Properties.Strings.OpticalTarget, surveyFile, opticalOffsetAngle.TargetID);
            record.AddDataField(GallaZo.Properties.Strings.AngleRight, opticalOffsetAngle.AngleRight.FormatHorizontalAngle(), DisplayItemType.Angle);
            record.AddDataField(GallaZo.Properties.Strings.ZenithAngle, opticalOffsetAngle.ZenithAngle.FormatAngle(), DisplayItemType.Angle);
            record.AddDataField(GallaZo.Properties.Strings.SlopeDistance, opticalOffsetAngle.SlopeDistance.FormatDistance(useDefaultReduction:true), DisplayItemType.Distance);
            // Both offsets are optional. A null offset leaves its row out entirely rather than
            // showing an empty value.
            if (opticalOffsetAngle.OffsetHorizontalAngle != null)
            {
                record.AddDataField(GallaZo.Properties.Strings.HorizAngleOffset, opticalOffsetAngle.OffsetHorizontalAngle.FormatHorizontalAngle(), DisplayItemType.Angle);
            }
            if (opticalOffsetAngle.OffsetVerticalAngle != null)
            {
                record.AddDataField(GallaZo.Properties.Strings.VertAngleOffset, opticalOffsetAngle.OffsetVerticalAngle.FormatAngle(), DisplayItemType.Angle);
            }
            return record;
        }

        /// <summary>
        /// Builds the display entry for a point staked by azimuth and distance from a reference
        /// point.
        /// </summary>
        private Record CreatePointInDirection(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            PointInDirection pointInDirection = surveyFileRecord as PointInDirection;
            Record record = new Record()
            {
                Type = DisplayItemType.PointInDirection,
                RecordID = (uint)surveyFileRecord.RecordId.ID,
                Label = GallaZo.Properties.Strings.PointInDirection,
                Text = pointInDirection.GetMetadata(surveyFile).PointName,
                Deleted = surveyFileRecord.IsDeleted()
            };
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, record.Fields);
            record.AddDataField(GallaZo.Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            record.AddPointField(GallaZo.Properties.Strings.StoredPoint, pointInDirection.GetMetadata(surveyFile));
            // This is a direct cast, unlike the "as" lookups in the GNSS builders, so the source
            // point ID must resolve to a PointMetadata record.
            PointMetadata pm = (PointMetadata)GetRecordFromDatabase(surveyFile, pointInDirection.SourcePointID);
            record.AddPointField(GallaZo.Properties.Strings.ReferencePoint, pm);
            // Exactly one flag is always added, depending on the elevation option, so the Flags
            // row is always present for this record type.
            List<string> flags = new List<string>();
            if (pointInDirection.Options.HasFlag(PointInDirection.PiDOptions.UseElevation))
            {
                flags.Add(GallaZo.Properties.Strings.Elevation);
            }
            else
            {
                flags.Add(GallaZo.Properties.Strings.VerticalDistance);
            }
            record.AddListField(GallaZo.Properties.Strings.Flags, flags);
            record.AddDataField(GallaZo.Properties.Strings.Azimuth, pointInDirection.Azimuth.FormatAzimuth(), DisplayItemType.Angle);
            record.AddDataField(GallaZo.Properties.Strings.HorizontalDistance, pointInDirection.HorizontalDistance.FormatDistance(useDefaultReduction:true), DisplayItemType.HorizontalDistance);
            // This tests the same option as the flag above, so the row label always agrees with
            // the flag. Only the label changes; VerticalDistanceElevation is shown as the value in
            // both cases.
            if (pointInDirection.Options.HasFlag(PointInDirection.PiDOptions.UseElevation))
            {
                record.AddDataField(GallaZo.Properties.Strings.Elevation, pointInDirection.VerticalDistanceElevation.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            }
            else
            {
                record.AddDataField(GallaZo.Properties.Strings.VerticalDistance, pointInDirection.VerticalDistanceElevation.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            }
            return record;
        }

        /// <summary>
        /// Builds the display entry for a single GNSS offset shot, measured from the source point
        /// toward a reference point.
        /// </summary>
        private Record CreateGnssOffset(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            GnssOffset GnssOffset = surveyFileRecord as GnssOffset;
            PointMetadata mdPointSrc = GetRecordFromDatabase(surveyFile, GnssOffset.MetadataID) as PointMetadata;
            PointMetadata mdPointDst = GetRecordFromDatabase(surveyFile, GnssOffset.ReferencePointID) as PointMetadata;

            var record = new Record()
            {
                Type = DisplayItemType.GnssOffset,
                RecordID = (uint)surveyFileRecord.RecordId.ID,
                Label = GallaZo.Properties.Strings.GnssOffset,
                Text = mdPointSrc.PointName,
                Deleted = surveyFileRecord.IsDeleted()
            };
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, record.Fields);
            record.AddDataField(GallaZo.Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            record.AddPointField(GallaZo.Properties.Strings.Point, mdPointSrc);
            record.AddPointField(GallaZo.Properties.Strings.ReferencePoint, mdPointDst);
            List<string> flags = new List<string>();
            // For this record type, bit 0 of RecordFlags marks a laser range finder measurement.
            // It is the only bit read here.
            if ((surveyFileRecord.RecordFlags & 1) != 0)
            {
                flags.Add(GallaZo.Properties.Strings.LaserRangeFinder);
            }
            // The Flags row is added only when at least one flag is set. A plain offset shot
            // therefore shows no Flags row.
            if (flags.Count > 0)
            {
                record.AddListField(GallaZo.Properties.Strings.Flags, flags);
            }
            // AngleRight is displayed as an azimuth here, not as a horizontal angle as in the
            // optical builders.
            record.AddDataField(GallaZo.Properties.Strings.Azimuth, GnssOffset.AngleRight.FormatAzimuth(), DisplayItemType.Angle);
            record.AddDataField(GallaZo.Properties.Strings.ZenithAngle, GnssOffset.ZenithAngle.FormatAngle(), DisplayItemType.Angle);
            record.AddDataField(GallaZo.Properties.Strings.SlopeDistance, GnssOffset.SlopeDistance.FormatDistance(useDefaultReduction: true), DisplayItemType.Distance);
            record.AddDataField(GallaZo.Properties.Strings.HeightOfInstrument, GnssOffset.HeightOfInstrument.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            record.AddDataField(GallaZo.Properties.Strings.HeightOfRod, GnssOffset.HeightOfRod.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            // Magnetic declination is optional, and its row is left out when it is null.
            if (GnssOffset.MagneticDeclination != null)
            {
                record.AddDataField(GallaZo.Properties.Strings.MagneticDeclination, GnssOffset.MagneticDeclination.FormatAngle(), DisplayItemType.Angle);
            }

            return record;
        }

        /// <summary>
        /// Builds the display entry for the older distance-distance GNSS offset. It uses the same
        /// layout as CreateGnssDistDistOffset but has no options, so it never shows a Flags row.
        /// </summary>
        private Record CreateGnssDistDistOffsetV1(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            GnssDistDistOffsetV1 record = surveyFileRecord as GnssDistDistOffsetV1;
            PointMetadata mdPointSrc = GetRecordFromDatabase(surveyFile, record.MetadataID) as PointMetadata;
            PointMetadata mdPointDist1 = GetRecordFromDatabase(surveyFile, record.ReferencePoint1ID) as PointMetadata;
            PointMetadata mdPointDist2 = GetRecordFromDatabase(surveyFile, record.ReferencePoint2ID) as PointMetadata;
            var result = new Record()
            {
                Type = DisplayItemType.GnssOffset,
                RecordID = (uint)surveyFileRecord.RecordId.ID,
                Label = GallaZo.Properties.Strings.GnssOffset,
                Text = mdPointSrc.PointName,
                Deleted = surveyFileRecord.IsDeleted()
            };
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, result.Fields);
            result.AddDataField(GallaZo.Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            result.AddPointField(GallaZo.Properties.Strings.Point, mdPointSrc);
            result.AddPointField(String.Format(GallaZo.Properties.Strings.ReferencePointN, 1), mdPointDist1);
            // An empty-label row acts as the heading "Distance 1". The outline fields at level 1
            // that follow are grouped under it, so each heading must come directly before its own
            // four fields.
            result.AddDataField("", String.Format(GallaZo.Properties.Strings.DistanceN, 1), DisplayItemType.Distance);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.SlopeDistance, record.SlopeDistance1.FormatDistance(useDefaultReduction: true), DisplayItemType.Distance);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.ZenithAngle, record.ZenithAngle1.FormatAngle(), DisplayItemType.Angle);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.HeightOfInstrument, record.LaserHI1.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.HeightOfRod, record.LaserHR1.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            result.AddPointField(String.Format(GallaZo.Properties.Strings.ReferencePointN, 2), mdPointDist2);
            result.AddDataField("", String.Format(GallaZo.Properties.Strings.DistanceN, 2), DisplayItemType.Distance);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.SlopeDistance, record.SlopeDistance2.FormatDistance(useDefaultReduction: true), DisplayItemType.Distance);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.ZenithAngle, record.ZenithAngle2.FormatAngle(), DisplayItemType.Angle);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.HeightOfInstrument, record.LaserHI2.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.HeightOfRod, record.LaserHR2.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            // SolutionIndex is zero-based and shown one-based. For example, index 0 is displayed
            // as "Solution 1" and index 1 as "Solution 2".
            result.AddDataField(GallaZo.Properties.Strings.Solution, String.Format(GallaZo.Properties.Strings.SolutionN, record.SolutionIndex+ 1), DisplayItemType.SolutionIndex);

            return result;
        }

        /// <summary>
        /// Builds the display entry for a distance-distance GNSS offset. The point is fixed from
        /// two reference points, each with its own slope distance, zenith angle and laser heights,
        /// plus the chosen solution.
        /// </summary>
        private Record CreateGnssDistDistOffset(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            GnssDistDistOffset record = surveyFileRecord as GnssDistDistOffset;
            PointMetadata mdPointSrc = GetRecordFromDatabase(surveyFile, record.MetadataID) as PointMetadata;
            PointMetadata mdPointDist1 = GetRecordFromDatabase(surveyFile, record.ReferencePoint1ID) as PointMetadata;
            PointMetadata mdPointDist2 = GetRecordFromDatabase(surveyFile, record.ReferencePoint2ID) as PointMetadata;

            var result = new Record()
            {
                Type = DisplayItemType.GnssOffset,
                RecordID = (uint)surveyFileRecord.RecordId.ID,
                Label = GallaZo.Properties.Strings.GnssOffset,
                Text = mdPointSrc.PointName,
                Deleted = surveyFileRecord.IsDeleted()
            };
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, result.Fields);
            result.AddDataField(GallaZo.Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            result.AddPointField(GallaZo.Properties.Strings.Point, mdPointSrc);
            result.AddPointField(String.Format(GallaZo.Properties.Strings.ReferencePointN, 1), mdPointDist1);
            // This heading row must stay right before the four level-1 fields of reference point
            // 1.
            result.AddDataField("", String.Format(GallaZo.Properties.Strings.DistanceN, 1), DisplayItemType.Distance);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.SlopeDistance, record.SlopeDistance1.FormatDistance(useDefaultReduction: true), DisplayItemType.Distance);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.ZenithAngle, record.ZenithAngle1.FormatAngle(), DisplayItemType.Angle);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.HeightOfInstrument, record.LaserHI1.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.HeightOfRod, record.LaserHR1.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            result.AddPointField(String.Format(GallaZo.Properties.Strings.ReferencePointN, 2), mdPointDist2);
            // This heading row must stay right before the four level-1 fields of reference point
            // 2.
            result.AddDataField("", String.Format(GallaZo.Properties.Strings.DistanceN, 2), DisplayItemType.Distance);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.SlopeDistance, record.SlopeDistance2.FormatDistance(useDefaultReduction: true), DisplayItemType.Distance);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.ZenithAngle, record.ZenithAngle2.FormatAngle(), DisplayItemType.Angle);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.HeightOfInstrument, record.LaserHI2.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            result.AddOutlineDataField(1, GallaZo.Properties.Strings.HeightOfRod, record.LaserHR2.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            // The index is zero-based and shown one-based, so 0 appears as solution 1.
            result.AddDataField(GallaZo.Properties.Strings.Solution, String.Format(GallaZo.Properties.Strings.SolutionN, record.SolutionIndex + 1), DisplayItemType.SolutionIndex);
            // Here the laser range finder flag comes from the record's Options, not from bit 0 of
            // RecordFlags as in CreateGnssOffset. The row is added only when the flag is set.
            List<string> flags = new List<string>();
            if (record.Options.HasFlag(GnssDistDistOffset.OffsetOptions.LaserUsed))
            {
                flags.Add(GallaZo.Properties.Strings.LaserRangeFinder);
            }
            if (flags.Count > 0)
            {
                result.AddListField(GallaZo.Properties.Strings.Flags, flags);
            }

            return result;
        }

        /// <summary>
        /// Builds the display entry for a shot taken from both ends of a traverse. The point,
        /// target, angles and distance come from the final observation. The setup, final height of
        /// instrument and repetition sets come from the two-ends record itself.
        /// </summary>
        private Record CreateShootFromTwoEnds(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            ShootFromTwoEnds shootFromTwoEnds = surveyFileRecord as ShootFromTwoEnds;
            // The final measurement must be an OpticalObservation. Its metadata supplies the
            // entry's title and the Final Point field.
            OpticalObservation opticalObservation = GetRecordFromDatabase(surveyFile, shootFromTwoEnds.FinalMeasurementID) as OpticalObservation;
            PointMetadata md = opticalObservation.GetMetadata(surveyFile);
            var record = new Record()
            {
                Type = DisplayItemType.ShootFromTwoEnds,
                RecordID = (uint)surveyFileRecord.RecordId.ID,
                Label = GallaZo.Properties.Strings.ShootFromTwoEnds,
                Text = md.PointName,
                Deleted = surveyFileRecord.IsDeleted()
            };
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, record.Fields);
            record.AddDataField(GallaZo.Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            record.AddPointField(GallaZo.Properties.Strings.FinalPoint, md);
            // The setup is read from the two-ends record, while the target is read from the final
            // observation.
            record.AddStationSetupField(surveyFile, shootFromTwoEnds.SetupID);
            record.AddOpticalTargetField(GallaZo.Properties.Strings.OpticalTarget, surveyFile, opticalObservation.TargetID);
            record.AddDataField(GallaZo.Properties.Strings.Classification, GallaZo.Properties.Strings.ShootFromTwoEnds, DisplayItemType.Text);
            record.AddDataField(GallaZo.Properties.Strings.AngleRight, opticalObservation.AngleRight.FormatHorizontalAngle(), DisplayItemType.Angle);
            record.AddDataField(GallaZo.Properties.Strings.ZenithAngle, opticalObservation.ZenithAngle.FormatAngle(), DisplayItemType.Angle);
            record.AddDataField(GallaZo.Properties.Strings.SlopeDistance, opticalObservation.SlopeDistance.FormatDistance(useDefaultReduction:true), DisplayItemType.Distance);
            // This is the height of instrument computed after the traverse, not the value stored
            // on the observation.
            record.AddDataField(GallaZo.Properties.Strings.FinalComputedHeightOfInstrument, shootFromTwoEnds.PostTraverseHeightOfInstrument.FormatDistance(useDefaultReduction: true), DisplayItemType.ElevationDifference);
            // A null-label summary row works as a heading for the pre-traverse repetition sets
            // added just below it at outline level 1.
            record.AddDataField(null, GallaZo.Properties.Strings.PreTraverseSets, DisplayItemType.SummaryInfo);
            AddRepetitionSets(1, surveyFile, record, shootFromTwoEnds.PreTraverseSets, GallaZo.Properties.Strings.PreTraverse);
            // This heading must be followed by the post-traverse sets. Swapping the two pairs
            // would put each set group under the wrong heading.
            record.AddDataField(null, GallaZo.Properties.Strings.PostTraverseSets, DisplayItemType.SummaryInfo);
            AddRepetitionSets(1, surveyFile, record, shootFromTwoEnds.PostTraverseSets, GallaZo.Properties.Strings.PostTraverse);

            // This registers the entry under the final observation's record ID, not under the
            // two-ends record's ID. Lookups for that observation therefore resolve to this entry,
            // and any earlier entry stored under the same ID is replaced.
            PointSourceDictionary[((SurveyFileRecord)opticalObservation).RecordId] = record;

            return record;
        }
        #endregion
    }
}
