using System;
using System.Collections.Generic;
using Tormero.Core;
using Tormero.DataExchange;
using SurveyFileDll;
using SurveyFileDll.Records;

namespace GallaZo
{
	public partial class SurveyFileDoc
	{

		void LevelingCommonCode_ShowLevelReduced(SurveyFile surveyFile, Record newRecord, LevelObservation.LevelMethods method, LevelReduced reducedObsv)
		{
			string methodString = GetLevelingMethodString(method);
			newRecord.AddDataField(Properties.Strings.Method, methodString, DisplayItemType.Item);

			string shotTypeStr;
			DisplayItemType raisedOrLowered = GetLevel_ShotTypeString(reducedObsv.ShotType, out shotTypeStr);
			newRecord.AddDataField(Properties.Strings.Type, shotTypeStr, raisedOrLowered);

			bool first = false;
			foreach (DbId rawObservationId in reducedObsv.ObservationList)
			{
				LevelObservation rawObserv = GetRecordFromDatabase(surveyFile, rawObservationId) as LevelObservation;
				if (rawObserv == null)
					throw new ArgumentNullException("rawObserv is not LevelObservation!");

				// Only the first raw observation in the list supplies the fixed target; later
				// observations are assumed to use the same one.
				if (!first)
				{
					first = true;
					// Trig type leveling only.  This filters out Target Height key-ins
					if (LevelObservation.LevelMethods.TrigBnFn == method || LevelObservation.LevelMethods.TrigBFFB == method)
					{
						OpticalTarget target = GetRecordFromDatabase(surveyFile, rawObserv.TargetID) as OpticalTarget;
						if (target != null)
							newRecord.AddOpticalTargetField(Properties.Strings.FixedTarget, surveyFile, target.RecordId);
					}
				}

				// The metadata comes from the reduced shot, not the raw observation, so the same
				// observed point and its repetition sets are added once per raw observation in the
				// list.
				PointMetadata point;
				point = reducedObsv.GetMetadata(surveyFile);
				if (point != null)
				{
					newRecord.AddOutlinePointField((uint)0, Properties.Strings.ObservedPoint, point, raisedOrLowered);
					// The whole ObservationList is passed on every pass, not just the current
					// observation.
					AddRepetitionSets((uint)0, surveyFile, newRecord, reducedObsv.ObservationList, point.PointName);
				}

				// Raw observations sit at indent 1 so they nest under the observed point line
				// above them.
				AddLevelObservation(1, newRecord, surveyFile, rawObservationId, reducedObsv.ShotType);
			}

			bool transitionDisallowed = true;

			// A null residual means none was computed, so the field is left out rather than shown
			// as zero.
			if (reducedObsv.ComputedWorstResidual != null)
			{
				newRecord.AddDataField(Properties.Strings.WorstResidual,
									   (((double?)(reducedObsv.ComputedWorstResidual ?? 0.0)).
									   FormatDistance(useInternational: true)),
									   DisplayItemType.DistanceWire);
			}

			// Fill in the measurement summary info
			if (LevelReduced.ShotTypes.Rise == reducedObsv.ShotType || LevelReduced.ShotTypes.Drop == reducedObsv.ShotType || reducedObsv.ShotType == LevelReduced.ShotTypes.TurningPoint)
			{
				if (reducedObsv.BacksightOrForesight == LevelReduced.BacksightOrForesightTypes.Backsight)
				{
					LevelingCommonCode_ShowLevelReduced_Helper_bs(newRecord, reducedObsv, transitionDisallowed);
				}
				else
				{
					LevelingCommonCode_ShowLevelReduced_Helper_FS(newRecord, reducedObsv, transitionDisallowed);
				}
			}
			else if (LevelReduced.ShotTypes.Sideshot == reducedObsv.ShotType || LevelReduced.ShotTypes.Stakeout == reducedObsv.ShotType)
			{
				// Side shots and stakeouts taken between turning points are foresight only; a
				// backsight here is treated as a corrupt file.
				if (reducedObsv.BacksightOrForesight == LevelReduced.BacksightOrForesightTypes.Backsight)
				{
					throw new InvalidOperationException("not normal to have a Level SS/STK point as your backsight!");
				}
				else
				{
					LevelingCommonCode_ShowLevelReduced_Helper_FS(newRecord, reducedObsv, transitionDisallowed);
				}
			}
			else if (LevelReduced.ShotTypes.PegTest == reducedObsv.ShotType)
			{
				if (reducedObsv.BacksightOrForesight == LevelReduced.BacksightOrForesightTypes.Backsight)
				{
					LevelingCommonCode_ShowLevelReduced_Helper_bs(newRecord, reducedObsv, transitionDisallowed);
				}
				else
				{
					LevelingCommonCode_ShowLevelReduced_Helper_FS(newRecord, reducedObsv, transitionDisallowed);
				}
			}
			else
			{
				// Any shot type not listed above stops rendering rather than showing a partial
				// entry.
				throw new InvalidOperationException("Unknown situation!");
			}
			newRecord.AddDataField(Properties.Strings.ReducedShotDescription, reducedObsv.LoopDescription, DisplayItemType.Item);
		}

