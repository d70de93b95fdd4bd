using System;
using System.Collections.Generic;
using System.IO;
using SurveyFileDll;
using SurveyFileDll.Records;
using Tormero.Core;
using Tormero.DataExchange;
using Tormero.Mapping;
using Tormero.Line;

namespace GallaZo
{
    public partial class SurveyFileDoc : EvmeriaDoc
    {
        /// <summary>
        /// Builds a display record for a keyed-in point. The coordinate fields shown depend on the
        /// source coordinate type: grid gives easting, northing and elevation, while WGS84 and
        /// local LLH give latitude, longitude and height.
        /// </summary>
        private Record CreatePointKeyin(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            var recordEntry = surveyFileRecord as KeyinPoint;
            var pointMetadata = recordEntry.GetMetadata(surveyFile);
            var record = new Record { Type = DisplayItemType.GPSPOINT, RecordID = recordEntry.RecordId.ID, Label = Properties.Strings.KeyIn, Text = pointMetadata.PointName, Deleted = surveyFileRecord.IsDeleted() };

            AddAttachedNoteFields(surveyFile, record.RecordID, record.Fields);

            record.AddDataField(Properties.Strings.Time, recordEntry.Timestamp.FormatSurveyFileTime());

            record.AddPointField(Properties.Strings.PointName, pointMetadata);

            // An unlisted classification is still added as a field, with empty text.
            var classification = "";
            switch (recordEntry.Classification)
            {
                case KeyinPoint.ClassificationType.Averaged:
                    classification = Properties.Strings.Averaged;
                    break;
                case KeyinPoint.ClassificationType.Cogo:
                    classification = Properties.Strings.Cogo;
                    break;
                case KeyinPoint.ClassificationType.Control:
                    classification = Properties.Strings.Control;
                    break;
                case KeyinPoint.ClassificationType.FromBaseSetup:
                    classification = Properties.Strings.FromBaseSetup;
                    break;
                case KeyinPoint.ClassificationType.NetworkAdjusted:
                    classification = Properties.Strings.NetworkAdjusted;
                    break;
                case KeyinPoint.ClassificationType.Normal:
                    classification = Properties.Strings.Normal;
                    break;
            }
            record.AddDataField(Properties.Strings.Classification, classification, DisplayItemType.CLASSIFICATION);

            // An unlisted coordinate type gets empty type text, and the switch below then adds no
            // coordinate fields.
            var coordinateType = "";
            switch (recordEntry.SourceType)
            {
                case KeyinPoint.CoordinateType.Grid:
                    coordinateType = Properties.Strings.Grid;
                    break;
                case KeyinPoint.CoordinateType.Local_LLH:
                    coordinateType = Properties.Strings.LocalLLH;
                    break;
                case KeyinPoint.CoordinateType.WGS84:
                    coordinateType = Properties.Strings.WGS84;
                    break;
            }
            record.AddDataField(Properties.Strings.CoordinateType, coordinateType, DisplayItemType.COMPUTED);

            switch (recordEntry.SourceType)
            {
                case KeyinPoint.CoordinateType.Grid:
                    // FormatLocation returns three entries in easting, northing, elevation order,
                    // and the indexes below depend on that order.
                    var pointLocation =
                        new Location(recordEntry.Easting, recordEntry.Northing, recordEntry.Elevation).FormatLocation();
                    record.AddDataField(pointLocation[0].Label.LocationLabel(), pointLocation[0].Value, DisplayItemType.EASTING);
                    record.AddDataField(pointLocation[1].Label.LocationLabel(), pointLocation[1].Value, DisplayItemType.EASTING);
                    record.AddDataField(pointLocation[2].Label.LocationLabel(), pointLocation[2].Value, DisplayItemType.HEIGHT);
                    break;

                case KeyinPoint.CoordinateType.WGS84:
                case KeyinPoint.CoordinateType.Local_LLH:
                    record.AddDataField(Properties.Strings.Latitude, recordEntry.Latitude.FormatLatitude(), DisplayItemType.LATITUDE);
                    record.AddDataField(Properties.Strings.Longitude, recordEntry.Longitude.FormatLongitude(), DisplayItemType.LONGITUDE);
                    record.AddDataField(Properties.Strings.Height, recordEntry.Height.FormatDistance(), DisplayItemType.HEIGHT);
                    break;
            }

            return record;
        }

