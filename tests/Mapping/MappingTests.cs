/*
 * Covers the mapping helpers: the QuadTree growing, querying, moving and removing IDrawable items;
 * MappingExtents merging and rotated bounds; and the Zoom and Pan extensions on IMap. Small
 * doubles stand in for the drawable, the map and its transformer, and record the calls made on
 * them so the tests can check what the extensions pass on. Items are single points with zero-size
 * extents, so a query box finds an item exactly when its point lies inside the box.
 */
namespace Evmeria.Tests.Mapping
{
    using System;
    using System.Linq;
    using Tormero.Core;
    using Tormero.Mapping;
    using Xunit;

    public class QuadTreeTests
    {
        private class Item : IDrawable
        {
            /// <summary>
            /// Extents is a zero-size box at the point. MoveTo replaces it, so a tree holding the
            /// item must be told through Move.
            /// </summary>
            public Item(double x, double y) { this.MoveTo(x, y); }
            public IExtents Extents { get; private set; }
            public bool Selected { get; set; }
            public void MoveTo(double x, double y) { this.Extents = new Extents { Top = y, Left = x, Bottom = y, Right = x }; }
            public void Draw(IMap map) { }
            public bool Intersects(IExtents testRegion) { return this.Extents.Intersects(testRegion); }
        }

        /// <summary>
        /// Arguments come as left, bottom, right, top, which is not the initializer's order.
        /// </summary>
        private static Extents Box(double left, double bottom, double right, double top)
        {
            return new Extents { Top = top, Left = left, Bottom = bottom, Right = right };
        }

        [Fact]
        public void AddOutsideTheRootGrowsItUntilTheItemFits()
        {
            var tree = new QuadTree<Item>(Box(0, 0, 10, 10));
            var far = new Item(25, 5);
            var below = new Item(-3, -30);
            tree.Add(far);
            // x = 25 lies outside 0..10. The expected 40 matches doubling the side twice (10, 20,
            // 40) with the lower-left corner kept.
            Assert.Equal(40, tree.RootExtents.Right);
            Assert.Equal(40, tree.RootExtents.Top);
            tree.Add(below);

            // Growth toward negative coordinates must also keep the earlier item findable.
            Assert.True(tree.RootExtents.Bottom <= -30 && tree.RootExtents.Left <= -3);
            Assert.Equal(new[] { far }, tree.GetObjects(Box(24, 4, 26, 6)));
            Assert.Equal(new[] { below }, tree.GetObjects(Box(-4, -31, -2, -29)));
            Assert.Equal(2, tree.GetAllObjects().Count());
        }

        [Fact]
        public void FindMoveAndRemoveItemsAcrossManyQuadrants()
        {
            var tree = new QuadTree<Item>(Box(0, 0, 100, 100));
            // 40 items on a grid: i % 10 gives x = 1..91, and i / 10 gives rows at y = 1, 11, 21,
            // 31.
            var items = Enumerable.Range(0, 40).Select(i => new Item(i % 10 * 10 + 1, i / 10 * 10 + 1)).ToList();
            items.ForEach(tree.Add);

            // the 2 by 2 grid cells inside (0..20, 0..20)
            Assert.Equal(4, tree.GetObjects(Box(0, 0, 20, 20)).Count());

            var moved = items[0];
            moved.MoveTo(95, 95);
            // Move re-files the item after MoveTo changed its extents; afterwards it is no longer
            // found in the lower-left box.
            Assert.True(tree.Move(moved));
            Assert.Equal(3, tree.GetObjects(Box(0, 0, 20, 20)).Count());
            Assert.Contains(moved, tree.GetObjects(Box(90, 90, 100, 100)));

            Assert.True(tree.Remove(moved));
            // Removing, or moving, an item the tree does not hold returns false.
            Assert.False(tree.Remove(moved));
            Assert.False(tree.Move(moved));
            Assert.Empty(tree.GetObjects(Box(90, 90, 100, 100)));
            Assert.Equal(39, tree.Count);
            Assert.Equal(39, tree.GetAllObjects().Count());

            // Clear empties the tree but keeps the root extents.
            tree.Clear();
            Assert.Empty(tree.GetAllObjects());
            Assert.Equal(100, tree.RootExtents.Right);
        }

