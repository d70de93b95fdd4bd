namespace Tormero.Core
{
    /// <summary>
    /// Tolerances, unit factors and symbols shared by the libraries.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Plan distance within which two locations count as the same.
        /// </summary>
        public const double XYTolerance = 0.0001;

        // The US survey foot is exactly 1200/3937 m, the international foot exactly 0.3048 m.
        // They differ by two parts per million, so the two sets of factors must stay apart.
        public const double USFeetToMeters = 1200.0 / 3937.0;

        public const double MetersToUSFeet = 3937.0 / 1200.0;

        public const double InternationalFeetToMeters = 0.3048;

        public const double MetersToInternationFeet = 1.0 / 0.3048;

        /// <summary>
        /// The degree sign.
        /// </summary>
        public const string Degree = "\u00b0";
    }
}
