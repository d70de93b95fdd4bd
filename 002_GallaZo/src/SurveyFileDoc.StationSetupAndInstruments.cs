using Tormero.Core;
using Tormero.DataExchange;
using System;
using System.Collections.Generic;
using System.Linq;
using Records = SurveyFileDll.Records;

namespace GallaZo
{
    public partial class SurveyFileDoc : EvmeriaDoc
    {
        private Record CreateStationSetup(SurveyFileDll.SurveyFile surveyFile, SurveyFileDll.Records.SurveyFileRecord surveyFileRecord)
        {
            // The casts here and below rely on the caller routing only StationSetup records to
            // this method. A record of another type becomes null and fails at the first member
            // access.
            var setup = surveyFileRecord as Records.StationSetup;
            bool resection = setup.SetupFlag.HasFlag(Records.StationSetup.SetupFlags.Resection);
            bool signalAndMulti = setup.SetupFlag.HasFlag(Records.StationSetup.SetupFlags.MultipleBacksight);

            var occupy = GetRecordFromDatabase(surveyFile, setup.OccupyID) as Records.PointMetadata;
            var instrument = GetRecordFromDatabase(surveyFile, setup.InstrumentID) as Records.OpticalInstrument;
            var backsight = GetRecordFromDatabase(surveyFile, setup.BacksightPointID) as Records.PointMetadata;
            var fixedBacksight = GetRecordFromDatabase(surveyFile, setup.FixedBacksightTarget) as Records.OpticalTarget;

            var newRecord = new Record
            {
                Type = DisplayItemType.StationSetup,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = Properties.Strings.StationSetup,
                Text = occupy.PointName,
                Deleted = surveyFileRecord.IsDeleted()
            };
            // Attached notes are inserted at index 0, ahead of every field added afterwards.
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, newRecord.Fields, 0);
            newRecord.AddDataField(Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.Time);

            var flags = new List<string>();
            if (setup.SetupFlag.HasFlag(Records.StationSetup.SetupFlags.Resection))
            {
                flags.Add(Properties.Strings.Resection);
            }
            if (setup.SetupFlag.HasFlag(Records.StationSetup.SetupFlags.MultipleBacksight))
            {
                flags.Add(Properties.Strings.MultiBacksight);
            }
            if (setup.SetupFlag.HasFlag(Records.StationSetup.SetupFlags.Force2D))
            {
                flags.Add(Properties.Strings.StationSetup2D);
            }
            if (setup.SetupFlag.HasFlag(Records.StationSetup.SetupFlags.EarthCurvatureCorrectionApplied))
            {
                flags.Add(Properties.Strings.ApplyEarthCurvature);
            }
            if (setup.SetupFlag.HasFlag(Records.StationSetup.SetupFlags.EarthRefractionCorrectionApplied))
            {
                flags.Add(Properties.Strings.ApplyEarthRefraction);
            }
            if (setup.SetupFlag.HasFlag(Records.StationSetup.SetupFlags.TrueAzimuthMode))
            {
                flags.Add(Properties.Strings.TrueAzimuth);
            }
            if (setup.SetupFlag.HasFlag(Records.StationSetup.SetupFlags.AtmosphericPpmApplied))
            {
                flags.Add(Properties.Strings.ApplyPpm);
            }
            if (flags.Count > 0)
            {
                // The flags row is omitted entirely when no flag is set, rather than shown empty.
                newRecord.AddListField(Properties.Strings.Flags, flags);
            }

            newRecord.AddPointField(Properties.Strings.OccupyPoint, occupy, DisplayItemType.StationSetupOccupyPt);

