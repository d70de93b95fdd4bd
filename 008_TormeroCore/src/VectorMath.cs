namespace Tormero.Core
{
    using System;

    /// <summary>
    /// Plan vector geometry (X east, Y north).
    /// </summary>
    public static class VectorMath
    {
        /// <summary>
        /// The side of the directed line from lineFrom to lineTo that the point lies on: Left is
        /// counter-clockwise. A point within the zero-distance tolerance of the line, or with
        /// unknown coordinates, is On.
        /// </summary>
        public static Side SideOfLine(ILocation point, ILocation lineFrom, ILocation lineTo)
        {
            double? cross = CrossProduct(point, lineFrom, lineTo);
            double? length = lineFrom.HorizontalDistance(lineTo);
            if (!cross.HasValue || !length.HasValue || length.Value == 0 || Validate.IsZeroDistance(cross / length))
            {
                return Side.On;
            }
            return cross.Value > 0 ? Side.Left : Side.Right;
        }

        /// <summary>
        /// (a - vertex) . (b - vertex)
        /// </summary>
        public static double? DotProduct(ILocation a, ILocation vertex, ILocation b)
        {
            return (a.X - vertex.X) * (b.X - vertex.X) + (a.Y - vertex.Y) * (b.Y - vertex.Y);
        }

        /// <summary>
        /// (lineTo - lineFrom) x (point - lineFrom): positive when the point is left of the line,
        /// its size the point's distance from the line times the line's length.
        /// </summary>
        public static double? CrossProduct(ILocation point, ILocation lineFrom, ILocation lineTo)
        {
            return (lineTo.X - lineFrom.X) * (point.Y - lineFrom.Y) - (lineTo.Y - lineFrom.Y) * (point.X - lineFrom.X);
        }

        /// <summary>
        /// The angle between the legs vertex-from and vertex-to, in [0, pi]; null when a leg has
        /// no length.
        /// </summary>
        public static double? IncludedAngle(ILocation from, ILocation vertex, ILocation to)
        {
            double? dot = DotProduct(from, vertex, to);
            double? cross = CrossProduct(to, vertex, from);
            if (!dot.HasValue || !cross.HasValue ||
                vertex.HorizontalDistance(from) == 0 || vertex.HorizontalDistance(to) == 0)
            {
                return null;
            }
            return Math.Atan2(Math.Abs(cross.Value), dot.Value);
        }

        /// <summary>
        /// The crossing of the infinite lines through point1 and point2 with the given azimuths;
        /// null when they are parallel.
        /// </summary>
        public static ILocation LineXLine(ILocation point1, double azimuth1, ILocation point2, double azimuth2)
        {
            if (!point1.LocationValid2D() || !point2.LocationValid2D())
            {
                return null;
            }
            double ex1 = Math.Sin(azimuth1), ny1 = Math.Cos(azimuth1);
            double ex2 = Math.Sin(azimuth2), ny2 = Math.Cos(azimuth2);
            double denominator = ex1 * ny2 - ny1 * ex2;
            if (Math.Abs(denominator) < 1e-12)
            {
                return null;
            }
            double dx = point2.X.Value - point1.X.Value, dy = point2.Y.Value - point1.Y.Value;
            double t = (dx * ny2 - dy * ex2) / denominator;
            return new Location(point1.X + t * ex1, point1.Y + t * ny1);
        }

        /// <summary>
        /// from + fraction * (to - from), Z included.
        /// </summary>
        public static ILocation LinearInterpolate(ILocation from, ILocation to, double fraction)
        {
            return new Location(from.X + fraction * (to.X - from.X),
                                from.Y + fraction * (to.Y - from.Y),
                                from.Z + fraction * (to.Z - from.Z));
        }

        /// <summary>
        /// True when the foot of the perpendicular from the point lies between lineFrom and
        /// lineTo (ends included).
        /// </summary>
        public static bool ProjectsOnLine(ILocation point, ILocation lineFrom, ILocation lineTo)
        {
            double? along = DotProduct(point, lineFrom, lineTo);
            double? squared = DotProduct(lineTo, lineFrom, lineTo);
            if (!along.HasValue || !squared.HasValue || squared.Value == 0)
            {
                return false;
            }
            double t = along.Value / squared.Value;
            double slack = Constants.XYTolerance / Math.Sqrt(squared.Value);
            return t >= -slack && t <= 1 + slack;
        }
    }
}
