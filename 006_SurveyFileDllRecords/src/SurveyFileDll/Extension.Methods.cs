using System;

namespace SurveyFileDll
{
    public static class Extension
    {
        /// <summary>
        /// Null is never small; only a value with magnitude below 1e-12 returns true.
        /// </summary>
        public static bool IsSmallNumber(this double? number)
        {
            double epsilon = 1.0e-12;
            if (number != null && Math.Abs(number.GetValueOrDefault()) < epsilon)
                return true;

            return false;
        }
    }
}
