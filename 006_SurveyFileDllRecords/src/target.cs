namespace SurveyFileDll.Records
{
    /// <summary>
    /// Numeric values may be persisted, so keep them fixed.
    /// </summary>
    public enum PrismTypes
    {
        Unknown = -1,
        Others = 0,
        Trimble360Prism = 1,
        TrimbleMultiTrackTarget = 2,
        TrimblePassiveMultiTrackTarget = 3,
        TrimbleActiveMultiTrackTarget = 4,
        TrimbleAT360ActiveTarget = 5,
        Tormero360Prism = 6,
        TrimbleR10360Prism = 7,
        TrimbleTelescopicRod = 8
    }

    public enum TargetTypes
    {
        Unknown = -1,
        Prism = 0,
        DR = 1,
        LongRange = 2,
        OnGun = 3
    }
}
