namespace Tormero.Core
{
    using System;

    /// <summary>
    /// Angle conversions; an unknown angle converts to an unknown angle.
    /// </summary>
    public static class Conversion
    {
        /// <summary>
        /// Wraps into [0, 2 pi).
        /// </summary>
        public static double? mod2PI(this double? angle)
        {
            return SurveyMath.Mod2Pi(angle);
        }

        /// <summary>
        /// Wraps gradians into [0, 400).
        /// </summary>
        public static double? mod400(this double? gon)
        {
            if (!gon.HasValue)
            {
                return null;
            }
            double g = gon.Value % 400.0;
            if (g < 0)
            {
                g += 400.0;
            }
            return g >= 400.0 ? 0 : g;
        }

        /// <summary>
        /// Packed degrees, minutes and seconds DD.MMSSsss: 12°34'56.7" gives 12.34567. The
        /// seconds are rounded to 0.00001" first, and a rounding up to 60" carries into the
        /// minutes (and 60' into the degrees), so 12°34'59.999996" gives 12.35. The sign is kept.
        /// </summary>
        public static double? RadiansToDms(this double? radians)
        {
            if (!radians.HasValue)
            {
                return null;
            }
            double totalSeconds = Math.Round(Math.Abs(radians.Value) * 180.0 / Math.PI * 3600.0, 5, MidpointRounding.AwayFromZero);
            double degrees = Math.Floor(totalSeconds / 3600.0);
            double minutes = Math.Floor((totalSeconds - degrees * 3600.0) / 60.0);
            double seconds = Math.Round(totalSeconds - degrees * 3600.0 - minutes * 60.0, 5, MidpointRounding.AwayFromZero);
            if (seconds >= 60.0)
            {
                seconds -= 60.0;
                minutes += 1;
            }
            if (minutes >= 60.0)
            {
                minutes -= 60.0;
                degrees += 1;
            }
            double packed = degrees + minutes / 100.0 + seconds / 10000.0;
            return radians.Value < 0 ? -packed : packed;
        }

        public static double? RadiansToGrad(this double? radians)
        {
            return radians * 200.0 / Math.PI;
        }

        public static double? RadianToDegree(this double? radians)
        {
            return radians * 180.0 / Math.PI;
        }
    }

    public static class NullableDoubleExtensions
    {
        public static double? Abs(this double? value)
        {
            return SurveyMath.Abs(value);
        }
    }
}
