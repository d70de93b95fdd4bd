/*
 * Stores an alignment as two ordered lists: horizontal segments for the plan and vertical segments
 * for the profile. Queries walk these lists in the order the segments were added. Station lookups
 * return the first segment whose ContainsStation accepts the station. Interpolate and
 * StationLocations take the plan position from the horizontal segment and the elevation from the
 * matching vertical segment. Offset builds a new Line from each segment's offset copy and joins
 * neighbours at shared corners through ExtendedSegmentIntersect. Stations are read from the
 * segments as stored, and Restation rewrites them in place on the stored segment objects.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Tormero.Core;

namespace Tormero.Line
{
	/// <summary>
	/// Line is an array of Segments that has convenience method to display and perform computations.
	/// </summary>
	public class Line : IDrawable
	{
        /// <summary>
        /// Horizontal segments of the line.
        /// </summary>
        protected List<IHorizontalSegment> _HorizontalSegments = new List<IHorizontalSegment>();

        /// <summary>
        /// Vertical segments of the line.
        /// </summary>
        protected List<IVerticalSegment> _VerticalSegments = new List<IVerticalSegment>();

        /// <summary>
        /// Both segment lists start empty; segments only enter through the AddSegment overloads.
        /// </summary>
        public Line()
        {
        }

        /// <summary>
        /// Add a new segment to the line.
        /// </summary>
        /// <param name="segment">Segment to add.</param>
        /// <exception cref="ArgumentNullException">
        /// Segment can't be null.
        /// </exception>
        public void AddSegment(IHorizontalSegment segment)
        {
            if (segment == null)
                throw new ArgumentNullException("segment cannot be null!");
            // Segments are appended at the end, and this order is the order every traversal uses.
            // It is also what FirstLocation, LastLocation, StartStation and EndStation read from.
            this._HorizontalSegments.Add(segment);
        }

        /// <summary>
        /// Add a new segment to the line.
        /// </summary>
        /// <param name="segment">Segment to add.</param>
        /// <exception cref="ArgumentNullException">
        /// Segment can't be null.
        /// </exception>
        public void AddSegment(IVerticalSegment segment)
        {
			if (segment == null)
				throw new ArgumentNullException("segment cannot be null!");
            // Profile segments are kept apart from plan segments, so they never affect
            // FirstLocation, Area, Extents or drawing.
            this._VerticalSegments.Add(segment);
        }

        /// <summary>
        /// Remove all the segments.
        /// </summary>
        public void RemoveAll()
        {
            // Both lists are emptied, so the station-based queries afterwards find no segment and
            // the location properties return null or 0.
            this._HorizontalSegments.Clear();
            this._VerticalSegments.Clear();
        }

        /// <summary>
        /// Verify all the nodes of each azimuth.
        /// </summary>
        public bool VerifyNodes()
        {
            // Plan segments are checked before profile segments, and the first failing segment
            // ends the check. A line with no segments of either kind passes.
            foreach (var segment in this._HorizontalSegments)
            {
                if (segment.VerifyNodes() == false)
                    return false;
            }
            foreach (var segment in this._VerticalSegments)
            {
                if (segment.VerifyNodes() == false)
                    return false;
            }
            return true;
        }

        public bool HasHorizontal()
        {
            return this._HorizontalSegments.Count > 0;
        }

        public bool HasVertical()
        {
            return this._VerticalSegments.Count > 0;
        }

        /// <summary>
        /// Perform an equivelancy test between two lines.
        /// </summary>
        /// <param name="lhs">Object to compare against.</param>
        /// <returns>True if this and the compared object match all members.  False otherwise.</returns>
        public bool IsEqual(Line lhs)
		{
            // The counts are compared first, so the paired walks below always run out together.
            // The comparison is positional, so the same segments stored in a different order make
            // the lines unequal. Two empty lines are equal.
            if (this._HorizontalSegments.Count != lhs._HorizontalSegments.Count ||
                this._VerticalSegments.Count != lhs._VerticalSegments.Count)
                return false;

            using (var leftHorizs = this._HorizontalSegments.GetEnumerator())
            {
                using (var rightHorizs = lhs._HorizontalSegments.GetEnumerator())
                {
                    // Both enumerators advance in lockstep, and each pair is compared with the
                    // segment's own IsEqual.
                    bool l = leftHorizs.MoveNext();
                    bool r = rightHorizs.MoveNext();
                    while (l && r) {
                        if (leftHorizs.Current.IsEqual(rightHorizs.Current) == false)
                            return false;
                        l = leftHorizs.MoveNext();
                        r = rightHorizs.MoveNext();
                    }
                }
            }
            using (var leftVerts = this._VerticalSegments.GetEnumerator())
            {
                using (var rightVerts = lhs._VerticalSegments.GetEnumerator())
                {
                    bool l = leftVerts.MoveNext();
                    bool r = rightVerts.MoveNext();
                    while (l && r)
                    {
                        if (leftVerts.Current.IsEqual(rightVerts.Current) == false)
                            return false;
                        l = leftVerts.MoveNext();
                        r = rightVerts.MoveNext();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Each plan segment's OffsetSegment copy is joined to the copy before it, and a null copy
        /// or a failed join makes the whole result null. The result has no profile segments. An arc
        /// followed by a straight moves the straight's start to the arc's end, and a straight
        /// followed by an arc moves the straight's end to the arc's start. Every other pair is
        /// mitred at the extended intersection. Because ExtendedSegmentIntersect handles only lines
        /// and arcs, a spiral joined to anything gives null.
        /// </summary>
        public Line Offset(double offset)
        {
            var result = new Line();
            IHorizontalSegment previousSegment = null;
            foreach (var currentSegment in this.HorizontalSegments)
            {
                var currentOffset = currentSegment.OffsetSegment(offset);
                if (currentOffset == null)
                    return null;

                if (previousSegment != null)
                {
                    // finish up any adjacent segments if possible
                    if (previousSegment is ArcSegment && currentOffset is LineSegment)
                    {
                        // +-+-0
                        currentOffset.Vertex1 = new Location(previousSegment.Vertex2);
                    }
                    else if (previousSegment is LineSegment && currentOffset is ArcSegment)
                    {
                        // 0-+-+
                        previousSegment.Vertex2 = new Location(currentOffset.Vertex1);
                    }
                    else
                    {
                        // For two arcs, the side of the shared end point relative to the line
                        // through both centres picks which of the two circle crossings is kept.
                        // Right is the default and is not used by straight-straight joins.
                        var sideType = Side.Right;
                        if (previousSegment is ArcSegment && currentOffset is ArcSegment)
                        {
                            sideType = VectorMath.SideOfLine(previousSegment.Vertex2, (previousSegment as ArcSegment).RadiusPoint,
                                (currentOffset as ArcSegment).RadiusPoint);
                        }

                        // attempt to mitre the two lines for tighter fit
                        var intersect = this.ExtendedSegmentIntersect(previousSegment, currentOffset, sideType);
                        if (intersect == null)
                            return null;
                        // Each end gets its own copy of the intersection, so the two segments
                        // share a position but not a Location object.
                        previousSegment.Vertex2 = new Location(intersect);
                        currentOffset.Vertex1 = new Location(intersect);
                    }
                }

                // add new segment
                if (currentOffset != null)
                {
                    // Only joined copies are added, so result keeps the same count and order as
                    // this line's plan segments.
                    result.AddSegment(currentOffset);
                    previousSegment = currentOffset;
                }
            }

            // attempt to close and resize to close off polygon
            if (this.IsHorizontalClosed())
            {
                // The original count can index result because every segment was either added or
                // caused an early return. The closing join always mitres, even when an arc meets a
                // straight.
                var firstSegment = result._HorizontalSegments[0];
                var lastSegment = result._HorizontalSegments[this._HorizontalSegments.Count - 1];
                var sideType = Side.Right;
                // previousSegment is the last copy added, so this tests the same segment as
                // lastSegment.
                if (previousSegment is ArcSegment && firstSegment is ArcSegment)
                {
                    sideType = VectorMath.SideOfLine(lastSegment.Vertex2, (lastSegment as ArcSegment).RadiusPoint,
                        (firstSegment as ArcSegment).RadiusPoint);
                }
                var intersect = this.ExtendedSegmentIntersect(lastSegment, firstSegment, sideType);
                if (intersect == null)
                    return null;
                lastSegment.Vertex2 = new Location(intersect);
                firstSegment.Vertex1 = new Location(intersect);
            }

            return result;
        }

        /// <summary>
        /// Closure means the first start and the last end coincide within 0.0001 as judged by
        /// Compare. FirstLocation is null on a line with no plan segments, so this needs at least
        /// one.
        /// </summary>
        public bool IsHorizontalClosed()
        {
            return this.FirstLocation.Compare(this.LastLocation, 0.0001, null);
        }

        /// <summary>
        /// A null station finds nothing. Where segment ranges touch or overlap, the earlier segment
        /// in list order is returned.
        /// </summary>
        public IHorizontalSegment FindHorizontalSegment(double? atStation)
        {
            if (atStation.HasValue == false)
                return null;
            foreach (var segment in this.HorizontalSegments)
            {
                if (segment.ContainsStation(atStation.Value))
                    return segment;
            }
            return null;
        }

        /// <summary>
        /// The lookup matches FindHorizontalSegment but searches the profile list.
        /// </summary>
        public IVerticalSegment FindVerticalSegment(double? atStation)
        {
            if (atStation.HasValue == false)
                return null;
            foreach (var segment in this.VerticalSegments)
            {
                if (segment.ContainsStation(atStation.Value))
                    return segment;
            }
            return null;
        }

        /// <summary>
        /// Determine the area of the enclosed alignment.
        /// </summary>
        public double? Area
        {
            get
            {
                // No segments, or one lone straight, encloses nothing, so there is no area.
                if (this._HorizontalSegments.Count == 0)
                    return null;
                if (this._HorizontalSegments.Count == 1 && this._HorizontalSegments[0] is LineSegment)
                    return null;
                // This applies the shoelace formula over the chords, positive for a
                // counter-clockwise loop. Each arc or spiral then adds its circular segment area,
                // which is negated for right (clockwise) turns, so that the bulge is added or
                // removed to match the turn.
                double? total = 0;
                foreach(var segment in this.HorizontalSegments)
                {
                    const double value = 0.5;
                    // This term is x1·y2 − y1·x2, halved below. Worked example: a square with
                    // corners (0,0), (2,0), (2,2), (0,2) gives 0, 2, 2 and 0, so the total is 4.
                    var tremArea1 = segment.Vertex1.X * segment.Vertex2.Y;
                    var tremArea2 = segment.Vertex1.Y * segment.Vertex2.X;
                    var tremArea = tremArea1 - tremArea2;
                    var fault = value * tremArea;
                    double? circSegmentArea = 0;
                    if (segment is ArcSegment)
                    {
                        // The magnitude comes from Abs, so the sign depends only on TurnDirection
                        // and not on how the segment reports its area.
                        circSegmentArea = ((segment as ArcSegment).SegmentArea).Abs();
                        if ((segment as ArcSegment).TurnDirection == CurveDirection.Right)
                        {
                            circSegmentArea = -circSegmentArea;
                        }
                    }
                    else if (segment is SpiralSegment)
                    {
                        circSegmentArea = ((segment as SpiralSegment).SegmentArea).Abs();
                        if ((segment as SpiralSegment).TurnDirection == CurveDirection.Right)
                        {
                            circSegmentArea = -circSegmentArea;
                        }
                    }
                    total = total + (fault + circSegmentArea);
                }

                // This closing chord runs from the last point back to the first. It contributes 0
                // on a closed loop and closes the polygon on an open line.
                var tremFinalArea1 = this.LastLocation.X * this.FirstLocation.Y;
                var tremFinalArea2 = this.LastLocation.Y * this.FirstLocation.X;
                var tremFinalArea = tremFinalArea1 - tremFinalArea2;
                const double finalValue = 0.5;
                var finalFault = finalValue * tremFinalArea;
                total = total + finalFault;
                // The absolute value makes a clockwise loop, whose shoelace sum is negative,
                // report the same area as a counter-clockwise one.
                total = total.Abs();
                return total;
            }
        }

        /// <summary>
        /// Get the first location of the line.
        /// </summary>
        public ILocation FirstLocation
        {
            get
            {
                // An empty plan list gives null rather than throwing.
                if (this._HorizontalSegments.Count > 0)
                    return this._HorizontalSegments[0].Vertex1;
                return null;
            }
        }

        /// <summary>
        /// Get the last location of the line.
        /// </summary>
        public ILocation LastLocation
        {
            get
            {
                // The last segment's end point is used, whether or not the line is closed.
                if (this._HorizontalSegments.Count > 0)
                    return this._HorizontalSegments[this._HorizontalSegments.Count - 1].Vertex2;
                return null;
            }
        }

        /// <summary>
        /// Get the start station of the line.
        /// </summary>
        public double StartStation
        {
            get
            {
                // An empty plan list gives 0, which cannot be told apart from a line that really
                // starts at station 0.
                if (this._HorizontalSegments.Count > 0)
                    return this._HorizontalSegments[0].StartStation;
                return default(double);
            }
        }

        /// <summary>
        /// Get the end station of the line.
        /// </summary>
        public double EndStation
        {
            get
            {
                // The last segment's stored EndStation is returned, so it is current only after
                // Restation or after segments were given consistent stations.
                if (this._HorizontalSegments.Count > 0)
                    return this._HorizontalSegments[this._HorizontalSegments.Count - 1].EndStation;
                return default(double);
            }
        }

        /// <summary>
        /// Get the total length of the horizontal alignment.
        /// </summary>
        public double? HorizontalLength
        {
            get
            {
                // The sum is nullable, so a single segment with a null Length makes the whole
                // length null. An empty list gives 0.
                double? result = 0;
                foreach (var segment in this.HorizontalSegments)
                {
                    result = result + segment.Length;
                }
                return result;
            }
        }

        public double? Perimeter
        {
            get
            {
                var result = this.HorizontalLength;
                // The straight closing distance from the last point back to the first is added; it
                // is about 0 for a closed line. This needs at least one plan segment, because
                // FirstLocation is null otherwise.
                var length = this.FirstLocation.HorizontalDistance(this.LastLocation);
                if (result.HasValue && length.HasValue)
                    return result.Value + length.Value;
                return null;
            }
        }

        /// <summary>
        /// Get the total length of the vertical alignment.
        /// </summary>
        public double? VerticalLength
        {
            get
            {
                // Profile length sums each vertical segment's own Length, with the same null rule
                // as HorizontalLength.
                double? result = 0;
                foreach (var segment in this.VerticalSegments)
                {
                    result = result + segment.Length;
                }
                return result;
            }
        }

        /// <summary>
        /// Determine if the line has any curves.
        /// </summary>
        public bool HasCurves
        {
            get
            {
                foreach (var segment in this.HorizontalSegments)
                {
                    // The check stops at the first arc or spiral. Straights and any other segment
                    // kinds do not count as curves.
                    if (segment is ArcSegment ||
                        segment is SpiralSegment)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Determine of the line has any spirals.
        /// </summary>
        public bool HasSpirals
        {
            get
            {
                foreach (var segment in this.HorizontalSegments)
                {
                    if (segment is SpiralSegment)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Restation all stations within the line.
        /// </summary>
        public void Restation()
        {
            // The first segment keeps its start station, and each later one starts where the
            // previous ended; a null Length counts as 0. Worked example: a start of 100 with
            // lengths 50 and 30 gives 100–150 and 150–180.
            if (_HorizontalSegments.Count > 0)
            {
                double station = _HorizontalSegments[0].StartStation;
                foreach (var segment in this.HorizontalSegments)
                {
                    segment.StartStation = station;
                    station = station + (segment.Length ?? 0);
                    segment.EndStation = station;
                }
            }
            if (_VerticalSegments.Count > 0)
            {
                double station = _VerticalSegments[0].StartStation;
                foreach (var segment in this.VerticalSegments)
                {
                    segment.StartStation = station;
                    // Profile segments advance by the plan distance between their vertices, not by
                    // their Length, so profile stations match plan stations.
                    station = station + (segment.Vertex1.HorizontalDistance(segment.Vertex2) ?? 0);
                    segment.EndStation = station;
                }
            }
        }

        /// <summary>
        /// Get an interpolated location along the entirety of the line.
        /// </summary>
        /// <param name="station">Station along the horizontal segment to gather the location.</param>
        /// <param name="normals">Normals at this location.</param>
        /// <returns>The 3D location at the station.</returns>
        public ILocation Interpolate(double station, out UnitNormals normals)
        {
            var segment = this.FindHorizontalSegment(station);
            if (segment != null)
            {
                // The normals come from the plan segment at the interpolated point.
                var np = segment.Interpolate(station);
                normals = segment.GetUnitNormals(np);

                double? elevation = 0, grade = 0;
                // The elevation replaces Z only when a profile segment covers the station and
                // reports success. Otherwise Z keeps whatever the plan interpolation set.
                if (this.ElevationAndGradeAtStation(station, out elevation, out grade))
                {
                    np.Z = elevation;
                }

                return np;
            }
            // When no plan segment covers the station, the caller gets default normals and a null
            // location.
            normals = new UnitNormals();
            return null;
        }

        public bool ElevationAndGradeAtStation(double station, out double? elevation, out double? grade)
        {
            var vertSegment = this.FindVerticalSegment(station);
            if (vertSegment != null)
            {
                // The profile segment fills both outs. On failure they are reset below, so the
                // caller never sees partial values.
                if (vertSegment.ElevationAndGradeAtStation(station, out elevation, out grade))
                {
                    return true;
                }
            }
            elevation = default(double?);
            grade = default(double?);
            return false;
        }

        public bool StationOffsetOfPoint(ILocation point, out double? station, out double? offset,
            out ILocation projection, out IHorizontalSegment closestSegment)
        {
            // This large start value lets the first real offset always win. The strict less-than
            // test keeps the earlier segment when two offsets tie.
            double? smallestOffset = 1e307;
            var foundMatch = false;
            station = default(double?);
            offset = default(double?);
            projection = null;
            closestSegment = null;
            foreach (var segment in this.HorizontalSegments)
            {
                double? testStation, testOffset;
                ILocation testProjection;
                if (segment.StationOffsetOfPoint(point, out testStation, out testOffset, out testProjection))
                {
                    // Only segments that accept the point compete, and the one with the smallest
                    // absolute offset supplies every out value.
                    if (testOffset.Abs() < smallestOffset && testOffset != null)
                    {
                        smallestOffset = testOffset.Abs();
                        offset = testOffset;
                        station = testStation;
                        projection = testProjection;
                        closestSegment = segment;
                        foundMatch = true;
                    }
                }
            }
            return foundMatch;
        }

        /// <summary>
        /// Two passes locate a point that no segment reaches by projection. The first pass tests
        /// each corner between consecutive segments of non-zero length whose directions differ, and
        /// matches a point lying in the gap outside the corner to that corner. The second pass, run
        /// only if no corner matched, projects the point onto the straight extensions before the
        /// first usable segment and after the last one.
        /// </summary>
        public bool SeekFurtherStationOffsetOfPoint(ILocation point, out double? station, out double? offset,
            out ILocation projection, out IHorizontalSegment closestSegment)
        {
            double? smallestOffset = 1e307;
            var foundMatch = false;
            var foundFromBack = false;
            station = default(double?);
            offset = default(double?);
            projection = null;
            closestSegment = null;
            IHorizontalSegment previousSegment = null;
            foreach (var segment in this.HorizontalSegments)
            {
                // Zero-length and null-length segments are skipped, so they never form a corner.
                if (segment.Length != null && segment.Length != 0)
                {
                    if (previousSegment == null)
                        previousSegment = segment;
                    else
                    {
                        // Each normal is a quarter turn clockwise from the segment's azimuth, at
                        // the end of the previous segment and at the start of this one.
                        var initialNormal = segment.InitialAzimuth - Math.PI / 2;
                        var finalNormal = previousSegment.FinalAzimuth - Math.PI / 2;
                        if ((initialNormal - finalNormal).IsZeroArea() == false)
                        {
                            var pointAzimuth = segment.Vertex1.Azimuth(point);
                            var distance = segment.Vertex1.HorizontalDistance(point);
                            // The point must not lie on the corner, and its azimuth from the
                            // corner must fail both half-turn tests against the two normals.
                            if (distance.IsZeroDistance() == false &&
                                (Conversion.mod2PI(pointAzimuth - finalNormal + Math.PI) < Math.PI) == false &&
                                (Conversion.mod2PI(pointAzimuth - initialNormal) < Math.PI) == false)
                            {
                                if (distance.Abs() < smallestOffset)
                                {
                                    smallestOffset = distance.Abs();
                                    offset = distance;
                                    // A corner match reports the earlier segment's end station,
                                    // its end vertex as the projection, and the plain distance to
                                    // the corner as the offset.
                                    station = previousSegment.EndStation;
                                    projection = previousSegment.Vertex2;
                                    closestSegment = previousSegment;
                                    // A turn of at least π between the normals, taken mod 2π,
                                    // flips the offset sign after the loop.
                                    if (Conversion.mod2PI(initialNormal - finalNormal) >= Math.PI)
                                        foundFromBack = true;
                                    foundMatch = true;
                                }
                            }
                        }
                    }

                    previousSegment = segment;
                }
            }
            if (foundMatch)
            {
                if (foundFromBack)
                    offset = -offset;
                return true;
            }

            IHorizontalSegment firstSegment = null;
            foreach (var segment in this.HorizontalSegments)
            {
                // Point segments and segments without length cannot give a direction, so the ends
                // are taken from the first and last usable segments.
                if (segment != null && !(segment is PointSegment) && segment.Length != null && segment.Length != 0)
                {
                    firstSegment = segment;
                    break;
                }
            }

            IHorizontalSegment lastSegment = null;
            foreach (var segment in this.HorizontalSegments.Reverse())
            {
                if (segment != null && !(segment is PointSegment) && segment.Length != null && segment.Length != 0)
                {
                    lastSegment = segment;
                    break;
                }
            }
            if (firstSegment == null)
                return false;
            if (lastSegment == null && firstSegment == null)
                return false;
            // With a single usable segment, that segment serves as both the start and the end.
            if (lastSegment == null)
                lastSegment = firstSegment;

            var firstNormals = new UnitNormals();
            // The first normal (to the left) is rotated a quarter turn so it runs back from the
            // alignment's start rather than across it. The ray from the start location along it is
            // then intersected with a line through the point.
            var firstLocation = this.Interpolate(firstSegment.StartStation, out firstNormals);
            double? tempNormal = firstNormals.X;
            firstNormals.X = -firstNormals.Y;
            firstNormals.Y = tempNormal;

            var lastNormals = new UnitNormals();
            var lastLocation = this.Interpolate(lastSegment.EndStation, out lastNormals);

            // The end normal is rotated the opposite way from the start normal, so it points
            // forward past the line's end.
            tempNormal = -lastNormals.X;
            lastNormals.X = lastNormals.Y;
            lastNormals.Y = tempNormal;

            double? firstRatio = null, lastRatio = null;
            // The first line runs from the start location along the rotated normal. The second
            // line passes through the point at right angles to it. Their crossing is the foot of
            // the perpendicular, and firstRatio is where that foot falls along the first line.
            var fromS1OS2 = new Location(firstLocation.X + firstNormals.X, firstLocation.Y + firstNormals.Y, null);
            var fromPointS1 = new Location(point.X - firstNormals.Y, point.Y + firstNormals.X, null);
            var parallelR1 = firstLocation.LineXLine(fromS1OS2, point, fromPointS1, ref firstRatio);

            var fromS2OS1 = new Location(lastLocation.X + lastNormals.X, lastLocation.Y + lastNormals.Y, null);
            var fromPointS2 = new Location(point.X - lastNormals.Y, point.Y + lastNormals.X, null);
            var parallelR2 = lastLocation.LineXLine(fromS2OS1, point, fromPointS2, ref lastRatio);

            // A null ratio means the lines did not cross. Two negative ratios mean the point lies
            // beyond neither end.
            if (firstRatio == null || lastRatio == null)
                return false;
            if (firstRatio < 0 && lastRatio < 0)
                return false;
            var distanceS1R1 = point.HorizontalDistance(parallelR1);
            var distanceS2R2 = point.HorizontalDistance(parallelR2);

            projection = new Location();
            // The start extension wins if its foot lies ahead of the start and either the end foot
            // lies behind or the start foot is no farther from the point.
            if (firstRatio >= 0 && (lastRatio < 0 || distanceS1R1 <= distanceS2R2))
            {
                station = this.StartStation;
                var sSE = this.EndStation;
                // When stations increase, a point before the start gets a smaller station. Worked
                // example: a start station of 100 with a foot 5 units back gives 95.
                if (sSE - station > 0)
                {
                    station = station - firstLocation.HorizontalDistance(parallelR1);
                }
                else
                {
                    station = station + firstLocation.HorizontalDistance(parallelR1);
                }

                projection = parallelR1;
                offset = distanceS1R1;
                // The sign follows the side of the line from the point to its foot on which the
                // start location lies.
                if (VectorMath.SideOfLine(point, projection, firstLocation) == Side.Right)
                    offset = -offset;

                if (firstSegment.Vertex1.LocationValidVertical() && firstSegment.Vertex2.LocationValidVertical())
                {
                    var horizDist = firstSegment.Vertex1.HorizontalDistance(firstSegment.Vertex2);
                    if (horizDist != 0 && horizDist != null)
                    {
                        // Elevation is extended along the first segment's straight grade. Worked
                        // example: Z1 = 10, Z2 = 12, a plan length of 20 and a station 5 before
                        // the start give a ratio of −0.25, so Z = 10 − 0.5 = 9.5.
                        var dElevation = (station - this.StartStation) / horizDist;
                        var dHElevation = firstSegment.Vertex2.Z - firstSegment.Vertex1.Z;
                        projection.Z = firstSegment.Vertex1.Z + (dElevation * dHElevation);
                    }
                    else
                    {
                        projection.Z = default(double?);
                    }
                }
                else
                {
                    projection.Z = default(double?);
                }
            }
            else
            {
                // The end side mirrors the start side: the station moves past EndStation in the
                // direction stations run.
                station = this.EndStation;
                if (station - this.StartStation > 0)
                {
                    station = station + lastLocation.HorizontalDistance(parallelR2);
                }
                else
                {
                    station = station - lastLocation.HorizontalDistance(parallelR2);
                }

                projection = parallelR2;
                offset = distanceS2R2;
                if (VectorMath.SideOfLine(point, lastLocation, projection) == Side.Right)
                {
                    offset = -offset;
                }

                if (lastSegment.Vertex1.LocationValidVertical() && lastSegment.Vertex2.LocationValidVertical())
                {
                    var horizDist = lastSegment.Vertex1.HorizontalDistance(lastSegment.Vertex2);
                    if (horizDist != null && horizDist != 0)
                    {
                        var dElevation = (station - this.EndStation)/horizDist;
                        var dHElevation = lastSegment.Vertex2.Z - lastSegment.Vertex1.Z;
                        // Past the end, elevation is extended from the last segment's end vertex
                        // using that segment's grade.
                        projection.Z = lastSegment.Vertex2.Z + (dElevation*dHElevation);
                    }
                    else
                    {
                        projection.Z = default(double?);
                    }
                }
                else
                {
                    projection.Z = default(double?);
                }
            }
            return true;
        }

        /// <summary>
        /// Results are collected from each segment in list order, and points repeated by
        /// neighbouring segments are kept.
        /// </summary>
        public IList<ILocation> Intersect(ILocation vertex, double azimuth)
        {
            var result = new List<ILocation>();
            foreach(var segment in this.HorizontalSegments)
            {
                result.AddRange(segment.Intersect(vertex, azimuth));
            }
            return result;
        }

        /// <summary>
        /// This finds the corner where two segments meet when they are treated as extended.
        /// Straight lines are extended infinitely, and arcs are extended to their full circles.
        /// Pairs that include any other segment kind give null.
        /// </summary>
        protected ILocation ExtendedSegmentIntersect(IHorizontalSegment segment1, IHorizontalSegment segment2,
            Side sideType)
        {
            if (segment1 == null || segment2 == null)
                return null;

            ILocation np;
            if (segment1 is LineSegment && segment2 is LineSegment)
            {
                // Both lines use their FinalAzimuth from their start point. When the lines are
                // parallel and LineXLine gives null, the second segment's start is used.
                np = segment1.Vertex1.LineXLine(segment1.FinalAzimuth.Value,
                    segment2.Vertex1, segment2.FinalAzimuth.Value);
                if (np == null)
                    np = segment2.Vertex1;
                return np;
            }
            if (segment1 is ArcSegment && segment2 is ArcSegment)
            {
                var arc1 = segment1 as ArcSegment;
                var arc2 = segment2 as ArcSegment;
                var list = arc1.RadiusPoint.ArcXArc(arc1.Radius.Value, arc2.RadiusPoint, arc2.Radius.Value);
                switch (list.Count)
                {
                    case 0:
                        // When the circles do not cross, only arcs that already meet within 0.0001
                        // give a point. Otherwise the switch falls through to the final null.
                        if (arc1.Vertex2.Compare(arc2.Vertex1, 0.0001, null))
                            return new Location(arc2.Vertex1);
                        break;
                    case 1:
                        return list[0];
                    case 2:
                        // Of two crossings, the one on sideType's side of the line through the two
                        // centres is kept.
                        if (VectorMath.SideOfLine(list[0], arc1.RadiusPoint, arc2.RadiusPoint) == sideType)
                        {
                            return list[0];
                        }
                        return list[1];
                }
            }
            if ((segment1 is LineSegment && segment2 is ArcSegment) ||
                (segment1 is ArcSegment && segment2 is LineSegment))
            {
                LineSegment ls;
                ArcSegment arc;
                if (segment1 is LineSegment)
                {
                    arc = segment2 as ArcSegment;
                    ls = segment1 as LineSegment;
                }
                else
                {
                    arc = segment1 as ArcSegment;
                    ls = segment2 as LineSegment;
                }
                // The radius is widened by 0.00001 so a line that only just touches the circle
                // still registers a crossing.
                var list = ls.Vertex1.LineXArc(ls.Vertex2, arc.RadiusPoint, arc.Radius.Value + 0.00001);
                switch (list.Count)
                {
                    case 0:
                        // nothing to do.
                        break;
                    case 1:
                        return list[0];
                    case 2:
                        // Of two crossings, the one nearer segment2's start is kept, whichever of
                        // the two segments is the arc.
                        if (segment2.Vertex1.HorizontalDistance(list[0]) < segment2.Vertex1.HorizontalDistance(list[1]))
                            return list[0];
                        return list[1];
                }                
            }
            return null;
        }

        public IEnumerable<IHorizontalSegment> HorizontalSegments
        {
            get
            {
                // Skip(0) hands out the live list as a plain enumerable rather than the List
                // itself, and it reads the current contents each time it is enumerated.
                return _HorizontalSegments.Skip(0);
            }
        }

        public IEnumerable<IVerticalSegment> VerticalSegments
        {
            get
            {
                return _VerticalSegments.Skip(0);
            }
        }

        /// <summary>
        /// The result holds each segment's start plus the last segment's end, so n segments give n
        /// + 1 points. An empty line yields a single null.
        /// </summary>
        public IEnumerable<ILocation> HorizontalLocations
        {
            get
            {
                var locs = new List<ILocation>();
                foreach (var point in _HorizontalSegments)
                {
                    locs.Add(point.Vertex1);
                }
                locs.Add(this.LastLocation);

                foreach (var point in locs)
                {
                    yield return point;
                }
            }
        }

        /// <summary>
        /// Locations are produced lazily from startStation in steps of interval. A zero interval
        /// yields nothing, and a negative interval walks both lists backwards. The walk never goes
        /// back to an earlier segment, so it ends at the first station no later segment contains.
        /// Worked example: start 0 and interval 25 over plan segments 0–60 and 60–100 yields 0, 25,
        /// 50 from the first segment, then 75 and any further stations the second segment's
        /// ContainsStation accepts.
        /// </summary>
        public IEnumerable<ILocation> StationLocations(double startStation, double interval)
        {
            if (0 == interval)
                yield break;
            double currentStation = startStation;
            IEnumerator<IHorizontalSegment> horiznotalSegments;
            IEnumerator<IVerticalSegment> verticalSegments;
            if (interval > 0)
            {
                horiznotalSegments = this.HorizontalSegments.GetEnumerator();
                verticalSegments = this.VerticalSegments.GetEnumerator();
            }
            else
            {
                horiznotalSegments = this.HorizontalSegments.Reverse().GetEnumerator();
                verticalSegments = this.VerticalSegments.Reverse().GetEnumerator();
            }
            horiznotalSegments.MoveNext();
            var anyVerticals = verticalSegments.MoveNext();
            while (true)
            {
                // The walk advances through plan segments until one holds the station. Running out
                // ends the sequence.
                while (horiznotalSegments.Current.ContainsStation(currentStation) == false)
                {
                    if (horiznotalSegments.MoveNext() == false)
                        yield break;
                }                
                // A line without a profile, or one whose profile has run out, has no current
                // vertical segment; its stations are given no elevation.
                while(verticalSegments.Current != null && verticalSegments.Current.ContainsStation(currentStation) == false)
                {
                    // When walking backwards, a profile segment that does not cover the current
                    // plan segment's end station ends the search for this step. The station then
                    // gets no elevation.
                    if (Math.Sign(interval) == -1 && 
                        verticalSegments.Current.ContainsStation(horiznotalSegments.Current.EndStation) == false)
                    {
                        anyVerticals = false;
                        break;
                    }
                    anyVerticals = verticalSegments.MoveNext();
                    if (anyVerticals == false)
                        break;
                }
                ILocation result = horiznotalSegments.Current.Interpolate(currentStation);
                if (anyVerticals && verticalSegments.Current != null)
                {
                    double? elevation, grade;
                    // The success flag is ignored here, so Z becomes whatever elevation the
                    // profile segment wrote.
                    verticalSegments.Current.ElevationAndGradeAtStation(currentStation, out elevation, out grade);
                    result.Z = elevation;
                }
                yield return result;
                currentStation += interval;
                // The flag is reset so the next station tries the profile again, even if this one
                // had no elevation.
                anyVerticals = true;
            }
        }

        public IEnumerable<ILocation> VerticalLocations
        {
            get
            {
                var locs = new List<ILocation>();
                foreach (var point in _VerticalSegments)
                {
                    locs.Add(point.Vertex1);
                }
                // This needs at least one profile segment, because an empty list makes the index
                // −1, which List rejects.
                locs.Add(this._VerticalSegments[this._VerticalSegments.Count - 1].Vertex2);

                foreach (var point in locs)
                {
                    yield return point;
                }
            }
        }

        /// <summary>
        /// Get the total extents of the line.
        /// </summary>
        public IExtents Extents
        {
            get
            {
                // Only plan segments are unioned. An empty line returns an Extents exactly as its
                // constructor leaves it.
                var extents = new Extents();
                foreach(var segment in _HorizontalSegments)
                {
                    extents.Union(segment.Extents);
                }
                return extents;
            }
        }

        public bool Intersects(IExtents testRegion)
        {
            foreach(var segment in this._HorizontalSegments)
            {
                // The test stops at the first plan segment that reports an overlap. Profile
                // segments are not tested.
                if (segment.Intersects(testRegion))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Draw the line to the provided context.
        /// </summary> 
        /// <param name="map">Device context to draw to.</param>
        public void Draw(IMap map)
        {
            // Only plan segments are drawn, in list order.
            foreach (var segment in this._HorizontalSegments)
                segment.Draw(map);
        }

        public bool Selected
        {
            get;
            set;
        }
	}
}
