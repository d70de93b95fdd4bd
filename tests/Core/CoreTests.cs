/*
 * Unit tests for the Tormero.Core geometry and display types, each built from small cases whose
 * answers can be worked out by hand. They cover azimuths and coordinate changes on Location,
 * packing radians as degrees, minutes and seconds, extents arithmetic, and curve solving. They
 * also cover the world-to-device transformer, line and arc intersections, and DisplayItemType
 * ranges.
 */
using System;
using System.Linq;
using Tormero.Core;
using Xunit;

namespace Evmeria.Tests.Core
{
    public class CoreTests
    {
        const double Eps = 1e-9;

        [Fact]
        public void AzimuthIsNorthBasedClockwiseAndTraverseInverseRoundTrip()
        {
            var origin = new Location(0, 0);
            // Location takes X east, then Y north. A point 10 north has azimuth 0 and one 10 east
            // has π/2, so azimuths run clockwise, and due west gives 3π/2 rather than -π/2.
            Assert.Equal(0, origin.Azimuth(new Location(0, 10)).Value, 12);
            Assert.Equal(Math.PI / 2, origin.Azimuth(new Location(10, 0)).Value, 12);
            Assert.Equal(3 * Math.PI / 2, origin.Azimuth(new Location(-10, 0)).Value, 12);
            // Two coincident points have no direction, so both calls return null rather than a
            // number.
            Assert.Null(origin.Azimuth(new Location(0, 0)));
            Assert.Null(SurveyMath.RobustAtan2(0, 0));

            var start = new Location(1000, 2000, 50);
            var end = new Location(start);
            // Traversing 100 at 30° with a rise of 5 moves X east by 100·sin 30° = 50, to 1050,
            // and north by 100·cos 30°. Inverse then recovers the distance, the azimuth and all
            // three deltas.
            end.Traverse(Math.PI / 6, 100, 5);
            Assert.Equal(1050, end.X.Value, 9);
            start.Inverse(end, out var hd, out var az, out var dn, out var de, out var dz);
            Assert.Equal(100, hd.Value, 9);
            Assert.Equal(Math.PI / 6, az.Value, 12);
            Assert.Equal(100 * Math.Cos(Math.PI / 6), dn.Value, 9);
            Assert.Equal(50, de.Value, 9);
            Assert.Equal(5, dz.Value, 9);

            // A positive rotation turns clockwise, and Left is the counter-clockwise side.
            var north = new Location(0, 10);
            north.RotateAround(origin, Math.PI / 2);
            Assert.True(north.Compare(new Location(10, 0)));
            // (0,1) lies counter-clockwise of the line from the origin toward (1,0), so it is on
            // the Left, and (0,-1) is on the Right.
            Assert.Equal(Side.Left, VectorMath.SideOfLine(new Location(0, 1), origin, new Location(1, 0)));
            Assert.Equal(Side.Right, VectorMath.SideOfLine(new Location(0, -1), origin, new Location(1, 0)));
        }

        [Fact]
        public void RadiansToDmsPacksAndCarriesRoundedSeconds()
        {
            double? Rad(double d, double m, double s) => (d + m / 60 + s / 3600) * Math.PI / 180;

            // The value is packed as D.MMSS, so 12°34'56" becomes 12.3456.
            Assert.Equal(12.3456, Rad(12, 34, 56).RadiansToDms().Value, 9);
            // Rounded seconds that reach 60 carry into the minutes, and minutes into the degrees:
            // 34'59.999996" gives 12.35, and 29°59'59.999999" carries twice to 30.0.
            Assert.Equal(12.35, Rad(12, 34, 59.999996).RadiansToDms().Value, 9);
            Assert.Equal(30.0, Rad(29, 59, 59.999999).RadiansToDms().Value, 9);
            // A negative angle keeps its sign on the packed value, and a null angle stays null;
            // mod2PI folds -π/2 into 3π/2.
            Assert.Equal(-12.3456, (-Rad(12, 34, 56)).RadiansToDms().Value, 9);
            Assert.Null(((double?)null).RadiansToDms());
            Assert.Null(((double?)null).mod2PI());
            Assert.Equal(3 * Math.PI / 2, ((double?)(-Math.PI / 2)).mod2PI().Value, 12);
        }