        /// <summary>
        /// Builds a display record for an attached file, with a field that links to the file on
        /// disk.
        /// </summary>
        private Record CreateExternalFile(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            var recordEntry = surveyFileRecord as ExternalFile;

            // Files linked to another record are skipped on this level
            if (recordEntry.LinkedRecordID.ID != 0)
                return null;

            string label;
            DisplayItemType type = DisplayItemType.FILE;
            switch (recordEntry.FileType)
            {
                case ExternalFile.ExternalFileTypes.ResultsText:
                    label = Properties.Strings.Results;
                    break;
                case ExternalFile.ExternalFileTypes.XsltReport:
                    label = Properties.Strings.Report;
                    break;
                case ExternalFile.ExternalFileTypes.Picture:
                    label = Properties.Strings.Picture;
                    // Pictures carry their own display type, so the viewer can treat them
                    // differently from other files.
                    type = DisplayItemType.PICTURE;
                    break;
                case ExternalFile.ExternalFileTypes.Basemap:
                    label = Properties.Strings.Basemap;
                    break;
                case ExternalFile.ExternalFileTypes.Feature:
                    label = Properties.Strings.Feature;
                    break;
                // File types outside this list produce no record.
                default:
                    return null;
            }

            var record = new Record
            {
                Type = type,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = label,
                Text = recordEntry.FileName,
                Deleted = surveyFileRecord.IsDeleted()
            };

            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, record.Fields);

            record.AddDataField(Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime());

            var displayItem = new DisplayItem
            {
                Type = type,
                Label = Properties.Strings.File,
                Text = recordEntry.FileName,
                LinkedFile = System.IO.Path.Combine(Path, recordEntry.FileName),
            };
            record.Fields.Add(displayItem);

            return record;
        }

        /// <summary>
        /// Builds a station setup display record: flags, occupied point, instrument, heights,
        /// backsight, atmospheric values and, for resections, the observed points with their
        /// repetition sets. Optional values appear only when present.
        /// </summary>
        Record CreateStationSetupV1(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            var recordEntry = surveyFileRecord as StationSetupV1;

            PointMetadata occupyPoint = null;
            Resection resection = null;
            // With the Resection flag set, OccupyID holds the id of a Resection record rather than
            // a point, and the occupied point is the resection's final point. Without the flag,
            // OccupyID names the point directly.
            if (recordEntry.SetupFlag.HasFlag(StationSetupV1.SetupFlags.Resection))
            {
                resection = GetRecordFromDatabase(surveyFile, recordEntry.OccupyID) as Resection;
                occupyPoint = GetRecordFromDatabase(surveyFile, resection.FinalPointID) as PointMetadata;
            }
            else
            {
                occupyPoint = GetRecordFromDatabase(surveyFile, recordEntry.OccupyID) as PointMetadata;
            }
            var instrumentRecord = GetRecordFromDatabase(surveyFile, recordEntry.InstrumentID) as OpticalInstrument;
            var backsightPoint = GetRecordFromDatabase(surveyFile, recordEntry.BacksightPointID) as PointMetadata;

            // The record's display text is taken from the occupied point's name, so the occupied
            // point must have been found by the lookups above.
            var record = new Record
            {
                Type = DisplayItemType.STATIONSETUP,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = Properties.Strings.StationSetup,
                Text = occupyPoint.PointName,
                Deleted = surveyFileRecord.IsDeleted()
            };

            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, record.Fields);

            record.AddDataField(Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime());

            var setupFlags = new List<string>();

            if (recordEntry.SetupFlag.HasFlag(StationSetupV1.SetupFlags.Resection))
                setupFlags.Add(Properties.Strings.Resection);

            if (recordEntry.SetupFlag.HasFlag(StationSetupV1.SetupFlags.Force2D))
                setupFlags.Add(Properties.Strings.StationSetup2D);

