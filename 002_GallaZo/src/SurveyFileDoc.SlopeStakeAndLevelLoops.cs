using System;
using System.Collections.Generic;
using System.Linq;
using GallaZo.Properties;
using Tormero.Core;
using Tormero.DataExchange;
using SurveyFileDll;
using SurveyFileDll.Records;

namespace GallaZo
{
	public partial class SurveyFileDoc : EvmeriaDoc
	{
		private Record CreateStakeoutPointSlope(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
		{
			StakeoutPointSlope stakeoutPointSlope = surveyFileRecord as StakeoutPointSlope;
			PointMetadata metadataRecord = GetRecordFromDatabase(surveyFile, stakeoutPointSlope.DesignPointID) as PointMetadata;
			string labelString = null;
			string textString = null;
			// Without design point metadata, the stakeout title moves into Text and Label stays
			// null, so the entry still has a visible title.
			if (null == metadataRecord)
			{
				labelString = null;
				textString = Strings.PointSlopeStaking;
			}
			else
			{
				labelString = Strings.PointSlopeStaking;
				textString = metadataRecord.PointName;
			}

			Record rec = new Record
			{
				Type = DisplayItemType.Staking,
				RecordID = surveyFileRecord.RecordId.ID,
				Label = labelString,
				Text = textString,
				Deleted = surveyFileRecord.IsDeleted()
			};

			AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, rec.Fields);

			rec.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.Time);

			if (null != metadataRecord)
				rec.AddPointField(Strings.DesignPoint, metadataRecord, DisplayItemType.Stakeout);

			if (stakeoutPointSlope.AsStakedObservationID.IsValid())
				rec.AddObservationField(Strings.AsStakedObservation, surveyFile, stakeoutPointSlope.AsStakedObservationID);

			var flagList = new List<string>();
			// Exactly one flag is ever listed: valid or invalid deltas, based on the
			// ValidElevations bit alone.
			flagList.Add(stakeoutPointSlope.DeltaFlags.HasFlag(StakeDeltaFlags.Valid) ? Strings.ValidDeltas : Strings.InvalidDeltas);
			rec.AddListField(Strings.Flags, flagList);

			rec.AddDataField(Strings.DesignAzimuth, stakeoutPointSlope.DesignAzimuth.FormatAzimuth(), DisplayItemType.Direction);
			rec.AddDataField(Strings.DesignElevation, stakeoutPointSlope.DesignElevation.FormatDistance(), DisplayItemType.Elevation);
			rec.AddDataField(Strings.AsStakedElevation, stakeoutPointSlope.AsStakedElevation.FormatDistance(), DisplayItemType.Elevation);
			rec.AddDataField(Strings.AheadOnStation, stakeoutPointSlope.AheadOnStation.FormatStation(), DisplayItemType.Station);
			rec.AddDataField(Strings.HorizontalDistanceToHingePoint, stakeoutPointSlope.HorizontalToHinge.FormatDistance(), DisplayItemType.Distance);
			rec.AddDataField(Strings.VerticalDistanceToHingePoint, stakeoutPointSlope.VerticalToHinge.FormatDistance(), DisplayItemType.Elevation);

			rec.AddDataField(Strings.UsedSlope, stakeoutPointSlope.UsedSlope == StakeoutPointSlope.SlopeUsed.Cut ? Strings.CutSlope : Strings.FillSlope, DisplayItemType.Text);

			if (stakeoutPointSlope.DesignSlope.HasValue)
				rec.AddDataField(Strings.DesignSlope, stakeoutPointSlope.DesignSlope.Value.ToString("F3") + "%", DisplayItemType.Float);
			if (stakeoutPointSlope.ObservedSlope.HasValue)
				rec.AddDataField(Strings.ObservedSlope, stakeoutPointSlope.ObservedSlope.Value.ToString("F3") + "%", DisplayItemType.Float);

