using System;
using System.Collections.Generic;
using System.Linq;

using SurveyFileDll;
using SurveyFileDll.Records;

using Tormero.Core;

namespace GallaZo
{
    public partial class SurveyFileDoc : EvmeriaDoc
    {
        private Tormero.Line.Line CreateLine(SurveyFile surveyFile, SurveyFileRecord record)
        {
            // Deleted records produce no line.
            if((record.RecordFlags & (uint)RecordFlags.Deleted) == (uint)RecordFlags.Deleted)
                return null;

            switch(record.Type)
            {
                case SurveyFileRecord.RecordType.Polyline:
                    var polylinepath = new Tormero.Line.Line();

                    // Every polyline begins at a stored point. When that point is deleted, the
                    // whole polyline is dropped.
                    var starting = LookupPoint(surveyFile, (PointMetadata)surveyFile.Records.Database[(record as SurveyFileDll.Records.Polyline).StartPointID]);
                    if(starting == null)
                        return null;

                    foreach(var seg in (record as SurveyFileDll.Records.Polyline).Segments)
                    {
                        switch(seg.Flags & SurveyFileDll.Records.Polyline.Segment.SegmentFlags.TypeMask)
                        {
                            case SurveyFileDll.Records.Polyline.Segment.SegmentFlags.TypeLine:
                                var ending = LookupPoint(surveyFile, (PointMetadata)surveyFile.Records.Database[seg.PointID]);
                                if(ending == null)
                                    return null;
                                polylinepath.AddSegment(new Tormero.Line.LineSegment(starting, ending));
                                // Each segment begins where the previous one ended, so the segment
                                // order in the record is the order along the line.
                                starting = ending;
                                break;
                            case SurveyFileDll.Records.Polyline.Segment.SegmentFlags.TypeArc:
                                var arc_center = new Location(seg.RadiusEasting, seg.RadiusNorthing);
                                var arc_end = LookupPoint(surveyFile, (PointMetadata)surveyFile.Records.Database[seg.PointID]);
                                if(arc_end == null)
                                    return null;

                                var arc = new Tormero.Line.ArcSegment(starting,
                                    arc_center,
                                    arc_end,
                                   ((seg.Flags & SurveyFileDll.Records.Polyline.Segment.SegmentFlags.OptionCurveLeft) == SurveyFileDll.Records.Polyline.Segment.SegmentFlags.OptionCurveLeft) ? Tormero.Core.CurveDirection.CounterClockwise : Tormero.Core.CurveDirection.Clockwise);

                                Tormero.Line.ArcSegment.CreationFlags arc_creationflags = 0;

                                // The center-known bits and the tangency bits form independent
                                // groups. Each group is mapped on its own and OR'd into one value.
                                // A combination that is not listed adds nothing, which leaves the
                                // arc with no flags from that group.
                                switch(seg.Flags & SurveyFileDll.Records.Polyline.Segment.SegmentFlags.CenterKnownMask)
                                {
                                    case SurveyFileDll.Records.Polyline.Segment.SegmentFlags.CenterKnownChordChord:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.CenterKnownChord;
                                        break;
                                    case SurveyFileDll.Records.Polyline.Segment.SegmentFlags.CenterKnownChordMidPc:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.CenterKnownChord | Tormero.Line.ArcSegment.CreationFlags.MidPC;
                                        break;
                                    case SurveyFileDll.Records.Polyline.Segment.SegmentFlags.CenterKnownRadChord:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.CenterKnownRadius | Tormero.Line.ArcSegment.CreationFlags.ChordKnown;
                                        break;
                                    case SurveyFileDll.Records.Polyline.Segment.SegmentFlags.CenterKnownRadMidPt:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.CenterKnownRadius | Tormero.Line.ArcSegment.CreationFlags.MidPT;
                                        break;
                                    default:
                                        arc_creationflags |= 0;
                                        break;
                                }

                                // The tangency group is mapped the same way. Each file value is
                                // paired with the Tormero flag it maps to, even where the two
                                // names are spelled differently.
                                switch(seg.Flags & SurveyFileDll.Records.Polyline.Segment.SegmentFlags.TangencyMask)
                                {
                                    case SurveyFileDll.Records.Polyline.Segment.SegmentFlags.TangencyInPtOutPt:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.TangencyInPtOutPt;
                                        break;
                                    case SurveyFileDll.Records.Polyline.Segment.SegmentFlags.TangencyInPtTan:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.TangencyInPtInTan;
                                        break;
                                    case SurveyFileDll.Records.Polyline.Segment.SegmentFlags.TangencyInTanOutPt:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.TangencyInPtOutTan;
                                        break;
                                    case SurveyFileDll.Records.Polyline.Segment.SegmentFlags.TangencyInTanOutTan:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.TangencyInTanOutTan;
                                        break;
                                    case SurveyFileDll.Records.Polyline.Segment.SegmentFlags.TangencyOutTan:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.TangencyOutTan;
                                        break;
                                    case SurveyFileDll.Records.Polyline.Segment.SegmentFlags.TangencyInTan:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.TangencyInTan;
                                        break;
                                    default:
                                        arc_creationflags |= 0;
                                        break;
                                }

                                // The creation flags are applied only after both flag groups have
                                // been combined.
                                arc.SetCreateParamters(arc_creationflags, null, null);

                                // The next segment starts at this arc's end point.
                                starting = arc_end;
                                polylinepath.AddSegment(arc);
                                break;
                            default:
                                // An unrecognised segment type abandons the whole line. The
                                // exception is not caught in this method and reaches the caller.
                                throw new ArgumentOutOfRangeException("Unknown polyline segment type encountered.");
                        }
                    }

                    // The record's start station, or 0 when it is absent, goes onto the first
                    // horizontal segment before Restation runs. First throws
                    // InvalidOperationException when there are no horizontal segments, for example
                    // with an empty segment list.
                    polylinepath.HorizontalSegments.First(x => true).StartStation = (record as SurveyFileDll.Records.Polyline).StartStation ?? 0;
                    polylinepath.Restation();

                    // Each grade segment copies the vertices and stations of its horizontal
                    // segment, so this loop has to run after Restation has assigned those
                    // stations.
                    foreach(var hseg in polylinepath.HorizontalSegments)
                    {
                        //Polylines are polygons and have invisible closure lines we don't necessarily need to care about
                        //until we support polygons, but if we do care at some point, it will need to be fixed.

                        polylinepath.AddSegment(new Tormero.Line.GradeSegment(hseg.Vertex1, hseg.Vertex2)
                        {
                            StartStation = hseg.StartStation,
                            EndStation = hseg.EndStation
                        });
                    }

                    return polylinepath;

                case SurveyFileRecord.RecordType.Alignment:

                    var alignment = new Tormero.Line.Line();
                    ILocation last_ending;
                    
                    ///-------------------------------------------------------------------------------------------------
                    // Starting point.
                    ///-------------------------------------------------------------------------------------------------

                    if((record as SurveyFileDll.Records.Alignment).StartPointID.IsValid)
                    {
                        // A valid StartPointID takes precedence over the stored start coordinates.
                        // When the referenced point is deleted, the alignment is dropped instead
                        // of falling back to those coordinates.
                        last_ending = LookupPoint(surveyFile, (PointMetadata)surveyFile.Records.Database[(record as SurveyFileDll.Records.Alignment).StartPointID]);
                        if(last_ending == null)
                            return null;
                    }
                    else
                        last_ending = new Tormero.Core.Location((record as SurveyFileDll.Records.Alignment).StartEasting,
                                                                (record as SurveyFileDll.Records.Alignment).StartNorthing,
                                                                (record as SurveyFileDll.Records.Alignment).StartElevation);

                    // Horizontal and vertical geometry are chained separately. Line, arc and
                    // spiral segments advance last_ending, while grade and vertical-curve segments
                    // advance only last_ending_vertical. Both chains start at the alignment's
                    // start location, and the vertical chain gets its own copy of that location.
                    var last_ending_vertical = new Tormero.Core.Location(last_ending);

                    foreach(var seg in (record as SurveyFileDll.Records.Alignment).Segments)
                    {
                        switch(seg.Flags & SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TypeMask)
                        {
                            ///-------------------------------------------------------------------------------------------------
                            // LINE segment.
                            ///-------------------------------------------------------------------------------------------------

                            case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TypeLine:
                                var next_hseg_end = new Tormero.Core.Location(seg.Easting,
                                                                              seg.Northing,
                                                                              seg.Elevation);

                                alignment.AddSegment(new Tormero.Line.LineSegment(last_ending, next_hseg_end));

                                // Only the horizontal chain advances here, and the vertical chain
                                // keeps its last end.
                                last_ending = next_hseg_end;
                                break;
                            ///-------------------------------------------------------------------------------------------------
                            // ARC segment.
                            ///-------------------------------------------------------------------------------------------------

                            case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TypeArc:
                                var center = new Location(seg.ParamA,
                                                          seg.ParamB,
                                                          seg.ParamC);
                                var arc_next_hseg_end = new Location(seg.Easting,
                                                                     seg.Northing,
                                                                     seg.Elevation);
                                var arc = new Tormero.Line.ArcSegment(last_ending,
                                    center,
                                    arc_next_hseg_end,
                                   ((seg.Flags & SurveyFileDll.Records.Alignment.Segment.SegmentFlags.OptionCurveLeft) == SurveyFileDll.Records.Alignment.Segment.SegmentFlags.OptionCurveLeft) ? Tormero.Core.CurveDirection.CounterClockwise : Tormero.Core.CurveDirection.Clockwise);

                                ///-------------------------------------------------------------------------------------------------
                                // Decode Flags.
                                ///-------------------------------------------------------------------------------------------------

                                Tormero.Line.ArcSegment.CreationFlags arc_creationflags = 0;

                                // The same center-known mapping is used for polyline arcs. Any
                                // unlisted combination contributes no flags.
                                switch(seg.Flags & SurveyFileDll.Records.Alignment.Segment.SegmentFlags.CenterKnownMask)
                                {
                                    case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.CenterKnownChordChord:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.CenterKnownChord;
                                        break;
                                    case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.CenterKnownChordMidPc:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.CenterKnownChord | Tormero.Line.ArcSegment.CreationFlags.MidPC;
                                        break;
                                    case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.CenterKnownRadChord:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.CenterKnownRadius | Tormero.Line.ArcSegment.CreationFlags.ChordKnown;
                                        break;
                                    case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.CenterKnownRadMidPt:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.CenterKnownRadius | Tormero.Line.ArcSegment.CreationFlags.MidPT;
                                        break;
                                    default:
                                        arc_creationflags |= 0;
                                        break;
                                }

                                // The same tangency mapping is used for polyline arcs.
                                switch(seg.Flags & SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TangencyMask)
                                {
                                    case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TangencyInPtOutPt:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.TangencyInPtOutPt;
                                        break;
                                    case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TangencyInPtTan:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.TangencyInPtInTan;
                                        break;
                                    case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TangencyInTanOutPt:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.TangencyInPtOutTan;
                                        break;
                                    case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TangencyInTanOutTan:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.TangencyInTanOutTan;
                                        break;
                                    case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TangencyOutTan:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.TangencyOutTan;
                                        break;
                                    case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TangencyInTan:
                                        arc_creationflags |= Tormero.Line.ArcSegment.CreationFlags.TangencyInTan;
                                        break;
                                    default:
                                        arc_creationflags |= 0;
                                        break;
                                }

                                ///-------------------------------------------------------------------------------------------------
                                // Set Optional parameters
                                ///-------------------------------------------------------------------------------------------------

                                arc.SetCreateParamters(arc_creationflags, null, null);                            

                                alignment.AddSegment(arc);
                                last_ending = arc_next_hseg_end;
                                break;

                            ///-------------------------------------------------------------------------------------------------
                            // Spiral Segment
                            ///-------------------------------------------------------------------------------------------------

                            case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TypeSpiralClothoid:
                            case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TypeSpiralCubic:
                            case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TypeSpiralBloss:
                            case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TypeSpiralKorean:
                            case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TypeSpiralNSW:
                                var srl_next_hseg_end = new Tormero.Core.Location(seg.Easting,
                                                                                  seg.Northing,
                                                                                  seg.Elevation);

                                // A missing ParamB or ParamC throws before the spiral is built.
                                // Because of this, the "?? 0" fallbacks below only ever take
                                // effect for ParamA.
                                if(null == seg.ParamB)
                                {
                                    throw new InvalidOperationException("spiral length is zero!");
                                }
                                if(null == seg.ParamC)
                                {
                                    throw new InvalidOperationException("spiral radius is zero!");
                                }

                                var subtype = Tormero.Line.SpiralSegment.SpiralSubType.Clothoid;
                                // The low four bits of the flags pick the spiral subtype. Only 3,
                                // 8, 9, 10 and 11 are accepted, and any other value throws, so the
                                // initial value assigned above is always either overwritten or
                                // never used.
                                if(3 == ((int)seg.Flags & 0xF))
                                {
                                    subtype = Tormero.Line.SpiralSegment.SpiralSubType.Clothoid;
                                }
                                else if(8 == ((int)seg.Flags & 0xF))
                                {
                                    subtype = Tormero.Line.SpiralSegment.SpiralSubType.Cubic;
                                }
                                else if(9 == ((int)seg.Flags & 0xF))
                                {
                                    subtype = Tormero.Line.SpiralSegment.SpiralSubType.Bloss;
                                }
                                else if(10 == ((int)seg.Flags & 0xF))
                                {
                                    subtype = Tormero.Line.SpiralSegment.SpiralSubType.KoreanCubicParabola;
                                }
                                else if(11 == ((int)seg.Flags & 0xF))
                                {
                                    subtype = Tormero.Line.SpiralSegment.SpiralSubType.NSWCubicParabola;
                                }
                                else
                                {
                                    throw new InvalidOperationException("Unknown spiral subtype!");
                                }

                                var srl = new Tormero.Line.SpiralSegment(subtype,
                                                                         last_ending,
                                                                         srl_next_hseg_end,
                                                                         seg.ParamA ?? 0,
                                                                         seg.ParamB ?? 0,
                                                                         seg.ParamC ?? 0,
                                                                         ((seg.Flags & SurveyFileDll.Records.Alignment.Segment.SegmentFlags.OptionStartFlat) != 0) ? true : false,
                                                                         ((seg.Flags & SurveyFileDll.Records.Alignment.Segment.SegmentFlags.OptionCurveLeft) == SurveyFileDll.Records.Alignment.Segment.SegmentFlags.OptionCurveLeft) ? Tormero.Core.CurveDirection.CounterClockwise : Tormero.Core.CurveDirection.Clockwise);

                                alignment.AddSegment(srl);
                                last_ending = srl_next_hseg_end;

                                break;

                            case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TypeVLine:
                                var grade_end_vertex = new Tormero.Core.Location(seg.Easting,
                                                                            seg.Northing,
                                                                            seg.Elevation);
                                // For vertical segments, ParamA holds the start station, and it is
                                // 0 when absent. Each vertical segment starts at the previous
                                // vertical end.
                                var grade = new Tormero.Line.GradeSegment(last_ending_vertical, grade_end_vertex)
                                {
                                    StartStation = seg.ParamA ?? 0
                                };
                                alignment.AddSegment(grade);

                                last_ending_vertical = grade_end_vertex;
                                break;

                            case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TypeVArc:
                                var prc_end_vertex = new Tormero.Core.Location(seg.Easting,
                                                                            seg.Northing,
                                                                            seg.Elevation);

                                // A missing start grade or end grade is read as 0.
                                var prc = new Tormero.Line.ParabolicCurveSegment(last_ending_vertical, prc_end_vertex, seg.StartGrade ?? 0, seg.EndGrade ?? 0)
                                {
                                    StartStation = seg.ParamA ?? 0
                                };

                                alignment.AddSegment(prc);

                                last_ending_vertical = prc_end_vertex;
                                break;


                            case SurveyFileDll.Records.Alignment.Segment.SegmentFlags.TypeVCirCurve:
                                var cur_end_vertex = new Tormero.Core.Location(seg.Easting,
                                                                            seg.Northing,
                                                                            seg.Elevation);

                                // The radius is required, so a null value throws instead of
                                // building a curve with a radius of 0.
                                if(null == seg.ParamC)
                                    throw new InvalidOperationException("vertical circular curve's radius is null!");

                                var cur = new Tormero.Line.CircularCurveSegment(last_ending_vertical, 
                                                                                cur_end_vertex, 
                                                                                seg.StartGrade ?? 0, 
                                                                                seg.EndGrade ?? 0, 
                                                                                seg.ParamC ?? 0)
                                {
                                    StartStation = seg.ParamA ?? 0
                                };

                                alignment.AddSegment(cur);

                                last_ending_vertical = cur_end_vertex;
                                break;

                            default:
                                // An unrecognised segment type abandons the whole alignment.
                                throw new NotImplementedException("Unknown segment type!");
                        }
                    }

                    // As with polylines, the start station is applied to the first horizontal
                    // segment and then the alignment is restationed. An alignment with no line,
                    // arc or spiral segments makes First throw.
                    alignment.HorizontalSegments.First(x => true).StartStation = (record as SurveyFileDll.Records.Alignment).StartStation ?? 0;
                    alignment.Restation();

                    return alignment;
            }
            // Record types other than polylines and alignments produce no line.
            return null;
        }

