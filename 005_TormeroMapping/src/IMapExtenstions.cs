namespace Tormero.Mapping
{
    using System;
    using Tormero.Core;

    /// <summary>
    /// Extension helpers that change the view through the map's transformer and then commit, so
    /// each call leaves the map in its new state.
    /// </summary>
    public static class IMapExtenstions
    {
        /// <summary>
        /// All IMaps should return this value if given latitude/longitude is above maximum allowed.
        /// </summary>
        public static double MaxCoordinate
        {
            get
            {
                return 10000000000.0;
            }
        }

        /// <summary>
        /// All IMaps should return this value if given latitude/longitude is below minumum allowed.
        /// </summary>
        public static double MinCoordinate
        {
            get
            {
                return -10000000000.0;
            }
        }

        /// <summary>
        /// A null zoomLocation zooms about the device centre of the view.
        /// </summary>
        public static void Zoom(this IMap map, double zoomFactor, DrawPoint zoomLocation = null)
        {
            if (map is null)
            {
                throw new ArgumentNullException();
            }

            map.MapTransformer.Zoom(zoomFactor, zoomLocation ?? map.MapTransformer.DeviceCenter);
            map.Commit();
        }

        public static void Pan(this IMap map, double panX, double panY)
        {
            if (map is null)
            {
                throw new ArgumentNullException();
            }

            // Pan amounts arrive in device units and are scaled to world units before translating;
            // a pan of 10 at a scale of 0.5 moves the view 5 world units.
            panX *= map.MapTransformer.DeviceToWorldScale;
            panY *= map.MapTransformer.DeviceToWorldScale;

            map.MapTransformer.Translate(panX, panY);
            map.Commit();
        }
    }
}
