using System;

using Tormero.DataExchange;

using SurveyFileDll;
using SurveyFileDll.Records;

using Tormero.Core;

namespace GallaZo
{
    /// <summary>
    /// This file implements handling of GNSS observation records.
    /// 
    /// This writes the following records to the Tormero archive:
    /// 
    /// 1) CreateGnssObservationV1
    /// 2) CreateGnssObservation
    /// 3) CreateGnssObservationCoordinateV1
    /// 
    /// </summary>
    public partial class SurveyFileDoc : EvmeriaDoc
    {
        /// <summary>
        /// Builds the display record for a GnssObservationV1. The caller must pass a record of that
        /// type, because the as-cast gives null otherwise and the first member access throws. The
        /// GNSS base, the base point and the rover antenna must all exist in the file, since each
        /// lookup result is dereferenced without a check.
        /// </summary>
        Tormero.Core.Record CreateGnssObservationV1(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            // A record of any other type makes this null, and the GetMetadata call below then
            // throws NullReferenceException.
            GnssObservationV1 record = surveyFileRecord as GnssObservationV1;

            PointMetadata point = record.GetMetadata(surveyFile);
            // The base record is needed twice: once to reach the base point's name, and once for
            // its own record ID, which links the displayed field.
            GnssBase gnssBase = GetRecordFromDatabase(surveyFile, record.GnssBaseID) as GnssBase;
            // The field shows the base point's name but links to the GnssBase record ID, not to
            // the point's ID.
            PointMetadata baseMetadata = GetRecordFromDatabase(surveyFile, gnssBase.BasePointID) as PointMetadata;
            SurveyFileRecord antenna = GetRecordFromDatabase(surveyFile, record.RoverAntennaID);

            Tormero.Core.Record tormeroRecord = new Tormero.Core.Record();
            tormeroRecord.Type = DisplayItemType.Observation;
            tormeroRecord.RecordID = record.RecordId.ID;
            tormeroRecord.Label = GallaZo.Properties.Strings.GnssObservation;
            tormeroRecord.Text = point.PointName;
            tormeroRecord.Deleted = surveyFileRecord.IsDeleted();

            // Attached notes are added before any data field, so they come first in the field
            // list.
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, tormeroRecord.Fields);

            // Observation time
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.Time, Tormero.DataExchange.FormatExtensions.FormatSurveyFileTime(surveyFileRecord.Timestamp), DisplayItemType.LocaleTime);
            tormeroRecord.AddPointField(GallaZo.Properties.Strings.Point, point, DisplayItemType.PointRecordID);
            tormeroRecord.AddRecordField(GallaZo.Properties.Strings.GnssBase, baseMetadata.PointName, DisplayItemType.GnssBaseRecordID, gnssBase.RecordId.ID);
            tormeroRecord.AddRecordField(GallaZo.Properties.Strings.RoverAntenna, FormatAntennaText(antenna), DisplayItemType.RoverAntennaRecordID, antenna.RecordId.ID);