			if (stakeoutPointSlope.ReferenceOffset.HasValue)
			{
				rec.AddDataField(Strings.OffsetReference, stakeoutPointSlope.ReferenceOffset.FormatDistance(), DisplayItemType.Distance);

				// FormatLocation is indexed 0 to 2 and labelled as distance, distance, elevation,
				// so it must return at least three pairs in that order.
				var referenceValuePairs = new Location(stakeoutPointSlope.ReferenceDesignEast, stakeoutPointSlope.ReferenceDesignNorth,
					stakeoutPointSlope.ReferenceDesignElevation).FormatLocation();
				rec.AddDataField(Labels.ReferenceLabel(referenceValuePairs[0].Label, false), referenceValuePairs[0].Value, DisplayItemType.Distance);
				rec.AddDataField(Labels.ReferenceLabel(referenceValuePairs[1].Label, false), referenceValuePairs[1].Value, DisplayItemType.Distance);
				rec.AddDataField(Labels.ReferenceLabel(referenceValuePairs[2].Label, false), referenceValuePairs[2].Value, DisplayItemType.Elevation);

				var deltaValuePairs = new Location(stakeoutPointSlope.ReferenceDeltaEast, stakeoutPointSlope.ReferenceDeltaNorth,
					stakeoutPointSlope.ReferenceDeltaElevation).FormatLocation();
				rec.AddDataField(Labels.Delta_NE_XY_Label(deltaValuePairs[0].Label), deltaValuePairs[0].Value, DisplayItemType.Delta);
				rec.AddDataField(Labels.Delta_NE_XY_Label(deltaValuePairs[1].Label), deltaValuePairs[1].Value, DisplayItemType.Delta);

				if (stakeoutPointSlope.ReferenceDeltaElevation.HasValue)
				{
					// A negative delta elevation is labelled Cut, and zero or positive is labelled
					// Fill; the magnitude is shown without its sign, so -0.25 appears as Cut 0.25.
					string labelEV = stakeoutPointSlope.ReferenceDeltaElevation < 0 ? Strings.Cut : Strings.Fill;
					double? valueEV = Math.Abs(stakeoutPointSlope.ReferenceDeltaElevation.Value);
					rec.AddDataField(labelEV, valueEV.FormatDistance(), DisplayItemType.Delta);
				}
			}
			return rec;
		}

		private Record CreateLevelLoopOpen(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
		{
			LevelLoopOpen levelLoopOpen = surveyFileRecord as LevelLoopOpen;
			PointMetadata openingBenchmarkMetadataRecord = GetRecordFromDatabase(surveyFile, levelLoopOpen.OpeningBenchmarkID) as PointMetadata;
			// This assumes the opening benchmark exists and has a reduction. A missing metadata
			// record makes openingBenchmarkMetadataRecord null and throws when its ReductionID is
			// read.
			PointReduction bsReductionRecord = (PointReduction)GetRecordFromDatabase(surveyFile, openingBenchmarkMetadataRecord.ReductionID);

			Record rec = new Record
			{
				Type = DisplayItemType.LevelLoopOpen,
				RecordID = surveyFileRecord.RecordId.ID,
				Label = Strings.OpenLevelLoop,
				Text = levelLoopOpen.LoopName,
				Summary = string.IsNullOrEmpty(levelLoopOpen.LoopDescription) ? null : levelLoopOpen.LoopDescription,
				Deleted = surveyFileRecord.IsDeleted()
			};

			AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, rec.Fields);

			rec.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.Time);
			rec.AddDataField(Strings.LevelLoopName, levelLoopOpen.LoopName);
			rec.AddDataField(Strings.Description, levelLoopOpen.LoopDescription);
			rec.AddPointField(Strings.ControlPoint, openingBenchmarkMetadataRecord, DisplayItemType.LevelBenchmark);
			rec.AddDataField(Strings.Height, bsReductionRecord.Elevation.FormatDistance());

