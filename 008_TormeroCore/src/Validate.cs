namespace Tormero.Core
{
    using System;

    /// <summary>
    /// Tests of small values. An unknown value is never zero.
    /// </summary>
    public static class Validate
    {
        private const double ZeroDistance = 1e-8;

        private const double ZeroAngle = 1e-9;

        private const double ZeroArea = 1e-8;

        public static bool IsZeroDistance(this double? distance)
        {
            return IsWithinTolerance(distance, ZeroDistance);
        }

        public static bool IsZeroAngle(double? angle)
        {
            return IsWithinTolerance(angle, ZeroAngle);
        }

        public static bool IsZeroArea(this double? area)
        {
            return IsWithinTolerance(area, ZeroArea);
        }

        /// <summary>
        /// |value| &lt;= tolerance; false for an unknown value.
        /// </summary>
        public static bool IsWithinTolerance(double? value, double tolerance)
        {
            return value.HasValue && Math.Abs(value.Value) <= tolerance;
        }
    }
}
