/*
 * Holds metadata for one file or folder that may exist online, on local disk, or both, and tracks
 * whether the two copies agree. Every constructor first calls InitializeValues for defaults and
 * then sets what it knows. Path setters turn backslashes into '/' and end paths with exactly one
 * '/', so the path properties can join them with Path.Combine. The Downloaded and Local methods
 * move an entry between online and local states and set its sync state. Equals and GetHashCode
 * treat folders as equal by path, and files as equal by name, size and modified time to the whole
 * second.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GallaZo
{
    public class FileDetails
    {
        /// <summary>
        /// Leaves every default from InitializeValues in place, so Location stays Undefined and
        /// both path roots are "/".
        /// </summary>
        public FileDetails()
        {
            // Initialze values
            InitializeValues();
        }
        /// <summary>
        /// Builds a file entry; Name is kept exactly as given, so it should not end in '/'.
        /// </summary>
        public FileDetails(string name, string localPathRoot, string path,
                 long size, DateTime? created, DateTime? modified,
                 FileLocation location)
        {
            // Initialze values
            InitializeValues();

            IsFolder = false;

            Name = name;
            LocalPathRoot = localPathRoot;
            ParentFolder = path;
            Size = size;
            ContentType = "";
            Modified = modified;
            Created = created;

            Location = location;

            State = FileState.Closed;
            Visible = false;
        }

        public FileDetails(string name,  string localPathRoot, string path,
                FileLocation location)
        {
            // Initialze values
            InitializeValues();

            // This is a folder
            IsFolder = true;

            // An empty name stays empty and marks the root folder; any other name ends in exactly
            // one '/', so "Photos//" becomes "Photos/".
            if (name.Length == 0)
                Name = name; // root
            else
                Name = (name.TrimEnd(Slash) + "/");

            LocalPathRoot = localPathRoot;
            ParentFolder = path;
            Location = location;

            State = FileState.Closed;
            Visible = false;
        }

        /// <summary>
        /// Create a file from a cloud file
        /// </summary>
        /// <param name="cloudFile"></param>
        public FileDetails(ZeusApi.CloudFile cloudFile)
        {
            // Initialze values
            InitializeValues();

            IsFolder = cloudFile.IsFolder;

            if (IsFolder)
                Name = (cloudFile.Name.TrimEnd(Slash) + "/");
            else
                Name = cloudFile.Name;

            ParentFolder = cloudFile.Path;

            // A cloud entry starts as OnlineNewer with an online root of "/", the same state
            // SetToLocationOnline gives.
            SyncState = FileSyncState.OnlineNewer;
            State = FileState.Closed;
            Visible = false;

            Location = FileLocation.Online;
            LocalPathRoot = "/";
            Size = cloudFile.Size;
            Modified = cloudFile.Modified;
            Created = cloudFile.Created;
        }

        /// <summary>
        /// SyncState, Visible and Children are not copied, so the copy starts Synced, hidden and
        /// with null Children; State is copied.
        /// </summary>
        public FileDetails(FileDetails rhs)
        {
            // Initialze values
            InitializeValues();

            IsFolder = rhs.IsFolder;

            Name = rhs.Name;
            LocalPathRoot = rhs.LocalPathRoot;
            ParentFolder = rhs.ParentFolder;
            Size = rhs.Size;
            ContentType = rhs.ContentType;
            ContentMD5 = rhs.ContentMD5;
            Modified = rhs.Modified;
            Created = rhs.Created;

            Location = rhs.Location;
            State = rhs.State;
        }

        /// <summary>
        /// Left null by InitializeValues; no code in this class fills it.
        /// </summary>
        public List<FileDetails> Children { get; set; }

        /// <summary>
        /// Prefixes both FilePath values with "/" and checks whether the other path occurs anywhere
        /// inside this one. For "/Folder/data.txt" and the folder "/Folder/", "//Folder/data.txt"
        /// contains "//Folder/", so the result is true. An entry also counts as a child of itself.
        /// </summary>
        public bool IsChildOf(FileDetails file)
        {
            // Ancestry is expressed with '/' as a delimeter
            //
            // Root:         /
            //
            // Folder:       /Folder/
            //
            // File:         /Folder/data.txt

            // The path needs to always start with a '/'

            string me = "/" + FilePath;
            string other = "/" + file.FilePath;

            return me.Contains(other);
        }

        //=========================================
        /// <summary>
        /// Initialize all of the values to their default values
        /// </summary>
        private void InitializeValues()
        {
            IsFolder = false;
            Name = "";
            // These go through the path setters, so after this call ParentFolder and LocalPathRoot
            // are "/", not "".
            ParentFolder = "";
            LocalPathRoot = "";
            Size = 0;
            ContentType = "";
            ContentMD5 = "";
            Modified = null;
            Created = null;

            Location = FileLocation.Undefined;

            State = FileState.Closed;
            Visible = false;
            SyncState = FileSyncState.Synced;

            Children = null;
        }

        /// <summary>
        /// Shared by all instances and used by every TrimStart and TrimEnd call on path strings
        /// here.
        /// </summary>
        public static char[] Slash = { '/' };

        //=========================================
        // Properties:
        //=========================================

        public bool IsFolder { get; protected set; }

        /// <summary>
        /// A folder named "/" is root, and so is one built with an empty name, which keeps Name "".
        /// </summary>
        public bool IsRoot { get { return IsFolder && (Name.Length == 0 || Name.CompareTo("/") == 0); } }

        public bool IsLocalFile { get { return (Location == FileLocation.LocalDisk); } }

        public string Name { get; protected set; }

        public string ParentFolder
        {
            get { return _ParentFolder; }
            protected set 
            {
                // For example, "C:\data" becomes "C:/data/", and "" becomes "/". A value that
                // already ends in several slashes is cut back to one.
                string folderPath = value.Replace("\\", "/");
                folderPath = folderPath.TrimEnd(Slash) + "/";

                _ParentFolder = folderPath;
            }
        }
        protected string _ParentFolder;

        public string FilePath
        {
            get 
            {
                // Name loses any leading '/' so Path.Combine appends it to ParentFolder instead of
                // treating it as a rooted path. "/Folder/" and "data.txt" give "/Folder/data.txt".
                return Path.Combine(Path.Combine(ParentFolder, Name.TrimStart(Slash)));
            }
        }

        public string LocalPathRoot
        { 
            get { return _LocalPathRoot; }
            protected set
            {
                string folderPath = value.Replace("\\", "/");
                folderPath = folderPath.TrimEnd(Slash) + "/";

                _LocalPathRoot = folderPath;
            }
        }
        protected string _LocalPathRoot;

        public string AbsoluteDirPath 
        { 
            // The leading '/' of ParentFolder is trimmed so it joins under the local root.
            // "C:/data/" and "/Folder/" give "C:/data/Folder/".
            get { return Path.Combine(LocalPathRoot, ParentFolder.TrimStart(Slash)); } 
        }

        public string AbsoluteFilePath
        {
            get { return Path.Combine(AbsoluteDirPath, Name.TrimStart(Slash)); }
        }

        public string DocumentKey
        {
            // Plain concatenation: "/Folder/" + "data.txt" gives "/Folder/data.txt", and the root
            // folder with an empty name gives "/".
            get { return ParentFolder + Name; }
        }

        public long Size { get; protected set; }

        public string ContentType { get; protected set; }

        public string ContentMD5 { get; protected set; }

        public DateTime? Created { get; protected set; }

        public DateTime? Modified { get; protected set; }

        /// <summary>
        /// Define where the file is supposed to be.  This tells the asset
        /// manage where to look for the file.
        /// </summary>
        public FileLocation Location { get; protected set; }

        public FileState State { get; set; }

        public FileSyncState SyncState { get; protected set; }
        public bool Synced { get { return (SyncState == FileSyncState.Synced); } }

        public bool Visible { get; set; }

        public bool IsSurveyDataFile
        {
            get
            {
                string extension = GetExtension();

                // GetExtension already returns upper case, so "a.survey" and "a.Survey" both
                // match.
                if (extension == ".SURVEY")
                    return true;

                return false;
            }
        }

        public bool IsPicture
        {
            get
            {
                string extension = GetExtension().ToUpper();

                // Only these five extensions count, so "photo.jpeg" is not a picture.
                if ((extension == ".JPG") || (extension == ".PNG")
                    || (extension == ".BMP")
                    || (extension == ".TIF") || (extension == ".TIFF"))
                    return true;

                return false;
            }
        }

        public void SetToLocationOnline()
        {
            Location = FileLocation.Online;
            // An online entry has no local folder, so its root is reset to "/".
            LocalPathRoot = "/";
        }

        public void DownloadedToLocalPath(string localPathRoot)
        {
            LocalPathRoot = localPathRoot;
            Location = FileLocation.LocalDisk;
            // Marks the local copy as matching the online one without changing Size or the times;
            // the other overload also updates those.
            SyncState = FileSyncState.Synced;
        }

        public void DownloadedToLocalPath(string localPathRoot, long size, DateTime created, DateTime modified)
        {
            LocalPathRoot = localPathRoot;
            Location = FileLocation.LocalDisk;
            SyncState = FileSyncState.Synced;

            Size = size;
            Modified = modified;
            Created = created;
        }

       /// <summary>
       /// Takes the local entry's root, folder and name and marks this entry as a synced local
       /// file. The method below does the same but leaves it OnlineNewer.
       /// </summary>
       public void UpdateFileDetailsOnlineToLocal(FileDetails localFile)
        {
            LocalPathRoot = localFile.LocalPathRoot;
            ParentFolder = localFile.ParentFolder;
            Name = localFile.Name;
            Location = FileLocation.LocalDisk;
            SyncState = FileSyncState.Synced;
        }

        public void LocalFileNeedsUpdateSync(FileDetails localFile)
        {
            LocalPathRoot = localFile.LocalPathRoot;
            ParentFolder = localFile.ParentFolder;
            Name = localFile.Name;
            Location = FileLocation.LocalDisk;
            SyncState = FileSyncState.OnlineNewer;
        }

        public void LocalFileNeedsGoneSync()
        {
            // Changes only the sync state; location and paths stay as they were.
            SyncState = FileSyncState.OnlineGone;
        }

        public override bool Equals(object obj)
        {
            if (obj is FileDetails)
            {
                if (obj == null)
                    return false;

                FileDetails file = (FileDetails)obj;

                // A file never equals a folder. Folders compare their whole FilePath ignoring
                // case.
                if (IsFolder != file.IsFolder)
                    return false;

                if (IsFolder)
                {
                    return String.Equals(FilePath, file.FilePath, StringComparison.OrdinalIgnoreCase);
                }
                else
                {
                    // For files, all four times must be set, including Created, which is not
                    // compared; otherwise this throws instead of returning false.
                    if (!Created.HasValue || !Modified.HasValue ||
                        !file.Created.HasValue || !file.Modified.HasValue)
                        throw new ArgumentNullException("File times are null");

                    // Rebuilding from year through second drops fractions of a second and the
                    // DateTimeKind. 10:15:30.2 and 10:15:30.9 therefore compare equal.
                    // ParentFolder is not compared, so same-named files in different folders can
                    // be equal.
                    DateTime min1 = new DateTime(Modified.Value.Year, Modified.Value.Month, Modified.Value.Day,
                        Modified.Value.Hour, Modified.Value.Minute, Modified.Value.Second);

                    DateTime min2 = new DateTime(file.Modified.Value.Year, file.Modified.Value.Month, file.Modified.Value.Day,
                        file.Modified.Value.Hour, file.Modified.Value.Minute, file.Modified.Value.Second);

                    return String.Equals(Name, file.Name, StringComparison.OrdinalIgnoreCase) && 
                           (Size == file.Size) && ((min1 == min2));
                }
            }

            return false;
        }

        public bool FilesAreSynced(object obj)
        {
            if (obj is FileDetails)
            {
                if (obj == null)
                    return false;

                FileDetails file = (FileDetails)obj;

                // Only two files can be synced; any folder on either side gives false.
                if (IsFolder || file.IsFolder)
                    return false;

                if (!Modified.HasValue || 
                    !file.Modified.HasValue)
                    throw new ArgumentNullException("File times are null");

                DateTime min1 = new DateTime(Modified.Value.Year, Modified.Value.Month, Modified.Value.Day,
                    Modified.Value.Hour, Modified.Value.Minute, Modified.Value.Second);

                DateTime min2 = new DateTime(file.Modified.Value.Year, file.Modified.Value.Month, file.Modified.Value.Day,
                    file.Modified.Value.Hour, file.Modified.Value.Minute, file.Modified.Value.Second);

                // Like Equals, but this entry's modified time may also be later than the other's.
                // With 10:15:31 here and 10:15:30.9 there, 31 ≥ 30 gives true.
                return String.Equals(Name, file.Name, StringComparison.OrdinalIgnoreCase) &&
                       (Size == file.Size) && (min1 >= min2);
            }

            return false;
        }

        /// <summary>
        /// Built from the same fields Equals compares, so equal entries share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            if (IsFolder)
                return StringComparer.OrdinalIgnoreCase.GetHashCode(FilePath);
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name) ^ Size.GetHashCode();
        }

        public string GetExtension()
        {
            // Returns the upper-case extension with its dot, so "photo.Jpg" gives ".JPG". Folder
            // names end in '/', so they give "".
            return Path.GetExtension(Name).ToUpperInvariant();
        }
    }
}