        [Fact]
        public void UnionAndInflateTreatUnsetSidesAsUnset()
        {
            var box = new Extents();
            box.Union(new Extents { Top = 10, Left = 0, Bottom = 0, Right = 20 });
            Assert.Equal((10d, 0d, 0d, 20d), (box.Top.Value, box.Left.Value, box.Bottom.Value, box.Right.Value));
            // A box with only Top set widens the union's Top to 30 and leaves its other sides as
            // they were.
            box.Union(new Extents { Top = 30 });
            Assert.Equal((30d, 0d, 0d, 20d), (box.Top.Value, box.Left.Value, box.Bottom.Value, box.Right.Value));

            // Height first, width second, on both sides: 200 by 100 with 5% becomes 220 by 110.
            var world = new Extents { Top = 100, Left = 0, Bottom = 0, Right = 200 };
            world.Inflate(world.Height() * .05, world.Width() * .05);
            Assert.Equal(220, world.Width(), 9);
            Assert.Equal(110, world.Height(), 9);

            // Inflate moves only the sides that are set: Top goes from 10 to 11 and Right from 5
            // to 7, while Bottom stays null. A box with an unset side is not valid and does not
            // intersect world.
            var partial = new Extents { Top = 10, Right = 5 };
            partial.Inflate(1, 2);
            Assert.Equal(11, partial.Top);
            Assert.Equal(7, partial.Right);
            Assert.Null(partial.Bottom);
            Assert.False(partial.IsValid);
            Assert.False(partial.Intersects(world));

            // After inflation, world runs from -10 to 210 across and from -5 to 105 up. A box
            // starting at Left 210 and Bottom 105 touches it at a corner, and that counts as
            // intersecting; Left -20 falls outside, so that box is not contained.
            Assert.True(world.Intersects(new Extents { Top = 200, Left = 210, Bottom = 105, Right = 300 }));
            Assert.True(world.Contains(new Extents { Top = 50, Left = 10, Bottom = 10, Right = 50 }));
            Assert.False(world.Contains(new Extents { Top = 50, Left = -20, Bottom = 10, Right = 50 }));
        }

        [Fact]
        public void CurveSolverSolvesFromRadiusAndDeltaAndBack()
        {
            var c = new CurveSolver { Radius = 100 };
            // A radius alone cannot fix a curve, so no solution is possible until Delta is set.
            Assert.False(c.SolutionIsPossible());
            Assert.False(c.Solve());
            c.Delta = Math.PI / 2;
            Assert.True(c.Solve());
            // With R 100 and Δ 90°: length RΔ = 50π, chord 2R·sin 45°, tangent R·tan 45° = 100,
            // external R(sec 45° - 1), and mid-ordinate R(1 - cos 45°).
            Assert.Equal(50 * Math.PI, c.Length.Value, 9);
            Assert.Equal(100 * Math.Sqrt(2), c.Chord.Value, 9);
            Assert.Equal(100, c.Tangent.Value, 9);
            Assert.Equal(100 * (Math.Sqrt(2) - 1), c.External.Value, 9);
            Assert.Equal(100 * (1 - Math.Sqrt(0.5)), c.MidOrdinate.Value, 9);
            // DegreeArc is 100/R = 1, and DegreeChord is 2·asin(50/R) = π/3.
            Assert.Equal(1.0, c.DegreeArc.Value, 12);
            Assert.Equal(Math.PI / 3, c.DegreeChord.Value, 12);
            // The sector is R²Δ/2 = 2500π, the segment is the sector less the 5000 triangle, and
            // the fillet is R·T = 10000 less the sector.
            Assert.Equal(2500 * Math.PI, c.Sector.Value, 6);
            Assert.Equal(2500 * Math.PI - 5000, c.Segment.Value, 6);
            Assert.Equal(10000 - 2500 * Math.PI, c.Fillet.Value, 6);

            // The other ways in: radius and tangent, delta and chord.
            var byTangent = new CurveSolver { Radius = 100, Tangent = 100 };
            Assert.True(byTangent.Solve());
            Assert.Equal(Math.PI / 2, byTangent.Delta.Value, 12);
            var byChord = new CurveSolver { Delta = Math.PI / 2, Chord = 100 * Math.Sqrt(2) };
            Assert.True(byChord.Solve());
            Assert.Equal(100, byChord.Radius.Value, 9);
            // The longest chord a radius of 10 allows is 20, so a chord of 30 cannot be solved.
            Assert.False(new CurveSolver { Radius = 10, Chord = 30 }.Solve());
        }

