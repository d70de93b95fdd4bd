using System;
using Tormero.DataExchange;
using SC = Tormero.Core;
using SF = SurveyFileDll;
using SFR = SurveyFileDll.Records;
using GallaZo.Properties;

namespace GallaZo
{
    public partial class SurveyFileDoc : EvmeriaDoc
    {
        /// <summary>
        /// Builds the display entry for a staked point: design point or stake kind, time, flags,
        /// design coordinates and cut/fill deltas.
        /// </summary>
        private SC.Record CreateStakeoutPoint
            (
            SF.SurveyFile surveyFile,
            SFR.SurveyFileRecord surveyFileRecord
            )
        {
            var record = surveyFileRecord as SFR.StakeoutPoint;
            var point = (SFR.PointMetadata)GetRecordFromDatabase(surveyFile, record.DesignPointID);
            var mainStr = Strings.StakeoutPoint;
            var subStr = "";
            // With no design point found, the label is cleared and the text names the stake kind
            // instead, chosen by whether the design came from a TIN model.
            if (point is null)
            {
                mainStr = null;
                if (record.DeltaFlags.HasFlag(SFR.StakeDeltaFlags.DTM))
                {
                    subStr = Strings.StakeoutDtm;
                }
                else
                {
                    subStr = Strings.StakeoutLocation;
                }
            }
            else
            {
                subStr = point.PointName;
            }

            var srec = new SC.Record
            {
                Type = SC.DisplayItemType.StakedPoint,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = mainStr,
                Text = subStr,
                Deleted = surveyFileRecord.IsDeleted()
            };

            // Attached notes are added before the time field, so notes lead the field list in
            // every entry.
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, srec.Fields);