        /// <summary>
        /// A deleted point yields null, which makes the calling line return null. Otherwise the
        /// point is found by name in _PointsList, so points have to be loaded before the lines that
        /// refer to them.
        /// </summary>
        private IEvmeriaPoint LookupPoint(SurveyFile surveyFile, PointMetadata metadata)
        {
            if((metadata.RecordFlags & (uint)RecordFlags.Deleted) == (uint)RecordFlags.Deleted)
                return null;

            return this._PointsList[metadata.PointName];
        }

        /// <summary>
        /// Returns null for a deleted point or for a point whose reduction record cannot be found.
        /// Otherwise it returns the point with its layer taken from the reduction.
        /// </summary>
        private SurveyFilePoint CreatePoint(SurveyFile surveyFile, PointMetadata metadata)
        {
            SurveyFilePoint ret = null;

            if((metadata.RecordFlags & (uint)RecordFlags.Deleted) == (uint)RecordFlags.Deleted)
                return ret;

            // GetRecordFromDatabase returns null for an unknown id, and the cast lets that null
            // through to the check below.
            var reduction = (SurveyFileDll.Records.PointReduction)GetRecordFromDatabase(surveyFile, metadata.ReductionID);
            if(reduction != null)
            {
                ret = new SurveyFilePoint(this, metadata, reduction);
                if(ret != null)
                    ret.MyLayer = GetDocLayer(surveyFile, reduction);
            }

            return ret;
        }

