using GallaZo.Properties;
using Tormero.Core;
using Tormero.DataExchange;
using Tormero.Line;
using Tormero.Mapping;
using SurveyFileDll;
using SurveyFileDll.Records;
using System;
using System.Diagnostics;

namespace GallaZo
{
    public partial class SurveyFileDoc : EvmeriaDoc
    {
        /// <summary>
        /// Builds the display record for one GNSS coordinate observation: header, attached notes,
        /// time, point, optional rover antenna, position, precisions, method, classification,
        /// quality and tilt, in that order.
        /// </summary>
        private Record CreateGnssObservationCoordinate(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            Debug.Assert(surveyFileRecord != null);
            // The cast below uses "as", so in a release build a record of another type gives null
            // and the first member access on it throws.
            Debug.Assert(surveyFileRecord is GnssObservationCoordinate);

            var gnssObservationCoordinate = surveyFileRecord as GnssObservationCoordinate;
            var Metadata = gnssObservationCoordinate.GetMetadata(surveyFile);
            var roverAntennaRecord = GetRecordFromDatabase(surveyFile, gnssObservationCoordinate.RoverAntennaID);
            var record = new Record
            {
                Type = DisplayItemType.StoredPoint,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = Strings.GnssCoordinateObservation,
                Text = Metadata.PointName,
                Deleted = surveyFileRecord.IsDeleted()
            };
            // Attached notes go in before any data field, so they always come first in the field
            // list.
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, record.Fields);
            record.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.Time);
            record.AddPointField(Strings.Point, Metadata);
            // An antenna ID that gives no record from the database just leaves the antenna row out
            // rather than showing an empty one.
            if (roverAntennaRecord != null)
            {
                record.AddRecordField(Strings.RoverAntenna, FormatAntennaText(roverAntennaRecord), DisplayItemType.Antenna, roverAntennaRecord.RecordId.ID);
            }
            // Latitude takes 2 and longitude 3 as the second format argument, and the geodetic
            // block in GenericPoint uses the same pair.
            record.AddDataField(Strings.Latitude, gnssObservationCoordinate.Latitude.FormatLatitude(null, 2), DisplayItemType.Latitude);
            record.AddDataField(Strings.Longitude, gnssObservationCoordinate.Longitude.FormatLongitude(null, 3), DisplayItemType.Longitude);
            record.AddDataField(Strings.Height, gnssObservationCoordinate.Height.FormatDistance(null, null, true), DisplayItemType.Height);
            record.AddDataField(Strings.HorizontalPrecision, gnssObservationCoordinate.HorizontalPrecision.FormatDistance(null, null, true), DisplayItemType.Distance);
            record.AddDataField(Strings.VerticalPrecision, gnssObservationCoordinate.VerticalPrecision.FormatDistance(null, null, true), DisplayItemType.Height);
            // An unlisted survey method keeps the empty string, so the Method row is still added,
            // with blank text.
            string method = "";
            switch (gnssObservationCoordinate.SurveyMethod)
            {
                case GnssSurveyMethods.Autonomous: method = Strings.MethodAutonomous; break;
                case GnssSurveyMethods.Float: method = Strings.MethodFloat; break;
                case GnssSurveyMethods.Fix: method = Strings.MethodFix; break;
                case GnssSurveyMethods.Code: method = Strings.MethodCode; break;
                case GnssSurveyMethods.WAAS: method = Strings.MethodSbas; break;
                case GnssSurveyMethods.NetworkFloat: method = Strings.MethodNetworkFloat; break;
                case GnssSurveyMethods.NetworkFix: method = Strings.MethodNetworkFix; break;
                case GnssSurveyMethods.FromBase: method = Strings.MethodFromBase; break;
                case GnssSurveyMethods.RTX: method = Strings.MethodRtx; break;
            }

            record.AddDataField(Strings.Method, method);

            // As with method, an unlisted classification still adds a row, with blank text.
            string classification = "";
            switch (gnssObservationCoordinate.Classification)
            {
                case GnssObservationClassifications.Check: classification = Strings.ClassificationCheck; break;
                case GnssObservationClassifications.Normal: classification = Strings.ClassificationNormal; break;
                case GnssObservationClassifications.Stakeout: classification = Strings.ClassificationStakeout; break;
            }
            record.AddDataField(Strings.Classification, classification, DisplayItemType.Classification);
            // The full quality block is shown only when MinimumSvsTracked is not 65535; the DOP
            // values appear on both branches, so they are always shown.
            if (gnssObservationCoordinate.MinimumSvsTracked != 65535)
            {
                record.AddDataField(Strings.MaxPdop, $"{gnssObservationCoordinate.MaximumPdop:F2}");
                record.AddDataField(Strings.MaxHdop, $"{gnssObservationCoordinate.MaximumHdop:F2}");
                record.AddDataField(Strings.MaxVdop, $"{gnssObservationCoordinate.MaximumVdop:F2}");
                record.AddDataField(Strings.MinSatellitesTracked, gnssObservationCoordinate.MinimumSvsTracked.ToString());
                record.AddDataField(Strings.ScalarRms, $"{gnssObservationCoordinate.ScalarRms:F2}");
                record.AddDataField(Strings.PositionsInSolution, gnssObservationCoordinate.PositionsInSolution.ToString());
                record.AddDataField(Strings.GpsStartWeek, gnssObservationCoordinate.GpsStartWeek.ToString());
                record.AddDataField(Strings.GpsStartSecond, gnssObservationCoordinate.GpsStartSecond.ToString());
                record.AddDataField(Strings.GpsEndWeek, gnssObservationCoordinate.GpsEndWeek.ToString());
                record.AddDataField(Strings.GpsEndSecond, gnssObservationCoordinate.GpsEndSecond.ToString());
            }
            else
            {
                record.AddDataField(Strings.MaxPdop, $"{gnssObservationCoordinate.MaximumPdop:F2}");
                record.AddDataField(Strings.MaxHdop, $"{gnssObservationCoordinate.MaximumHdop:F2}");
                record.AddDataField(Strings.MaxVdop, $"{gnssObservationCoordinate.MaximumVdop:F2}");
            }
            // Tilt rows are added only when both X and Y have values; one value alone shows no
            // tilt at all.
            if (gnssObservationCoordinate.LevelTiltX.HasValue)
            {
                if (gnssObservationCoordinate.LevelTiltY.HasValue)
                {
                    record.AddDataField(Strings.TiltX, gnssObservationCoordinate.LevelTiltX.FormatAngle(null, null, 0), DisplayItemType.Angle);
                    record.AddDataField(Strings.TiltY, gnssObservationCoordinate.LevelTiltY.FormatAngle(null, null, 0), DisplayItemType.Angle);
                }
            }
            return record;
        }
    }
}