		Dictionary<DbId, int> LevelLoopTPCounter { get; set; }

		/// <summary>
		/// Builds the display entry for one reduced level shot: header text "FS - name" or "BS -
		/// name", loop name as summary, then notes, time and the shot details.
		/// </summary>
		Record CreateLevelReduced(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
		{
			LevelReduced levelReduced = surveyFileRecord as LevelReduced;
			// Worked out from the file before the record is built, because the method decides
			// whether a fixed target is shown.
			LevelObservation.LevelMethods method = FigureOutTheLevelingMethod(surveyFile, levelReduced);

			string shotTypeStr;
			DisplayItemType raisedOrLower = GetLevel_ShotTypeString(levelReduced.ShotType, out shotTypeStr);

			var loopRecord = GetRecordFromDatabase(surveyFile, levelReduced.LoopID) as LevelLoopOpen;
			string summary = (loopRecord == null) ? null : loopRecord.LoopName;

			bool isFS = (levelReduced.BacksightOrForesight == LevelReduced.BacksightOrForesightTypes.Foresight);
			string fsOrBs = isFS ? Properties.Strings.FS : Properties.Strings.BS;

			PointMetadata point = surveyFile.GetRecord(levelReduced.PointID) as PointMetadata;
			string pointName = "";

			// While Field Book didn't input a name, we should note the fact that it's a turning point
			// and how many of them!
			if (point != null)
			{
				pointName = point.PointName;
			}
			else if (levelReduced.ShotType == LevelReduced.ShotTypes.TurningPoint)
			{
				// The counter is created lazily and lives on the document, so turning point
				// numbers keep counting across every reduced shot rendered through this instance;
				// entries are never reset here.
				if (LevelLoopTPCounter == null)
				{
					LevelLoopTPCounter = new Dictionary<DbId, int>();
				}
				// Assumes loopRecord was found; an unnamed Point shot whose LoopID does not
				// resolve to a LevelLoopOpen fails here before the loop check further down.
				if (!LevelLoopTPCounter.ContainsKey(loopRecord.RecordId))
				{
					LevelLoopTPCounter[loopRecord.RecordId] = 0;
				}
				// Only a foresight advances the count, so a foresight and the following backsight
				// on the same turning point share one number. Example: FS gives $TP1, BS gives
				// $TP1, next FS gives $TP2, next BS gives $TP2.
				if (isFS)
				{
					LevelLoopTPCounter[loopRecord.RecordId]++;
				}
				// The "$TP" prefix marks a generated name, since the file holds no point name for
				// this shot.
				pointName = "$TP" + LevelLoopTPCounter[loopRecord.RecordId];
			}

			Record newRecord = new Record()
			{
				Type = raisedOrLower,
				RecordID = surveyFileRecord.RecordId.ID,
				Label = Properties.Strings.LevelObservation,
				Text = string.Format("{0} - {1}", fsOrBs, pointName),
				Summary = summary,
				Deleted = surveyFileRecord.IsDeleted()
			};

			// Every shot except a peg test must belong to a level loop; an id of 0 counts as no
			// loop.
			if (LevelReduced.ShotTypes.PegTest != levelReduced.ShotType)
			{
				if (levelReduced.LoopID == null || levelReduced.LoopID.ID == 0)
				{
					throw new ArgumentNullException("level loop observed cannot be null!");
				}
			}

			// A null PointID or a non-zero one gets notes and time; only an explicit id of 0 skips
			// them, and then the shot must be a turning point or peg test.
			if (levelReduced.PointID == null || levelReduced.PointID.ID != 0)
			{
				AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, newRecord.Fields, 0);
				newRecord.AddDataField(Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.LabelTime);
			}
			else
			{
				// Neither turning point, nor peg test, invalid!  

				if (levelReduced.ShotType != LevelReduced.ShotTypes.TurningPoint && LevelReduced.ShotTypes.PegTest != levelReduced.ShotType)
				{
					throw new InvalidOperationException(
						"level loop T2TP or Peg Test invalid reduced shot type!");
				}
			}

			LevelingCommonCode_ShowLevelReduced(surveyFile, newRecord, method, levelReduced);

			return newRecord;
		}