			return rec;
		}

		/// <summary>
		/// Walks record ids downward from the peg test id, collecting LevelReduced records that
		/// belong to no loop (LoopID.ID of 0) and have the PegTest shot type. It returns true as
		/// soon as four are collected, or false once id 0 is reached first. Ids are visited newest
		/// first, so the list holds the four nearest qualifying records in descending id order.
		/// Records of other types in between are skipped, not treated as a stop.
		/// </summary>
		private bool Find4ReducedObservationsForPegTest(
		SurveyFile surveyFile,
		DbId pegTest,
		IList<DbId> list)
		{
			bool searchStatus = false;
			uint level = 0;
			// A copy is made so that decrementing it never alters the caller's pegTest id.
			DbId idPt = new DbId(pegTest.ID);
			// The ID > 0 test stops before id 0, so the lowest id ever read is 0 itself
			// (decremented from 1); a peg test at id 0 finds nothing.
			while (!searchStatus && idPt.ID > 0)
			{
				level++;
				idPt.ID--;
				var lr = GetRecordFromDatabase(surveyFile, idPt) as LevelReduced;
				if (null != lr)
				{
					// Only add ( null loop, peg test ) to the looking pool
					if ((lr.LoopID != null) && (lr.LoopID.ID == 0) && (LevelReduced.ShotTypes.PegTest == lr.ShotType))
					{
						list.Add(lr.RecordId);
					}
					// The count check runs only after a LevelReduced was read. Because it tests
					// the caller's list, entries already in it count toward the four.
					if (4 == list.Count())
					{
						searchStatus = true;
						return true;
					}
				}
			}
			return false;
		}

		private Record CreateLevelPegTest(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
		{
			LevelPegTest levelPegTest = surveyFileRecord as LevelPegTest;

			Record newRecord = new Record
			{
				Type = DisplayItemType.LevelStaking,
				RecordID = surveyFileRecord.RecordId.ID,
				Text = Strings.LevelPegTest,
				Summary = Strings.Error + ": " + levelPegTest.ReadingError.FormatDistance(),
				Deleted = surveyFileRecord.IsDeleted()
			};

			AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, newRecord.Fields);

			newRecord.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.Time);

			newRecord.AddDataField(Strings.A1, levelPegTest.ReadingA1.FormatDistance(), DisplayItemType.Elevation);
			newRecord.AddDataField(Strings.B1, levelPegTest.ReadingB1.FormatDistance(), DisplayItemType.Elevation);
			newRecord.AddDataField(Strings.A2, levelPegTest.ReadingA2.FormatDistance(), DisplayItemType.Elevation);
			newRecord.AddDataField(Strings.B2, levelPegTest.ReadingB2.FormatDistance(), DisplayItemType.Elevation);
			newRecord.AddDataField(Strings.HorizontalDistance, levelPegTest.HorizontalDistance.FormatDistance(), DisplayItemType.Distance);
			newRecord.AddDataField(Strings.Error + ": ", levelPegTest.ReadingError.FormatDistance(), DisplayItemType.Delta);

			// This is how we know a peg test is a peg test, 4 reduced observations
			var reducedObsvList = new List<DbId>();
			// Any failure here throws instead of giving a partial record, so a peg test with fewer
			// than four qualifying readings before it cannot be displayed at all.
			if (Find4ReducedObservationsForPegTest(surveyFile, levelPegTest.RecordId, reducedObsvList))
			{
				foreach (var recordId in reducedObsvList)
				{
					LevelReduced levelReduced = GetRecordFromDatabase(surveyFile, recordId) as LevelReduced;
					if (null == levelReduced)
					{
						throw new InvalidOperationException("levelReduced is not of the proper record type!");
					}
					// Peg test readings are expected to have no observed point; a PointMetadata
					// found for PointID is treated as corrupt data and throws.
					if (null != (GetRecordFromDatabase(surveyFile, levelReduced.PointID) as PointMetadata))
					{
						throw new ArgumentNullException("observedPoint has to be null for pegtest!");
					}
					LevelingCommonCode_ShowLevelReduced(surveyFile, newRecord, FigureOutTheLevelingMethod(surveyFile, levelReduced), levelReduced);
				}
			}
			else
			{
				throw new InvalidOperationException("Failed to find 4 reduced observations for PegTest!");
			}
			return newRecord;
		}

		private Record CreateLevelLoopClose(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
		{
			LevelLoopClose levelLoopClose = surveyFileRecord as LevelLoopClose;

			// The loop name is taken from the opening record that LoopID points to, so a close
			// record whose open is missing throws here.
			LevelLoopOpen levelLoopOpen = GetRecordFromDatabase(surveyFile, levelLoopClose.LoopID) as LevelLoopOpen;
			PointMetadata openingBenchmarkMetadataRecord = GetRecordFromDatabase(surveyFile, levelLoopOpen.OpeningBenchmarkID) as PointMetadata;
			// This is built but not added to the record.
			string benchmarkPointString = Strings.ControlBenchmarkPoint + ": '" + openingBenchmarkMetadataRecord.PointName + "'";

			PointMetadata benchmarkMetadataRecord = GetRecordFromDatabase(surveyFile, levelLoopClose.ClosingBenchmarkID) as PointMetadata;
			// The elevation shown is the closing benchmark's reduced elevation, not the opening
			// one's.
			PointReduction benchmarkReductionRecord = (PointReduction)GetRecordFromDatabase(surveyFile, benchmarkMetadataRecord.ReductionID);

			Record newRecord = new Record
			{
				Type = DisplayItemType.LevelLoopClose,
				RecordID = surveyFileRecord.RecordId.ID,
				Label = Strings.CloseLevelLoop,
				Text = levelLoopOpen.LoopName,
				Summary = string.IsNullOrEmpty(levelLoopClose.LoopDescription) ? null : levelLoopClose.LoopDescription,
				Deleted = surveyFileRecord.IsDeleted()
			};

			AddAttachedNoteFields(surveyFile, surveyFileRecord.RecordId.ID, newRecord.Fields);

			newRecord.AddDataField(Strings.Time, surveyFileRecord.Timestamp.FormatSurveyFileTime(), DisplayItemType.Time);
			newRecord.AddDataField(Strings.LevelLoopName, levelLoopOpen.LoopName);
			newRecord.AddDataField(Strings.Description, levelLoopClose.LoopDescription);
			newRecord.AddPointField(Strings.ControlBenchmarkPoint, benchmarkMetadataRecord, DisplayItemType.LevelBenchmark);

			newRecord.AddDataField(Strings.BenchmarkElevation, benchmarkReductionRecord.Elevation.FormatDistance());

			return newRecord;
		}

		/// <summary>
		/// The leveling method is taken from the first listed observation that resolves to a
		/// LevelObservation, with the others assumed to match. An empty list, or one with no
		/// LevelObservation in it, throws.
		/// </summary>
		private LevelObservation.LevelMethods FigureOutTheLevelingMethod(SurveyFile surveyFile, LevelReduced reducedObsv)
		{
			// All observations have the same leveling method, so just get the first one on the list
			foreach (var obsvId in reducedObsv.ObservationList)
			{
				LevelObservation obsvRecord = GetRecordFromDatabase(surveyFile, obsvId) as LevelObservation;
				if (null != obsvRecord)
				{
					return obsvRecord.Method;
				}
			}
			throw new InvalidOperationException("Cannot find leveling method!");
		}

		/// <summary>
		/// Returns the computed height of instrument as the backsight elevation. It throws if the
		/// reading is null, has no id, is not a backsight, or has no computed height of instrument.
		/// </summary>
		private double GetLevelReducedObservBacksightElev(LevelReduced reducedObserv)
		{
			if (reducedObserv == null || (null == reducedObserv.RecordId))
			{
				throw new InvalidOperationException("reducedObserv or reducedObserv.RecordId is null!");
			}
			if (LevelReduced.BacksightOrForesightTypes.Backsight != reducedObserv.BacksightOrForesight)
			{
				throw new InvalidOperationException("reducedObserv.BacksightOrForesight is not Backsight!");
			}
			if (!reducedObserv.ComputedHeightOfInstrument.HasValue)
			{
				throw new InvalidOperationException("reducedObserv.ComputedHeightOfInstrument is null!");
			}
			return reducedObserv.ComputedHeightOfInstrument.Value;
		}

		/// <summary>
		/// Throws unless the reading is a foresight with a ForesightElevation, so callers never get
		/// a missing value back.
		/// </summary>
		private double GetLevelReducedObservationForesightElev(LevelReduced reducedObserv)
		{
			if (reducedObserv == null || (null == reducedObserv.RecordId))
			{
				throw new InvalidOperationException("reducedObserv or reducedObserv.RecordId is null!");
			}
			if (LevelReduced.BacksightOrForesightTypes.Foresight != reducedObserv.BacksightOrForesight)
			{
				throw new InvalidOperationException("reducedObserv.BacksightOrForesight is not Foresight!");
			}
			if (!reducedObserv.ForesightElevation.HasValue)
			{
				throw new InvalidOperationException("reducedObserv.ForesightElevation is null!");
			}
			return reducedObserv.ForesightElevation.Value;
		}

		/// <summary>
		/// Backsight fields are added in order: elevation, BS plus, height of instrument, then
		/// distance. Missing vertical distance or height of instrument throws, while a missing
		/// horizontal distance is just left out.
		/// </summary>
		private void LevelingCommonCode_ShowLevelReduced_Helper_bs(
		Record newRecord,
		LevelReduced reducedObsv,
		bool showUnits)
		{
			// Peg test readings have no known backsight elevation, so 0 is shown in its place; any
			// other shot type must carry BacksightElevation or this throws.
			double? bsElev = (LevelReduced.ShotTypes.PegTest == reducedObsv.ShotType) ? 0d : reducedObsv.BacksightElevation;
			if (!bsElev.HasValue)
			{
				throw new InvalidOperationException("Cannot find BS elevation!");
			}

			newRecord.AddDataField(Strings.Elev, bsElev.FormatDistance(null, null, showUnits), DisplayItemType.Elevation);
			if (reducedObsv.VerticalDistance.HasValue)
			{
				newRecord.AddDataField(Strings.LevelBSPlus, reducedObsv.VerticalDistance.FormatDistance(null, null, showUnits), DisplayItemType.Elevation);
			}
			else
			{
				throw new InvalidOperationException("Cannot find reducedObsv.VerticalDistance!");
			}

			if (!reducedObsv.ComputedHeightOfInstrument.HasValue)
			{
				throw new InvalidOperationException("Cannot find reducedObsv.ComputedHeightOfInstrument!");
			}
			newRecord.AddDataField(Strings.HeightOfInstrument, reducedObsv.ComputedHeightOfInstrument.FormatDistance(null, null, showUnits), DisplayItemType.Elevation);

			if (reducedObsv.HorizontalDistanceToBacksight.HasValue)
			{
				newRecord.AddDataField(Strings.LevelHD2BS, reducedObsv.HorizontalDistanceToBacksight.FormatDistance(null, null, showUnits), DisplayItemType.Distance);
			}
		}

		/// <summary>
		/// Foresight fields are added in order: height of instrument, FS minus, elevation, then
		/// distance. A missing vertical distance is skipped here, unlike the backsight helper,
		/// which throws.
		/// </summary>
		private void LevelingCommonCode_ShowLevelReduced_Helper_FS(Record newRecord,
		LevelReduced reducedObsv,
		bool showUnits)
		{
			if (!reducedObsv.ComputedHeightOfInstrument.HasValue)
			{
				throw new InvalidOperationException("Cannot find reducedObsv.ComputedHeightOfInstrument!");
			}
			newRecord.AddDataField(Strings.HeightOfInstrument, reducedObsv.ComputedHeightOfInstrument.FormatDistance(null, null, showUnits), DisplayItemType.Elevation);

			if (reducedObsv.VerticalDistance.HasValue)
			{
				newRecord.AddDataField(Strings.LevelFSMinus, reducedObsv.VerticalDistance.FormatDistance(null, null, showUnits), DisplayItemType.Elevation);
			}

			// GetLevelReducedObservationForesightElev throws rather than returning null, so this
			// HasValue check always passes. A backsight reading passed here throws too.
			double? fsElev = GetLevelReducedObservationForesightElev(reducedObsv);
			if (fsElev.HasValue)
			{
				newRecord.AddDataField(Strings.Elev, fsElev.FormatDistance(null, null, showUnits), DisplayItemType.Elevation);
			}
			if (reducedObsv.HorizontalDistanceToForesight.HasValue)
			{
				newRecord.AddDataField(Strings.LevelHD2FS, reducedObsv.HorizontalDistanceToForesight.FormatDistance(null, null, showUnits), DisplayItemType.Distance);
			}
		}

		/// <summary>
		/// Any method not listed, including values added to the enum later, throws rather than
		/// showing a blank.
		/// </summary>
		private string GetLevelingMethodString(LevelObservation.LevelMethods method)
		{
			switch (method)
			{
				case LevelObservation.LevelMethods.ThreeWire:
					return Strings.ThreeWire;
				case LevelObservation.LevelMethods.SingleWire:
					return Strings.SingleWire;
				case LevelObservation.LevelMethods.TrigBnFn:
					return Strings.Method + " - " + Strings.LevelingTrigBnFn;
				case LevelObservation.LevelMethods.TrigBFFB:
					return Strings.Method + " - " + Strings.LevelingTrigBFFB;
				case LevelObservation.LevelMethods.Electronic:
					return Strings.Electronic;
			}
			throw new InvalidOperationException("Unknown leveling method!");
		}

		/// <summary>
		/// Unknown and any unlisted value throw; the out string is assigned only on the paths that
		/// return.
		/// </summary>
		private DisplayItemType GetLevel_ShotTypeString(LevelReduced.ShotTypes shotType, out string shotTypeString)
		{
			switch (shotType)
			{
				case LevelReduced.ShotTypes.Undefined:
					break;
				case LevelReduced.ShotTypes.TurningPoint:
					shotTypeString = Strings.LevelTP;
					return DisplayItemType.LevelTurningPoint;
				case LevelReduced.ShotTypes.BenchMark:
					shotTypeString = Strings.LevelBM;
					return DisplayItemType.LevelBenchmark;
				case LevelReduced.ShotTypes.Sideshot:
					shotTypeString = Strings.LevelSS;
					return DisplayItemType.LevelStationShot;
				case LevelReduced.ShotTypes.PegTest:
					shotTypeString = Strings.LevelPegTest;
					return DisplayItemType.LevelStaking;
				case LevelReduced.ShotTypes.Stakeout:
					shotTypeString = Strings.LevelStakeout;
					return DisplayItemType.Staking;
				case LevelReduced.ShotTypes.ControlBenchMark:
					shotTypeString = Strings.LevelCBM;
					return DisplayItemType.LevelBenchmark;
			}
			throw new InvalidOperationException("Unknown leveling shot type!");
		}
	}
}