        /// <summary>
        /// Copies the job's unit, azimuth and grid settings into the static formatting defaults,
        /// which affects all later formatting. A null units or projection record, or any value not
        /// listed, leaves the existing default unchanged.
        /// </summary>
        private void SetFormatDefaultsFromSurveyFile()
        {
            if(CurrentUnits != null)
            {
                switch(CurrentUnits.AngleUnits)
                {
                    case SurveyFileDll.Records.Units.AngleUnit.Degree:
                        Tormero.DataExchange.FormatExtensions.DefaultAngleUnit = Tormero.DataExchange.AngleUnits.Degree;
                        break;

                    case SurveyFileDll.Records.Units.AngleUnit.Grad:
                        Tormero.DataExchange.FormatExtensions.DefaultAngleUnit = Tormero.DataExchange.AngleUnits.Grad;
                        break;

                    case SurveyFileDll.Records.Units.AngleUnit.Mils:
                        Tormero.DataExchange.FormatExtensions.DefaultAngleUnit = Tormero.DataExchange.AngleUnits.Mil;
                        break;
                }

                switch(CurrentUnits.DistanceUnits)
                {
                    case SurveyFileDll.Records.Units.DistanceUnit.UsFeet:
                        Tormero.DataExchange.FormatExtensions.DefaultDistanceUnit = Tormero.DataExchange.DistanceUnits.UsFeet;
                        break;

                    case SurveyFileDll.Records.Units.DistanceUnit.InternationalFeet:
                        Tormero.DataExchange.FormatExtensions.DefaultDistanceUnit = Tormero.DataExchange.DistanceUnits.InternationalFeet;
                        break;

                    case SurveyFileDll.Records.Units.DistanceUnit.Meters:
                        Tormero.DataExchange.FormatExtensions.DefaultDistanceUnit = Tormero.DataExchange.DistanceUnits.Meters;
                        break;
                }

                switch(CurrentUnits.TemperatureUnits)
                {
                    case Units.TemperatureUnit.Farenheit:
                        Tormero.DataExchange.FormatExtensions.DefaultTemperatureUnit = Tormero.DataExchange.TemperatureUnits.Fahrenheit;
                        break;

                    case Units.TemperatureUnit.Celcius:
                        Tormero.DataExchange.FormatExtensions.DefaultTemperatureUnit = Tormero.DataExchange.TemperatureUnits.Celcius;
                        break;
                }

                switch(CurrentUnits.AirPressureUnits)
                {
                    case Units.AirPressureUnit.Bars:
                        Tormero.DataExchange.FormatExtensions.DefaultAirPressureUnit = Tormero.DataExchange.AirPressureUnits.Bars;
                        break;

                    case Units.AirPressureUnit.InHg:
                        Tormero.DataExchange.FormatExtensions.DefaultAirPressureUnit = Tormero.DataExchange.AirPressureUnits.InHg;
                        break;

                    case Units.AirPressureUnit.Hpa:
                        Tormero.DataExchange.FormatExtensions.DefaultAirPressureUnit = Tormero.DataExchange.AirPressureUnits.Hpa;
                        break;
                }
            }

            if(this.CurrentProjection != null)
            {
                switch(CurrentProjection.AzimuthDirection)
                {
                    case Projection.AzimuthFormats.Quadrants:
                        Tormero.DataExchange.FormatExtensions.DefaultAzimuthFormat = Tormero.DataExchange.AzimuthFormats.Quadrants;
                        break;

                    case Projection.AzimuthFormats.DecimalDegrees:
                        Tormero.DataExchange.FormatExtensions.DefaultAzimuthFormat = Tormero.DataExchange.AzimuthFormats.Bearing;
                        break;
                }

                switch(CurrentProjection.ProjectionGridOrientation)
                {
                    case Projection.GridOrientation.Left:
                        Tormero.DataExchange.FormatExtensions.DefaultGridDirection = Tormero.DataExchange.GridOrientations.GridLeft;
                        break;

                    case Projection.GridOrientation.Right:
                        Tormero.DataExchange.FormatExtensions.DefaultGridDirection = Tormero.DataExchange.GridOrientations.GridRight;
                        break;

                    case Projection.GridOrientation.North:
                        Tormero.DataExchange.FormatExtensions.DefaultGridDirection = Tormero.DataExchange.GridOrientations.GridNorth;
                        break;

                    case Projection.GridOrientation.Azimuth:
                        Tormero.DataExchange.FormatExtensions.DefaultGridDirection = Tormero.DataExchange.GridOrientations.GridAz;
                        break;
                }
            }
        }