		/// <summary>
		/// Adds one raw level observation as an outline line at indent, with its readings one level
		/// deeper. The first switch picks the label and the second picks the readings, so a new
		/// method must be added to both.
		/// </summary>
		void AddLevelObservation(uint indent, Record newRecord, SurveyFile surveyFile,
			DbId observationRecord, LevelReduced.ShotTypes shotType)
		{
			LevelObservation rawObserv = GetRecordFromDatabase(surveyFile, observationRecord) as LevelObservation;

			// Assumes the id resolves to a LevelObservation; the caller above checks this, other
			// callers must too.
			string observation = "";
			switch (rawObserv.Method)
			{
				case LevelObservation.LevelMethods.ThreeWire:
					observation = Properties.Strings.ThreeWire;
					break;
				case LevelObservation.LevelMethods.SingleWire:
					observation = Properties.Strings.SingleWire;
					break;
				case LevelObservation.LevelMethods.TrigBnFn:
				case LevelObservation.LevelMethods.TrigBFFB:
					observation = Properties.Strings.Trigonometric + " ";
					observation += LevelObservation.LevelMethods.TrigBnFn == rawObserv.Method ?
						Properties.Strings.LevelingTrigBnFn : Properties.Strings.LevelingTrigBFFB;
					break;
				case LevelObservation.LevelMethods.Electronic:
					observation = Properties.Strings.ElectronicLevel;
					break;
				default:
					throw new InvalidOperationException("Unknown level method!");
			}

			// Only the display type is needed here; the shot type text is discarded.
			string raisedOrLoweredUnused;
			DisplayItemType raisedOrLowered = GetLevel_ShotTypeString(shotType, out raisedOrLoweredUnused);

			newRecord.AddOutlineDataField(indent, Properties.Strings.LevelObservation, observation, raisedOrLowered);
			switch (rawObserv.Method)
			{
				case LevelObservation.LevelMethods.ThreeWire:
					newRecord.AddOutlineDataField(indent + 1, Properties.Strings.UpperWire,
						(rawObserv.UpperWire).FormatDistance(useInternational: true),
						DisplayItemType.DistanceWire);
					newRecord.AddOutlineDataField(indent + 1, Properties.Strings.CenterWire,
						(rawObserv.CenterWire).FormatDistance(useInternational: true),
						DisplayItemType.DistanceWire);
					newRecord.AddOutlineDataField(indent + 1, Properties.Strings.LowerWire,
						(rawObserv.LowerWire).FormatDistance(useInternational: true),
						DisplayItemType.DistanceWire);
					newRecord.AddOutlineDataField(indent + 1, Properties.Strings.StadiaConstant,
						(rawObserv.StadiaConstant).FormatDistance(useInternational: true),
						DisplayItemType.Item);
					break;
				case LevelObservation.LevelMethods.SingleWire:
					newRecord.AddOutlineDataField(indent + 1, Properties.Strings.CenterWire,
						(rawObserv.CenterWire).FormatDistance(useInternational: true),
						DisplayItemType.DistanceWire);
					break;
				case LevelObservation.LevelMethods.TrigBnFn:
				case LevelObservation.LevelMethods.TrigBFFB:
					newRecord.AddOutlineDataField(indent + 1, Properties.Strings.ZenithAngle,
							(rawObserv.ZeithAngleDirect).FormatAngle(),
							DisplayItemType.AngleZenith);
					newRecord.AddOutlineDataField(indent + 1, Properties.Strings.ZenithAngleReverse,
							(rawObserv.ZeithAngleReverse).FormatAngle(),
							DisplayItemType.AngleZenith);
					newRecord.AddOutlineDataField(indent + 1, Properties.Strings.SlopeDistance,
							(rawObserv.SlopeDistanceDirect).FormatDistance(
								useInternational: true),
							DisplayItemType.DistanceSlope);
					newRecord.AddOutlineDataField(indent + 1, Properties.Strings.SlopeDistanceReverse,
							(rawObserv.SlopeDistanceReverse).FormatDistance(
								useInternational: true),
							DisplayItemType.DistanceSlope);
					break;
				case LevelObservation.LevelMethods.Electronic:
					newRecord.AddOutlineDataField(indent + 1, Properties.Strings.VerticalDistance,
						(rawObserv.RodReading).FormatDistance(
							useInternational: true),
						DisplayItemType.DistanceWire);
					newRecord.AddOutlineDataField(indent + 1, Properties.Strings.HorizontalDistance,
							(rawObserv.HorizontalDistanceReading).FormatDistance(
								useInternational: true),
								DisplayItemType.DistanceHorizontal);
					break;
				default:
					throw new InvalidOperationException("Unknown level method!");
			}

		}

