using System;

namespace ZeusApi
{
    /// <summary>
    /// One entry of a file space's change log, built by GetFilespaceActivityAsync from the server's
    /// activity data. FilePath is the parent folder and FileName the last path segment.
    /// </summary>
    public class CloudActivity
    {
        public string EventId { get; set; }
        public DateTime Time { get; set; }
        public string Username { get; set; }
        public CloudActivityType Activity { get; set; }
        public bool IsFolder { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public long FileSize { get; set; }
    }
}
