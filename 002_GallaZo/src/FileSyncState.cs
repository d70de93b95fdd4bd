namespace GallaZo
{
    public enum FileSyncState
    {
        /// <summary>
        /// Undefined is zero and means no comparison against the online copy has been made.
        /// </summary>
        Undefined = 0,
        Synced = 1,
        OnlineNewer = 2,
        OnlineOlder = 3,
        OnlineGone = 4
    }
}
