using Tormero.Core;
using Tormero.Line;
using System;

namespace GallaZo
{
    public static class EvmeriaMapExtensions
    {
        /// <summary>
        /// Fits the map to all visible document data plus a 5% margin and commits the view.
        /// </summary>
        public static void ZoomExtents(this IMap map)
        {
            if (map == null)
            {
                throw new ArgumentNullException("map cannot be null");
            }
            var extents = map.GetInitialZoomExtents();

            // Any exception from resetting the transformer is swallowed, so the map keeps its old
            // view but is still committed.
            try
            {
                map.MapTransformer.Reset(map.MapTransformer.DeviceViewPort, extents);
            }
            catch (Exception)
            {
            }
            map.Commit();
        }
        public static void ZoomPoint(this IMap map, IEvmeriaPoint point)
        {
            if (map == null)
            {
                throw new ArgumentNullException("map cannot be null");
            }
            if (point == null)
            {
                throw new ArgumentNullException("point cannot be null");
            }
            var extents = point.Extents;
            // Adds 30 map units around the point, because a single point's extents have no width
            // or height to zoom to.
            extents.Inflate(30, 30);
            try
            {
                map.MapTransformer.Reset(map.MapTransformer.DeviceViewPort, extents);
            }
            catch (Exception)
            {
            }
            map.Commit();
        }
        /// <summary>
        /// Each side grows by 5% of the span, for example 200 by 100 becomes 220 by 110 if Inflate
        /// adds on both sides. Height is passed first and width second, so a tool that changes
        /// Inflate's argument order changes the margins.
        /// </summary>
        public static IExtents GetInitialZoomExtents(this IMap map)
        {
            if (map == null)
            {
                throw new ArgumentNullException("map cannot be null");
            }
            var extents = new Extents(AppCore.Instance.DocManager.GetVisibleWorldExtents());

            extents.Inflate(extents.Height() * .05, extents.Width() * .05);
            return extents;
        }
    }
}
