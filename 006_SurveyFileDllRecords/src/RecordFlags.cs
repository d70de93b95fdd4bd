namespace SurveyFileDll.Records
{
    /// <summary>
    /// Bits of a record's ushort RecordFlags that mean the same for every record type. Bit 0
    /// carries a record's own meaning (a GnssOffset sets it for a laser range finder shot), so
    /// the deleted mark takes the top bit.
    /// </summary>
    public static class RecordFlags
    {
        public const ushort Deleted = 0x8000;
    }
}
