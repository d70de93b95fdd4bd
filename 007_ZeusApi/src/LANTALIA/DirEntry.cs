using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZeusApi.LANTALIA
{
    /// <summary>
    /// One file or folder of a file space. Path is the full cloud path, for example "/docs/a.txt".
    /// </summary>
    [DataContract]
    internal class DirEntry
    {
        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public bool IsFolder { get; set; }

        [DataMember]
        public long Size { get; set; }

        [DataMember]
        public DateTime? CreateTime { get; set; }

        [DataMember]
        public DateTime? ModifyTime { get; set; }
    }

    /// <summary>
    /// getfileinfo: the entry's fields together with the status fields.
    /// </summary>
    [DataContract]
    internal class DirEntryResponse : DirEntry, IApiResponse
    {
        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// getfolderlist: the files and sub-folders of one folder; Entries stays null when absent.
    /// </summary>
    [DataContract]
    internal class DirListResponse : IApiResponse
    {
        [DataMember]
        public IEnumerable<DirEntry> Entries { get; set; }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string ErrorId { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
