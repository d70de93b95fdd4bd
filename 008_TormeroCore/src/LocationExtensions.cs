namespace Tormero.Core
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Coordinate geometry on locations (X east, Y north, Z elevation; azimuths in radians,
    /// north-based and clockwise). Measures are null when a coordinate they need is unknown;
    /// the in-place changes leave unknown coordinates unknown.
    /// </summary>
    public static class LocationExtensions
    {
        public static bool LocationValid2D(this ILocation location)
        {
            return location != null && location.X.HasValue && location.Y.HasValue;
        }

        public static bool LocationValid3D(this ILocation location)
        {
            return location.LocationValid2D() && location.Z.HasValue;
        }

        public static bool LocationValidVertical(this ILocation location)
        {
            return location != null && location.Z.HasValue;
        }

        public static double? HorizontalDistance(this ILocation from, ILocation to)
        {
            double? dx = to.X - from.X, dy = to.Y - from.Y;
            return SurveyMath.Sqrt(dx * dx + dy * dy);
        }

        public static double? SlopeDistance(this ILocation from, ILocation to)
        {
            double? dx = to.X - from.X, dy = to.Y - from.Y, dz = to.Z - from.Z;
            return SurveyMath.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// to.Z - from.Z.
        /// </summary>
        public static double? VerticalDistance(this ILocation from, ILocation to)
        {
            return to.Z - from.Z;
        }

        /// <summary>
        /// The grid azimuth from one location to the other in [0, 2 pi); null when the two
        /// coincide in plan.
        /// </summary>
        public static double? Azimuth(this ILocation from, ILocation to)
        {
            return SurveyMath.Mod2Pi(SurveyMath.RobustAtan2(to.X - from.X, to.Y - from.Y));
        }

        /// <summary>
        /// Plan distance, azimuth and the north, east and elevation differences from one location
        /// to the other.
        /// </summary>
        public static void Inverse(this ILocation from, ILocation to, out double? horizontalDistance, out double? azimuth, out double? deltaNorth, out double? deltaEast, out double? deltaElevation)
        {
            horizontalDistance = from.HorizontalDistance(to);
            azimuth = from.Azimuth(to);
            deltaNorth = to.Y - from.Y;
            deltaEast = to.X - from.X;
            deltaElevation = to.Z - from.Z;
        }

        /// <summary>
        /// True when the two agree in plan within XYTolerance (Constants.XYTolerance when not
        /// given) and, only when a ZTolerance is given, in elevation within it. A coordinate
        /// unknown on both sides agrees; unknown on one side only does not.
        /// </summary>
        public static bool Compare(this ILocation a, ILocation b, double? XYTolerance = null, double? ZTolerance = null)
        {
            if (a == null || b == null)
            {
                return a == null && b == null;
            }

            double xyTolerance = XYTolerance ?? Constants.XYTolerance;
            bool plan;
            if (a.LocationValid2D() && b.LocationValid2D())
            {
                plan = a.HorizontalDistance(b) <= xyTolerance;
            }
            else
            {
                plan = Agree(a.X, b.X, xyTolerance) && Agree(a.Y, b.Y, xyTolerance);
            }

            return plan && (!ZTolerance.HasValue || Agree(a.Z, b.Z, ZTolerance.Value));
        }

        private static bool Agree(double? a, double? b, double tolerance)
        {
            if (!a.HasValue || !b.HasValue)
            {
                return !a.HasValue && !b.HasValue;
            }
            return Math.Abs(a.Value - b.Value) <= tolerance;
        }

        /// <summary>
        /// Moves the location in place by a distance along an azimuth, and by deltaZ in height.
        /// </summary>
        public static void Traverse(this ILocation location, double azimuth, double distance, double deltaZ = 0)
        {
            location.X += distance * Math.Sin(azimuth);
            location.Y += distance * Math.Cos(azimuth);
            location.Z += deltaZ;
        }

        /// <summary>
        /// Turns the location in place about the center; a positive angle turns clockwise, like
        /// an azimuth.
        /// </summary>
        public static void RotateAround(this ILocation location, ILocation center, double angle)
        {
            double? dx = location.X - center.X, dy = location.Y - center.Y;
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            location.X = center.X + dx * cos + dy * sin;
            location.Y = center.Y - dx * sin + dy * cos;
        }

        /// <summary>
        /// Moves the location in place by distance times the direction (ux, uy).
        /// </summary>
        public static void Offset(this ILocation location, double distance, double ux, double uy)
        {
            location.X += distance * ux;
            location.Y += distance * uy;
        }

        /// <summary>
        /// The crossing of the infinite lines through point1 and point2 with the given azimuths;
        /// null when they are parallel.
        /// </summary>
        public static ILocation LineXLine(this ILocation point1, double azimuth1, ILocation point2, double azimuth2)
        {
            return VectorMath.LineXLine(point1, azimuth1, point2, azimuth2);
        }

        /// <summary>
        /// The crossing of the infinite lines line1From-line1To and line2From-line2To. ratio is
        /// where it lies along the first line (0 at line1From, 1 at line1To, negative behind
        /// line1From). Parallel lines give null and a null ratio.
        /// </summary>
        public static ILocation LineXLine(this ILocation line1From, ILocation line1To, ILocation line2From, ILocation line2To, ref double? ratio)
        {
            ratio = null;
            double? d1x = line1To.X - line1From.X, d1y = line1To.Y - line1From.Y;
            double? d2x = line2To.X - line2From.X, d2y = line2To.Y - line2From.Y;
            double? denominator = d1x * d2y - d1y * d2x;
            if (!denominator.HasValue || !line2From.LocationValid2D())
            {
                return null;
            }
            double? length1 = SurveyMath.Sqrt(d1x * d1x + d1y * d1y), length2 = SurveyMath.Sqrt(d2x * d2x + d2y * d2y);
            // Parallel (or a line without length): the sine of the angle between them is ~0.
            if (length1 == 0 || length2 == 0 || Math.Abs(denominator.Value) <= 1e-12 * length1.Value * length2.Value)
            {
                return null;
            }
            double? ex = line2From.X - line1From.X, ny = line2From.Y - line1From.Y;
            double? t = (ex * d2y - ny * d2x) / denominator;
            ratio = t;
            return new Location(line1From.X + t * d1x, line1From.Y + t * d1y);
        }

        /// <summary>
        /// The crossings (0, 1 or 2) of the infinite line through lineFrom and lineTo with the
        /// circle about center. Two crossings come in the order of the line's direction.
        /// </summary>
        public static IList<ILocation> LineXArc(this ILocation lineFrom, ILocation lineTo, ILocation center, double radius)
        {
            var result = new List<ILocation>();
            if (!lineFrom.LocationValid2D() || !lineTo.LocationValid2D() || !center.LocationValid2D())
            {
                return result;
            }
            double dx = lineTo.X.Value - lineFrom.X.Value, dy = lineTo.Y.Value - lineFrom.Y.Value;
            double fx = lineFrom.X.Value - center.X.Value, fy = lineFrom.Y.Value - center.Y.Value;
            double a = dx * dx + dy * dy;
            if (a == 0)
            {
                return result;
            }
            // The foot of the perpendicular from the center, and the half chord either side.
            double tFoot = -(fx * dx + fy * dy) / a;
            double footX = lineFrom.X.Value + tFoot * dx, footY = lineFrom.Y.Value + tFoot * dy;
            double distanceSquared = (footX - center.X.Value) * (footX - center.X.Value) + (footY - center.Y.Value) * (footY - center.Y.Value);
            double halfChordSquared = radius * radius - distanceSquared;
            if (halfChordSquared < 0)
            {
                return result;
            }
            if (halfChordSquared == 0)
            {
                result.Add(new Location(footX, footY));
                return result;
            }
            double step = Math.Sqrt(halfChordSquared / a);
            result.Add(new Location(footX - step * dx, footY - step * dy));
            result.Add(new Location(footX + step * dx, footY + step * dy));
            return result;
        }

        /// <summary>
        /// The crossings (0, 1 or 2) of two circles. Two crossings come left of the line from
        /// center1 to center2 first, then right of it.
        /// </summary>
        public static IList<ILocation> ArcXArc(this ILocation center1, double radius1, ILocation center2, double radius2)
        {
            var result = new List<ILocation>();
            if (!center1.LocationValid2D() || !center2.LocationValid2D())
            {
                return result;
            }
            double dx = center2.X.Value - center1.X.Value, dy = center2.Y.Value - center1.Y.Value;
            double d = Math.Sqrt(dx * dx + dy * dy);
            double r1 = Math.Abs(radius1), r2 = Math.Abs(radius2);
            const double slack = 1e-9;
            if (d == 0 || d > r1 + r2 + slack || d < Math.Abs(r1 - r2) - slack)
            {
                return result;
            }
            // Distance from center1 to the chord through the crossings, and half that chord.
            double a = (r1 * r1 - r2 * r2 + d * d) / (2 * d);
            double hSquared = r1 * r1 - a * a;
            double baseX = center1.X.Value + a * dx / d, baseY = center1.Y.Value + a * dy / d;
            if (hSquared <= slack * slack)
            {
                result.Add(new Location(baseX, baseY));
                return result;
            }
            double h = Math.Sqrt(hSquared);
            // (-dy, dx) points to the left of center1 -> center2.
            result.Add(new Location(baseX - h * dy / d, baseY + h * dx / d));
            result.Add(new Location(baseX + h * dy / d, baseY - h * dx / d));
            return result;
        }
    }

    /// <summary>
    /// Geodetic values of a point that is also an IGeodeticLocation (latitude and longitude are
    /// held in radians).
    /// </summary>
    public static class GeodeticPointExtensions
    {
        public static bool GeodeticValid2D(this IPoint point)
        {
            var geodetic = point as IGeodeticLocation;
            return geodetic != null && geodetic.Latitude.HasValue && geodetic.Longitude.HasValue;
        }

        public static bool GeodeticValid3D(this IPoint point)
        {
            return point.GeodeticValid2D() && ((IGeodeticLocation)point).Height.HasValue;
        }

        /// <summary>
        /// Latitude in decimal degrees.
        /// </summary>
        public static double? LatitudeDecimal(this IPoint point)
        {
            return (point as IGeodeticLocation)?.Latitude.RadianToDegree();
        }

        /// <summary>
        /// Longitude in decimal degrees.
        /// </summary>
        public static double? LongitudeDecimal(this IPoint point)
        {
            return (point as IGeodeticLocation)?.Longitude.RadianToDegree();
        }
    }
}