            srec.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), SC.DisplayItemType.DateTime);

            if (!(point is null))
            {
                srec.AddPointField(Strings.DesignPoint, point, SC.DisplayItemType.TopoPoint);
            }

            // The as-staked observation is linked only when its id is valid.
            if (record.AsStakedObservationID.IsValid())
            {
                srec.AddObservationField(Strings.AsStakedObservation, surveyFile, record.AsStakedObservationID);
            }

            // The flags list always holds exactly one validity entry, with a DTM entry appended
            // only for TIN-model stakes.
            var flaglist = new System.Collections.Generic.List<string>()
            {
                record.DeltaFlags.HasFlag(SFR.StakeDeltaFlags.Valid) ? Strings.ValidDeltas : Strings.InvalidDeltas
            };
            if (record.DeltaFlags.HasFlag(SFR.StakeDeltaFlags.DTM))
            {
                flaglist.Add(Strings.DTM);
            }
            srec.AddListField(Strings.Flags, flaglist);

            // A TIN-model design carries only an elevation, so only that one value is shown;
            // otherwise all three design coordinates are listed.
            if (record.DeltaFlags.HasFlag(SFR.StakeDeltaFlags.DTM))
            {
                srec.AddDataField(Strings.Design, record.DesignElevation.FormatDistance(), SC.DisplayItemType.DesignElevation);
            }
            else
            {
                // The formatted location is read by index: entries 0 and 1 are the two plan axes
                // and entry 2 is the elevation.
                var df = new SC.Location(record.DesignEasting, record.DesignNorthing, record.DesignElevation).FormatLocation();
                srec.AddDataField(Labels.DesignLabel(df[0].Label), df[0].Value, SC.DisplayItemType.DesignEasting);
                srec.AddDataField(Labels.DesignLabel(df[1].Label), df[1].Value, SC.DisplayItemType.DesignEasting);
                srec.AddDataField(Labels.DesignLabel(df[2].Label), df[2].Value, SC.DisplayItemType.DesignElevation);
            }

            // When the valid-deltas flag is absent, every delta label gets a bracketed prefix such
            // as "[Invalid] Cut", so the values stay visible but are marked.
            var incorrect = record.DeltaFlags.HasFlag(SFR.StakeDeltaFlags.Valid) ? "" :
                $"[{Strings.Invalid}] ";

            if (record.DeltaFlags.HasFlag(SFR.StakeDeltaFlags.DTM))
            {
                srec.AddDataField(incorrect + Strings.DeltaElevation, record.DeltaElevation.FormatDistance(), SC.DisplayItemType.DeltaElevation);
            }
            else
            {
                var df = new SC.Location(record.DeltaEasting, record.DeltaNorthing, record.DeltaElevation).FormatLocation();
                srec.AddDataField(incorrect + Labels.Delta_NE_XY_Label(df[0].Label), df[0].Value, SC.DisplayItemType.DeltaElevation);
                srec.AddDataField(incorrect + Labels.Delta_NE_XY_Label(df[1].Label), df[1].Value, SC.DisplayItemType.DeltaElevation);
                if (record.DeltaElevation.HasValue)
                {
                    // A negative elevation delta is labelled Cut and a zero or positive one Fill,
                    // and only the magnitude is shown, so a delta of -0.250 shows as Cut 0.250 and
                    // +0.250 as Fill 0.250.
                    var label = record.DeltaElevation < 0 ? Strings.Cut : Strings.Fill;
                    srec.AddDataField(incorrect + label, ((double?)Math.Abs(record.DeltaElevation.Value)).FormatDistance(), SC.DisplayItemType.DeltaElevation);
                }
                else
                {
                    // With no elevation delta there is no sign to choose Cut or Fill from, so a
                    // neutral label with a placeholder is shown instead.
                    srec.AddDataField(incorrect + Strings.DeltaElevation, "---", SC.DisplayItemType.DeltaElevation);
                }
            }

            return srec;
        }

        /// <summary>
        /// Builds the display entry for a staked line, naming it from the design polyline or
        /// alignment when one is found.
        /// </summary>
        private SC.Record CreateStakeoutLine
            (
            SF.SurveyFile surveyFile,
            SFR.SurveyFileRecord surveyFileRecord
            )
        {
            var record = surveyFileRecord as SFR.StakeoutLine;
            var designLine = surveyFile.GetRecord(record.DesignLineID);
            string designLineName = null;
            if (designLine is not null)
            {
                // Only polylines and alignments supply a name; any other record type leaves the
                // name null and falls back to the unnamed layout.
                if (designLine is SFR.Polyline)
                {
                    designLineName = (designLine as SFR.Polyline).Description;
                }
                else if (designLine is SFR.Alignment)
                {
                    designLineName = (designLine as SFR.Alignment).Description;
                }
            }

            string subStr = null;
            if (record.DeltaFlags.HasFlag(SFR.StakeDeltaFlags.DTM))
            {
                subStr = Strings.StakeDTMCenterLine;
            }
            else
            {
                subStr = Strings.StakeoutLine;
            }

            string label = null;
            string text = null;
            // A line without a usable name shows the stake kind as its text with no label; a named
            // line moves the stake kind to the label and shows the name as text.
            if (string.IsNullOrEmpty(designLineName))
            {
                text = subStr;
            }
            else
            {
                label = subStr;
                text = designLineName;
            }

            var srec = new SC.Record
            {
                Type = SC.DisplayItemType.StakedPoint,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = label,
                Text = text,
                Deleted = surveyFileRecord.IsDeleted()
            };

            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, srec.Fields);

            srec.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), SC.DisplayItemType.DateTime);

            if (record.AsStakedObservationID.IsValid())
            {
                srec.AddObservationField(Strings.AsStakedObservation, surveyFile, record.AsStakedObservationID);
            }

            var flaglist = new System.Collections.Generic.List<string>()
            {
                record.DeltaFlags.HasFlag(SFR.StakeDeltaFlags.Valid) ? Strings.ValidDeltas : Strings.InvalidDeltas
            };
            if (record.DeltaFlags.HasFlag(SFR.StakeDeltaFlags.DTM))
            {
                flaglist.Add(Strings.DTM);
            }
            srec.AddListField(Strings.Flags, flaglist);

            // Station and offset values are each optional and are listed only when present, so an
            // entry can show any subset of them.
            if (record.DesignStation.HasValue)
            {
                srec.AddDataField(Strings.DesignStation, record.DesignStation.FormatStation(), SC.DisplayItemType.DesignStation);
            }
            if (record.DesignOffset.HasValue)
            {
                srec.AddDataField(Strings.DesignOffset, record.DesignOffset.FormatDistance(), SC.DisplayItemType.DesignEasting);
            }
            if (record.AsStakedStation.HasValue)
            {
                srec.AddDataField(Strings.AsStakedStation, record.AsStakedStation.FormatStation(), SC.DisplayItemType.DesignStation);
            }
            if (record.AsStakedOffset.HasValue)
            {
                srec.AddDataField(Strings.AsStakedOffset, record.AsStakedOffset.FormatDistance(), SC.DisplayItemType.DesignEasting);
            }

            SC.Location designLocation = null;
            // Plan coordinates are shown only when both design station and offset exist; otherwise
            // only the elevation is passed, so a missing station or offset yields blank easting
            // and northing rather than stale values.
            designLocation = (record.DesignStation.HasValue && record.DesignOffset.HasValue) ?
                new SC.Location(record.DesignEasting, record.DesignNorthing, record.DesignElevation) :
                new SC.Location(null, null, record.DesignElevation);

            var df = designLocation.FormatLocation();
            srec.AddDataField(Labels.DesignLabel(df[0].Label), df[0].Value, SC.DisplayItemType.DesignEasting);
            srec.AddDataField(Labels.DesignLabel(df[1].Label), df[1].Value, SC.DisplayItemType.DesignEasting);
            srec.AddDataField(Labels.DesignLabel(df[2].Label), df[2].Value, SC.DisplayItemType.DesignElevation);

            var incorrect = record.DeltaFlags.HasFlag(SFR.StakeDeltaFlags.Valid) ? "" :
                $"[{Strings.Invalid}] ";

            // The delta location uses the same station-and-offset condition as the design
            // location, so design and delta rows always agree on whether plan values are present.
            SC.Location deltaLocation = (record.DesignStation.HasValue && record.DesignOffset.HasValue) ?
                new SC.Location(record.DeltaEasting, record.DeltaNorthing, record.DeltaElevation) :
                new SC.Location(null, null, record.DeltaElevation);

            var dl = deltaLocation.FormatLocation();
            srec.AddDataField(incorrect + Labels.Delta_NE_XY_Label(dl[0].Label), dl[0].Value, SC.DisplayItemType.DeltaElevation);
            srec.AddDataField(incorrect + Labels.Delta_NE_XY_Label(dl[1].Label), dl[1].Value, SC.DisplayItemType.DeltaElevation);
            if (record.DeltaElevation.HasValue)
            {
                // Same sign rule as for staked points: a negative delta is Cut, zero or positive
                // is Fill, and the absolute value is what gets displayed.
                var cutFillLabel = record.DeltaElevation < 0 ? Strings.Cut : Strings.Fill;
                srec.AddDataField(incorrect + cutFillLabel, ((double?)Math.Abs(record.DeltaElevation.Value)).FormatDistance(), SC.DisplayItemType.DeltaElevation);
            }
            else
            {
                srec.AddDataField(incorrect + Strings.DeltaElevation, "---", SC.DisplayItemType.DeltaElevation);
            }

            return srec;
        }

        /// <summary>
        /// Builds the display entry for a remote elevation reading with its final and benchmark
        /// elevations and observation sets.
        /// </summary>
        private SC.Record CreateRemoteElevation
            (
            SF.SurveyFile surveyFile,
            SFR.SurveyFileRecord surveyFileRecord
            )
        {
            var record = surveyFileRecord as SFR.OpticalRemoteElevation;
            var point = record.GetMetadata(surveyFile);
            var srec = new SC.Record
            {
                Type = SC.DisplayItemType.Point,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = Strings.RemoteElevation,
                Text = point.PointName,
                Deleted = surveyFileRecord.IsDeleted()
            };

            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, srec.Fields);

            srec.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), SC.DisplayItemType.DateTime);
            srec.AddDataField(Strings.FinalElevation, record.FinalElevation.FormatDistance(), SC.DisplayItemType.DesignElevation);
            srec.AddDataField(Strings.BenchmarkElevation, record.BenchmarkElevation.FormatDistance(), SC.DisplayItemType.DesignElevation);

            // The station setup is shown only when the setup id is valid.
            if (record.SetupID.IsValid())
            {
                srec.AddStationSetupField(surveyFile, record.SetupID);
            }

            // Repetition sets are numbered starting from 1 and labelled with the set caption.
            AddRepetitionSets(1, surveyFile, srec, record.RepSets, Strings.Set);

            return srec;
        }

        /// <summary>
        /// Builds the display entry for an adjustment, listing each adjusted point that can be
        /// resolved.
        /// </summary>
        private SC.Record CreateAdjustments
            (
            SF.SurveyFile surveyFile,
            SFR.SurveyFileRecord surveyFileRecord
            )
        {
            var record = surveyFileRecord as SFR.Adjustment;
            var srec = new SC.Record
            {
                Type = SC.DisplayItemType.Unknown,
                RecordID = surveyFileRecord.RecordId.ID,
                Label = Strings.Adjustment,
                Deleted = surveyFileRecord.IsDeleted()
            };
            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, srec.Fields);
            srec.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), SC.DisplayItemType.DateTime);

            foreach (var adjustedPointId in record.AdjustedSet)
            {
                // The adjustment type decides how each id in the adjusted set is resolved:
                // vertical key-in points go through their metadata id, any other type is read as a
                // key-in point.
                if (SFR.Adjustment.Types.Level == record.AdjustmentType)
                {
                    var vertRec = GetRecordFromDatabase(surveyFile, adjustedPointId) as SFR.VerticalKeyinPoint;
                    // Ids that do not resolve to the expected record type are skipped, so the
                    // point list can be shorter than the adjusted set.
                    if (vertRec is not null)
                    {
                        var pointRec = GetRecordFromDatabase(surveyFile, vertRec.MetadataID) as SFR.PointMetadata;
                        // A vertical key-in whose metadata cannot be found is likewise left out
                        // rather than shown without a name.
                        if (pointRec is not null)
                        {
                            srec.AddPointField(Strings.Point, pointRec, SC.DisplayItemType.TopoPoint);
                        }
                    }
                }
                else
                {
                    var keyin = GetRecordFromDatabase(surveyFile, adjustedPointId) as SFR.KeyinPoint;
                    if (keyin is not null)
                    {
                        var point = keyin.GetMetadata(surveyFile);
                        srec.AddPointField(Strings.Point, point, SC.DisplayItemType.TopoPoint);
                    }
                }
            }

            return srec;
        }

        /// <summary>
        /// Builds the display entry for a slope staking result, including hinge and centerline
        /// distances and optional reference values.
        /// </summary>
        private SC.Record CreateStakeoutSlope
            (
            SF.SurveyFile surveyFile,
            SFR.SurveyFileRecord surveyFileRecord
            )
        {
            var record = surveyFileRecord as SFR.StakeoutSlope;

            var srec = new SC.Record
            {
                Type = SC.DisplayItemType.StakedPoint,
                RecordID = surveyFileRecord.RecordId.ID,
                Text = Strings.SlopeStaking,
                Deleted = surveyFileRecord.IsDeleted()
            };

            AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, srec.Fields);

            srec.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), SC.DisplayItemType.DateTime);

            if (record.AsStakedObservationID.IsValid())
            {
                srec.AddObservationField(Strings.AsStakedObservation, surveyFile, record.AsStakedObservationID);
            }

            var deltaFlags = new System.Collections.Generic.List<string>()
            {
                record.DeltaFlags.HasFlag(SFR.StakeDeltaFlags.Valid) ? Strings.ValidDeltas : Strings.InvalidDeltas
            };
            // Slope staking lists only the validity flag; it has no DTM entry.
            srec.AddListField(Strings.DeltaFlags, deltaFlags);

            srec.AddDataField(Strings.DesignStation, record.DesignStation.FormatStation(), SC.DisplayItemType.DesignStation);
            srec.AddDataField(Strings.AsStakedElevation, record.AsStakedElevation.FormatDistance(), SC.DisplayItemType.DesignElevation);
            srec.AddDataField(Strings.DesignElevation, record.DesignElevation.FormatDistance(), SC.DisplayItemType.DesignElevation);
            srec.AddDataField(Strings.AheadOnStation, record.AheadOnStation.FormatStation(), SC.DisplayItemType.DesignStation);
            srec.AddDataField(Strings.HorizontalDistanceToHingePoint, record.HorizontalToHinge.FormatDistance(), SC.DisplayItemType.DesignEasting);
            srec.AddDataField(Strings.VerticalDistanceToHingePoint, record.VerticalToHinge.FormatDistance(), SC.DisplayItemType.DesignElevation);
            // Any side other than Right is shown as Left.
            srec.AddDataField(Strings.Side, SFR.StakeoutSlope.StakingSide.Right == record.Side ? Strings.Right : Strings.Left, SC.DisplayItemType.Station);
            srec.AddDataField(Strings.HorizontalDistanceToCenterline, record.HorizontalToCenterline.FormatDistance(), SC.DisplayItemType.DesignEasting);
            srec.AddDataField(Strings.VerticalDistanceToCenterline, record.VerticalToCenterline.FormatDistance(), SC.DisplayItemType.DesignElevation);
            // Any slope other than the cut slope is shown as the fill slope.
            srec.AddDataField(Strings.UsedSlope, SFR.StakeoutSlope.SlopeUsed.Cut == record.UsedSlope ? Strings.CutSlope : Strings.FillSlope, SC.DisplayItemType.DeltaEasting);

            // Slopes are shown as percentages with three decimals, so 2.5 appears as "2.500%";
            // each is listed only when present.
            if (record.DesignSlope.HasValue)
            {
                srec.AddDataField(Strings.DesignSlope, record.DesignSlope.Value.ToString("F3") + "%", SC.DisplayItemType.Slope);
            }
            if (record.ObservedSlope.HasValue)
            {
                srec.AddDataField(Strings.ObservedSlope, record.ObservedSlope.Value.ToString("F3") + "%", SC.DisplayItemType.Slope);
            }
            // Reference coordinates and deltas are meaningful only with a reference offset, so the
            // whole reference block depends on that value.
            if (record.ReferenceOffset.HasValue)
            {
                srec.AddDataField(Strings.OffsetReference, record.ReferenceOffset.FormatDistance(), SC.DisplayItemType.DesignEasting);
                var df = (new SC.Location(record.ReferenceDesignEast, record.ReferenceDesignNorth, record.ReferenceDesignElevation)).FormatLocation();
                srec.AddDataField(Labels.ReferenceLabel(df[0].Label), df[0].Value, SC.DisplayItemType.DesignEasting);
                srec.AddDataField(Labels.ReferenceLabel(df[1].Label), df[1].Value, SC.DisplayItemType.DesignEasting);
                srec.AddDataField(Labels.ReferenceLabel(df[2].Label), df[2].Value, SC.DisplayItemType.DesignElevation);

                var dl = (new SC.Location(record.ReferenceDeltaEast, record.ReferenceDeltaNorth, record.ReferenceDeltaElevation)).FormatLocation();
                srec.AddDataField(Labels.Delta_NE_XY_Label(dl[0].Label), dl[0].Value, SC.DisplayItemType.DeltaElevation);
                srec.AddDataField(Labels.Delta_NE_XY_Label(dl[1].Label), dl[1].Value, SC.DisplayItemType.DeltaElevation);
                // Without a reference elevation delta no cut or fill row is added at all, unlike
                // the staked point and line entries, which show a placeholder.
                if (record.ReferenceDeltaElevation.HasValue)
                {
                    // The reference delta follows the same sign rule: a negative value is Cut,
                    // zero or positive is Fill, and the magnitude is shown.
                    var label = record.ReferenceDeltaElevation.Value < 0 ? Strings.Cut : Strings.Fill;
                    srec.AddDataField(label, ((double?)Math.Abs(record.ReferenceDeltaElevation.Value)).FormatDistance(), SC.DisplayItemType.DeltaElevation);
                }
            }

            return srec;
        }
    }
}