            if (instrument != null)
            {
                newRecord.AddRecordField(Properties.Strings.Instrument, instrument.Model, DisplayItemType.OpticalInstrument, instrument.RecordId.ID);
            }
            if (setup.HeightOfInstrumentMeasured.HasValue)
            {
                var isSlantHeight = false;
                var measureMarkText = "";
                switch (setup.HeightOfInstrumentMeasureMethod)
                {
                    case Records.MeasureMarkMethod.TrueVertical:
                        isSlantHeight = false;
                        measureMarkText = Properties.Strings.Vertical;
                        break;
                    case Records.MeasureMarkMethod.Slant:
                        isSlantHeight = true;
                        measureMarkText = Properties.Strings.Slant;
                        break;
                }
                // A slant measurement is tagged as a slope distance, anything else as a rod
                // height. An unrecognised method is treated as vertical and shows an empty
                // measure-mark text.
                newRecord.AddDataField(Properties.Strings.HIMeasured, setup.HeightOfInstrumentMeasured.FormatDistance(), isSlantHeight ? DisplayItemType.SlopeDistance : DisplayItemType.HeightOfRod);
                newRecord.AddDataField(Properties.Strings.MeasureMark, measureMarkText, DisplayItemType.Generic);
            }
            if (setup.HeightOfInstrumentRadius.HasValue)
            {
                newRecord.AddDataField(Properties.Strings.RadiusForSlantHeight, setup.HeightOfInstrumentRadius.FormatDistance(), DisplayItemType.Distance);
            }
            if (setup.HeightOfInstrumentSlantOffset.HasValue)
            {
                newRecord.AddDataField(Properties.Strings.VerticalOffsetForSlantHeight, setup.HeightOfInstrumentSlantOffset.FormatDistance(), DisplayItemType.HeightOfRod);
            }
            if (setup.BacksightAzimuth.HasValue)
            {
                newRecord.AddDataField(Properties.Strings.BacksightAzimuth, setup.BacksightAzimuth.FormatAzimuth(), DisplayItemType.Angle);
            }
            // A backsight point is optional, for example when only an azimuth was entered.
            if (backsight != null)
            {
                newRecord.AddPointField(Properties.Strings.BacksightPoint, backsight, DisplayItemType.StationSetupOccupyPt);
            }
            if (setup.InstrumentCircleReading.HasValue)
            {
                newRecord.AddDataField(Properties.Strings.BacksightCircle, setup.InstrumentCircleReading.FormatHorizontalAngle(), DisplayItemType.Angle);
            }
            // Despite its name, this variable tests only MultiBacksight. Face corrections are
            // therefore listed for multi-backsight setups, and a resection-only setup never shows
            // them.
            if (signalAndMulti)
            {
                if (setup.Face1OrientationCorrection.HasValue)
                {
                    newRecord.AddDataField(Properties.Strings.Face1ErrorCorrect, setup.Face1OrientationCorrection.FormatAngle(), DisplayItemType.Angle);
                }
                if (setup.Face2OrientationCorrection.HasValue)
                {
                    newRecord.AddDataField(Properties.Strings.Face2ErrorCorrect, setup.Face2OrientationCorrection.FormatAngle(), DisplayItemType.Angle);
                }
            }
            if (fixedBacksight != null)
            {
                newRecord.AddOpticalTargetField(Properties.Strings.FixedTarget, surveyFile, fixedBacksight.RecordId);
            }
            if (setup.SetupFlag.HasFlag(Records.StationSetup.SetupFlags.EarthRefractionCorrectionApplied))
            {
                // EarthRefractionCorrectionFactor must hold a value whenever the
                // ApplyEarthRefraction flag is set, or .Value throws. F10 keeps ten decimals
                // because the coefficient is small.
                newRecord.AddDataField(Properties.Strings.RefractionCoefficient, setup.EarthRefractionCorrectionFactor.Value.ToString("F10"), DisplayItemType.Generic);
            }
            if (setup.PpmDryTemperature.HasValue)
            {
                newRecord.AddDataField(Properties.Strings.Temperature, setup.PpmDryTemperature.FormatTemperature(), DisplayItemType.AmbientTemp);
            }
            if (setup.PpmWetTemperature.HasValue)
            {
                newRecord.AddDataField(Properties.Strings.WetTemperature, setup.PpmWetTemperature.FormatTemperature(), DisplayItemType.AmbientTemp);
            }
            if (setup.PpmAirPressure.HasValue)
            {
                newRecord.AddDataField(Properties.Strings.AirPressure, setup.PpmAirPressure.FormatAirPressure(), DisplayItemType.AirPressure);
            }
            if (setup.PpmHumidity.HasValue)
            {
                newRecord.AddDataField(Properties.Strings.Humidity, setup.PpmHumidity.Value.ToString("F1"), DisplayItemType.Generic);
            }
            if (setup.PpmFactor.HasValue)
            {
                // The same factor is labelled either as applied or as merely recorded, depending
                // on the ApplyPpm flag.
                if (setup.SetupFlag.HasFlag(Records.StationSetup.SetupFlags.AtmosphericPpmApplied))
                {
                    newRecord.AddDataField(Properties.Strings.PPMApplied, setup.PpmFactor.Value.ToString("F1"), DisplayItemType.Generic);
                }
                else
                {
                    newRecord.AddDataField(Properties.Strings.RecordedPPM, setup.PpmFactor.Value.ToString("F1"), DisplayItemType.Generic);
                }
            }