        private Tormero.Core.Record CreateRecord(SurveyFile surveyFile, SurveyFileRecord surveyFileRecord)
        {
            // Every record is converted inside one try block, so a failure in any single record
            // skips only that record.
            try
            {
                switch(surveyFileRecord.Type)
                {
                    case SurveyFileRecord.RecordType.Note:
                        return CreateNote(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.Units:
                        return CreateUnits(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.Projection:
                        return CreateProjection(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.PointKeyin:
                        return CreatePointKeyin(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.ExternalFile:
                        return CreateExternalFile(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.StationSetupV1:
                        return CreateStationSetupV1(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.OpticalInstrumentV1:
                        return CreateOpticalInstrumentV1(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.OpticalTargetV1:
                        return CreateOpticalTargetV1(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.OpticalObservation:
                        {
                            // Check shots are left out of the document. The metadata is fetched
                            // before the classification is tested.
                            var optobs = surveyFileRecord as SurveyFileDll.Records.OpticalObservation;
                            optobs.GetMetadata(surveyFile);
                            if(SurveyFileDll.Records.OpticalObservation.ClassificationType.Check == optobs.Classification)
                            {
                                return null;
                            }
                            return CreateOpticalObservation(surveyFile, surveyFileRecord);
                        }
                    case SurveyFileRecord.RecordType.GnssBase:
                        return CreateGnssBase(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.GnssControl:
                        return CreateGnssControl(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.GnssAntenna:
                        return CreateGnssAntenna(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.GnssAntenna_V1:
                        return CreateGnssAntenna_V1(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.GnssInstrument:
                        return CreateGnssInstrument(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.GnssObservationV1:
                        return CreateGnssObservationV1(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.OpticalOffsetDistance:
                        return CreateOpticalOffsetDistance(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.OpticalOffsetAngle:
                        return CreateOpticalOffsetAngle(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.GnssObservationCoordinateV1:
                        return CreateGnssObservationCoordinateV1(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.PointInDirection:
                        return CreatePointInDirection(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.GnssOffset:
                        return CreateGnssOffset(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.ShootFromTwoEnds:
                        return CreateShootFromTwoEnds(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.StakeoutPoint:
                        return CreateStakeoutPoint(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.StakeoutLine:
                        return CreateStakeoutLine(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.RemoteElevation:
                        return CreateRemoteElevation(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.Adjustments:
                        return CreateAdjustments(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.StakeoutSlope:
                        return CreateStakeoutSlope(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.StakeoutPointSlope:
                        return CreateStakeoutPointSlope(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.OpticalTarget:
                        return CreateOpticalTarget(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.OpticalInstrument:
                        return CreateOpticalInstrument(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.LevelLoopOpen:
                        return CreateLevelLoopOpen(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.LevelPegTest:
                        return CreateLevelPegTest(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.LevelLoopClose:
                        return CreateLevelLoopClose(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.LevelReduced:
                        return CreateLevelReduced(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.PointVerticalKeyin:
                        return CreatePointVerticalKeyin(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.LevelStakeout:
                        return CreateLevelStakeout(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.DualPrismOffset:
                        return CreateDualPrismOffset(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.StationSetupV2:
                        return CreateStationSetupV2(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.StationSetup:
                        return CreateStationSetup(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.GnssObservation:
                        return CreateGnssObservation(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.GnssObservationCoordinate:
                        return CreateGnssObservationCoordinate(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.GnssDistDistOffsetV1:
                        return CreateGnssDistDistOffsetV1(surveyFile, surveyFileRecord);
                    case SurveyFileRecord.RecordType.GnssDistDistOffset:
                        return CreateGnssDistDistOffset(surveyFile, surveyFileRecord);
                    default:
                        break;
                }
            }
            catch(Exception)
            {
                //no-op, because throwing an exception here means that something went badly wrong while processing that record
                //(likely something is invalid or missing), and therefore this whole record should be skipped and ignored.
                //return null acts the same
                return null;
            }

            return null;
        }

        /// <summary>
        /// Wraps a raw id in a DbId for the lookup below.
        /// </summary>
        private SurveyFileRecord GetRecordFromDatabase(SurveyFile surveyFile, uint id)
        {
            return GetRecordFromDatabase(surveyFile, new DbId(id));
        }

        /// <summary>
        /// Returns null for an id that is not in the database, so callers have to handle a missing
        /// record rather than an exception.
        /// </summary>
        private SurveyFileRecord GetRecordFromDatabase(SurveyFile surveyFile, DbId dbid)
        {
            if(surveyFile.Records.Database.ContainsKey(dbid))
                return surveyFile.Records.Database[dbid];
            return null;
        }

        /// <summary>
        /// Wraps the raw record id in a DbId and passes it on to the DbId overload.
        /// </summary>
        private void AddAttachedNoteFields(SurveyFile surveyFile, uint recordID, List<DisplayItem> fields, uint indent = 0)
        {
            AddAttachedNoteFields(new DbId(recordID), fields, indent);
        }
    }
}
