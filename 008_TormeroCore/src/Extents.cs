namespace Tormero.Core
{
    using System;

    /// <summary>
    /// An axis-aligned box; a new one has all four sides unset.
    /// </summary>
    public class Extents : IExtents
    {
        public Extents()
        {
        }

        public Extents(IExtents copy)
        {
            if (copy != null)
            {
                this.Top = copy.Top;
                this.Left = copy.Left;
                this.Bottom = copy.Bottom;
                this.Right = copy.Right;
            }
        }

        public double? Top { get; set; }

        public double? Left { get; set; }

        public double? Bottom { get; set; }

        public double? Right { get; set; }

        public bool IsValid => this.Top.HasValue && this.Left.HasValue && this.Bottom.HasValue && this.Right.HasValue;
    }

    /// <summary>
    /// Measures and tests of boxes. In world units Top is the greater Y; in device units Top may
    /// be the smaller one, so the tests take each pair of sides in either order.
    /// </summary>
    public static class ExtentsExtensions
    {
        /// <summary>
        /// Top - Bottom; 0 when a side is unset.
        /// </summary>
        public static double Height(this IExtents extents)
        {
            return (extents.Top - extents.Bottom) ?? 0;
        }

        /// <summary>
        /// Right - Left; 0 when a side is unset.
        /// </summary>
        public static double Width(this IExtents extents)
        {
            return (extents.Right - extents.Left) ?? 0;
        }

        public static double Area(this IExtents extents)
        {
            return Math.Abs(extents.Width() * extents.Height());
        }

        /// <summary>
        /// Grows the box in place: dy is added above Top and below Bottom, dx left of Left and
        /// right of Right. A negative amount shrinks a world box (or grows a device box, whose
        /// Top is the smaller value). Unset sides stay unset.
        /// </summary>
        public static void Inflate(this IExtents extents, double dy, double dx)
        {
            extents.Top += dy;
            extents.Bottom -= dy;
            extents.Left -= dx;
            extents.Right += dx;
        }

        /// <summary>
        /// Grows the box in place to cover the other one (Top as the greater Y). An unset side
        /// takes the other's value; an unset side of the other changes nothing.
        /// </summary>
        public static void Union(this IExtents extents, IExtents other)
        {
            if (other == null)
            {
                return;
            }

            extents.Top = SurveyMath.Max(extents.Top, other.Top);
            extents.Left = SurveyMath.Min(extents.Left, other.Left);
            extents.Bottom = SurveyMath.Min(extents.Bottom, other.Bottom);
            extents.Right = SurveyMath.Max(extents.Right, other.Right);
        }

        /// <summary>
        /// Overlap test; edges that only touch count as intersecting. An incomplete box
        /// intersects nothing.
        /// </summary>
        public static bool Intersects(this IExtents extents, IExtents other)
        {
            if (extents == null || other == null || !extents.IsValid || !other.IsValid)
            {
                return false;
            }

            return Overlaps(extents.Bottom.Value, extents.Top.Value, other.Bottom.Value, other.Top.Value) &&
                   Overlaps(extents.Left.Value, extents.Right.Value, other.Left.Value, other.Right.Value);
        }

        /// <summary>
        /// True when the other box lies inside this one (edges included).
        /// </summary>
        public static bool Contains(this IExtents extents, IExtents other)
        {
            if (other == null || !other.IsValid)
            {
                return false;
            }

            return extents.Contains(other.Bottom.Value, other.Left.Value, other.Top.Value, other.Right.Value);
        }

        /// <summary>
        /// True when the box with these sides lies inside this one (edges included).
        /// </summary>
        public static bool Contains(this IExtents extents, double bottom, double left, double top, double right)
        {
            if (extents == null || !extents.IsValid)
            {
                return false;
            }

            return Within(extents.Bottom.Value, extents.Top.Value, bottom, top) &&
                   Within(extents.Left.Value, extents.Right.Value, left, right);
        }

        /// <summary>
        /// True when the location lies inside the box (edges included).
        /// </summary>
        public static bool HitTest(this IExtents extents, ILocation location)
        {
            if (location == null || !location.X.HasValue || !location.Y.HasValue)
            {
                return false;
            }

            return extents.Contains(location.Y.Value, location.X.Value, location.Y.Value, location.X.Value);
        }

        private static bool Overlaps(double a1, double a2, double b1, double b2)
        {
            return Math.Min(a1, a2) <= Math.Max(b1, b2) && Math.Min(b1, b2) <= Math.Max(a1, a2);
        }

        private static bool Within(double outer1, double outer2, double inner1, double inner2)
        {
            return Math.Min(outer1, outer2) <= Math.Min(inner1, inner2) && Math.Max(inner1, inner2) <= Math.Max(outer1, outer2);
        }
    }
}