            if (recordEntry.SetupFlag.HasFlag(StationSetupV1.SetupFlags.EarthCurvatureCorrectionApplied))
                setupFlags.Add(Properties.Strings.ApplyEarthCurvature);

            if (recordEntry.SetupFlag.HasFlag(StationSetupV1.SetupFlags.EarthRefractionCorrectionApplied))
                setupFlags.Add(Properties.Strings.ApplyEarthRefraction);

            if (recordEntry.SetupFlag.HasFlag(StationSetupV1.SetupFlags.TrueAzimuthMode))
                setupFlags.Add(Properties.Strings.TrueAzimuth);

            if (recordEntry.SetupFlag.HasFlag(StationSetupV1.SetupFlags.AtmosphericPpmApplied))
                setupFlags.Add(Properties.Strings.ApplyPpm);

            // The Flags list field is added only when at least one flag is set. No empty list is
            // shown.
            if (setupFlags.Count > 0)
                record.AddListField(Properties.Strings.Flags, setupFlags);

            record.AddPointField(Properties.Strings.OccupyPoint, occupyPoint);

            if (instrumentRecord != null)
                record.AddRecordField(Properties.Strings.Instrument, instrumentRecord.Model, DisplayItemType.INSTRUMENT, instrumentRecord.RecordId.ID);

            if (recordEntry.HeightOfInstrumentMeasured.HasValue)
            {
                var isSlant = false;
                var heightMethod = "";
                // A measure method other than Vertical or Slant leaves the height typed as
                // vertical and the method text empty.
                switch (recordEntry.HeightOfInstrumentMeasureMethod)
                {
                    case MeasureMarkMethod.TrueVertical:
                        isSlant = false;
                        heightMethod = Properties.Strings.Vertical;
                        break;
                    case MeasureMarkMethod.Slant:
                        isSlant = true;
                        heightMethod = Properties.Strings.Slant;
                        break;
                }
                record.AddDataField(Properties.Strings.HIMeasured, recordEntry.HeightOfInstrumentMeasured.FormatDistance(), isSlant ? DisplayItemType.HISLANT : DisplayItemType.HEIGHT);
                record.AddDataField(Properties.Strings.MeasureMark, heightMethod, DisplayItemType.COMPUTED);
            }

            if (recordEntry.HeightOfInstrumentRadius.HasValue)
                record.AddDataField(Properties.Strings.RadiusForSlantHeight, recordEntry.HeightOfInstrumentRadius.FormatDistance(), DisplayItemType.EASTING);

            if (recordEntry.HeightOfInstrumentSlantOffset.HasValue)
                record.AddDataField(Properties.Strings.VerticalOffsetForSlantHeight, recordEntry.HeightOfInstrumentSlantOffset.FormatDistance(), DisplayItemType.HEIGHT);
               

            if (recordEntry.BacksightAzimuth.HasValue)
                record.AddDataField(Properties.Strings.BacksightAzimuth, recordEntry.BacksightAzimuth.FormatAzimuth(), DisplayItemType.HORIZONTAL_ANGLE);

            if (backsightPoint != null)
                record.AddPointField(Properties.Strings.BacksightPoint, backsightPoint);

            if (recordEntry.InstrumentCircleReading.HasValue)
                record.AddDataField(Properties.Strings.BacksightCircle, recordEntry.InstrumentCircleReading.FormatHorizontalAngle(), DisplayItemType.HORIZONTAL_ANGLE);

            // The refraction coefficient is shown only when the ApplyEarthRefraction flag is set,
            // and its value is then read directly. Ten decimals are used, for example 0.142 is
            // shown as 0.1420000000.
            if (recordEntry.SetupFlag.HasFlag(StationSetupV1.SetupFlags.EarthRefractionCorrectionApplied))
                record.AddDataField(Properties.Strings.RefractionCoefficient, recordEntry.EarthRefractionCorrectionFactor.Value.ToString("F10"), DisplayItemType.COMPUTED);

            if (recordEntry.PpmDryTemperature.HasValue)
                record.AddDataField(Properties.Strings.Temperature, recordEntry.PpmDryTemperature.FormatTemperature(), DisplayItemType.TEMPERATURE);

