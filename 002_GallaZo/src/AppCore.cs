/*
 * AppCore is a lazily created shared object that ties together a document manager, a platform
 * object supplied by the host app for disk, settings and file access, and a cloud client. The host
 * registers its platform object before anything reads settings, lists files or downloads, because
 * those calls go through it. File listing merges local entries with online ones (online only while
 * logged in), hands them to the document manager and records each folder visited. Opening,
 * downloading and deleting use the platform object for disk work and the document manager for
 * bookkeeping. Cloud activity is fetched newest-first in pages under a one-slot semaphore and
 * formatted into a cached event list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Threading;
using Tormero.Core;
using ZeusApi;

namespace GallaZo {
    public class AppCore {
        #region Singleton
        /// <summary>
        /// Created on the first read of Instance. After CleanUpInstance sets it to null, the next
        /// read builds a new AppCore with a fresh document manager, a fresh client and a logged-out
        /// state.
        /// </summary>
        static AppCore sAppCoreInstance;
        public static AppCore Instance {
            get {
                if (sAppCoreInstance == null) {
                    sAppCoreInstance = new AppCore();
                }

                return sAppCoreInstance;
            }
        }

        /// <summary>
        /// References already held elsewhere keep pointing at the old object. Only later reads of
        /// Instance get the new one.
        /// </summary>
        public static void CleanUpInstance() {
            sAppCoreInstance = null;
        }
        #endregion


        #region Constructors
        /// <summary>
        /// Starts logged out at the root directory with an empty discovery history. Cloud activity
        /// starts empty, with more pages assumed available and an update count of zero, which keeps
        /// CloudActivityError false until an update has run.
        /// </summary>
        public AppCore() {
            DocManager = new DocumentManager();

            ZeusClient = new ZeusApi.ZeusClient();

            // Set the initial storage directory to the root directory
            NavigationAtDirectory = "/";
            FolderDiscoveryHistory = new List<string>();

            LoggedIn = false;
            LoggingIn = false;

            // Set the initial storage directory to the root directory
            NavigationAtDirectory = "/";
            FolderDiscoveryHistory = new List<string>();

            CloudActivityStream = null;
            CloudActivityEventStream = null;
            CloudActivityEventStreamValid = false;
            MoreCloudActivityPagesAvailable = true;

            UpdateCloudAcivityCount = 0;
            // An initial count of 1 lets only one activity update or page fetch run at a time.
            // Each holder releases it in a finally block.
            CloudActivitySemaphore = new SemaphoreSlim(1);

            // Left null so that the first read of MapOptions loads the options through the
            // platform object.
            MapOptions = null;
        }
        #endregion


        #region Platform Core
        /// <summary>
        /// Members that call through this property need a registered object. After
        /// DeregisterPlatformCore sets it to null, those calls have nothing to call.
        /// </summary>
        IAppPlatformCore PlatformCore { get; set; }

        /// <summary>
        /// Platforms should call this to register their main platform object.
        /// </summary>
        /// <param name="platformCore">The PlatformCore-derived AppCore friend object.</param>
        public void RegisterPlatformCore(IAppPlatformCore platformCore) {
            this.PlatformCore = platformCore;
        }

        /// <summary>
        /// Called only on shutdown
        /// </summary>
        public void DeregisterPlatformCore() {
            this.PlatformCore = null;
        }
        #endregion


        #region Secure Settings
        private SecureSettings theSecureSettings = null;

        /// <summary>
        /// Loaded once through the platform object and then cached. LogInAsync and LogoutAsync
        /// change fields on this cached object and pass it back to be saved.
        /// </summary>
        public SecureSettings AppSecureSettings {
            get {
                if(theSecureSettings == null) {
                    theSecureSettings = PlatformCore.GetSecureSettings();
                }
                return theSecureSettings;
            }
            protected set {
                theSecureSettings = value;
            }
        }
        #endregion


        #region APP Settings
        private SurveyMapOptions _MapOptions = null;
        /// <summary>
        /// Uses the same lazy load as AppSecureSettings.
        /// </summary>
        public SurveyMapOptions MapOptions {
            get
            {
                if (_MapOptions == null)
                    _MapOptions = PlatformCore.GetSettingsMapOptions();

                return _MapOptions;
            }
            private set
            {
                _MapOptions = value;
            }
        }


        /// <summary>
        /// Saves the backing field directly, so if MapOptions has never been read, the value passed
        /// is null.
        /// </summary>
        public void SaveMapOptions()
        {
            PlatformCore.SaveSettings(_MapOptions);
        }

        #endregion


        #region Document Manager
        public DocumentManager DocManager { get; private set; }

        /// <summary>
        /// A pass-through to the document manager's list. FillFileListAsync fills it, and the
        /// recursive walk and the download expansion search it.
        /// </summary>
        public List<FileDetails> FileDetailsList {
            get {
                return DocManager.FileDetailsList;
            }
        }

        public void InitializeDocumentManager(string pathToDeviceFiles) {
            DocManager.InitializeDocumentList(pathToDeviceFiles);
        }
        #endregion


        #region Cloud and User Login
        public ZeusApi.ZeusClient ZeusClient { get; private set; }

        public List<string> FolderDiscoveryHistory { get; protected set; }

        /// <summary>
        /// The path must be non-empty, since its last character is read. A missing trailing '/' is
        /// added, e.g. "/Jobs" becomes "/Jobs/", so history entries and online lookups share one
        /// form.
        /// </summary>
        public async Task FillFileListAsync(string path) {
            if(path[path.Length-1].CompareTo('/') != 0) {
                path += "/";
            }

            // Local entries come first and online entries are appended. The list handed to the
            // document manager can therefore hold both a local and an online entry for the same
            // name.
            List<FileDetails> fileList = PlatformCore.GetLocalFiles(path);

            if(LoggedIn) {
                var onlineFilesDetailsList = await GetFilesFromZeusAsync(path);
                fileList.AddRange(onlineFilesDetailsList);
            }

            await DocManager.FillFileListWithDiscoveredFilesAsync( fileList);

            // The folder is recorded only after the list has been filled. An exception earlier
            // leaves the folder unrecorded, so it still counts as undiscovered.
            if(!FolderPreviouslyDiscovered(path)) {
                FolderDiscoveryHistory.Add(path);
            }
        }

        /// <summary>
        /// Uses exact, case-sensitive equality, so "/Jobs" does not match a stored "/Jobs/". Pass
        /// paths in the '/'-terminated form that FillFileListAsync records.
        /// </summary>
        public bool FolderPreviouslyDiscovered(string path) {
            return (FolderDiscoveryHistory.Find((string x) => {
                return (x == path);
            }) != null);
        }

        /// <summary>
        /// A null or empty path clears the whole history. Any other path removes every exact match.
        /// The list itself is the lock object.
        /// </summary>
        public void ForgetFolderDiscovery(string path) {
            lock (FolderDiscoveryHistory) {
                if (string.IsNullOrEmpty(path)) {
                    FolderDiscoveryHistory.Clear();
                } else {
                    FolderDiscoveryHistory.RemoveAll((string x) => {
                        return (x == path);
                    });
                }
            }
        }

        /// <summary>
        /// A depth-first walk that fills this folder, then recurses into each child folder.
        /// Children are entries whose ParentFolder equals path ignoring case, where path is the
        /// value as passed, not the '/'-terminated form used inside FillFileListAsync. folderList
        /// is taken before recursing, so entries added by deeper calls are not revisited at this
        /// level.
        /// </summary>
        public async Task FillFileListRecursiveAsync(string path) {
            await FillFileListAsync(path);

            var folderList = FileDetailsList.FindAll((FileDetails x) => {
                return x.IsFolder && !x.IsRoot && string.Compare(x.ParentFolder,path, StringComparison.OrdinalIgnoreCase) == 0;
            });

            foreach (var folder in folderList) {
                await FillFileListRecursiveAsync(folder.FilePath);
            }
        }


        public string NavigationAtDirectory { get; set; }

        /// <summary>
        /// Drops one trailing '/', takes the parent with Path.GetDirectoryName, and adds '/' back
        /// unless the result is "/". Where '/' is the directory separator: "/Jobs/Site/" goes to
        /// "/Jobs/Site", then "/Jobs", then "/Jobs/"; "/Jobs/" goes to "/Jobs", then "/".
        /// </summary>
        public void NavigationDirectoryGoUp() {
            string tempPath = NavigationAtDirectory;

            if (Instance.NavigationAtDirectory[NavigationAtDirectory.Length-1].CompareTo('/') == 0) {
                tempPath = NavigationAtDirectory.Remove(NavigationAtDirectory.Length - 1);
            }
            NavigationAtDirectory = Path.GetDirectoryName(tempPath);

            if (NavigationAtDirectory != "/") {
                NavigationAtDirectory = NavigationAtDirectory + "/";
            }
        }

        /// <summary>
        /// Progress payload for DownloadMultipleFilesAsync. Index is the zero-based position in the
        /// expanded file list, and Count is that list's length.
        /// </summary>
        public class DownloadMultipleFilesStatusData {
            public FileDetails File { get; set; }
            public int Index { get; set; }
            public int Count { get; set; }

            public DownloadMultipleFilesStatusData() {
                Init();
            }

            public void Init() {
                File = null;
                Index = 0;
                Count = 0;
            }
        }

        public delegate void DownloadMultipleFilesStatusDelegate(DownloadMultipleFilesStatusData status);

        /// <summary>
        /// First expands the selection. Each folder is walked recursively, then every non-folder
        /// entry is queued if its path contains the folder path (case-insensitive substring) and it
        /// is online-only or has a newer online copy. Plain files are queued whatever their state.
        /// Files then download one at a time, with status reported before each. A failed file is
        /// deleted from disk and dropped from the document manager, and the batch result becomes
        /// FailDownload, but the loop carries on.
        /// </summary>
        public async Task<OpenFileResult> DownloadMultipleFilesAsync(List<FileDetails> fileList, DownloadMultipleFilesStatusDelegate status, CancellationToken cancelToken) {
            List<FileDetails> allFilesList = new List<FileDetails>();
            foreach (var file in fileList) {
                if (file.IsFolder) {
                    await FillFileListRecursiveAsync(file.FilePath);
                    allFilesList.AddRange(FileDetailsList.FindAll((FileDetails x) => {
                        return (!x.IsFolder) && x.FilePath.ToUpperInvariant().Contains(file.FilePath.ToUpperInvariant()) && (x.Location == FileLocation.Online || x.SyncState == FileSyncState.OnlineNewer);
                    }));
                } else {
                    allFilesList.Add(file);
                }
            }

            // The first selected entry's ParentFolder is the folder whose local subfolders are
            // refreshed at the end, so fileList must not be empty.
            FileDetails parentDirFile = fileList[0];
            OpenFileResult batchResult = OpenFileResult.Success;

            for (int index = 0; index < allFilesList.Count; ++index) {
                // Cancellation is checked before each file. Files already downloaded stay on disk,
                // and the folder list is refreshed before returning FailDownload.
                if (cancelToken.IsCancellationRequested) {
                    var list = PlatformCore.GetLocalFiles(parentDirFile.ParentFolder).FindAll((FileDetails x) => {
                        return (x.IsFolder);
                    });
                    DocManager.RefillLocalFolders(list);
                    return OpenFileResult.FailDownload;
                }

                var file = allFilesList[index];

                if (status != null) {
                    status.Invoke(new DownloadMultipleFilesStatusData() {
                        File = file,
                        Count = allFilesList.Count,
                        Index = index
                    });
                }

                if (await PlatformCore.DownloadFileToLocalDiskAsync(file) != OpenFileResult.Success) {
                    PlatformCore.DeleteFileFromLocalDisk(file);
                    await DocManager.RemoveFile(file);
                    batchResult = OpenFileResult.FailDownload;
                }
            }

            // Re-reads the local folders after downloading, so folders created by the downloads
            // appear in the document manager.
            var localFolders = PlatformCore.GetLocalFiles(parentDirFile.ParentFolder).FindAll((FileDetails x) => {
                return (x.IsFolder);
            });

            DocManager.RefillLocalFolders(localFolders);

            return batchResult;
        }

        /// <summary>
        /// With openNewMainDocument set, a different main document is closed first, and so is this
        /// file's own document, which is then opened again as the main one. Online or outdated
        /// copies are downloaded before opening.
        /// </summary>
        public async Task<OpenFileResult> OpenDocumentAsync(FileDetails details, bool openNewMainDocument) {
            // Null when the document manager holds no document for these details.
            var doc = DocManager.GetDocument(details);

            // Switching main documents closes the old main document and any loaded copy of this
            // file. doc is cleared so the file is opened again below as the new main document.
            if (openNewMainDocument && MainDocument != null && MainDocument != doc) {
                await DocManager.CloseDocumentAsync(MainDocument);
                if (doc != null) {
                    await DocManager.CloseDocumentAsync(doc);
                }
                doc = null;
            }

            // An online-only or outdated file is downloaded first. An open copy is closed
            // beforehand, so the reload reads the fresh file. If the download fails, the partial
            // file is deleted, the entry is removed, and the download's own result is returned.
            if (details.Location == FileLocation.Online || details.SyncState == FileSyncState.OnlineNewer) {
                if (doc != null && doc.State == FileState.Open) {
                    await DocManager.CloseDocumentAsync(doc);
                    doc = null;
                }

                var result = await PlatformCore.DownloadFileToLocalDiskAsync(details);
                if (result != OpenFileResult.Success) {
                    PlatformCore.DeleteFileFromLocalDisk(details);
                    await DocManager.RemoveFile(details);
                    return result;
                }
            }

            // Files that are not survey data may still have been downloaded above, but they are
            // not opened as documents.
            if (!details.IsSurveyDataFile) {
                return OpenFileResult.NotHandled;
            }

            // An already loaded document is reused unless the steps above closed it and set doc to
            // null.
            if (doc != null) {
                return OpenFileResult.Success;
            }

            doc = DocManager.CreateDocument(details);
            // The stream is located from the new document's metadata. A null stream ends the call
            // with FailFileSystem.
            var stream = PlatformCore.OpenFileStreamForFile(doc.Metadata);
            if (stream == null) {
                return OpenFileResult.FailFileSystem;
            }

            // If loading fails, the file's entry is removed from the document manager before
            // returning FailLoadDocument.
            if (!await DocManager.OpenDocumentAsync(doc, stream, openNewMainDocument)) {
                await DocManager.RemoveFile(details);
                return OpenFileResult.FailLoadDocument;
            }

            return OpenFileResult.Success;
        }

        /// <summary>
        /// Throws when no document is tracked for the details. A document that is already closed
        /// returns without calling the manager.
        /// </summary>
        protected async Task CloseDocumentAsync(FileDetails details) {
            var doc = DocManager.GetDocument(details);
            if (doc == null) {
                throw new ArgumentNullException("Null document for this file details");
            }

            if (doc.State == FileState.Closed) {
                return;
            }

            await DocManager.CloseDocumentAsync(doc);
        }

        /// <summary>
        /// Only local files are passed to DeleteFile, and other entries do not affect the result.
        /// One failure makes the result false, but the remaining files are still tried.
        /// </summary>
        public async Task<bool> DeleteFilesAsync(List<FileDetails> fileList) {
            bool success = true;

            foreach (var file in fileList) {
                if (file.IsLocalFile) {
                    if (!await DeleteFile(file)) {
                        success = false;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Online-only plain files are refused, while folders are always attempted. The disk delete
        /// must succeed before any bookkeeping changes.
        /// </summary>
        public async Task<bool> DeleteFile(FileDetails file) {
            if (!file.IsFolder && file.Location == FileLocation.Online) {
                return false;
            }

            if (!PlatformCore.DeleteFileFromLocalDisk(file)) {
                return false;
            }

            List<FileDetails> docRemoveList = new List<FileDetails>();
            if (file.IsFolder) {
                docRemoveList.Add(file);
                // For folder "/Jobs" the prefix is "/Jobs/". It matches entries whose parent is
                // "/Jobs/" or "/Jobs/A/", but not "/Jobs2/".
                var folderPrefix = file.FilePath.TrimEnd('/') + "/";
                docRemoveList.AddRange(DocManager.FileDetailsList.FindAll((FileDetails x) => {
                    // Prefix match on the parent path, ignoring case, limited to whole folder names.
                    return x.ParentFolder.StartsWith(folderPrefix, StringComparison.OrdinalIgnoreCase);
                }));
            } else {
                docRemoveList.Add(file);
            }


            // Only non-folder entries go to RemoveFile. The deleted folder's own directory is
            // handled afterwards by RemoveLocalDirectory.
            foreach (var remove in docRemoveList) {
                if (!remove.IsFolder)
                    await DocManager.RemoveFile(remove);
            }


            if (file.IsFolder) {
                DocManager.RemoveLocalDirectory(file);
            }

            return true;
        }

        #region User Login
        public EvmeriaDoc MainDocument {
            get {
                return DocManager.MainDocument;
            }
        }

        public bool LoggedIn { get; protected set; }

        public bool LoggingIn { get; protected set; }

        /// <summary>
        /// LoggingIn is true only while the server call runs. Credentials are saved only after the
        /// login succeeds, and the activity stream is reset so the next update fetches for this
        /// account. Any exception, including one thrown while saving settings after LoggedIn was
        /// set, is logged and leaves LoggedIn false. The return value is that flag.
        /// </summary>
        public async Task<bool> LogInAsync(string organization, string userName, string password, ZeusApi.ClientType clientType) {
            try {
                LoggedIn = false;
                LoggingIn = true;

                await ZeusClient.LoginAsync(userName, password, organization, clientType);
                LoggedIn = true;

                AppSecureSettings.Organization = organization;
                AppSecureSettings.UserName = userName;
                AppSecureSettings.Password = password;
                PlatformCore.SaveSecureSettings(AppSecureSettings);

                ClearCloudActivityStream();
            } catch (Exception x) {
                System.Diagnostics.Debug.WriteLine("Exception logging in... {0}", x.Message);
                LoggedIn = false;
            } finally {
                LoggingIn = false;
            }

            return LoggedIn;
        }

        public async Task LogoutAsync() {
            System.Diagnostics.Debug.WriteLine("Logging OUT... ");
            // Cleared before the server call, so the app counts as logged out even if that call
            // throws.
            LoggedIn = false;
            // The finally block also runs when the catch returns. The stored password, navigation
            // directory, point search results, document list and activity update count are
            // therefore reset whether or not the server call throws.
            try {
                await ZeusClient.LogoutAsync();
            } catch (Exception x) {
                System.Diagnostics.Debug.WriteLine("Exception loggin out... {0}", x.Message);
                return;
            } finally {
                AppSecureSettings.Password = "";
                PlatformCore.SaveSecureSettings(AppSecureSettings);
                NavigationAtDirectory = "/";
                DocManager.ClearPointSearchResults();
                DocManager.InitializeDocumentList();
                UpdateCloudAcivityCount = 0;
            }
        }
        #endregion User Login

        /// <summary>
        /// Returns an empty list when logged out, when the server returns no folder, or when any
        /// exception occurs. Folder entries take the requested path as their location, while file
        /// entries take the server's own file path.
        /// </summary>
        public async Task<List<FileDetails>> GetFilesFromZeusAsync(string path) {
            List<FileDetails> listOfFiles = new List<FileDetails>();

            if(LoggedIn) {
                IEnumerable<ZeusApi.CloudFile> onlineFiles = null;
                try {
                    var resultFolder = await ZeusClient.GetFileListAsync(path);
                    if(resultFolder != null) { 
                        onlineFiles = resultFolder.Files;
                    }

                    if (onlineFiles != null) {
                        foreach (var file in onlineFiles) {
                            var size = file.Size;

                            if (file.IsFolder) {
                                listOfFiles.Add(new FileDetails(file.Name, "/", path, FileLocation.Online));
                            } else {
                                listOfFiles.Add(new FileDetails(file.Name, "/", file.Path, size, file.Created, file.Modified, FileLocation.Online));
                            }
                        }
                    }
                } catch(Exception x) {
                    System.Diagnostics.Debug.WriteLine($"ERROR {x.Message}");
                    // Not subscribed to cloud or logged out
                    return listOfFiles;
                }
            }

            return listOfFiles;
        }

        /// <summary>
        /// The thumbnail is written into the caller's stream, and the platform then saves it from
        /// that same stream. Failures are only logged, so the caller cannot tell whether anything
        /// was cached.
        /// </summary>
        public async Task CachePictureThumbnailAsync(FileDetails pictureFile, Stream targetStream) {
            try {
                await ZeusClient.GetThumbnailAsync(pictureFile.FilePath,ZeusApi.ThumbnailSize.Regular, targetStream);

                await PlatformCore.SaveThumbnailForImageFileAsync(pictureFile, targetStream);
            } catch (Exception x) {
                System.Diagnostics.Debug.WriteLine($"ERROR: {x.Message}");
            }
        }
        #endregion


        #region Cloud Activity
        /// <summary>
        /// Raw activity ordered newest first, and null until an update succeeds.
        /// UpdateCloudAcivityAsync reads index 0 as the newest event, and
        /// GetNextCloudActivityPageAsync pages on from the last, oldest one.
        /// </summary>
        List<ZeusApi.CloudActivity> CloudActivityStream { get; set; }

        public bool MoreCloudActivityPagesAvailable { get; protected set; }

        /// <summary>
        /// After a reset, GetCloudActivity returns null until an update fills the stream again.
        /// </summary>
        protected void ClearCloudActivityStream() {
            CloudActivityStream = null;
            CloudActivityEventStream = null;
            CloudActivityEventStreamValid = false;
            MoreCloudActivityPagesAvailable = true;
        }

        /// <summary>
        /// Formatting runs only when the cache has been invalidated by an update or page fetch. A
        /// null result from the formatter leaves the cache invalid, so the next call tries again.
        /// </summary>
        public List<CloudActivityEvent> GetCloudActivity() {
            if (CloudActivityEventStreamValid) {
                return CloudActivityEventStream;
            }
            if (CloudActivityStream == null) {
                return null;
            }

            var efl = activityFormatter.FormatCloudActivity(CloudActivityStream);
            if (efl != null) {
                CloudActivityEventStream = efl;
                CloudActivityEventStreamValid = true;
            } else { 
                CloudActivityEventStream = null;
                CloudActivityEventStreamValid = false;
            }

            return CloudActivityEventStream;
        }

        public bool HaveCloudActivity {
            get {
                return (CloudActivityStream != null) && CloudActivityStream.Count > 0;
            }
        }

        /// <summary>
        /// True once at least one update has finished while no stream exists. That also covers
        /// updates that found no activity at all.
        /// </summary>
        public bool CloudActivityError {
            get {
                return (CloudActivityStream == null) && UpdateCloudAcivityCount > 0;
            }
        }

        /// <summary>
        /// A page of exactly this size means older events may remain.
        /// </summary>
        const int CloudActivityPageSize = 50;

        /// <summary>
        /// The local UTC offset is taken once, when AppCore is constructed.
        /// </summary>
        CloudActivityFormatter activityFormatter = new CloudActivityFormatter(TimeZoneInfo.Local.GetUtcOffset(DateTime.Now));

        List<CloudActivityEvent> CloudActivityEventStream;
        bool CloudActivityEventStreamValid;

        int UpdateCloudAcivityCount;
        SemaphoreSlim CloudActivitySemaphore;

        /// <summary>
        /// Rebuilds both times at whole-second precision and as UTC, so 12:00:00.900 and
        /// 12:00:00.100 compare equal.
        /// </summary>
        private int CompareEventTimes(DateTime one, DateTime two) {
            one = new DateTime(one.Year, one.Month, one.Day, one.Hour, one.Minute, one.Second, DateTimeKind.Utc);
            two = new DateTime(two.Year, two.Month, two.Day, two.Hour, two.Minute, two.Second, DateTimeKind.Utc);

            return one.CompareTo(two);
        }

        /// <summary>
        /// Under the semaphore, the newest known event time becomes the lower bound, or MinValue if
        /// there is none. If the root folder's last change is not later, to the second, nothing is
        /// fetched. Otherwise pages are fetched newest-first from now, keeping only events strictly
        /// newer than the bound. The finally block counts the update, releases the semaphore and
        /// calls OnFinished, even after the early return.
        /// </summary>
        public async Task UpdateCloudAcivityAsync(Action OnFinished) {
            try {
                await CloudActivitySemaphore.WaitAsync();

                var topEvent = (CloudActivityStream == null) ? null : CloudActivityStream[0];

                DateTime fromDate = DateTime.UtcNow;
                DateTime toDate = (topEvent == null) ? DateTime.MinValue : topEvent.Time;
                string fromEventId = null;
                bool truncateList = false;

                var lastChange = await ZeusClient.GetFolderChangeTime("/");
                if (CompareEventTimes(lastChange, toDate) <= 0) {
                    return;
                }


                List<ZeusApi.CloudActivity> activityStream = new List<ZeusApi.CloudActivity>();

                int newActivityCount;
                int page = 0;
                do {
                    var activityList = await ZeusClient.GetFilespaceActivityAsync(ZeusApi.FilespaceActivityOrder.FromPresentToPast, fromDate, fromEventId, CloudActivityPageSize);
                    // Each page is filtered separately, so a page mixing new and already known
                    // events keeps only the new ones.
                    var newActivityList = activityList.Where(a => a.Time > toDate);

                    activityStream.AddRange(newActivityList);

                    newActivityCount = newActivityList.Count();

                    // With an existing stream, paging continues while pages are full and stops
                    // after the third. For example, pages of 50, 50 and 50 give 150 new events,
                    // the list is marked truncated, and the old stream is replaced rather than
                    // appended. On a first load, only one page is fetched.
                    if ((++page == 3) && (newActivityCount == CloudActivityPageSize)) {
                        truncateList = true;
                    }

                    if (newActivityCount > 0) {
                        // The next request continues from the oldest event kept so far.
                        fromEventId = newActivityList.Last().EventId;
                    }
                } while ((newActivityCount == CloudActivityPageSize) && ((CloudActivityStream != null) && !truncateList));

                if (activityStream.Count > 0 && activityStream.Count > 0) {
                    // New events go in front of the old stream, which keeps the newest-first
                    // order.
                    if (CloudActivityStream != null && !truncateList) {
                        activityStream.AddRange(CloudActivityStream);
                    }

                    CloudActivityStream = activityStream;
                    CloudActivityEventStreamValid = false;
                }
            } catch (Exception x) {
                System.Diagnostics.Debug.WriteLine("UpdateCloudAcivity Error: {0}", x.Message);
                CloudActivityEventStreamValid = false;
            } finally { 
                UpdateCloudAcivityCount++;
                CloudActivitySemaphore.Release();
                OnFinished();
            }

            return;
        }

        /// <summary>
        /// Fetches the page older than the last stored event. The flag goes false once a page comes
        /// back short, e.g. 37 of 50. An exception leaves the flag unchanged.
        /// </summary>
        public async Task GetNextCloudActivityPageAsync(Action OnFinished) {
            try {
                await CloudActivitySemaphore.WaitAsync();

                if ((CloudActivityStream == null) || (CloudActivityStream.Count==0) || !MoreCloudActivityPagesAvailable) {
                    return;
                }

                var lastEvent = CloudActivityStream[CloudActivityStream.Count-1];
                var activityEventId = lastEvent.EventId;


                var activityList = await ZeusClient.GetFilespaceActivityAsync(ZeusApi.FilespaceActivityOrder.FromPresentToPast, null, activityEventId, CloudActivityPageSize);

                if (activityList.Count() > 0) { 
                    CloudActivityStream.AddRange(activityList);
                    CloudActivityEventStreamValid = false;
                }
                
                MoreCloudActivityPagesAvailable = (activityList.Count() == CloudActivityPageSize);
            } catch (Exception x) {
                System.Diagnostics.Debug.WriteLine("GetNextCloudActivityPage Error: {0}", x.Message);

                CloudActivityEventStreamValid = false;
            } finally {
                CloudActivitySemaphore.Release();
                OnFinished();
            }

            return;
        }
        #endregion
    }

    /// <summary>
    /// SetProperty stores a value and raises PropertyChanged only when object.Equals reports a
    /// difference, and it returns whether a change happened. CallerMemberName supplies the calling
    /// property's name, so setters need not pass it.
    /// </summary>
    public abstract class BindableBase : System.ComponentModel.INotifyPropertyChanged {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [System.Runtime.CompilerServices.CallerMemberName] String propertyName = null) {
            if (object.Equals(storage, value)) {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);

            return true;
        }

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = null) {
            // The null-conditional call skips raising the event when there are no subscribers.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
