using System;

namespace SurveyFileDll.Records
{
    /// <summary>
    /// Bit flags. Combine them with bitwise OR and keep each value a distinct bit.
    /// </summary>
    [Flags()]
    public enum GnssPostProcessingFlags
    {
        None = 0,
        ObservationPostProcessed = 0x0001
    }

    /// <summary>
    /// Unknown is -1 so that it stays distinct from Autonomous at 0.
    /// </summary>
    public enum GnssSurveyMethods
    {
        Unknown = -1,
        Autonomous = 0,
        Float = 1,
        Fix = 2,
        Code = 3,
        WAAS = 4,
        NetworkFloat = 5,
        NetworkFix = 6,
        FromBase = 7,
        RTX = 8,
        PPP = 9,
        TrsFix = 10,
        TrsFloat = 11
    }

    public enum GnssObservationClassifications
    {
        Unknown = -1,
        Normal = 0,
        Stakeout = 1,
        Check = 2
    }
}