        [Fact]
        public void AddSkipsIncompleteExtentsAndRefusesDuplicates()
        {
            var tree = new QuadTree<Item>(Box(0, 0, 10, 10));
            var item = new Item(1, 1);
            tree.Add(item);
            // Adding the same instance twice throws ArgumentException.
            Assert.Throws<ArgumentException>(() => tree.Add(item));

            var broken = new Item(2, 2);
            // Extents with a null edge are skipped by Add without an exception, and the item is
            // not stored.
            broken.Extents.Top = null;
            tree.Add(broken);
            Assert.DoesNotContain(broken, tree);
            Assert.Single(tree);
        }
    }

    public class MappingExtentsTests
    {
        [Fact]
        public void MergeCoversBothAndRotateBoundsEnclosesTheTurnedBox()
        {
            // Merge keeps the outermost edges, 10, −5, 0 and 10. The second box's null Right
            // leaves the first box's 10.
            var merged = MappingExtents.Merge(
                new MappingExtents { Top = 10, Left = 0, Bottom = 0, Right = 10 },
                new MappingExtents { Top = 5, Left = -5, Bottom = 2, Right = null });
            Assert.Equal(new double?[] { 10, -5, 0, 10 }, new[] { merged.Top, merged.Left, merged.Bottom, merged.Right });

            var square = new MappingExtents { Top = 1, Left = -1, Bottom = -1, Right = 1 };
            // The ±1 square turned 45 degrees puts its corners √2 from the centre, so the bounds
            // become ±√2.
            var turned = MappingExtents.RotateBounds(square, Math.PI / 4);
            Assert.Equal(Math.Sqrt(2), turned.Right.Value, 9);
            Assert.Equal(-Math.Sqrt(2), turned.Bottom.Value, 9);
            // Even a zero rotation returns a new object.
            Assert.NotSame(square, MappingExtents.RotateBounds(square, 0));
        }

        [Fact]
        public void MergeAndRotateBoundsRefuseMissingInput()
        {
            Assert.Throws<ArgumentNullException>(() => MappingExtents.Merge(null, new MappingExtents()));
            // Extents with no values cannot be rotated and throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => MappingExtents.RotateBounds(new MappingExtents(), 1));
        }
    }

    public class MapViewTests
    {
        private class Transformer : IDrawingTransformer
        {
            /// <summary>
            /// Records Zoom's arguments and sums translations across calls.
            /// </summary>
            public double Zoomed, Dx, Dy;
            public DrawPoint About;
            public double WorldToDeviceScale => 2;
            public double DeviceToWorldScale => 0.5;
            public IExtents WorldViewPort => null;
            public IExtents DeviceViewPort => null;
            public DrawPoint DeviceCenter { get; } = new DrawPoint(50, 40);
            public void Zoom(double zoomFactor, DrawPoint zoomLocation) { this.Zoomed = zoomFactor; this.About = zoomLocation; }
            public void Translate(double dx, double dy) { this.Dx += dx; this.Dy += dy; }
            public void Reset(IExtents deviceViewPort, IExtents worldViewPort) { }
            public IExtents DeviceToWorld(IExtents deviceExtents) => null;
            public DrawPoint WorldToDevice(ILocation world) => null;
            public void WorldToDevice(IPoint world, DrawPoint result) { }
        }

        private class Map : IMap
        {
            public int Commits;
            public Transformer View = new Transformer();
            public IDrawingTransformer MapTransformer => this.View;
            public IDrawingTransformer CurrentTransformer => this.View;
            public void Commit() { this.Commits++; }
            public void MoveTo(DrawPoint point) { }
            public void LineTo(DrawPoint point) { }
            public void DrawPoint(IPoint point) { }
        }

        [Fact]
        public void ZoomAndPanChangeTheViewAndCommit()
        {
            var map = new Map();
            // Zoom is applied about the transformer's DeviceCenter and followed by a Commit.
            map.Zoom(2);
            Assert.Equal(2, map.View.Zoomed);
            Assert.Same(map.View.DeviceCenter, map.View.About);

            // Pan(10, −4) reaches Translate as (5, −2), halved to match the 0.5 scale; each call
            // commits once, two in all.
            map.Pan(10, -4);
            Assert.Equal(5, map.View.Dx);
            Assert.Equal(-2, map.View.Dy);
            Assert.Equal(2, map.Commits);

            // Pan is an extension method, so it can be called on a null map, and it throws
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => ((IMap)null).Pan(1, 1));
        }
    }
}
