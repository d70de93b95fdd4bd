namespace Tormero.Core
{
    using System;

    /// <summary>
    /// The two angles at a corner, between the ray to the backsight and the ray to the
    /// foresight: turned clockwise (right) and counter-clockwise (left). Together they make a
    /// full turn.
    /// </summary>
    public class CornerAngles
    {
        public CornerAngles(double? angleLeft, double? angleRight)
        {
            this.AngleLeft = angleLeft;
            this.AngleRight = angleRight;
        }

        public double? AngleLeft { get; }

        public double? AngleRight { get; }
    }

    /// <summary>
    /// Maths on nullable values: an unknown operand gives an unknown result.
    /// </summary>
    public static class SurveyMath
    {
        public const double PiOverTwo = Math.PI / 2;

        private const double TwoPi = 2 * Math.PI;

        public static double? Abs(double? value) => value.HasValue ? Math.Abs(value.Value) : (double?)null;

        public static double? Sqrt(double? value) => value.HasValue ? Math.Sqrt(value.Value) : (double?)null;

        public static double? Pow(double? value, double? power) => value.HasValue && power.HasValue ? Math.Pow(value.Value, power.Value) : (double?)null;

        public static double? Sin(double? angle) => angle.HasValue ? Math.Sin(angle.Value) : (double?)null;

        public static double? Cos(double? angle) => angle.HasValue ? Math.Cos(angle.Value) : (double?)null;

        public static double? Tan(double? angle) => angle.HasValue ? Math.Tan(angle.Value) : (double?)null;

        public static double? Asin(double? value) => value.HasValue ? Math.Asin(value.Value) : (double?)null;

        public static double? Acos(double? value) => value.HasValue ? Math.Acos(value.Value) : (double?)null;

        public static double? Atan(double? value) => value.HasValue ? Math.Atan(value.Value) : (double?)null;

        /// <summary>
        /// atan2(y, x), or null when either is unknown or both are zero (no direction).
        /// </summary>
        public static double? RobustAtan2(double? y, double? x)
        {
            if (!y.HasValue || !x.HasValue || (y.Value == 0 && x.Value == 0))
            {
                return null;
            }
            return Math.Atan2(y.Value, x.Value);
        }

        /// <summary>
        /// The greater value; an unknown operand is ignored, so the result is null only when both
        /// are unknown.
        /// </summary>
        public static double? Max(double? a, double? b)
        {
            if (!a.HasValue)
            {
                return b;
            }
            if (!b.HasValue)
            {
                return a;
            }
            return Math.Max(a.Value, b.Value);
        }

        /// <summary>
        /// The smaller value; an unknown operand is ignored, so the result is null only when both
        /// are unknown.
        /// </summary>
        public static double? Min(double? a, double? b)
        {
            if (!a.HasValue)
            {
                return b;
            }
            if (!b.HasValue)
            {
                return a;
            }
            return Math.Min(a.Value, b.Value);
        }

        /// <summary>
        /// The angle wrapped into [0, 2 pi).
        /// </summary>
        public static double? Mod2Pi(double? angle)
        {
            if (!angle.HasValue)
            {
                return null;
            }
            double a = angle.Value % TwoPi;
            if (a < 0)
            {
                a += TwoPi;
            }
            // A tiny negative remainder can round up to a full turn.
            return a >= TwoPi ? 0 : a;
        }

        /// <summary>
        /// Wraps both angles into the same turn so that their difference is the short way round
        /// (|angle1 - angle2| &lt;= pi). Unknown angles are left as they are.
        /// </summary>
        public static void NormalizeAngles(ref double? angle1, ref double? angle2)
        {
            if (!angle1.HasValue || !angle2.HasValue)
            {
                return;
            }
            angle1 = Mod2Pi(angle1);
            angle2 = Mod2Pi(angle2);
            if (angle1 - angle2 > Math.PI)
            {
                angle2 += TwoPi;
            }
            else if (angle2 - angle1 > Math.PI)
            {
                angle1 += TwoPi;
            }
        }

        /// <summary>
        /// The angles at the vertex from the ray to `from` round to the ray to `to`: clockwise is
        /// AngleRight, counter-clockwise is AngleLeft. Both are null when a leg has no length.
        /// </summary>
        public static CornerAngles CornerAngle(ILocation from, ILocation vertex, ILocation to)
        {
            double? back = vertex.Azimuth(from);
            double? ahead = vertex.Azimuth(to);
            if (!back.HasValue || !ahead.HasValue)
            {
                return new CornerAngles(null, null);
            }
            double right = Mod2Pi(ahead - back).Value;
            return new CornerAngles(TwoPi - right, right);
        }
    }
}
