using System;

namespace SurveyFileDll.Records
{
    public enum MeasureMarkMethod
    {
        Unknown = -1,
        TrueVertical,
        Slant
    }

    /// <summary>
    /// Bit flags. Each value is a distinct bit.
    /// </summary>
    [Flags()]
    public enum StakeDeltaFlags
    {
        Valid = 0x0001,
        DTM = 0x0002,
        Unintialized = 0x0004
    }
}