		/// <summary>
		/// Builds the entry for a keyed-in elevation; the value is always shown as a grid
		/// coordinate.
		/// </summary>
		Record CreatePointVerticalKeyin(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
		{
			VerticalKeyinPoint keyin = surveyFileRecord as VerticalKeyinPoint;
			PointMetadata pointMeta = GetRecordFromDatabase(surveyFile, keyin.MetadataID) as PointMetadata;

			Record newRecord = new Record()
			{
				Type = DisplayItemType.ObservationKeyIn,
				RecordID = surveyFileRecord.RecordId.ID,
				Label = Properties.Strings.KeyIn,
				Text = pointMeta.PointName,
				Deleted = surveyFileRecord.IsDeleted()
			};

			AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, newRecord.Fields, 0);
			newRecord.AddDataField(Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.LabelTime);
			newRecord.AddPointField(Properties.Strings.PointName, pointMeta, DisplayItemType.PointKeyDefinition);

			// A classification not listed below leaves the field blank instead of failing.
			string classification = "";
			switch (keyin.Classification)
			{
				case VerticalKeyinPoint.ClassificationType.Averaged:
					classification = Properties.Strings.Averaged;
					break;
				case VerticalKeyinPoint.ClassificationType.Cogo:
					classification = Properties.Strings.Cogo;
					break;
				case VerticalKeyinPoint.ClassificationType.Control:
					classification = Properties.Strings.Control;
					break;
				case VerticalKeyinPoint.ClassificationType.FromBaseSetup:
					classification = Properties.Strings.FromBaseSetup;
					break;
				case VerticalKeyinPoint.ClassificationType.NetworkAdjusted:
					classification = Properties.Strings.NetworkAdjusted;
					break;
				case VerticalKeyinPoint.ClassificationType.Normal:
					classification = Properties.Strings.Normal;
					break;
			}

			newRecord.AddDataField(Properties.Strings.Classification, classification, DisplayItemType.PointClassification);
			newRecord.AddDataField(Properties.Strings.CoordinateType, Properties.Strings.Grid, DisplayItemType.Item);
			newRecord.AddDataField(Properties.Strings.Elevation, keyin.Elevation.FormatDistance(
				useInternational: true),
				DisplayItemType.DistanceWire);

			return newRecord;
		}