            if (recordEntry.PpmWetTemperature.HasValue)
                record.AddDataField(Properties.Strings.WetTemperature, recordEntry.PpmWetTemperature.FormatTemperature(), DisplayItemType.TEMPERATURE);

            if (recordEntry.PpmAirPressure.HasValue)
                record.AddDataField(Properties.Strings.AirPressure, recordEntry.PpmAirPressure.FormatAirPressure(), DisplayItemType.PRESSURE);

            if (recordEntry.PpmHumidity.HasValue)
                record.AddDataField(Properties.Strings.Humidity, recordEntry.PpmHumidity.Value.ToString("F1"), DisplayItemType.COMPUTED);

            // The same PPM value is labelled as applied or as merely recorded, depending on the
            // ApplyPPM flag. It is shown with one decimal, so 12.34 becomes 12.3.
            if (recordEntry.PpmFactor.HasValue)
            {
                if (recordEntry.SetupFlag.HasFlag(StationSetupV1.SetupFlags.AtmosphericPpmApplied))
                    record.AddDataField(Properties.Strings.PPMApplied, recordEntry.PpmFactor.Value.ToString("F1"), DisplayItemType.COMPUTED);
                else
                    record.AddDataField(Properties.Strings.RecordedPPM, recordEntry.PpmFactor.Value.ToString("F1"), DisplayItemType.COMPUTED);
            }

            if (recordEntry.SetupFlag.HasFlag(StationSetupV1.SetupFlags.Resection) &&
                resection != null)
            {
                // The resection heading sits at outline level 0. The resected point, the observed
                // points and their repetition sets are nested one level below it.
                record.AddOutlineDataField(0, null, Properties.Strings.Resection, DisplayItemType.RESECTION);

                record.AddOutlinePointField(1, Properties.Strings.ResectedPoint, occupyPoint);
                record.AddOutlineDataField(1, Properties.Strings.PointsObserved, resection.ResectionPointIDs.Count.ToString());

                // Resection point ids that fail to resolve, or whose observed point fails to
                // resolve, are skipped silently. The count shown above still includes every id, so
                // it can exceed the number of points listed.
                foreach (var id in resection.ResectionPointIDs)
                {
                    var resectionPointObject = GetRecordFromDatabase(surveyFile, id) as ResectionPoint;
                    if (resectionPointObject != null)
                    {
                        var observedPoint = GetRecordFromDatabase(surveyFile, resectionPointObject.PointID) as PointMetadata;
                        if (observedPoint != null)
                        {
                            record.AddOutlinePointField(1, Properties.Strings.ObservedPoint, observedPoint, DisplayItemType.SQUARE);
                            AddRepetitionSets(1, surveyFile, record, resectionPointObject.MeasuredSets, observedPoint.PointName);
                        }
                    }
                }
                // Registers this setup record under the resection's id, so a later lookup by the
                // resection id resolves to the station setup display record, not a separate one.
                PointSourceDictionary[resection.RecordId] = record;
            }

