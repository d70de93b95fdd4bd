/*
 * Checks the Tormero.Line geometry: a Line built from horizontal segments (tangents, circular
 * arcs, clothoid spirals) and vertical segments (grades, parabolic curves). The line is then
 * queried for locations, left normals, elevations and grades, station and offset of a point, ray
 * intersections, parallel offsets, area, perimeter and drawing. Azimuths are measured from north,
 * so π/2 points east, and positive offsets lie to the left of the direction of travel. Only the
 * first segment of each chain is given a station. Tests that query by station call Restation after
 * the last AddSegment so that the stations of the later segments are chained on. ArcSideTests
 * checks a single ArcSegment on its own.
 */
namespace Evmeria.Tests.Line
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Tormero.Core;
    using Tormero.Line;
    using Xunit;
    using TLine = Tormero.Line.Line;

    public class AlignmentTests
    {
        /// <summary>
        /// Z defaults to null, which gives a plan-only location.
        /// </summary>
        private static Location At(double x, double y, double? z = null) => new Location(x, y, z);

        // North 100 from the origin, a right quarter arc of radius 100 to (100,200), east 100,
        // then a right entry spiral of 50 to radius 200; stations from 1000. The profile climbs
        // 2% for 100, rounds over a 200 long crest to -2% and falls to the end.
        private static TLine Alignment()
        {
            var line = new TLine();
            // Only the first horizontal segment gets a station; Restation chains the rest from
            // 1000.
            var first = new LineSegment(At(0, 0), At(0, 100)) { StartStation = 1000 };
            line.AddSegment(first);
            // Heading north from (0,100) and turning right at radius 100 puts the centre at
            // (100,100) and the end at (100,200).
            line.AddSegment(new ArcSegment(At(0, 100), 0, 100, Math.PI / 2, CurveDirection.Right));
            line.AddSegment(new LineSegment(At(100, 200), Math.PI / 2, 100));
            // A 50 long clothoid ending at radius 200 turns 50/(2·200) = 0.125 rad. The given end
            // is rounded; its Y drop is about L²/6R = 2500/1200 ≈ 2.08.
            line.AddSegment(new SpiralSegment(SpiralSegment.SpiralSubType.Clothoid, At(200, 200), At(249.92, 197.92), Math.PI / 2, 50, 200, true, CurveDirection.Right));
            line.AddSegment(new GradeSegment(At(0, 0, 100), At(100, 0, 102)) { StartStation = 1000 });
            // The curve runs from +2% to -2% over 200. Its high point at station 1200 is 102 +
            // 0.02·100 − (0.04/400)·100² = 103.
            line.AddSegment(new ParabolicCurveSegment(At(100, 0, 102), At(300, 0, 102), 0.02, -0.02));
            // The grade falls 110 at -2%, which is 2.2, from 102 down to 99.8.
            line.AddSegment(new GradeSegment(At(300, 0, 102), At(410, 0, 99.8)));
            line.Restation();
            return line;
        }

        [Fact]
        public void RestationChainsTheSegmentsFromTheFirstStation()
        {
            var line = Alignment();
            var ends = line.HorizontalSegments.Select(s => s.EndStation).ToArray();
            // 1000+100 = 1100, then the arc adds 50π, the tangent adds 100 and the spiral adds 50.
            Assert.Equal(new[] { 1100, 1100 + 50 * Math.PI, 1200 + 50 * Math.PI, 1250 + 50 * Math.PI }, ends, new Tol(1e-6));
            // The profile starts at 1000 and runs 410, so it ends at 1410.
            Assert.Equal(1410, line.VerticalSegments.Last().EndStation, 6);
            Assert.Equal(250 + 50 * Math.PI, line.HorizontalLength.Value, 6);
            Assert.Equal(410, line.VerticalLength.Value, 6);
            Assert.True(line.HasSpirals);
            Assert.True(line.VerifyNodes());
        }

        [Fact]
        public void LocationAndElevationAtAStation()
        {
            var line = Alignment();
            var onTangent = line.Interpolate(1050, out UnitNormals normals);
            // At 1050 the line is 50 up the northbound tangent, and the 2% grade gives 100 +
            // 0.02·50 = 101.
            Assert.Equal(new double?[] { 0, 50, 101 }, new[] { onTangent.X, onTangent.Y, onTangent.Z });
            Assert.Equal(-1, normals.X.Value, 9); // positive offsets go left

            // 25π is half the arc's 50π, so the point is 45° round from the centre (100,100). The
            // heading there is north-east, so the left normal is (−√½, √½).
            var onArc = line.Interpolate(1100 + 25 * Math.PI, out normals);
            Assert.Equal(100 - 50 * Math.Sqrt(2), onArc.X.Value, 6);
            Assert.Equal(100 + 50 * Math.Sqrt(2), onArc.Y.Value, 6);
            Assert.Equal(-Math.Sqrt(0.5), normals.X.Value, 6);
            Assert.Equal(Math.Sqrt(0.5), normals.Y.Value, 6);

            Assert.True(line.ElevationAndGradeAtStation(1200, out double? elevation, out double? grade));
            Assert.Equal(103, elevation.Value, 9);
            Assert.Equal(0, grade.Value, 9);
            // Station 2000 lies past the profile's end at 1410.
            Assert.False(line.ElevationAndGradeAtStation(2000, out elevation, out grade));
            // A station before the start gives a null location and marks the normals invalid.
            Assert.Null(line.Interpolate(999, out normals));
            Assert.False(normals.IsValid);

            var stations = line.StationLocations(1000, 50).ToList();
            // Stepping 50 from 1000 gives 1000 through 1400, which is 9 stations. The last step
            // stops before the horizontal end at about 1407.08.
            Assert.Equal(9, stations.Count);
            Assert.All(stations, s => Assert.True(s.Z.HasValue));
            Assert.Equal(101, stations[1].Z.Value, 9);

            var plan = new TLine();
            plan.AddSegment(new LineSegment(At(0, 0), At(0, 100)));
            plan.Restation();
            Assert.Equal(new double?[] { 0, 25, 50, 75, 100 }, plan.StationLocations(0, 25).Select(l => l.Y));
            plan.AddSegment(new GradeSegment(At(0, 0, 1), At(0, 50, 2)));
            plan.Restation();
            // The grade covers only 0 to 50, so the stations at 75 and 100 get no elevation.
            Assert.Equal(new double?[] { 1, 1.5, 2, null, null }, plan.StationLocations(0, 25).Select(l => l.Z));
        }

        [Fact]
        public void SpiralLeavesTheTangentAndTurnsRight()
        {
            var spiral = (SpiralSegment)Alignment().HorizontalSegments.Last();
            var end = spiral.Interpolate(spiral.EndStation);
            Assert.Equal(249.922, end.X.Value, 2);
            Assert.Equal(200 - 2500.0 / 1200, end.Y.Value, 2);
            // Turning right while heading east carries the spiral south of the tangent at y = 200.
            Assert.True(spiral.Interpolate(spiral.StartStation + 25).Y < 200);
            // The final azimuth is the start azimuth plus L/(2R) = 50/400.
            Assert.Equal(Math.PI / 2 + 0.125, spiral.FinalAzimuth.Value, 6);
        }

        [Fact]
        public void StationAndOffsetOfAPoint()
        {
            var line = Alignment();
            // (10,50) is 10 east of the northbound tangent, on its right, so the offset is
            // negative.
            Assert.True(line.StationOffsetOfPoint(At(10, 50), out double? station, out double? offset, out ILocation projection, out IHorizontalSegment segment));
            Assert.Equal(1050, station.Value, 9);
            Assert.Equal(-10, offset.Value, 9);

            // inside the right curve, 45 degrees round from its start
            Assert.True(line.StationOffsetOfPoint(At(50, 150), out station, out offset, out projection, out segment));
            Assert.IsType<ArcSegment>(segment);
            Assert.Equal(1100 + 25 * Math.PI, station.Value, 6);
            // (50,150) is 50√2 ≈ 70.71 from the centre, so it lies 100 − 70.71 ≈ 29.29 inside the
            // right curve, which is on the right side.
            Assert.Equal(-(100 - 50 * Math.Sqrt(2)), offset.Value, 6);

            // before the start, to the right of the first tangent
            Assert.True(line.SeekFurtherStationOffsetOfPoint(At(3, -20), out station, out offset, out projection, out segment));
            Assert.Equal(980, station.Value, 6);
            Assert.Equal(-3, offset.Value, 6);

            var straight = new TLine();
            straight.AddSegment(new LineSegment(At(0, 0), At(0, 100)));
            straight.Restation();
            // Beyond the end of a single tangent the search carries on along it: 30 past gives
            // 130, and 4 west of a northbound line is +4.
            Assert.True(straight.SeekFurtherStationOffsetOfPoint(At(-4, 130), out station, out offset, out projection, out segment));
            Assert.Equal(130, station.Value, 6);
            Assert.Equal(4, offset.Value, 6);
        }

        [Fact]
        public void StationAndOffsetOfAPointBesideTheSpiral()
        {
            var spiral = (SpiralSegment)Alignment().HorizontalSegments.Last();
            // This overload also returns the unit left normal at the station.
            Assert.True(spiral.Interpolate(spiral.StartStation + 25, out ILocation mid, out double ux, out double uy));
            Assert.True(uy > 0.99); // the left normal of an eastward spiral points north
            // Stepping 3 against the left normal puts the point 3 to the right, so the offset is
            // −3.
            Assert.True(spiral.StationOffsetOfPoint(At(mid.X.Value - 3 * ux, mid.Y.Value - 3 * uy), out double? station, out double? offset, out ILocation projection));
            Assert.Equal(spiral.StartStation + 25, station.Value, 3);
            Assert.Equal(-3, offset.Value, 3);

            // on a spiral heading 0.7 the point lies nearly along the tangent, where the cosine rounds past 1
            var turned = new SpiralSegment(SpiralSegment.SpiralSubType.Clothoid, At(200, 200), At(233.752, 236.842), 0.7, 50, 200, true, CurveDirection.Right) { EndStation = 50 };
            Assert.True(turned.StationOffsetOfPoint(turned.Interpolate(10), out station, out offset, out projection));
            Assert.Equal(10, station.Value, 4);
            Assert.Equal(0, offset.Value, 4);
            var outer = (SpiralSegment)spiral.OffsetSegment(5);
            // Offsetting left moves an eastbound spiral north, so its start goes from y 200 to
            // 205.
            Assert.Equal(205, outer.Vertex1.Y.Value, 9);
            var inner = (SpiralSegment)spiral.OffsetSegment(-5);
            // The end radius shrinks from 200 to 195 because a right offset moves toward a right
            // curve's centre.
            Assert.Equal((0.0, 195.0), (inner.RadiusStart.Value, inner.RadiusEnd.Value)); // still flat at its start
        }

        // A 120 tangent at azimuth 30 degrees from (500,1000), station 2000, a left arc of radius 150
        // turning 40 degrees and a 60 long exit spiral from radius 150 to straight, which turns a
        // further 60 / 300 radians: it ends heading 350 degrees less 0.2 radians.
        private static TLine SpiralExit(out ILocation end, out double endAzimuth)
        {
            var line = new TLine();
            var tangent = new LineSegment(At(500, 1000), Math.PI / 6, 120) { StartStation = 2000 };
            // The arc starts at 30°, turns left by 2π/9 = 40° at radius 150 and ends heading −10°,
            // which is 350°.
            var arc = new ArcSegment(tangent.Vertex2, Math.PI / 6, 150, 2 * Math.PI / 9, CurveDirection.Left);
            // A probe spiral with no end location is used only to compute that end. EndStation is
            // set on it so that Interpolate(60) reaches the end.
            var probe = new SpiralSegment(SpiralSegment.SpiralSubType.Clothoid, arc.Vertex2, null, arc.FinalAzimuth.Value, 60, 150, false, CurveDirection.Left) { EndStation = 60 };
            end = probe.Interpolate(60);
            // 350° is 35π/18 rad; the exit spiral turns a further 60/(2·150) = 0.2 rad.
            endAzimuth = 35 * Math.PI / 18 - 0.2;
            line.AddSegment(tangent);
            line.AddSegment(arc);
            line.AddSegment(new SpiralSegment(SpiralSegment.SpiralSubType.Clothoid, arc.Vertex2, end, arc.FinalAzimuth.Value, 60, 150, false, CurveDirection.Left));
            line.Restation();
            return line;
        }

        [Fact]
        public void SpiralNormalIsTheSpiralsOwnAtThePoint()
        {
            var line = SpiralExit(out ILocation end, out double azimuth);
            // 2000 + 120 + 150·2π/9 ≈ 2224.71976, plus 60 for the spiral, gives about 2284.71976,
            // the spiral's end. The left normal of azimuth a is (−cos a, sin a).
            line.Interpolate(2284.7197551, out UnitNormals normals);
            Assert.Equal(-Math.Cos(azimuth), normals.X.Value, 5);
            Assert.Equal(Math.Sin(azimuth), normals.Y.Value, 5);

            // 20 past the end along its tangent and 6 to the left
            var point = At(end.X.Value + 20 * Math.Sin(azimuth) - 6 * Math.Cos(azimuth), end.Y.Value + 20 * Math.Cos(azimuth) + 6 * Math.Sin(azimuth));
            Assert.True(line.SeekFurtherStationOffsetOfPoint(point, out double? station, out double? offset, out ILocation projection, out IHorizontalSegment segment));
            // The seek carries on along the final tangent, so 20 past the end gives 2284.71976 +
            // 20.
            Assert.Equal(2304.71976, station.Value, 4);
            Assert.Equal(6, offset.Value, 4);
        }

        [Fact]
        public void AreaTakesInTheSpiralBeyondItsChord()
        {
            Assert.Equal(6869.033, SpiralExit(out _, out _).Area.Value, 3);
        }

        [Fact]
        public void ParallelOffsetLineMitresTheJoins()
        {
            var line = new TLine();
            line.AddSegment(new LineSegment(At(0, 0), At(100, 0)));
            line.AddSegment(new LineSegment(At(100, 0), At(100, 100)));
            // Left of the eastbound leg is y = 5 and left of the northbound leg is x = 95, so the
            // corner is mitred at (95,5).
            var left = line.Offset(5);
            var corners = left.HorizontalLocations.Select(l => (Math.Round(l.X.Value, 9), Math.Round(l.Y.Value, 9))).ToArray();
            Assert.Equal(new[] { (0.0, 5.0), (95.0, 5.0), (95.0, 100.0) }, corners);

            var arc = new TLine();
            arc.AddSegment(new ArcSegment(At(0, 0), At(10, 0), At(10, 10), CurveDirection.Right));
            // The right arc's centre is at (10,0) with radius 10, so a right offset of 10 shrinks
            // it to nothing and gives null.
            Assert.Null(arc.Offset(-10)); // toward the centre by the whole radius
            // A left offset moves away from the centre of a right curve: 10 + 5 = 15.
            Assert.Equal(15, ((ArcSegment)arc.Offset(5).HorizontalSegments.First()).Radius.Value, 9);

            // A lens of two right arcs between (0,0) and (10,0), centres (5,-5) and (5,5): grown
            // by 1, it closes on the circles' meeting point west of (0,0), not the one east of (10,0).
            var lens = new TLine();
            lens.AddSegment(new ArcSegment(At(0, 0), At(5, -5), At(10, 0), CurveDirection.Right));
            lens.AddSegment(new ArcSegment(At(10, 0), At(5, 5), At(0, 0), CurveDirection.Right));
            var closing = lens.Offset(1).HorizontalSegments.First().Vertex1;
            // Both radii are √50, grown to √50 + 1. The circles centred at (5,±5) meet on y = 0 at
            // x = 5 ± √((√50+1)² − 25) = 5 ± √(26 + 2√50), and the west root is the one checked.
            Assert.Equal(5 - Math.Sqrt(26 + 2 * Math.Sqrt(50)), closing.X.Value, 6);
            Assert.Equal(0, closing.Y.Value, 6);
        }

        [Fact]
        public void IntersectWithARay()
        {
            var line = Alignment();
            var hits = line.Intersect(At(-50, 150), Math.PI / 2);
            var hit = Assert.Single(hits);
            // An eastward ray at y = 150 meets the arc's circle, centre (100,100) and radius 100,
            // where (x−100)² + 50² = 100², so x = 100 − √7500 ≈ 13.40.
            Assert.Equal(100 - Math.Sqrt(7500), hit.X.Value, 6);
            Assert.Equal(150, hit.Y.Value, 6);
            // At y = 250 the ray passes north of every segment, so there are no hits.
            Assert.Empty(line.Intersect(At(-50, 250), Math.PI / 2));

            // north across the spiral halfway along it
            var spiral = line.HorizontalSegments.Last();
            var mid = spiral.Interpolate(spiral.StartStation + 25);
            // A northward ray at the spiral's mid X, starting from y = 0, crosses only the spiral.
            var cut = Assert.Single(line.Intersect(At(mid.X.Value, 0), 0));
            Assert.Equal(mid.X.Value, cut.X.Value, 9);
            Assert.Equal(mid.Y.Value, cut.Y.Value, 6);
        }

        [Fact]
        public void AreaPerimeterAndLengthsOfAClosedSector()
        {
            var sector = new TLine();
            sector.AddSegment(new ArcSegment(At(0, 0), At(10, 0), At(10, 10), CurveDirection.Right));
            sector.AddSegment(new LineSegment(At(10, 10), At(10, 0)));
            sector.AddSegment(new LineSegment(At(10, 0), At(0, 0)));
            Assert.True(sector.IsHorizontalClosed());
            // A quarter of a radius-10 circle: π·100/4 = 25π; the perimeter is the arc 5π plus two
            // radii.
            Assert.Equal(25 * Math.PI, sector.Area.Value, 6);
            Assert.Equal(5 * Math.PI + 20, sector.Perimeter.Value, 6);

            var open = new TLine();
            open.AddSegment(new LineSegment(At(0, 0), At(3, 4)));
            Assert.Null(open.Area);
            // The open 3-4-5 segment is 5 long, and the perimeter reported for it is 10.
            Assert.Equal(10, open.Perimeter.Value, 9);
            Assert.Null(new TLine().Area);
        }

        [Fact]
        public void VerifyNodesChecksTheProfileToo()
        {
            var line = new TLine();
            line.AddSegment(new LineSegment(At(0, 0), At(0, 10)));
            line.AddSegment(new GradeSegment(At(0, 0, 1), At(0, 10, null)));
            // The grade's end has no elevation, so the profile nodes fail the check.
            Assert.False(line.VerifyNodes());
            Assert.Throws<ArgumentNullException>(() => line.AddSegment((IHorizontalSegment)null));
        }

        [Fact]
        public void DrawTracesEverySegmentThroughTheMap()
        {
            var map = new Recorder();
            var line = new TLine();
            line.AddSegment(new LineSegment(At(0, 0), At(0, 10)));
            line.AddSegment(new ArcSegment(At(0, 10), At(10, 10), At(10, 20), CurveDirection.Right));
            line.Restation();
            line.Draw(map);
            // Two MoveTo calls, one for each segment.
            Assert.Equal(2, map.Moves);
            Assert.Equal(1 + 42, map.Path.Count);
            // The arc ends at (10,20), and the recorder's WorldToDevice negates Y.
            Assert.Equal((10f, -20f), map.Path.Last());
            // Arc points stay within x 0 to 10 with world y of at least 10; tangent points sit on
            // x = 0.
            Assert.All(map.Path, p => Assert.True(p.Item1 >= -0.001 && p.Item1 <= 10.001 && -p.Item2 >= 10 - 0.001 || p.Item1 == 0));
        }

        /// <summary>
        /// A map test double: it counts MoveTo calls and records LineTo points, and it maps world
        /// to device by flipping Y. All other members do nothing or return fixed values.
        /// </summary>
        private class Recorder : IMap, IDrawingTransformer
        {
            public int Moves;
            public List<(float, float)> Path = new List<(float, float)>();
            public IDrawingTransformer MapTransformer => this;
            public IDrawingTransformer CurrentTransformer => this;
            public void Commit() { }
            public void MoveTo(DrawPoint point) { this.Moves++; }
            public void LineTo(DrawPoint point) { this.Path.Add((point.X, point.Y)); }
            public void DrawPoint(IPoint point) { }
            public double WorldToDeviceScale => 1;
            public double DeviceToWorldScale => 1;
            public IExtents WorldViewPort => null;
            public IExtents DeviceViewPort => null;
            public DrawPoint DeviceCenter => null;
            public void Zoom(double zoomFactor, DrawPoint zoomLocation) { }
            public void Translate(double dx, double dy) { }
            public void Reset(IExtents deviceViewPort, IExtents worldViewPort) { }
            public IExtents DeviceToWorld(IExtents deviceExtents) => null;
            public DrawPoint WorldToDevice(ILocation world) => new DrawPoint((float)world.X.Value, -(float)world.Y.Value);
            public void WorldToDevice(IPoint world, DrawPoint result) { }
        }

        private class Tol : IEqualityComparer<double>
        {
            private readonly double tolerance;
            public Tol(double tolerance) { this.tolerance = tolerance; }
            public bool Equals(double a, double b) => Math.Abs(a - b) <= this.tolerance;
            /// <summary>
            /// A constant hash keeps hashing from separating values that Equals treats as equal
            /// within the tolerance.
            /// </summary>
            public int GetHashCode(double value) => 0;
        }
    }

    public class ArcSideTests
    {
        // PC (0,0), centre (10,0), PT (10,10), turning right: a quarter of a circle.
        private static ArcSegment Quarter() => new ArcSegment(new Location(0, 0), new Location(10, 0), new Location(10, 10), CurveDirection.Right);

        [Fact]
        public void QuarterArcIsSmallAndProjectsOnlyInsideItsCone()
        {
            var arc = Quarter();
            // Delta is π/2, so the length is R·Δ = 10·π/2 = 5π.
            Assert.False(arc.IsLarge);
            Assert.Equal(Math.PI / 2, arc.Delta.Value, 9);
            Assert.Equal(5 * Math.PI, arc.Length.Value, 9);

            Assert.True(arc.ProjectsOn(new Location(5, 5), out bool flip));
            Assert.False(flip);
            // Seen from the centre (10,0), the arc covers the north-west quarter; (15,5) lies
            // north-east of the centre, outside it.
            Assert.False(arc.ProjectsOn(new Location(15, 5), out flip));
        }

        [Fact]
        public void ThreeQuarterArcStationsPastTheHalfTurn()
        {
            // Turning right from west of the centre through north and east to south sweeps 270°,
            // so the length is 10·3π/2 = 15π.
            var arc = new ArcSegment(new Location(0, 0), new Location(10, 0), new Location(10, -10), CurveDirection.Right);
            Assert.True(arc.IsLarge);
            Assert.Equal(15 * Math.PI, arc.Length.Value, 9);
            // The point is 12 from the centre at 45° past the start, so the station is 10·π/4 =
            // 2.5π. Being 2 outside a right curve puts it on the left, at +2.
            Assert.True(arc.StationOffsetOfPoint(new Location(10 - 6 * Math.Sqrt(2), 6 * Math.Sqrt(2)), out double? station, out double? offset, out ILocation projection));
            Assert.Equal(2.5 * Math.PI, station.Value, 9);
            Assert.Equal(2, offset.Value, 9);
            // The north-east and south-east points are 135° and 225° round the arc, which gives
            // stations 7.5π and 12.5π.
            Assert.True(arc.StationOffsetOfPoint(new Location(10 + 6 * Math.Sqrt(2), 6 * Math.Sqrt(2)), out station, out offset, out projection));
            Assert.Equal(7.5 * Math.PI, station.Value, 9);
            Assert.True(arc.StationOffsetOfPoint(new Location(10 + 6 * Math.Sqrt(2), -6 * Math.Sqrt(2)), out station, out offset, out projection));
            Assert.Equal(12.5 * Math.PI, station.Value, 9);
            // (5,−5) lies in the south-west quarter, the 90° gap the arc does not sweep.
            Assert.True(arc.ProjectsOn(new Location(5, -5), out bool flip));
            Assert.True(flip); // the gap behind both ends
            Assert.True(arc.StationOffsetOfPoint(new Location(10, 5), out station, out offset, out projection));
            Assert.Equal(5 * Math.PI, station.Value, 9); // behind the centre on the end radius, so on the arc
        }

        [Fact]
        public void IntersectFindsTheCutAndIgnoresAMiss()
        {
            var arc = Quarter();
            var hit = Assert.Single(arc.Intersect(new Location(-100, 5), Math.PI / 2));
            // The ray meets the circle where (x−10)² + 25 = 100. Of the two roots, only 10 − √75 ≈
            // 1.34 lies on the quarter arc.
            Assert.Equal(10 - Math.Sqrt(75), hit.X.Value, 9);
            Assert.Empty(arc.Intersect(new Location(0, 30), Math.PI / 2));
        }

        [Fact]
        public void CreateParametersFollowTheFlagsGiven()
        {
            var arc = Quarter();
            var flags = ArcSegment.CreationFlags.Parameter1DegreeChord | ArcSegment.CreationFlags.Parameter2Tangent;
            // Both parameters are passed as null; the tangent parameter is then filled from the
            // arc's own geometry, as the check below shows.
            arc.SetCreateParamters(flags, null, null);
            Assert.Equal(flags, arc.CreateFlags);
            Assert.Equal(10, arc.CreateParameter2.Value, 9); // R tan(delta / 2)
        }
    }
}