            //Add outline child records
            if (resection || signalAndMulti)
            {
                if (resection)
                {
                    newRecord.AddOutlineDataField(0, null, Properties.Strings.Resection, DisplayItemType.ResectionSetup);
                    newRecord.AddOutlinePointField(1, Properties.Strings.ResectedPoint, occupy, DisplayItemType.StationSetupOccupyPt);
                }
                else
                {
                    newRecord.AddOutlineDataField(0, null, Properties.Strings.MultiBacksight, DisplayItemType.ResectionSetup);
                }
                // This counts the stored IDs, including any whose records are missing or of the
                // wrong type and are skipped in the loop below.
                newRecord.AddOutlineDataField(1, Properties.Strings.PointsObserved, setup.ResectionPointIDs.Count.ToString(), DisplayItemType.Generic);

                var residual = GetRecordFromDatabase(surveyFile, setup.ResectionResidual) as SurveyFileDll.Records.Residuals;
                if (residual != null)
                {
                    // FormatLocation must return at least three labelled components in A, B, C
                    // order. Each becomes an RMS delta row.
                    var residualValues = new Location(residual.FinalDeltaA, residual.FinalDeltaB, residual.FinalDeltaC).FormatLocation();
                    newRecord.AddOutlineDataField(1, Labels.DeltaRmsLabel(residualValues[0].Label), residualValues[0].Value, DisplayItemType.DistanceRmsError);
                    newRecord.AddOutlineDataField(1, Labels.DeltaRmsLabel(residualValues[1].Label), residualValues[1].Value, DisplayItemType.DistanceRmsError);
                    newRecord.AddOutlineDataField(1, Labels.DeltaRmsLabel(residualValues[2].Label), residualValues[2].Value, DisplayItemType.DistanceRmsError);
                }

                // Resection points that do not resolve, or whose point record is missing, are
                // skipped silently, along with their residuals and sets.
                foreach (var resectionPointId in setup.ResectionPointIDs)
                {
                    var resectionPoint = GetRecordFromDatabase(surveyFile, resectionPointId) as Records.ResectionPoint;
                    if (resectionPoint != null)
                    {
                        var pointRecord = GetRecordFromDatabase(surveyFile, resectionPoint.PointID) as Records.PointMetadata;
                        if (pointRecord != null)
                        {
                            newRecord.AddOutlinePointField(1, Properties.Strings.ObservedPoint, pointRecord, DisplayItemType.ObservedPoint);

                            // Residual rows appear only when both the residual record and a
                            // matching entry exist. DeltaA is a horizontal distance and DeltaB a
                            // horizontal angle.
                            if (residual != null)
                            {
                                Records.Residuals.Residual foundResidual = null;
                                if (residual.ResidualList != null)
                                {
                                    // Residual entries are keyed by the ResectionPoint record ID,
                                    // not by the observed point's ID, so the lookup uses
                                    // resectionPointId.
                                    foundResidual = residual.ResidualList.FirstOrDefault(x => x.LinkedRecordID == resectionPointId);
                                }
                                if (foundResidual != null)
                                {
                                    newRecord.AddOutlineDataField(2, Properties.Strings.deltaHD, foundResidual.DeltaA.FormatDistance(), DisplayItemType.Distance);
                                    newRecord.AddOutlineDataField(2, Properties.Strings.deltaHA, foundResidual.DeltaB.FormatAngle(), DisplayItemType.Angle);
                                }
                            }

                            // The point name prefixes each set label so sets from different
                            // observed points stay distinguishable in one outline. For example,
                            // point P7 gives "P7 - " followed by the set text.
                            AddRepetitionSets(1, surveyFile, newRecord, resectionPoint.MeasuredSets, pointRecord.PointName);
                        }
                    }
                }
            }

            return newRecord;
        }

