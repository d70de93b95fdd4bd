/*
 * Opens the fixture job in the shared AppCore document manager and checks the map extents taken
 * from it. The world extents cover visible points and lines, the initial zoom pads them, and
 * zooming to extents or to a point moves the view and commits once each time. The map is a stub
 * whose transformer exposes the resulting viewport.
 */
using System.Threading.Tasks;
using GallaZo;
using Tormero.Core;
using Xunit;

namespace Evmeria.Tests.GallaZo
{
    /// <summary>The map extensions read the document manager of AppCore.Instance.</summary>
    [Collection("AppCore")]
    public class MapExtentsTests
    {
        /// <summary>
        /// A stub map with one transformer serving as both the map and the current transformer. It
        /// counts Commit calls so each zoom can be seen to commit once, and its drawing methods do
        /// nothing.
        /// </summary>
        class Map : IMap
        {
            public IDrawingTransformer MapTransformer { get; } =
                new Transformer(new Extents { Top = 0, Left = 0, Bottom = 1000, Right = 1000 }, new Extents { Top = 1, Left = 0, Bottom = 0, Right = 1 });
            public IDrawingTransformer CurrentTransformer => MapTransformer;
            public int Commits;
            public void Commit() => Commits++;
            public void MoveTo(DrawPoint point) { }
            public void LineTo(DrawPoint point) { }
            public void DrawPoint(IPoint point) { }
        }

        /// <summary>
        /// The midpoint of the extents, as (horizontal, vertical).
        /// </summary>
        static (double x, double y) Center(IExtents e) => ((e.Left.Value + e.Right.Value) / 2, (e.Top.Value + e.Bottom.Value) / 2);

        [Fact]
        public async Task WorldExtentsZoomExtentsAndZoomPoint()
        {
            // AppCore.Instance is shared, so it is reset before opening and again at the end to
            // keep other tests from seeing this document.
            AppCore.CleanUpInstance();
            var manager = AppCore.Instance.DocManager;
            var doc = await SurveyDocFixture.Job().OpenAsync(manager);

            // The world covers the visible points and the lines: the alignment starts at (0, 0), and
            // each arc counts with its whole circle (radius 100 about (2100, 1100) and (-100, 250)).
            var world = manager.GetVisibleWorldExtents();
            // Top 1200 is G1's northing and also the top of the arc circle (1100 + 100). Left −200
            // is −100 − 100, bottom 0 is the alignment start, and right 2200 is 2100 + 100. The
            // hidden-layer point H1 does not count.
            Assert.Equal((1200.0, -200.0, 0.0, 2200.0), (world.Top.Value, world.Left.Value, world.Bottom.Value, world.Right.Value));

            var map = new Map();
            var initial = map.GetInitialZoomExtents();
            // A 5% margin is added on each side: 5% of the 1200 height is 60, and 5% of the 2400
            // width is 120.
            Assert.Equal((1260.0, -320.0, -60.0, 2320.0), (initial.Top.Value, initial.Left.Value, initial.Bottom.Value, initial.Right.Value));

            // The viewport keeps the padded centre and contains the padded extents; it may be
            // larger than them.
            map.ZoomExtents();
            var view = map.MapTransformer.WorldViewPort;
            Assert.Equal(1, map.Commits);
            Assert.Equal(Center(initial).x, Center(view).x, 6);
            Assert.Equal(Center(initial).y, Center(view).y, 6);
            Assert.True(view.Contains(initial));

            // The view centres on P100 at easting 2050 and northing 1050 with a width of 60, and
            // this is the second commit.
            map.ZoomPoint(doc.FindPointByName("P100"));
            view = map.MapTransformer.WorldViewPort;
            Assert.Equal(2, map.Commits);
            Assert.Equal((2050.0, 1050.0), (System.Math.Round(Center(view).x, 6), System.Math.Round(Center(view).y, 6)));
            Assert.Equal(60, view.Width(), 6);
            AppCore.CleanUpInstance();
        }
    }
}