            return record;
        }




        /// <summary>
        /// Builds the same display as CreateStationSetupV1, plus the fixed backsight target when
        /// that record resolves.
        /// </summary>
        Record CreateStationSetupV2(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            var recordEntry = surveyFileRecord as StationSetupV2;

            PointMetadata occupyPoint = null;
            Resection resection = null;
            // With the Resection flag set, OccupyID holds the id of a Resection record rather than
            // a point, and the occupied point is the resection's final point. Without the flag,
            // OccupyID names the point directly.
            if (recordEntry.SetupFlag.HasFlag(StationSetupV2.SetupFlags.Resection))
            {
                resection = GetRecordFromDatabase(surveyFile, recordEntry.OccupyID) as Resection;
                occupyPoint = GetRecordFromDatabase(surveyFile, resection.FinalPointID) as PointMetadata;
            }
            else
            {
                occupyPoint = GetRecordFromDatabase(surveyFile, recordEntry.OccupyID) as PointMetadata;
            }
            var instrumentRecord = GetRecordFromDatabase(surveyFile, recordEntry.InstrumentID) as OpticalInstrument;
            var backsightPoint = GetRecordFromDatabase(surveyFile, recordEntry.BacksightPointID) as PointMetadata;
            var fixedBacksightRecord = GetRecordFromDatabase(surveyFile, recordEntry.FixedBacksightTarget) as OpticalTarget;

            // The record's display text is taken from the occupied point's name, so the occupied
            // point must have been found by the lookups above.
            var record = new Record
            {
                Type = DisplayItemType.STATIONSETUP,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = Properties.Strings.StationSetup,
                Text = occupyPoint.PointName,
                Deleted = surveyFileRecord.IsDeleted()
            };

            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, record.Fields);


            record.AddDataField(Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime());

            var setupFlags = new List<string>();

            if (recordEntry.SetupFlag.HasFlag(StationSetupV2.SetupFlags.Resection))
                setupFlags.Add(Properties.Strings.Resection);

            if (recordEntry.SetupFlag.HasFlag(StationSetupV2.SetupFlags.Force2D))
                setupFlags.Add(Properties.Strings.StationSetup2D);

            if (recordEntry.SetupFlag.HasFlag(StationSetupV2.SetupFlags.EarthCurvatureCorrectionApplied))
                setupFlags.Add(Properties.Strings.ApplyEarthCurvature);

            if (recordEntry.SetupFlag.HasFlag(StationSetupV2.SetupFlags.EarthRefractionCorrectionApplied))
                setupFlags.Add(Properties.Strings.ApplyEarthRefraction);

            if (recordEntry.SetupFlag.HasFlag(StationSetupV2.SetupFlags.TrueAzimuthMode))
                setupFlags.Add(Properties.Strings.TrueAzimuth);

            if (recordEntry.SetupFlag.HasFlag(StationSetupV2.SetupFlags.AtmosphericPpmApplied))
                setupFlags.Add(Properties.Strings.ApplyPpm);

            // The Flags list field is added only when at least one flag is set. No empty list is
            // shown.
            if (setupFlags.Count > 0)
                record.AddListField(Properties.Strings.Flags, setupFlags);

            record.AddPointField(Properties.Strings.OccupyPoint, occupyPoint);

            if (instrumentRecord != null)
                record.AddRecordField(Properties.Strings.Instrument, instrumentRecord.Model, DisplayItemType.INSTRUMENT, instrumentRecord.RecordId.ID);

            if (recordEntry.HeightOfInstrumentMeasured.HasValue)
            {
                var isSlant = false;
                var heightMethod = "";
                // A measure method other than Vertical or Slant leaves the height typed as
                // vertical and the method text empty.
                switch (recordEntry.HeightOfInstrumentMeasureMethod)
                {
                    case MeasureMarkMethod.TrueVertical:
                        isSlant = false;
                        heightMethod = Properties.Strings.Vertical;
                        break;
                    case MeasureMarkMethod.Slant:
                        isSlant = true;
                        heightMethod = Properties.Strings.Slant;
                        break;
                }
                record.AddDataField(Properties.Strings.HIMeasured, recordEntry.HeightOfInstrumentMeasured.FormatDistance(), isSlant ? DisplayItemType.HISLANT : DisplayItemType.HEIGHT);
                record.AddDataField(Properties.Strings.MeasureMark, heightMethod, DisplayItemType.COMPUTED);
            }

            if (recordEntry.HeightOfInstrumentRadius.HasValue)
                record.AddDataField(Properties.Strings.RadiusForSlantHeight, recordEntry.HeightOfInstrumentRadius.FormatDistance(), DisplayItemType.EASTING);

            if (recordEntry.HeightOfInstrumentSlantOffset.HasValue)
                record.AddDataField(Properties.Strings.VerticalOffsetForSlantHeight, recordEntry.HeightOfInstrumentSlantOffset.FormatDistance(), DisplayItemType.HEIGHT);
           
            if (recordEntry.BacksightAzimuth.HasValue)
                record.AddDataField(Properties.Strings.BacksightAzimuth, recordEntry.BacksightAzimuth.FormatAzimuth(), DisplayItemType.HORIZONTAL_ANGLE);

            if (backsightPoint != null)
                record.AddPointField(Properties.Strings.BacksightPoint, backsightPoint);

            if (recordEntry.InstrumentCircleReading.HasValue)
                record.AddDataField(Properties.Strings.BacksightCircle, recordEntry.InstrumentCircleReading.FormatHorizontalAngle(), DisplayItemType.HORIZONTAL_ANGLE);

            if (fixedBacksightRecord != null)
                record.AddOpticalTargetField(Properties.Strings.FixedTarget, surveyFile, fixedBacksightRecord.RecordId);

            // The refraction coefficient is shown only when the ApplyEarthRefraction flag is set,
            // and its value is then read directly. Ten decimals are used, for example 0.142 is
            // shown as 0.1420000000.
            if (recordEntry.SetupFlag.HasFlag(StationSetupV2.SetupFlags.EarthRefractionCorrectionApplied))
                record.AddDataField(Properties.Strings.RefractionCoefficient, recordEntry.EarthRefractionCorrectionFactor.Value.ToString("F10"), DisplayItemType.COMPUTED);

            if (recordEntry.PpmDryTemperature.HasValue)
                record.AddDataField(Properties.Strings.Temperature, recordEntry.PpmDryTemperature.FormatTemperature(), DisplayItemType.TEMPERATURE);

            if (recordEntry.PpmWetTemperature.HasValue)
                record.AddDataField(Properties.Strings.WetTemperature, recordEntry.PpmWetTemperature.FormatTemperature(), DisplayItemType.TEMPERATURE);

            if (recordEntry.PpmAirPressure.HasValue)
                record.AddDataField(Properties.Strings.AirPressure, recordEntry.PpmAirPressure.FormatAirPressure(), DisplayItemType.PRESSURE);

            if (recordEntry.PpmHumidity.HasValue)
                record.AddDataField(Properties.Strings.Humidity, recordEntry.PpmHumidity.Value.ToString("F1"), DisplayItemType.COMPUTED);

            // The same PPM value is labelled as applied or as merely recorded, depending on the
            // ApplyPPM flag. It is shown with one decimal, so 12.34 becomes 12.3.
            if (recordEntry.PpmFactor.HasValue)
            {
                if (recordEntry.SetupFlag.HasFlag(StationSetupV2.SetupFlags.AtmosphericPpmApplied))
                    record.AddDataField(Properties.Strings.PPMApplied, recordEntry.PpmFactor.Value.ToString("F1"), DisplayItemType.COMPUTED);
                else
                    record.AddDataField(Properties.Strings.RecordedPPM, recordEntry.PpmFactor.Value.ToString("F1"), DisplayItemType.COMPUTED);
            }

            if (recordEntry.SetupFlag.HasFlag(StationSetupV2.SetupFlags.Resection) &&
                resection != null)
            {
                // The resection heading sits at outline level 0. The resected point, the observed
                // points and their repetition sets are nested one level below it.
                record.AddOutlineDataField(0, null, Properties.Strings.Resection, DisplayItemType.RESECTION);

                record.AddOutlinePointField(1, Properties.Strings.ResectedPoint, occupyPoint);
                record.AddOutlineDataField(1, Properties.Strings.PointsObserved, resection.ResectionPointIDs.Count.ToString());

                // Resection point ids that fail to resolve, or whose observed point fails to
                // resolve, are skipped silently. The count shown above still includes every id, so
                // it can exceed the number of points listed.
                foreach (var id in resection.ResectionPointIDs)
                {
                    var resectionPointObject = GetRecordFromDatabase(surveyFile, id) as ResectionPoint;
                    if (resectionPointObject != null)
                    {
                        var observedPoint = GetRecordFromDatabase(surveyFile, resectionPointObject.PointID) as PointMetadata;
                        if (observedPoint != null)
                        {
                            record.AddOutlinePointField(1, Properties.Strings.ObservedPoint, observedPoint, DisplayItemType.SQUARE);
                            AddRepetitionSets(1, surveyFile, record, resectionPointObject.MeasuredSets, observedPoint.PointName);
                        }
                    }
                }
                // Registers this setup record under the resection's id, so a later lookup by the
                // resection id resolves to the station setup display record, not a separate one.
                PointSourceDictionary[resection.RecordId] = record;
            }

            return record;
        }


    }

}