        /// <summary>
        /// Every shot lists target, angles and slope distance unconditionally, whatever the set's
        /// used-for flags say. An unrecognised shot type shows an empty shot text.
        /// </summary>
        private void AddRepetitionObservation(uint indent, SurveyFileDll.SurveyFile surveyFile, Record newRecord, string setNumberString, SurveyFileDll.Records.RepetitionObservation repetitionObservation)
        {
            string shotText = "";
            switch (repetitionObservation.ShotType)
            {
                case Records.RepetitionObservation.ShotTypes.BacksightDirect:
                    shotText = Properties.Strings.BacksightDirect;
                    break;
                case Records.RepetitionObservation.ShotTypes.BacksightReverse:
                    shotText = Properties.Strings.BacksightReverse;
                    break;
                case Records.RepetitionObservation.ShotTypes.ForesightDirect:
                    shotText = Properties.Strings.ForesightDirect;
                    break;
                case Records.RepetitionObservation.ShotTypes.ForesightReverse:
                    shotText = Properties.Strings.ForesightReverse;
                    break;
            }
            // Outline depth is fixed relative to the set header: the shot type sits one level
            // below the set, and its target and measurements sit two levels below.
            newRecord.AddOutlineDataField(indent + 1, setNumberString, shotText, DisplayItemType.ShotTypeSet);
            newRecord.AddOutlineOpticalTargetField(indent + 2, Properties.Strings.OpticalTarget, surveyFile, repetitionObservation.TargetID);
            newRecord.AddOutlineDataField(indent + 2, Properties.Strings.AngleRight, repetitionObservation.AngleRight.FormatHorizontalAngle(), DisplayItemType.Angle);
            newRecord.AddOutlineDataField(indent + 2, Properties.Strings.ZenithAngle, repetitionObservation.ZenithAngle.FormatAngle(), DisplayItemType.Angle);
            newRecord.AddOutlineDataField(indent + 2, Properties.Strings.SlopeDistance, repetitionObservation.SlopeDistance.FormatDistance(), DisplayItemType.SlopeDistance);
        }

