using Tormero.Core;
using Tormero.DataExchange;
using System;
using System.Collections.Generic;
using SurveyFileDll;
using Records = SurveyFileDll.Records;
using GallaZo.Properties;

namespace GallaZo
{
    public partial class SurveyFileDoc : EvmeriaDoc
    {
        /// <summary>
        /// Builds the display entry for an optical target record. The caller must pass an
        /// OpticalTarget, because the cast result is used without a null check.
        /// </summary>
        Record CreateOpticalTarget(SurveyFile surveyFile, Records.SurveyFileRecord surveyFileRecord)
        {
            Records.OpticalTarget opticalTarget = surveyFileRecord as Records.OpticalTarget;

            string s = "";
            switch (opticalTarget.TargetType)
            {
                // An Unknown target type is displayed as a prism. Any value not listed here leaves
                // s empty, and that empty text then appears in the summary and in the TargetType
                // field.
                case Records.TargetTypes.Unknown:
                    s = Strings.Prism;
                    break;
                case Records.TargetTypes.DR:
                    s = Strings.Reflectorless;
                    break;
                case Records.TargetTypes.LongRange:
                    s = Strings.LongRange;
                    break;
                case Records.TargetTypes.OnGun:
                    s = Strings.OnInstrument;
                    break;
            }

            string rodLength = "";
            // With no rod height the target is labelled as 2D. Otherwise the summary is the type
            // followed by the height, for example "Prism 1.800 m".
            if (opticalTarget.UserHeightOfRod == null)
                rodLength = Strings.TwoD + " " + s;
            else
                rodLength = s + " " + opticalTarget.UserHeightOfRod.FormatDistance();

            Record newOpticalTarget = new Record()
            {
                Type = DisplayItemType.OpticalTarget,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = Strings.OpticalTarget,
                Text = rodLength,
                Deleted = surveyFileRecord.IsDeleted(),
            };

            // Attached notes are added before all other fields, so they appear first in the field
            // list. The same order is used in every Create method here.
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, newOpticalTarget.Fields);

            newOpticalTarget.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);

            // The name field is added only when the user entered a name.
            if (String.IsNullOrEmpty(opticalTarget.UserName) == false)
            {
                newOpticalTarget.AddDataField(Strings.Name, opticalTarget.UserName, DisplayItemType.String);
            }

            newOpticalTarget.AddDataField(Strings.TargetType, s, DisplayItemType.String);
            // Unknown prism types are left out instead of being shown with a placeholder name.
            if (opticalTarget.PrismType != Records.PrismTypes.Unknown)
            {
                string p = GetPrismTypeName(opticalTarget.PrismType);
                newOpticalTarget.AddDataField(Strings.PrismType, p, DisplayItemType.String);
            }
            if (opticalTarget.UserHeightOfRod != null)
                newOpticalTarget.AddDataField(Strings.HeightOfRod, opticalTarget.UserHeightOfRod.FormatDistance(), DisplayItemType.Distance);

            if (opticalTarget.UserEnteredVerticalOffset != null)
                newOpticalTarget.AddDataField(Strings.VerticalOffset, opticalTarget.UserEnteredVerticalOffset.FormatDistance(), DisplayItemType.Distance);

            if (opticalTarget.PrismConstant != null)
            {
                // The prism constant is stored in metres and displayed in millimetres with one
                // decimal, so 0.0175 is shown as "17.5 mm".
                double pcm = (double)opticalTarget.PrismConstant * 1000;
                newOpticalTarget.AddDataField(Strings.PrismConstant, $"{pcm:F1} mm", DisplayItemType.PrismConstant);
            }


            // The measure-mark method only has meaning when a rod height exists, so it is added
            // under the same condition. Methods other than Vertical and Slant produce an empty
            // value.
            if (opticalTarget.UserHeightOfRod != null)
            {
                string p = "";
                switch (opticalTarget.MeasureMark)
                {
                    case Records.MeasureMarkMethod.TrueVertical:
                        p = Strings.Vertical;
                        break;
                    case Records.MeasureMarkMethod.Slant:
                        p = Strings.Slant;
                        break;
                }

                newOpticalTarget.AddDataField(Strings.MeasureMark, p, DisplayItemType.String);
            }
            if (opticalTarget.SlantRadius != null)
                newOpticalTarget.AddDataField(Strings.RadiusForSlantHeight, opticalTarget.SlantRadius.FormatDistance(), DisplayItemType.PrismConstant);