        [Fact]
        public void TransformerMapsWorldToDeviceAndBackThroughZoomAndTranslate()
        {
            // A 200 x 100 pixel screen (Top 0) showing 100 x 50 world units: 2 pixels per unit.
            var t = new Transformer(new Extents { Top = 0, Left = 0, Bottom = 100, Right = 200 },
                                    new Extents { Top = 5050, Left = 1000, Bottom = 5000, Right = 1100 });
            Assert.Equal(2, t.WorldToDeviceScale, 12);
            var p = t.WorldToDevice(new Location(1000, 5050));
            Assert.Equal((0f, 0f), (p.X, p.Y));
            p = t.WorldToDevice(new Location(1050, 5000));
            Assert.Equal((100f, 100f), (p.X, p.Y));
            var view = t.WorldViewPort;
            Assert.Equal((5050d, 1000d, 5000d, 1100d), (view.Top.Value, view.Left.Value, view.Bottom.Value, view.Right.Value));

            // Zooming keeps the world location under the zoom point in place.
            t.Zoom(2, new DrawPoint(0, 0));
            Assert.Equal(0.25, t.DeviceToWorldScale, 12);
            p = t.WorldToDevice(new Location(1000, 5050));
            Assert.Equal((0f, 0f), (p.X, p.Y));
            p = t.WorldToDevice(new Location(1025, 5025));
            Assert.Equal((100f, 100f), (p.X, p.Y));

            // Translate moves the drawing east and north by world units.
            t.Translate(10, 5);
            var reuse = new DrawPoint(-1, -1);
            t.WorldToDevice(new Tormero.Core.Point { X = 1000, Y = 5050 }, reuse);
            Assert.Equal((40f, -20f), (reuse.X, reuse.Y));
            var back = t.DeviceToWorld(new Extents { Top = -20, Left = 40, Bottom = -20, Right = 40 });
            Assert.Equal(1000, back.Left.Value, 9);
            Assert.Equal(5050, back.Top.Value, 9);
        }

