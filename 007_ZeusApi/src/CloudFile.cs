using System;
using System.Collections.Generic;
using LANTALIA = ZeusApi.LANTALIA;

namespace ZeusApi
{
    /// <summary>
    /// A cloud file or folder. Path is the parent folder ending in "/", for example "/docs/" for
    /// "/docs/a.txt".
    /// </summary>
    public class CloudFile
    {
        public CloudFile()
        {
        }

        internal CloudFile(ZeusClient client, LANTALIA.DirEntry entry)
        {
            Name = client.GetFilename(entry.Path);
            Path = client.GetPathname(entry.Path);
            IsFolder = entry.IsFolder;
            Size = entry.Size;
            Created = entry.CreateTime;
            Modified = entry.ModifyTime;
        }

        public string Name { get; set; }
        public string Path { get; set; }
        public bool IsFolder { get; set; }
        public long Size { get; set; }
        public DateTime? Created { get; set; }
        public DateTime? Modified { get; set; }
    }

    /// <summary>
    /// The listing of one cloud folder: its files and sub-folders.
    /// </summary>
    public class CloudFolder
    {
        public string Path { get; set; }
        public IEnumerable<CloudFile> Files { get; set; }
    }
}