        private void AddRepetitionSets(uint indent, SurveyFileDll.SurveyFile surveyFile, Record newRecord, IList<SurveyFileDll.DbId> setsList, string setLabel = null)
        {
            for (int setIdx = 0; setIdx < setsList.Count; setIdx++)
            {
                var repetitionSet = GetRecordFromDatabase(surveyFile, setsList[setIdx]) as Records.RepetitionSet;
                if (repetitionSet != null)
                {
                    // Set numbers come from the list index, not from a count of sets shown. If the
                    // second ID does not resolve to a RepetitionSet, the next shown set still
                    // carries number 3.
                    var setNumberString = string.Format(Properties.Strings.SetNumberFormat, setIdx + 1);
                    // A null label leaves just the formatted set number.
                    if (setLabel != null)
                    {
                        setNumberString = setLabel + " - " + setNumberString;
                    }
                    // The set header has no label. Its text carries the prefixed set number.
                    newRecord.AddOutlineDataField(indent, null, setNumberString, DisplayItemType.RepetitionSet);

                    // Any of the three low flag bits marks the set as used. Only the
                    // HorizontalAngle, VerticalAngle and Distance flags are turned into text, so a
                    // set with a low bit outside those three gets an empty "used for" list rather
                    // than "not used".
                    if (((int)repetitionSet.Flags & 0x7) == 0)
                    {
                        newRecord.AddOutlineDataField(indent + 1, null, Properties.Strings.SetNotUsed, DisplayItemType.Generic);
                    }
                    else
                    {
                        var flags = new List<string>();
                        if (repetitionSet.Flags.HasFlag(Records.RepetitionSet.SetFlags.HorizontalAngleUsed))
                        {
                            flags.Add(Properties.Strings.HA);
                        }
                        if (repetitionSet.Flags.HasFlag(Records.RepetitionSet.SetFlags.VerticalAngleUsed))
                        {
                            flags.Add(Properties.Strings.VA);
                        }
                        if (repetitionSet.Flags.HasFlag(Records.RepetitionSet.SetFlags.SlopeDistanceUsed))
                        {
                            flags.Add(Properties.Strings.SD);
                        }
                        newRecord.AddOutlineListField(indent + 1, Properties.Strings.SetUsedFor, flags);
                    }

                    // Observations keep the stored list order, and IDs that do not resolve to a
                    // RepetitionObservation are skipped.
                    foreach (var observationId in repetitionSet.ObservationList)
                    {
                        var repetitionObservation = GetRecordFromDatabase(surveyFile, observationId) as Records.RepetitionObservation;
                        if (repetitionObservation != null)
                        {
                            AddRepetitionObservation(indent, surveyFile, newRecord, setNumberString, repetitionObservation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The V1 instrument record carries no precision, EDM or centering values, so only identity
        /// fields are shown.
        /// </summary>
        private Record CreateOpticalInstrumentV1(SurveyFileDll.SurveyFile surveyFile, SurveyFileDll.Records.SurveyFileRecord surveyFileRecord)
        {
            var instrument = surveyFileRecord as Records.OpticalInstrument_V1;

            var rootRecord = new Record
            {
                Type = DisplayItemType.OpticalInstrument,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = Properties.Strings.OpticalInstrument,
                Text = instrument.Model,
                Deleted = surveyFileRecord.IsDeleted()
            };
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, rootRecord.Fields, 0);

            rootRecord.AddDataField(Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.Time);
            rootRecord.AddDataField(Properties.Strings.ConnectionMethod, instrument.ConnectionMethod, DisplayItemType.Generic);
            rootRecord.AddDataField(Properties.Strings.Firmware, instrument.FirmwareVersion, DisplayItemType.Generic);
            rootRecord.AddDataField(Properties.Strings.SerialNumber, instrument.SerialNumber, DisplayItemType.Generic);

            return rootRecord;
        }

        /// <summary>
        /// All precision fields are written unconditionally, so every non-V1 instrument record is
        /// expected to carry them.
        /// </summary>
        private Record CreateOpticalInstrument(SurveyFileDll.SurveyFile surveyFile, SurveyFileDll.Records.SurveyFileRecord surveyFileRecord)
        {
            var instrument = surveyFileRecord as Records.OpticalInstrument;

            var rootRecord = new Record
            {
                Type = DisplayItemType.OpticalInstrument,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = Properties.Strings.OpticalInstrument,
                Text = instrument.Model,
                Deleted = surveyFileRecord.IsDeleted()
            };
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, rootRecord.Fields, 0);

            rootRecord.AddDataField(Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.Time);
            rootRecord.AddDataField(Properties.Strings.ConnectionMethod, instrument.ConnectionMethod, DisplayItemType.Generic);
            rootRecord.AddDataField(Properties.Strings.Firmware, instrument.FirmwareVersion, DisplayItemType.Generic);
            rootRecord.AddDataField(Properties.Strings.SerialNumber, instrument.SerialNumber, DisplayItemType.Generic);
            rootRecord.AddDataField(Properties.Strings.HorizontalAnglePrecision, instrument.HorizontalAnglePrecision.FormatAngle(), DisplayItemType.Angle);
            rootRecord.AddDataField(Properties.Strings.VerticalAnglePrecision, instrument.VerticalAnglePrecision.FormatAngle(), DisplayItemType.Angle);
            rootRecord.AddDataField(Properties.Strings.EDMPrecision, instrument.EdmPrecision.FormatDistance(), DisplayItemType.Distance);
            // EdmPpm must be present on every non-V1 instrument record, because .Value is read
            // without a check.
            rootRecord.AddDataField(Properties.Strings.EDMPPM, instrument.EdmPpm.Value.ToString("F0"), DisplayItemType.Generic);
            rootRecord.AddDataField(Properties.Strings.CenteringError, instrument.CenteringError.FormatDistance(), DisplayItemType.Distance);

            return rootRecord;
        }

        private Record CreateOpticalTargetV1(SurveyFileDll.SurveyFile surveyFile, SurveyFileDll.Records.SurveyFileRecord surveyFileRecord)
        {
            var opticalTarget = surveyFileRecord as Records.OpticalTarget_V1;

            string targetTypeName = "";
            // An unrecognised target type leaves the type name empty, which also affects the title
            // built below.
            switch (opticalTarget.TargetType)
            {
                case Records.TargetTypes.Prism:
                    targetTypeName = Properties.Strings.Prism;
                    break;
                case Records.TargetTypes.DR:
                    targetTypeName = Properties.Strings.Reflectorless;
                    break;
                case Records.TargetTypes.LongRange:
                    targetTypeName = Properties.Strings.LongRange;
                    break;
                case Records.TargetTypes.OnGun:
                    targetTypeName = Properties.Strings.OnInstrument;
                    break;
            }

            string titleText = "";
            // Without a rod height the target is titled as 2D. Otherwise the title is the type
            // followed by the height, for example the prism type name plus the formatted distance.
            if (!opticalTarget.UserHeightOfRod.HasValue)
            {
                titleText = Properties.Strings.TwoD + " " + targetTypeName;
            }
            else
            {
                titleText = targetTypeName + " " + opticalTarget.UserHeightOfRod.FormatDistance();
            }

            var rootRecord = new Record
            {
                Type = DisplayItemType.OpticalTarget,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = Properties.Strings.OpticalTarget,
                Text = titleText,
                Deleted = surveyFileRecord.IsDeleted()
            };
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, rootRecord.Fields, 0);

            rootRecord.AddDataField(Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.Time);
            rootRecord.AddDataField(Properties.Strings.TargetType, targetTypeName, DisplayItemType.Generic);

            // Custom prisms add no prism-type row, since their name would only repeat "Custom".
            // The constant and offsets below carry the detail instead.
            if (opticalTarget.PrismType != Records.PrismTypes.Others)
            {
                string prismTypeString = GetPrismTypeName(opticalTarget.PrismType);
                rootRecord.AddDataField(Properties.Strings.PrismType, prismTypeString, DisplayItemType.Generic);
            }

            if (opticalTarget.UserHeightOfRod != null)
            {
                rootRecord.AddDataField(Properties.Strings.HeightOfRod, opticalTarget.UserHeightOfRod.FormatDistance(), DisplayItemType.HeightOfRod);
            }
            if (opticalTarget.UserEnteredVerticalOffset != null)
            {
                rootRecord.AddDataField(Properties.Strings.VerticalOffset, opticalTarget.UserEnteredVerticalOffset.FormatDistance(), DisplayItemType.HeightOfRod);
            }
            if (opticalTarget.PrismConstant.HasValue)
            {
                // The constant is stored in metres. For example, -0.0305 becomes -30.5, shown as
                // "-30.5 mm".
                var constantValue = (double)opticalTarget.PrismConstant * 1000.0; //Convert for formatting as millimeters
                rootRecord.AddDataField(Properties.Strings.PrismConstant, string.Format("{0:F1} mm", constantValue), DisplayItemType.Distance);
            }

            // Measure mark is listed only when a rod height exists, because it describes how that
            // height was taken.
            if (opticalTarget.UserHeightOfRod.HasValue)
            {
                string measureMarkText = "";
                switch (opticalTarget.MeasureMark)
                {
                    case Records.MeasureMarkMethod.TrueVertical:
                        measureMarkText = Properties.Strings.Vertical;
                        break;
                    case Records.MeasureMarkMethod.Slant:
                        measureMarkText = Properties.Strings.Slant;
                        break;
                }
                rootRecord.AddDataField(Properties.Strings.MeasureMark, measureMarkText, DisplayItemType.Generic);
            }

            if (opticalTarget.SlantRadius.HasValue)
            {
                rootRecord.AddDataField(Properties.Strings.RadiusForSlantHeight, opticalTarget.SlantRadius.FormatDistance(), DisplayItemType.Distance);
            }
            if (opticalTarget.SlantOffset.HasValue)
            {
                rootRecord.AddDataField(Properties.Strings.VerticalOffsetForSlantHeight, opticalTarget.SlantOffset.FormatDistance(), DisplayItemType.HeightOfRod);
            }

            return rootRecord;
        }

        private static string GetPrismTypeName(Records.PrismTypes prismType)
        {
            string prismTypeName = "";
            switch (prismType)
            {
                case Records.PrismTypes.Others:
                    prismTypeName = Properties.Strings.Custom;
                    break;
                case Records.PrismTypes.Trimble360Prism:
                    prismTypeName = "Trimble 360°(2mm)";
                    break;
                // All three of these variants share one display name.
                case Records.PrismTypes.TrimbleMultiTrackTarget:
                case Records.PrismTypes.TrimblePassiveMultiTrackTarget:
                case Records.PrismTypes.TrimbleActiveMultiTrackTarget:
                    prismTypeName = Properties.Strings.VXMultitrack;
                    break;
                case Records.PrismTypes.TrimbleAT360ActiveTarget:
                    prismTypeName = "Trimble AT360";
                    break;
                case Records.PrismTypes.Tormero360Prism:
                    prismTypeName = "Tormero Precision 360°(2mm)";
                    break;
                case Records.PrismTypes.TrimbleR10360Prism:
                    prismTypeName = "Trimble R10 360°(2mm)";
                    break;
                case Records.PrismTypes.TrimbleTelescopicRod:
                    prismTypeName = Properties.Strings.TelescopicRod;
                    break;
            }
            return prismTypeName;
        }
    }
}