		/// <summary>
		/// Builds the entry for a level stakeout: design elevation, optional as-staked point, and
		/// cut or fill. A missing design point shows "---".
		/// </summary>
		Record CreateLevelStakeout(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
		{
			StakeoutLevel level = surveyFileRecord as StakeoutLevel;
			PointMetadata desinPt = GetRecordFromDatabase(surveyFile, level.DesignPointID) as PointMetadata;
			LevelLoopOpen loopRecord = GetRecordFromDatabase(surveyFile, level.LoopID) as LevelLoopOpen;
			string summary = (loopRecord == null) ? null : loopRecord.LoopName;

			Record newRecord = new Record()
			{
				Type = DisplayItemType.Stakeout,
				RecordID = surveyFileRecord.RecordId.ID,
				Label = Properties.Strings.LevelStakeout,
				Text = (desinPt == null) ? "---" : desinPt.PointName,
				Summary = summary,
				Deleted = surveyFileRecord.IsDeleted()
			};

			AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, newRecord.Fields, 0);
			newRecord.AddDataField(Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.LabelTime);

			PointMetadata finalPt = GetRecordFromDatabase(surveyFile, level.AsStakedPointID) as PointMetadata;
			if (finalPt != null)
			{
				newRecord.AddPointField(Properties.Strings.AsStakedPoint, finalPt, DisplayItemType.PointKeyDefinition);
			}

			// The flag line is always shown, so a reader can tell whether the cut or fill below is
			// trustworthy.
			newRecord.AddDataField(Properties.Strings.Flags,
				level.DeltaFlags.HasFlag(StakeDeltaFlags.Valid) ? Properties.Strings.ValidDeltas : Properties.Strings.InvalidDeltas,
				DisplayItemType.Item);
			if (level.DesignElevation != null)
			{
				newRecord.AddDataField(Properties.Strings.Design, level.DesignElevation.FormatDistance(
					useInternational: true), DisplayItemType.DistanceWire);
			}
			if (level.DeltaElevation != null)
			{
				// A negative delta is a cut and zero or positive is a fill; the magnitude is shown
				// without sign. Example: -0.125 shows as Cut 0.125, 0.040 as Fill 0.040. With
				// invalid deltas the label is wrapped in the invalid format but the value is still
				// shown.
				double? val = level.DeltaElevation;
				string str = level.DeltaFlags.HasFlag(StakeDeltaFlags.Valid) ?
					(((val.GetValueOrDefault() < 0.0) && (val.HasValue)) ? Properties.Strings.Cut : Properties.Strings.Fill) :
					string.Format(Properties.Strings.InvalidWithSquareBrackets,
					(((val.GetValueOrDefault() < 0.0) && (val.HasValue)) ? Properties.Strings.Cut : Properties.Strings.Fill));
				val = SurveyMath.Abs(val);
				newRecord.AddDataField(str, val.FormatDistance(
					useInternational: true), DisplayItemType.DistanceDelta);
			}

			return newRecord;

		}