            // Position / baseline
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.DeltaX, Tormero.DataExchange.FormatExtensions.FormatDistance(record.BaselineX), DisplayItemType.Baseline);
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.DeltaY, Tormero.DataExchange.FormatExtensions.FormatDistance(record.BaselineY), DisplayItemType.Baseline);
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.DeltaZ, Tormero.DataExchange.FormatExtensions.FormatDistance(record.BaselineZ), DisplayItemType.Baseline);

            tormeroRecord.AddDataField(GallaZo.Properties.Strings.HorizontalPrecision, Tormero.DataExchange.FormatExtensions.FormatDistance(record.HorizontalPrecision), DisplayItemType.HorizontalPrecision);
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.VerticalPrecision, Tormero.DataExchange.FormatExtensions.FormatDistance(record.VerticalPrecision), DisplayItemType.VerticalPrecision);

            // The method starts as an empty string, so a GnssSurveyMethods value with no case here
            // still adds a Method field, but with empty text. New enum members need a case added
            // in all three methods.
            string method = "";
            switch (record.SurveyMethod)
            {
                case GnssSurveyMethods.Autonomous:
                    method = GallaZo.Properties.Strings.MethodAutonomous;
                    break;
                case GnssSurveyMethods.Float:
                    method = GallaZo.Properties.Strings.MethodFloat;
                    break;
                case GnssSurveyMethods.Fix:
                    method = GallaZo.Properties.Strings.MethodFix;
                    break;
                case GnssSurveyMethods.Code:
                    method = GallaZo.Properties.Strings.MethodCode;
                    break;
                case GnssSurveyMethods.WAAS:
                    method = GallaZo.Properties.Strings.MethodSbas;
                    break;
                case GnssSurveyMethods.NetworkFloat:
                    method = GallaZo.Properties.Strings.MethodNetworkFloat;
                    break;
                case GnssSurveyMethods.NetworkFix:
                    method = GallaZo.Properties.Strings.MethodNetworkFix;
                    break;
                case GnssSurveyMethods.FromBase:
                    method = GallaZo.Properties.Strings.MethodFromBase;
                    break;
                case GnssSurveyMethods.RTX:
                    method = GallaZo.Properties.Strings.MethodRtx;
                    break;
            }
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.Method, method, DisplayItemType.ActualMethod);


            // An unmatched classification likewise produces a Classification field with empty
            // text, not an omitted field.
            string observationClassification = "";
            switch (record.Classification)
            {
                case GnssObservationClassifications.Check:
                    observationClassification = GallaZo.Properties.Strings.ClassificationCheck;
                    break;
                case GnssObservationClassifications.Normal:
                    observationClassification = GallaZo.Properties.Strings.ClassificationNormal;
                    break;
                case GnssObservationClassifications.Stakeout:
                    observationClassification = GallaZo.Properties.Strings.ClassificationStakeout;
                    break;
            }
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.Classification, observationClassification, DisplayItemType.RecordClassification);

            // MinimumSvsTracked equal to ushort.MaxValue marks a record with no satellite-quality
            // summary. In that case only the three DOP maxima are written, and the satellite
            // count, scalar RMS, position count and GPS start and end times are all left out. If
            // this test is removed, the marker 65535 would be shown as the satellite count next to
            // meaningless figures.
            if (record.MinimumSvsTracked != ushort.MaxValue)
            {
                // The F2 format always gives two decimal places and follows the current culture.
                // For example, a PDOP of 1.5 shows as 1.50, or as 1,50 under a culture that uses a
                // decimal comma. All of these summary figures reuse the ActualMethod display type
                // rather than having their own.
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxPdop, string.Format("{0:F2}", record.MaximumPdop), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxHdop, string.Format("{0:F2}", record.MaximumHdop), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxVdop, string.Format("{0:F2}", record.MaximumVdop), DisplayItemType.ActualMethod);

                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MinSatellitesTracked, record.MinimumSvsTracked.ToString(), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.ScalarRms, string.Format("{0:F2}", record.ScalarRms), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.PositionsInSolution, record.PositionsInSolution.ToString(), DisplayItemType.ActualMethod);

                tormeroRecord.AddDataField(GallaZo.Properties.Strings.GpsStartWeek, record.GpsStartWeek.ToString(), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.GpsStartSecond, record.GpsStartSecond.ToString(), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.GpsEndWeek, record.GpsEndWeek.ToString(), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.GpsEndSecond, record.GpsEndSecond.ToString(), DisplayItemType.ActualMethod);
            }
            else
            {
                // The DOP maxima are written in both branches, so every observation shows them
                // whatever the sentinel says. A change to their format or field type has to be
                // made in both branches and in all three methods to keep the display consistent.
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxPdop, string.Format("{0:F2}", record.MaximumPdop), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxHdop, string.Format("{0:F2}", record.MaximumHdop), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxVdop, string.Format("{0:F2}", record.MaximumVdop), DisplayItemType.ActualMethod);
            }
            return tormeroRecord;
        }

        /// <summary>
        /// Builds the display record for a GnssObservation. It follows the same steps and has the
        /// same preconditions as the V1 method. It also writes the level tilt angles when both axes
        /// are present.
        /// </summary>
        Tormero.Core.Record CreateGnssObservation(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            GnssObservation record = surveyFileRecord as GnssObservation;

            PointMetadata point = record.GetMetadata(surveyFile);
            // The base, base point and antenna must all resolve, because none of the results is
            // checked for null before use.
            GnssBase gnssBase = GetRecordFromDatabase(surveyFile, record.GnssBaseID) as GnssBase;
            PointMetadata baseMetadata = GetRecordFromDatabase(surveyFile, gnssBase.BasePointID) as PointMetadata;
            SurveyFileRecord antenna = GetRecordFromDatabase(surveyFile, record.RoverAntennaID);

            Tormero.Core.Record tormeroRecord = new Tormero.Core.Record();
            tormeroRecord.Type = DisplayItemType.Observation;
            tormeroRecord.RecordID = record.RecordId.ID;
            tormeroRecord.Label = GallaZo.Properties.Strings.GnssObservation;
            tormeroRecord.Text = point.PointName;
            tormeroRecord.Deleted = surveyFileRecord.IsDeleted();

            // Notes are added ahead of the data fields, as in the V1 method.
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, tormeroRecord.Fields);

            // Observation time
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.Time, Tormero.DataExchange.FormatExtensions.FormatSurveyFileTime(surveyFileRecord.Timestamp), DisplayItemType.LocaleTime);
            tormeroRecord.AddPointField(GallaZo.Properties.Strings.Point, point, DisplayItemType.PointRecordID);
            tormeroRecord.AddRecordField(GallaZo.Properties.Strings.GnssBase, baseMetadata.PointName, DisplayItemType.GnssBaseRecordID, gnssBase.RecordId.ID);
            tormeroRecord.AddRecordField(GallaZo.Properties.Strings.RoverAntenna, FormatAntennaText(antenna), DisplayItemType.RoverAntennaRecordID, antenna.RecordId.ID);

            // Position / baseline
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.DeltaX, Tormero.DataExchange.FormatExtensions.FormatDistance(record.BaselineX), DisplayItemType.Baseline);
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.DeltaY, Tormero.DataExchange.FormatExtensions.FormatDistance(record.BaselineY), DisplayItemType.Baseline);
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.DeltaZ, Tormero.DataExchange.FormatExtensions.FormatDistance(record.BaselineZ), DisplayItemType.Baseline);

            tormeroRecord.AddDataField(GallaZo.Properties.Strings.HorizontalPrecision, Tormero.DataExchange.FormatExtensions.FormatDistance(record.HorizontalPrecision), DisplayItemType.HorizontalPrecision);
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.VerticalPrecision, Tormero.DataExchange.FormatExtensions.FormatDistance(record.VerticalPrecision), DisplayItemType.VerticalPrecision);

            string method = "";
            switch (record.SurveyMethod)
            {
                case GnssSurveyMethods.Autonomous:
                    method = GallaZo.Properties.Strings.MethodAutonomous;
                    break;
                case GnssSurveyMethods.Float:
                    method = GallaZo.Properties.Strings.MethodFloat;
                    break;
                case GnssSurveyMethods.Fix:
                    method = GallaZo.Properties.Strings.MethodFix;
                    break;
                case GnssSurveyMethods.Code:
                    method = GallaZo.Properties.Strings.MethodCode;
                    break;
                case GnssSurveyMethods.WAAS:
                    method = GallaZo.Properties.Strings.MethodSbas;
                    break;
                case GnssSurveyMethods.NetworkFloat:
                    method = GallaZo.Properties.Strings.MethodNetworkFloat;
                    break;
                case GnssSurveyMethods.NetworkFix:
                    method = GallaZo.Properties.Strings.MethodNetworkFix;
                    break;
                case GnssSurveyMethods.FromBase:
                    method = GallaZo.Properties.Strings.MethodFromBase;
                    break;
                case GnssSurveyMethods.RTX:
                    method = GallaZo.Properties.Strings.MethodRtx;
                    break;
            }
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.Method, method, DisplayItemType.ActualMethod);


            string observationClassification = "";
            switch (record.Classification)
            {
                case GnssObservationClassifications.Check:
                    observationClassification = GallaZo.Properties.Strings.ClassificationCheck;
                    break;
                case GnssObservationClassifications.Normal:
                    observationClassification = GallaZo.Properties.Strings.ClassificationNormal;
                    break;
                case GnssObservationClassifications.Stakeout:
                    observationClassification = GallaZo.Properties.Strings.ClassificationStakeout;
                    break;
            }
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.Classification, observationClassification, DisplayItemType.RecordClassification);

            // ushort.MaxValue marks a record with no satellite-quality summary, so only the DOP
            // maxima are shown in that case.
            if (record.MinimumSvsTracked != ushort.MaxValue)
            {
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxPdop, string.Format("{0:F2}", record.MaximumPdop), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxHdop, string.Format("{0:F2}", record.MaximumHdop), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxVdop, string.Format("{0:F2}", record.MaximumVdop), DisplayItemType.ActualMethod);

                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MinSatellitesTracked, record.MinimumSvsTracked.ToString(), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.ScalarRms, string.Format("{0:F2}", record.ScalarRms), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.PositionsInSolution, record.PositionsInSolution.ToString(), DisplayItemType.ActualMethod);

                tormeroRecord.AddDataField(GallaZo.Properties.Strings.GpsStartWeek, record.GpsStartWeek.ToString(), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.GpsStartSecond, record.GpsStartSecond.ToString(), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.GpsEndWeek, record.GpsEndWeek.ToString(), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.GpsEndSecond, record.GpsEndSecond.ToString(), DisplayItemType.ActualMethod);
            }
            else
            {
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxPdop, string.Format("{0:F2}", record.MaximumPdop), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxHdop, string.Format("{0:F2}", record.MaximumHdop), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxVdop, string.Format("{0:F2}", record.MaximumVdop), DisplayItemType.ActualMethod);
            }
            // Tilt is written only when both axes have values. If only one axis is set, neither is
            // written, so TiltX and TiltY are always shown together or not at all. Only this
            // record type carries level tilts, so the V1 method has no matching step.
            if (record.LevelTiltX.HasValue)
            {
                if (record.LevelTiltY.HasValue)
                {
                    // If level tilts are set then write them out
                    tormeroRecord.AddDataField(GallaZo.Properties.Strings.TiltX, Tormero.DataExchange.FormatExtensions.FormatAngle(record.LevelTiltX), DisplayItemType.Angle);
                    tormeroRecord.AddDataField(GallaZo.Properties.Strings.TiltY, Tormero.DataExchange.FormatExtensions.FormatAngle(record.LevelTiltY), DisplayItemType.Angle);
                }
            }
            return tormeroRecord;
        }

        /// <summary>
        /// Builds the display record for a GnssObservationCoordinateV1. It shows latitude,
        /// longitude and height instead of baseline deltas, and there is no GNSS base field. The
        /// rover antenna is optional here, unlike in the other two methods.
        /// </summary>
        Tormero.Core.Record CreateGnssObservationCoordinateV1(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            // Any other record type gives null here and throws at the GetMetadata call.
            GnssObservationCoordinateV1 record = surveyFileRecord as GnssObservationCoordinateV1;

            PointMetadata point = record.GetMetadata(surveyFile);
            SurveyFileRecord antenna = GetRecordFromDatabase(surveyFile, record.RoverAntennaID);

            Tormero.Core.Record tormeroRecord = new Tormero.Core.Record();
            tormeroRecord.Type = DisplayItemType.Observation;
            // The ID comes from the incoming record, which is the same object as the cast record,
            // so the value equals record.RecordId.ID.
            tormeroRecord.RecordID = surveyFileRecord.RecordId.ID;
            tormeroRecord.Label = GallaZo.Properties.Strings.GnssCoordinateObservation;
            tormeroRecord.Text = point.PointName;
            tormeroRecord.Deleted = surveyFileRecord.IsDeleted();

            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, tormeroRecord.Fields);

            // Observation time
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.Time, Tormero.DataExchange.FormatExtensions.FormatSurveyFileTime(surveyFileRecord.Timestamp), DisplayItemType.LocaleTime);
            tormeroRecord.AddPointField(GallaZo.Properties.Strings.Point, point, DisplayItemType.PointRecordID);
            // The coordinate observation is the only one of the three that allows a missing rover
            // antenna. When the lookup gives null, the antenna field is left out instead of
            // dereferencing antenna.RecordId. The two baseline methods below and above read
            // antenna.RecordId.ID without a null check.
            if (antenna != null)
                tormeroRecord.AddRecordField(GallaZo.Properties.Strings.RoverAntenna, FormatAntennaText(antenna), DisplayItemType.RoverAntennaRecordID, antenna.RecordId.ID);
            // Latitude is formatted with 2 as its last argument and longitude with 3, and both
            // pass null for the middle argument. Any change to precision must be made to each call
            // separately, because the values differ.
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.Latitude, Tormero.DataExchange.FormatExtensions.FormatLatitude(record.Latitude, null, 2), DisplayItemType.Latitude);
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.Longitude, Tormero.DataExchange.FormatExtensions.FormatLongitude(record.Longitude, null, 3), DisplayItemType.Longitude);
            // Height is tagged with the VerticalPrecision display type, the same type used for the
            // vertical precision field below. Consumers that pick fields by type alone cannot tell
            // the two apart.
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.Height, Tormero.DataExchange.FormatExtensions.FormatDistance(record.Height), DisplayItemType.VerticalPrecision);

            // Add precisions
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.HorizontalPrecision, Tormero.DataExchange.FormatExtensions.FormatDistance(record.HorizontalPrecision), DisplayItemType.HorizontalPrecision);
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.VerticalPrecision, Tormero.DataExchange.FormatExtensions.FormatDistance(record.VerticalPrecision), DisplayItemType.VerticalPrecision);

            string method = "";
            switch (record.SurveyMethod)
            {
                case GnssSurveyMethods.Autonomous:
                    method = GallaZo.Properties.Strings.MethodAutonomous;
                    break;
                case GnssSurveyMethods.Float:
                    method = GallaZo.Properties.Strings.MethodFloat;
                    break;
                case GnssSurveyMethods.Fix:
                    method = GallaZo.Properties.Strings.MethodFix;
                    break;
                case GnssSurveyMethods.Code:
                    method = GallaZo.Properties.Strings.MethodCode;
                    break;
                case GnssSurveyMethods.WAAS:
                    method = GallaZo.Properties.Strings.MethodSbas;
                    break;
                case GnssSurveyMethods.NetworkFloat:
                    method = GallaZo.Properties.Strings.MethodNetworkFloat;
                    break;
                case GnssSurveyMethods.NetworkFix:
                    method = GallaZo.Properties.Strings.MethodNetworkFix;
                    break;
                case GnssSurveyMethods.FromBase:
                    method = GallaZo.Properties.Strings.MethodFromBase;
                    break;
                case GnssSurveyMethods.RTX:
                    method = GallaZo.Properties.Strings.MethodRtx;
                    break;
            }
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.Method, method, DisplayItemType.ActualMethod);


            string observationClassification = "";
            switch (record.Classification)
            {
                case GnssObservationClassifications.Check:
                    observationClassification = GallaZo.Properties.Strings.ClassificationCheck;
                    break;
                case GnssObservationClassifications.Normal:
                    observationClassification = GallaZo.Properties.Strings.ClassificationNormal;
                    break;
                case GnssObservationClassifications.Stakeout:
                    observationClassification = GallaZo.Properties.Strings.ClassificationStakeout;
                    break;
            }
            tormeroRecord.AddDataField(GallaZo.Properties.Strings.Classification, observationClassification, DisplayItemType.RecordClassification);

            // The same sentinel rule applies: with ushort.MaxValue, only the PDOP, HDOP and VDOP
            // maxima are written.
            if (record.MinimumSvsTracked != ushort.MaxValue)
            {
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxPdop, string.Format("{0:F2}", record.MaximumPdop), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxHdop, string.Format("{0:F2}", record.MaximumHdop), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxVdop, string.Format("{0:F2}", record.MaximumVdop), DisplayItemType.ActualMethod);

                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MinSatellitesTracked, record.MinimumSvsTracked.ToString(), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.ScalarRms, string.Format("{0:F2}", record.ScalarRms), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.PositionsInSolution, record.PositionsInSolution.ToString(), DisplayItemType.ActualMethod);

                tormeroRecord.AddDataField(GallaZo.Properties.Strings.GpsStartWeek, record.GpsStartWeek.ToString(), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.GpsStartSecond, record.GpsStartSecond.ToString(), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.GpsEndWeek, record.GpsEndWeek.ToString(), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.GpsEndSecond, record.GpsEndSecond.ToString(), DisplayItemType.ActualMethod);
            }
            else
            {
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxPdop, string.Format("{0:F2}", record.MaximumPdop), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxHdop, string.Format("{0:F2}", record.MaximumHdop), DisplayItemType.ActualMethod);
                tormeroRecord.AddDataField(GallaZo.Properties.Strings.MaxVdop, string.Format("{0:F2}", record.MaximumVdop), DisplayItemType.ActualMethod);
            }
            return tormeroRecord;
        }
    }
}