            if (opticalTarget.SlantOffset != null)
                newOpticalTarget.AddDataField(Strings.VerticalOffsetForSlantHeight, opticalTarget.SlantOffset.FormatDistance(), DisplayItemType.Distance);


            return newOpticalTarget;
        }


        /// <summary>
        /// Builds the display entry for a total-station shot, including repetition sets when this
        /// shot is the final shot of its group.
        /// </summary>
        Record CreateOpticalObservation(SurveyFile surveyFile, Records.SurveyFileRecord surveyFileRecord)
        {
            var opticalObserv = surveyFileRecord as Records.OpticalObservation;

            var metadata = opticalObserv.GetMetadata(surveyFile);

            string label= Strings.OpticalObservation;

            var recordType = DisplayItemType.OpticalObservation;

            // Only Repetition changes the display type. The other classifications change only the
            // label, so they keep the ordinary OpticalObservation type.
            if (opticalObserv.Classification == Records.OpticalObservation.ClassificationType.Repetition)
            {
                recordType= DisplayItemType.OpticalObservationRepetition;
                label = Strings.Repetition;
            }
            else if (Records.OpticalObservation.ClassificationType.ShootFromTwoEnds == opticalObserv.Classification)
            {
                label = Strings.ShootFromTwoEnds;
            }
            else if (Records.OpticalObservation.ClassificationType.Stakeout == opticalObserv.Classification)
            {
                label = Strings.OpticalObservation + " -- " + Strings.Stakeout;
            }
            else if (Records.OpticalObservation.ClassificationType.Check == opticalObserv.Classification)
            {
                label = Strings.OpticalObservation + " -- " + Strings.Check;
            }

            Record newOpticalObserv = new Record()
            {
                Type = recordType,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = label,
                Text =  metadata.PointName,
                Deleted = surveyFileRecord.IsDeleted(),
            };

            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, newOpticalObserv.Fields);

            newOpticalObserv.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            newOpticalObserv.AddPointField(Strings.PointName, metadata, DisplayItemType.Point);
            newOpticalObserv.AddStationSetupField(surveyFile, opticalObserv.SetupID);

            newOpticalObserv.AddOpticalTargetField(Strings.OpticalTarget, surveyFile, opticalObserv.TargetID);

            string s;
            // A classification outside the five listed values throws instead of producing an empty
            // label. That means a new enum member must be added here before records of that type
            // can be displayed.
            switch (opticalObserv.Classification)
            {
                case Records.OpticalObservation.ClassificationType.Repetition:
                    s = Strings.Repetition;
                    break;
                case Records.OpticalObservation.ClassificationType.Normal:
                    s = Strings.Normal;
                    break;
                case Records.OpticalObservation.ClassificationType.Stakeout:
                    s = Strings.Stakeout;
                    break;
                case Records.OpticalObservation.ClassificationType.Check:
                    s = Strings.Check;
                    break;
                case Records.OpticalObservation.ClassificationType.ShootFromTwoEnds:
                    s = Strings.ShootFromTwoEnds;
                    break;
                default:
                    throw new InvalidOperationException("opticalObserv.Classification unknown!");
            } 

            

            newOpticalObserv.AddDataField(Strings.Classification, s, DisplayItemType.RepetitionClassification);
            newOpticalObserv.AddDataField(Strings.AngleRight, opticalObserv.AngleRight.FormatHorizontalAngle(), DisplayItemType.Angle);
            newOpticalObserv.AddDataField(Strings.ZenithAngle, opticalObserv.ZenithAngle.FormatAngle(), DisplayItemType.Angle);
            newOpticalObserv.AddDataField(Strings.SlopeDistance, opticalObserv.SlopeDistance.FormatDistance(), DisplayItemType.CorrectedDistance);

            // Repetition sets are only attached when this shot is listed in RepetitionDictionary.
            // A repetition shot that has no entry there is shown as a plain observation without
            // its sets.
            if (opticalObserv.Classification == Records.OpticalObservation.ClassificationType.Repetition && RepetitionDictionary.ContainsKey(opticalObserv.RecordId))
            {
                Records.RepetitionStore repStore = surveyFile.GetRecord(RepetitionDictionary[opticalObserv.RecordId]) as Records.RepetitionStore;

                if (repStore != null)
                {
                    Records.OpticalObservation temp = (Records.OpticalObservation)GetRecordFromDatabase(surveyFile, repStore.FinalShotID);
                    var tempMeta = temp.GetMetadata(surveyFile);

                    // Each shot in a repetition group maps to the same store, but the sets are
                    // added only under the store's final shot. This keeps them from appearing once
                    // per member shot.
                    if (repStore.FinalShotID.ID == opticalObserv.RecordId.ID)
                    {
                        // The first argument 0 is passed as the starting value for
                        // AddRepetitionSets, together with the store's SetList.
                        AddRepetitionSets(0, surveyFile, newOpticalObserv, repStore.SetList);
                    }
                }
            }

            return newOpticalObserv;
        }


        /// <summary>
        /// Builds the display entry for a GNSS base. The base point and antenna records must exist,
        /// because both are dereferenced.
        /// </summary>
        Record CreateGnssBase(SurveyFile surveyFile, Records.SurveyFileRecord surveyFileRecord)
        {
            var gnssBase = surveyFileRecord as Records.GnssBase;

            var point = (Records.PointMetadata)GetRecordFromDatabase(surveyFile, gnssBase.BasePointID);
            var antenna = GetRecordFromDatabase(surveyFile, gnssBase.BaseAntennaID);

            Record newGnssBase = new Record()
            {
                Type = DisplayItemType.GnssBase,
                RecordID = gnssBase.RecordId.ID,
                Label = Strings.GnssBase,
                Text = point.PointName,
                Deleted = surveyFileRecord.IsDeleted(),
            };

            AddAttachedNoteFields(surveyFile, newGnssBase.RecordID, newGnssBase.Fields);

            newGnssBase.AddDataField(Strings.Time, gnssBase.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            newGnssBase.AddPointField(Strings.BasePoint, point, DisplayItemType.GnssBase);
            // The antenna field links to the antenna record by ID, so the antenna must resolve to
            // a record.
            newGnssBase.AddRecordField(Strings.BaseAntenna, FormatAntennaText(antenna), DisplayItemType.GnssAntenna, antenna.RecordId.ID);


            List<string> flags = new List<string>();
            // UseRemote and IsNetworkBase each produce one of two labels, so the list always
            // contains exactly one source entry and one base-kind entry. Ntrip and VRS are added
            // only when their bit is set.
            if ((gnssBase.Flags & Records.GnssBase.BaseFlags.RemoteBase) == 0)
                flags.Add(Strings.UserSet);
            else
                flags.Add(Strings.Remote);

            if ((gnssBase.Flags & Records.GnssBase.BaseFlags.NtripBase) != 0)
                flags.Add(Strings.Ntrip);

            if ((gnssBase.Flags & Records.GnssBase.BaseFlags.NetworkRtk) == 0)
                flags.Add(Strings.SingleBase);
            else
                flags.Add(Strings.Network);

            if ((gnssBase.Flags & Records.GnssBase.BaseFlags.VrsBase) != 0)
                flags.Add(Strings.VRS);

            newGnssBase.AddListField(Strings.Flags, flags);
            newGnssBase.AddDataField(Strings.Corrections, gnssBase.Corrections, DisplayItemType.String);

            // uint.MaxValue marks an unset station index, so it is not shown.
            if (gnssBase.StationIndex != uint.MaxValue)
                newGnssBase.AddDataField(Strings.StationIndex, gnssBase.StationIndex.ToString(), DisplayItemType.String);

            // Port and mountpoint are shown only when an IP address is present. A mountpoint
            // without an address is never listed.
            if (String.IsNullOrEmpty(gnssBase.IpAddress) == false)
            {
                newGnssBase.AddDataField(Strings.Address, gnssBase.IpAddress, DisplayItemType.String);
                newGnssBase.AddDataField(Strings.Port, gnssBase.IpPort.ToString(), DisplayItemType.String);

                if (String.IsNullOrEmpty(gnssBase.NtripMountpoint) == false)
                    newGnssBase.AddDataField(Strings.NtripService, gnssBase.NtripMountpoint, DisplayItemType.String);
            }

            return newGnssBase;
        }


        /// <summary>
        /// Builds the display entry for a control pair that links a grid point to a geodetic point.
        /// Both point records must resolve.
        /// </summary>
        Record CreateGnssControl(SurveyFile surveyFile, Records.SurveyFileRecord surveyFileRecord)
        {
            var gnssControl = surveyFileRecord as Records.GnssControl;

            var gridPoint = GetRecordFromDatabase(surveyFile, gnssControl.GridPointID) as Records.PointMetadata;
            var gnssPoint = GetRecordFromDatabase(surveyFile, gnssControl.GnssPointID) as Records.PointMetadata;

            Record newGnssControl = new Record()
            {
                Type = DisplayItemType.GnssControlPoint,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = Strings.GnssControlPoint,
                Text = string.Format("({0}, {1})", gridPoint.PointName, gnssPoint.PointName),
                Deleted = surveyFileRecord.IsDeleted(),
            };

            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, newGnssControl.Fields);

            newGnssControl.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            newGnssControl.AddPointField(Strings.GridPoint, gridPoint, DisplayItemType.Point);
            newGnssControl.AddPointField(Strings.GeodeticPoint, gnssPoint, DisplayItemType.Point);

            List<string> flags = new List<string>();
            // Each control flag bit is tested on its own, so any combination can be listed, and
            // the list may be empty.
            if ((gnssControl.Flags & Records.GnssControl.ControlFlags.UseHorizontal) != 0)
                flags.Add(Strings.Horizontal);
            if ((gnssControl.Flags & Records.GnssControl.ControlFlags.UseVertical) != 0)
                flags.Add(Strings.Vertical);
            if ((gnssControl.Flags & Records.GnssControl.ControlFlags.Crude) != 0)
                flags.Add(Strings.Crude);
            if ((gnssControl.Flags & Records.GnssControl.ControlFlags.Origin) != 0)
                flags.Add(Strings.Origin);

            newGnssControl.AddListField(Strings.Flags, flags);


            return newGnssControl;
        }


        /// <summary>
        /// Builds the display entry for the earlier antenna record layout, which has no optical
        /// target fields.
        /// </summary>
        Record CreateGnssAntenna_V1(SurveyFile surveyFile, Records.SurveyFileRecord surveyFileRecord)
        {
            var gnssAntenna = surveyFileRecord as Records.GnssAntenna_V1;

            // The antenna counts as slant only when a radius is present and strictly positive. A
            // null or zero radius falls back to a vertical measurement, and the Radius field is
            // then omitted.
            bool isSlant = (gnssAntenna.SlantRadius != null && gnssAntenna.SlantRadius > 0);

            Record newGnssAntenna = new Record()
            {
                Type = DisplayItemType.GnssAntenna,
                RecordID = gnssAntenna.RecordId.ID,
                Label = Strings.GnssAntenna,
                Text = FormatAntennaText(gnssAntenna),
                Deleted = surveyFileRecord.IsDeleted(),
            };

            string measured = "";

            AddAttachedNoteFields(surveyFile, newGnssAntenna.RecordID, newGnssAntenna.Fields);
            newGnssAntenna.AddDataField(Strings.Time, gnssAntenna.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            newGnssAntenna.AddDataField(Strings.Type, gnssAntenna.IniType);
            measured = string.Format("{0} {1}", gnssAntenna.Measured.FormatDistance(), isSlant ? Strings.Slant : Strings.Vertical);
            newGnssAntenna.AddDataField(Strings.Measured, measured, DisplayItemType.Distance);
            newGnssAntenna.AddDataField(Strings.Offset, gnssAntenna.PhaseCenterOffset.FormatDistance(), DisplayItemType.Distance);
            if (isSlant)
            {
                newGnssAntenna.AddDataField(Strings.Radius, gnssAntenna.SlantRadius.FormatDistance(), DisplayItemType.Distance);
            }
            if (String.IsNullOrEmpty(gnssAntenna.SerialNumber) == false)
                newGnssAntenna.AddDataField(Strings.SerialNumber, gnssAntenna.SerialNumber);

            // An instrument ID of zero or less means no receiver is linked, so the receiver lookup
            // is skipped.
            if (gnssAntenna.GnssInstrumentID.ID > 0)
            {
                Records.GnssInstrument gnssInstrument = (Records.GnssInstrument)GetRecordFromDatabase(surveyFile, gnssAntenna.GnssInstrumentID);
                newGnssAntenna.AddRecordField(Strings.GnssReceiver, gnssInstrument.ProfileName, DisplayItemType.String, gnssInstrument.RecordId.ID);
            }


            return newGnssAntenna;
        }


        /// <summary>
        /// Builds the display entry for the current antenna record layout.
        /// </summary>
        Record CreateGnssAntenna(SurveyFile surveyFile, Records.SurveyFileRecord surveyFileRecord)
        {
            var gnssAntenna = surveyFileRecord as Records.GnssAntenna;
            // Same slant rule as the V1 record: a null or zero radius means vertical.
            bool isSlant = (gnssAntenna.SlantRadius != null && gnssAntenna.SlantRadius > 0);

            Record newGnssAntenna = new Record()
            {
                Type = DisplayItemType.GnssAntenna,
                RecordID = gnssAntenna.RecordId.ID,
                Label = Strings.GnssAntenna,
                Text = FormatAntennaText(gnssAntenna),
                Deleted = surveyFileRecord.IsDeleted(),
            };

            string measured = "";

            AddAttachedNoteFields(surveyFile, newGnssAntenna.RecordID, newGnssAntenna.Fields);

            newGnssAntenna.AddDataField(Strings.Time, gnssAntenna.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            newGnssAntenna.AddDataField(Strings.Type, gnssAntenna.IniType);
            measured = string.Format("{0} {1}", gnssAntenna.Measured.FormatDistance(), isSlant ? Strings.Slant : Strings.Vertical);
            newGnssAntenna.AddDataField(Strings.Measured, measured, DisplayItemType.Distance);
            newGnssAntenna.AddDataField(Strings.Offset, gnssAntenna.PhaseCenterOffset.FormatDistance(), DisplayItemType.Distance);
            if (isSlant)
            {
                newGnssAntenna.AddDataField(Strings.Radius, gnssAntenna.SlantRadius.FormatDistance(), DisplayItemType.Distance);
            }
            // Optical target type and offset are shown together, and only when an offset exists.
            // This record version has these fields and GnssAntenna_V1 does not.
            if (gnssAntenna.OpticalTargetOffset != null)
            {
                string s = GetPrismTypeName(gnssAntenna.OpticalTargetType);
                newGnssAntenna.AddDataField(Strings.OpticalTargetType, s, DisplayItemType.String);
                newGnssAntenna.AddDataField(Strings.OpticalOffset, gnssAntenna.OpticalTargetOffset.FormatDistance(), DisplayItemType.Distance);
            }
            if (String.IsNullOrEmpty(gnssAntenna.SerialNumber) == false)
                newGnssAntenna.AddDataField(Strings.SerialNumber, gnssAntenna.SerialNumber);

            // An ID greater than zero is required before the receiver is looked up and linked by
            // its record ID.
            if (gnssAntenna.GnssInstrumentID.ID > 0)
            {
                Records.GnssInstrument gnssInstrument = (Records.GnssInstrument)GetRecordFromDatabase(surveyFile, gnssAntenna.GnssInstrumentID);
                newGnssAntenna.AddRecordField(Strings.GnssReceiver, gnssInstrument.ProfileName, DisplayItemType.String, gnssInstrument.RecordId.ID);
            }

            return newGnssAntenna;
        }

        /// <summary>
        /// Builds the display entry for a GNSS receiver profile.
        /// </summary>
        Record CreateGnssInstrument(SurveyFile surveyFile, Records.SurveyFileRecord surveyFileRecord)
        {
            var gnssInstrument = surveyFileRecord as Records.GnssInstrument;

            Record newGnssInstrument = new Record()
            {
                Type = DisplayItemType.GnssReceiver,
                RecordID = gnssInstrument.RecordId.ID,
                Label = Strings.GnssReceiver,
                Text = gnssInstrument.ProfileName,
                Deleted = surveyFileRecord.IsDeleted(),
            };

            AddAttachedNoteFields(surveyFile, newGnssInstrument.RecordID, newGnssInstrument.Fields);
            newGnssInstrument.AddDataField(Strings.Time, gnssInstrument.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            newGnssInstrument.AddDataField(Strings.Profile, gnssInstrument.ProfileName);
            // Brand and model are joined with a space, and either one may be empty.
            newGnssInstrument.AddDataField(Strings.Model, string.Format("{0} {1}", gnssInstrument.Brand, gnssInstrument.Model));
            newGnssInstrument.AddDataField(Strings.SerialNumber, gnssInstrument.SerialNumber);
            newGnssInstrument.AddDataField(Strings.Firmware, gnssInstrument.Firmware);

            // An option is shown only when both its tag and its value are present, because the tag
            // is used as the field label.
            if (String.IsNullOrEmpty(gnssInstrument.Option1) == false && String.IsNullOrEmpty(gnssInstrument.Option1Tag) == false)
                newGnssInstrument.AddDataField(gnssInstrument.Option1Tag, gnssInstrument.Option1);
            if (String.IsNullOrEmpty(gnssInstrument.Option2) == false && String.IsNullOrEmpty(gnssInstrument.Option2Tag) == false)
                newGnssInstrument.AddDataField(gnssInstrument.Option2Tag, gnssInstrument.Option2);

            return newGnssInstrument;

        }

        /// <summary>
        /// Builds the display entry for an offset shot. The three tape offsets are shown as a
        /// direction label plus an unsigned distance.
        /// </summary>
        Record CreateOpticalOffsetDistance(SurveyFile surveyFile, Records.SurveyFileRecord surveyFileRecord)
        {

            var opticalObserv = surveyFileRecord as Records.OpticalOffsetDistance;

            var metadata = opticalObserv.GetMetadata(surveyFile);

            Record newOpticalObserv = new Record()
            {
                Type = DisplayItemType.OpticalOffsetDistance,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = Strings.OpticalOffsetDistance,
                Text = metadata.PointName,
                Deleted = surveyFileRecord.IsDeleted(),
            };

            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, newOpticalObserv.Fields);

            newOpticalObserv.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.DateTime);
            newOpticalObserv.AddPointField(Strings.PointName, metadata, DisplayItemType.Point);
            newOpticalObserv.AddStationSetupField(surveyFile, opticalObserv.SetupID);
            newOpticalObserv.AddOpticalTargetField(Strings.OpticalTarget, surveyFile, opticalObserv.TargetID);
            newOpticalObserv.AddDataField(Strings.AngleRight, opticalObserv.AngleRight.FormatHorizontalAngle(), DisplayItemType.Angle);
            newOpticalObserv.AddDataField(Strings.ZenithAngle, opticalObserv.ZenithAngle.FormatAngle(), DisplayItemType.Angle);
            newOpticalObserv.AddDataField(Strings.SlopeDistance, opticalObserv.SlopeDistance.FormatDistance(), DisplayItemType.CorrectedDistance);

            double? tempDistanceDir = opticalObserv.TapeInOut;
            // The signed value is kept in tempDistanceDir before the field is overwritten with its
            // magnitude, because the label depends on the sign and the displayed distance does
            // not. For example, -0.250 is shown as "In" with 0.250.
            opticalObserv.TapeInOut = SurveyMath.Abs(opticalObserv.TapeInOut);
            // Positive values read as Out and everything else, including exactly zero, reads as
            // In.
            newOpticalObserv.AddDataField((tempDistanceDir.Value > 0) ? Strings.Out : Strings.In,
                                           opticalObserv.TapeInOut.FormatDistance(), DisplayItemType.PrismConstant);

            // Same pattern for the lateral tape: positive is Right, zero or negative is Left, and
            // the magnitude is written back to the record before formatting.
            tempDistanceDir = opticalObserv.TapeRightLeft;
            opticalObserv.TapeRightLeft = SurveyMath.Abs(opticalObserv.TapeRightLeft);
            newOpticalObserv.AddDataField((tempDistanceDir.Value > 0) ? Strings.Right : Strings.Left,
                                           opticalObserv.TapeRightLeft.FormatDistance(), DisplayItemType.PrismConstant);

            // Same pattern for the vertical tape: positive is Up, zero or negative is Down.
            tempDistanceDir = opticalObserv.TapeUpDown;
            opticalObserv.TapeUpDown = SurveyMath.Abs(opticalObserv.TapeUpDown);
            newOpticalObserv.AddDataField((tempDistanceDir.Value > 0) ? Strings.Up : Strings.Down,
                                           opticalObserv.TapeUpDown.FormatDistance(), DisplayItemType.Distance);

            return newOpticalObserv;
        }
    }
}