		/// <summary>
		/// Builds the entry for a dual-prism offset: offset point, station setup, which prism's rod
		/// height was used, then the angles and distance to each prism.
		/// </summary>
		Record CreateDualPrismOffset(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
		{
			OpticalDualPrismOffset offset = surveyFileRecord as OpticalDualPrismOffset;

			PointMetadata point = offset.GetMetadata(surveyFile);

			Record newRecord = new Record()
			{
				Type = DisplayItemType.ObservationOffset,
				RecordID = surveyFileRecord.RecordId.ID,
				Label = Properties.Strings.DualPrismOffset,
				Text = point.PointName,
				Deleted = surveyFileRecord.IsDeleted()
			};

			AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, newRecord.Fields, 0);
			newRecord.AddDataField(Properties.Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.LabelTime);
			newRecord.AddPointField(Properties.Strings.OffsetPoint, point, DisplayItemType.PointKeyDefinition);
			newRecord.AddStationSetupField(surveyFile, offset.SetupID);

			RepetitionObservation rA = GetRecordFromDatabase(surveyFile, offset.PrismAObservationID) as RepetitionObservation;
			RepetitionObservation rB = GetRecordFromDatabase(surveyFile, offset.PrismBObservationID) as RepetitionObservation;
			// Both prism observations are required; a dual-prism offset cannot be shown from one.
			if (rA == null || rB == null)
				throw new ArgumentNullException("observation to prism A or B cannot be null!");

			// Bit0 is checked first, so if both bits are set prism A is reported.
			if (offset.Flags.HasFlag(OpticalDualPrismOffset.OffsetFlags.UsePrismAHeight))
			{
				newRecord.AddDataField(Properties.Strings.HeightOfRodUsed + ": ", Properties.Strings.PrismA, DisplayItemType.Item);
			}
			else if (offset.Flags.HasFlag(OpticalDualPrismOffset.OffsetFlags.UsePrismBHeight))
			{
				newRecord.AddDataField(Properties.Strings.HeightOfRodUsed + ": ", Properties.Strings.PrismB, DisplayItemType.Item);
			}
			else
			{
				throw new System.InvalidOperationException("DualPrismOffset's flag is invalid!");
			}

			// A header with no label starts each prism's group; its readings follow at indent 1.
			newRecord.AddDataField(null, Properties.Strings.PrismA, DisplayItemType.Header2Single);
			newRecord.AddOutlineOpticalTargetField((uint)1, Properties.Strings.OpticalTarget, surveyFile, rA.TargetID);
			newRecord.AddOutlineDataField((uint)1, Properties.Strings.AngleRight, (rA.AngleRight).FormatHorizontalAngle(), DisplayItemType.AngleZenith);
			newRecord.AddOutlineDataField((uint)1, Properties.Strings.ZenithAngle, (rA.ZenithAngle).FormatAngle(), DisplayItemType.AngleZenith);
			newRecord.AddOutlineDataField((uint)1, Properties.Strings.SlopeDistance, (rA.SlopeDistance).FormatDistance(
				useInternational: true), DisplayItemType.DistanceSlope);

			newRecord.AddDataField(null, Properties.Strings.PrismB, DisplayItemType.Header2Single);
			newRecord.AddOutlineOpticalTargetField((uint)1, Properties.Strings.OpticalTarget, surveyFile, rB.TargetID);
			newRecord.AddOutlineDataField((uint)1, Properties.Strings.AngleRight, (rB.AngleRight).FormatHorizontalAngle(), DisplayItemType.AngleZenith);
			newRecord.AddOutlineDataField((uint)1, Properties.Strings.ZenithAngle, (rB.ZenithAngle).FormatAngle(), DisplayItemType.AngleZenith);
			newRecord.AddOutlineDataField((uint)1, Properties.Strings.SlopeDistance, (rB.SlopeDistance).FormatDistance(
				useInternational: true), DisplayItemType.DistanceSlope);

			return newRecord;
		}

	}
}