        [Fact]
        public void LineAndArcIntersections()
        {
            var origin = new Location(0, 0);
            // Two lines that both run at π/4 never meet, so the result is null. Lines at π/4 from
            // the origin and -π/4 from (10,0) cross at (5,5).
            Assert.Null(origin.LineXLine(Math.PI / 4, new Location(10, 0), Math.PI / 4));
            Assert.True(origin.LineXLine(Math.PI / 4, new Location(10, 0), -Math.PI / 4).Compare(new Location(5, 5)));

            // ratio is rewritten through ref: the 7 becomes 0.5, since the segments cross at their
            // midpoints, and for the parallel pair it becomes null.
            double? ratio = 7;
            var cross = origin.LineXLine(new Location(10, 0), new Location(5, -5), new Location(5, 5), ref ratio);
            Assert.True(cross.Compare(new Location(5, 0)));
            Assert.Equal(0.5, ratio.Value, 12);
            Assert.Null(origin.LineXLine(new Location(10, 0), new Location(0, 3), new Location(10, 3), ref ratio));
            Assert.Null(ratio);

            // A tangent line touches once; widened by 0.00001 it crosses twice, both at the touch.
            var tangent = new Location(-20, 10).LineXArc(new Location(20, 10), origin, 10);
            Assert.Single(tangent);
            Assert.True(tangent[0].Compare(new Location(0, 10)));
            var widened = new Location(-20, 10).LineXArc(new Location(20, 10), origin, 10.00001);
            Assert.Equal(2, widened.Count);
            Assert.True(widened.All(l => l.Compare(new Location(0, 10), XYTolerance: 0.1)));
            // Both crossings come back in west-to-east order, and the line at Y 11 misses the
            // radius-10 circle entirely.
            Assert.True(widened[0].X < widened[1].X);
            Assert.Empty(new Location(-20, 11).LineXArc(new Location(20, 11), origin, 10));

            // Radius-5 circles with centers 8 apart cross at x 4, y ±3, upper point first. Centers
            // 10 apart touch once, 11 apart miss, and a circle lying inside the other has no
            // crossings.
            var two = origin.ArcXArc(5, new Location(8, 0), 5);
            Assert.Equal(2, two.Count);
            Assert.True(two[0].Compare(new Location(4, 3)));
            Assert.True(two[1].Compare(new Location(4, -3)));
            Assert.Single(origin.ArcXArc(5, new Location(10, 0), 5));
            Assert.Empty(origin.ArcXArc(5, new Location(11, 0), 5));
            Assert.Empty(origin.ArcXArc(5, new Location(1, 0), 1));
        }

        [Fact]
        public void OnlyFeedEventRowsFallInTheCloudActivityDetailsRange()
        {
            // The test 001 MainCloudActivityFragment applies to decide that a feed row has details.
            bool HasDetails(DisplayItemType t) => t >= DisplayItemType.CloudActivityEvent && t <= DisplayItemType.CloudActivityDataSent;

            // The seven folder event types lie inside the CloudActivityEvent to
            // CloudActivityDataSent range, and the list and file kinds lie outside it; 19 values
            // from Enum.GetValues fall in the range.
            var withDetails = new[]
            {
                DisplayItemType.CloudActivityFolderAdded, DisplayItemType.CloudActivityFolderChanged,
                DisplayItemType.CloudActivityFolderCopied, DisplayItemType.CloudActivityFolderDeleted,
                DisplayItemType.CloudActivityFolderMoved, DisplayItemType.CloudActivityFolderRenamed,
                DisplayItemType.CloudActivityFolderUndeleted,
            };
            Assert.All(withDetails, t => Assert.True(HasDetails(t)));
            var without = new[]
            {
                DisplayItemType.Unknown, DisplayItemType.Divider, DisplayItemType.CloudActivityFolder,
                DisplayItemType.CloudActivityLinkedFolder, DisplayItemType.CloudActivityPoint,
                DisplayItemType.CloudActivitySurvey, DisplayItemType.CloudActivityShowProgress, DisplayItemType.File,
            };
            Assert.All(without, t => Assert.False(HasDetails(t)));
            Assert.Equal(19, Enum.GetValues<DisplayItemType>().Count(HasDetails));

            // The feed's folder and file rows are the types the details screen opens as links.
            Assert.Equal(DisplayItemType.Directory, DisplayItemType.CloudActivityFolder);
            Assert.Equal(DisplayItemType.Project, DisplayItemType.CloudActivityLinkedFolder);
            Assert.Equal(DisplayItemType.File, DisplayItemType.CloudActivityPoint);
            Assert.Equal(DisplayItemType.ProjectFile, DisplayItemType.CloudActivitySurvey);

            // IsCategory holds for heading kinds such as Divider and HeadingSecondary, and 12
            // values from Enum.GetValues pass it.
            Assert.True(DisplayItemType.Divider.IsCategory());
            Assert.True(DisplayItemType.HeadingSecondary.IsCategory());
            Assert.False(DisplayItemType.CloudActivityFolderAdded.IsCategory());
            Assert.Equal(12, Enum.GetValues<DisplayItemType>().Count(t => t.IsCategory()));
        }
    }
}
