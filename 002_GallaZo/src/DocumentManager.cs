using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SurveyFileDll;
using System.IO;
using Tormero.Core;
using GallaZo.Properties;
using Tormero.Line;
using Tormero.DataExchange;

namespace GallaZo
{
    public class DocumentManager
    {
        protected List<FileDetails> _FileDetailsList;

        protected List<EvmeriaDoc> _DocumentsList;

        protected List<IEvmeriaPoint> PointSearchResults;

        protected string PointSearchString;

        protected IExtents PointSearchRegion;

        public DocumentManager()
        {
            _DocumentsList = new List<EvmeriaDoc>();
            _FileDetailsList = new List<FileDetails>();
            PointsList = new List<IEvmeriaPoint>();
            LinesList = new List<Line>();
        }

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it while other threads
        /// change the list.
        /// </summary>
        public List<FileDetails> FileDetailsList
        {
            get
            {
                List<FileDetails> tempList = new List<FileDetails>();
                lock (_FileDetailsList)
                {
                    tempList.AddRange(_FileDetailsList);
                }
                return tempList;
            }
        }

        public void InitializeDocumentList(string localRootPath)
        {
            lock (_DocumentsList)
            {
                foreach (EvmeriaDoc doc in _DocumentsList)
                {
                    if (doc.State == FileState.Open)
                    {
                        doc.CloseDocument();
                    }
                }
                _DocumentsList.Clear();
            }

            lock (_FileDetailsList)
            {
                _FileDetailsList.Clear();

                // A fresh root node is created with the path "/" and made visible; every later
                // entry has to hang below it.
                FileDetails rootFile = new FileDetails("/", localRootPath, "/", FileLocation.LocalDisk);
                rootFile.Visible = true;
                _FileDetailsList.Add(rootFile);
            }

            lock (PointsList)
            {
                PointsList.Clear();
            }

            lock (LinesList)
            {
                LinesList.Clear();
            }

            this.ClearPointSearchResults();
        }

        public void InitializeDocumentList()
        {
            lock (_DocumentsList)
            {
                foreach (EvmeriaDoc doc in _DocumentsList)
                {
                    if (doc.State == FileState.Open)
                    {
                        doc.CloseDocument();
                    }
                }
                _DocumentsList.Clear();
            }

            // The root node is kept across the reset and every other entry is dropped; if no root
            // was found, the list ends up empty.
            lock (_FileDetailsList)
            {
                FileDetails rootFile = _FileDetailsList.Find(x => x.IsRoot);

                _FileDetailsList.Clear();

                if (rootFile != null)
                {
                    _FileDetailsList.Add(rootFile);
                }
            }

            lock (PointsList)
            {
                PointsList.Clear();
            }

            lock (LinesList)
            {
                LinesList.Clear();
            }

            this.ClearPointSearchResults();
        }

        public void RefillLocalFolders(List<FileDetails> listOfLocalFolders)
        {
            lock (_FileDetailsList)
            {
                foreach (FileDetails nextNewFile in listOfLocalFolders)
                {
                    FileDetails parentNode = _FileDetailsList.Find(item => String.Compare(item.FilePath, nextNewFile.ParentFolder, StringComparison.OrdinalIgnoreCase) == 0);
                    if (parentNode == null)
                    {
                        // Parents must already be in the list, so callers have to pass folders
                        // parent-first. A folder with no parent throws, after the earlier folders
                        // in the list have already been added.
                        throw new ArgumentNullException(" No parent for this item ");
                    }

                    this.FillDocumentListAddFolder(nextNewFile, parentNode);
                }
            }
        }

        public async Task FillFileListWithDiscoveredFilesAsync(List<FileDetails> listOfFiles)
        {
            if (listOfFiles == null)
            {
                throw new ArgumentNullException("List of files is null");
            }

            Dictionary<string, string> pathsDiscovered = new Dictionary<string, string>();

            lock (_FileDetailsList)
            {
                foreach (FileDetails nextNewFile in listOfFiles)
                {
                    // Each distinct parent folder is recorded once, so the clean-up pass
                    // afterwards checks each folder only one time.
                    if (!pathsDiscovered.Keys.Contains(nextNewFile.ParentFolder))
                    {
                        pathsDiscovered.Add(nextNewFile.ParentFolder, nextNewFile.ParentFolder);
                    }

                    FileDetails parentNode = _FileDetailsList.Find(item => String.Compare(item.FilePath, nextNewFile.ParentFolder, StringComparison.OrdinalIgnoreCase) == 0);
                    // If no parent exists yet, an online folder node is built from the parent
                    // path. For example, "/a/b/" gives the name "b" and the path "a/", or "/a/" on
                    // a platform whose directory separator is "/". The new node is not linked into
                    // any Children list.
                    if (parentNode == null)
                    {
                        String parentFolder = nextNewFile.ParentFolder.TrimEnd(FileDetails.Slash);
                        String name = Path.GetFileName(parentFolder);
                        String path = Path.GetDirectoryName(parentFolder);
                        path = path.TrimEnd(FileDetails.Slash) + "/";

                        parentNode = new FileDetails(name, "/", path, FileLocation.Online);
                        _FileDetailsList.Add(parentNode);
                    }

                    if (nextNewFile.IsFolder)
                    {
                        this.FillDocumentListAddFolder(nextNewFile, parentNode);
                    }
                    else
                    {
                        this.FillDocumentListAddFile(nextNewFile, parentNode);
                    }
                }
            }

            // The clean-up runs outside the lock because RemoveFile can await closing a document
            // and takes the lock itself.
            await this.FillDocumentListCleanUp(listOfFiles, pathsDiscovered);

        }

        protected void FillDocumentListAddFolder(FileDetails nextNewFile, FileDetails parentNode)
        {
            // Folders are matched with Equals. A folder already present is not added to its parent
            // again; it is only switched from online to local when the local copy turns up.
            FileDetails foundFolder = _FileDetailsList.Find(item => item.Equals(nextNewFile));
            if (foundFolder == null)
            {
                // New folders start hidden; only the root is made visible when the list is
                // initialised.
                nextNewFile.Visible = false;
                _FileDetailsList.Add(nextNewFile);

                if (parentNode.Children == null)
                {
                    parentNode.Children = new List<FileDetails>();
                }
                parentNode.Children.Add(nextNewFile);

                return;
            }

            if (foundFolder.Location == FileLocation.Online && nextNewFile.Location == FileLocation.LocalDisk)
            {
                foundFolder.UpdateFileDetailsOnlineToLocal(nextNewFile);
            }

        }

        protected void FillDocumentListAddFile(FileDetails nextNewFile, FileDetails parentNode)
        {
            bool addRawFile = true;
            // Files are matched by path without regard to case. Whether a file is local or online
            // decides which copy is treated as the local root when checking sync.
            List <FileDetails> listOfMatchingFiles = _FileDetailsList.FindAll(item => String.Compare(nextNewFile.FilePath, item.FilePath, StringComparison.OrdinalIgnoreCase) == 0);
            foreach (FileDetails foundFile in listOfMatchingFiles)
            {
                FileDetails root = foundFile.IsLocalFile ? foundFile : nextNewFile;
                FileDetails online = foundFile.IsLocalFile ? nextNewFile : foundFile;
                if (root.FilesAreSynced(online))
                {
                    addRawFile = false;
                    // When both copies come from the same location and are in sync, nothing
                    // changes; the new entry is dropped as a duplicate.
                    if (foundFile.IsLocalFile == nextNewFile.IsLocalFile)
                    {
                        break;
                    }
                    foundFile.UpdateFileDetailsOnlineToLocal(root);
                    break;
                }
                else if(foundFile.Location != nextNewFile.Location)
                {
                    addRawFile = false;
                    foundFile.LocalFileNeedsUpdateSync(root);
                    break;
                }
                else
                {
                    // Listed already under different folders
                    // Don't want to add this file
                    return;
                }
            }

            if (addRawFile)
            {
                _FileDetailsList.Add(nextNewFile);

                if (parentNode.Children == null)
                {
                    parentNode.Children = new List<FileDetails>();
                }
                parentNode.Children.Add(nextNewFile);
            }
        }

        protected async Task FillDocumentListCleanUp(List<FileDetails> listOfFiles, Dictionary<string, string> pathsDiscovered)
        {
            foreach (KeyValuePair<string, string> nextPath in pathsDiscovered)
            {
                List<FileDetails> listOfLocalFile = _FileDetailsList.FindAll(x => String.Compare(x.ParentFolder, nextPath.Value, StringComparison.OrdinalIgnoreCase) == 0);
                foreach (FileDetails nextMatchingFile in listOfLocalFile)
                {
                    if(!nextMatchingFile.IsRoot)
                    {
                        // This compares paths without case, like the case-blind matching used when
                        // adding files. An entry found in a scanned folder but not in the new
                        // listing is removed, except the root.
                        List<FileDetails> matchingFiles = listOfFiles.FindAll(x => String.Compare(x.FilePath, nextMatchingFile.FilePath, StringComparison.OrdinalIgnoreCase) == 0);
                        if (matchingFiles.Count == 0)
                        {
                            await this.RemoveFile(nextMatchingFile);
                            continue;
                        }
                        else if (matchingFiles.Count == 1)
                        {
                            // A local file that the listing names exactly once is marked as gone
                            // for sync.
                            if (nextMatchingFile.IsLocalFile && !nextMatchingFile.IsFolder)
                            {
                                nextMatchingFile.LocalFileNeedsGoneSync();
                            }
                        }
                    }

                }
            }
        }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void DebugTraceFileDetailsList()
        {
            List<FileDetails> tempList = new List<FileDetails>();
            tempList.AddRange(_FileDetailsList);
            tempList.Sort(new FileDetailsPlainSorter());
        }

        public async Task RemoveFilesFromLocation(FileLocation location)
        {
            List<FileDetails> filesToRemove = this._FileDetailsList.FindAll(x => x.Location == location);
            foreach (FileDetails file in filesToRemove)
            {
                await this.RemoveFile(file);
            }
        }

        public async Task RemoveFile(FileDetails file)
        {

            // An open document for this file is closed first, and CloseDocumentAsync also removes
            // it from the document list.
            EvmeriaDoc thisDoc = this._DocumentsList.Find(x => x.Metadata == file);
            if (thisDoc != null)
            {
                await this.CloseDocumentAsync(thisDoc);

                if (thisDoc == this.MainDocument)
                {
                    this.MainDocument = null;
                }
            }

            lock (_FileDetailsList)
            {
                this._FileDetailsList.Remove(file);

                // Removing a folder also removes its descendants from the list, then returns
                // early; documents tied to those children are left alone and the search results
                // are kept.
                if (file.IsFolder)
                {
                    this._FileDetailsList.RemoveAll(x => x.IsChildOf(file));
                    return;
                }
            }

            lock (_DocumentsList)
            {
                // If the item does not exist in the _FileDetailsList, then get rid of it
                EvmeriaDoc foundDoc = this._DocumentsList.Find(x => x.Metadata == file);
                if (foundDoc != null)
                {
                    if (foundDoc.State == FileState.Open || foundDoc.State == FileState.Closed)
                    {
                        foundDoc.CloseDocument();
                    }
                    this._DocumentsList.Remove(foundDoc);
                }

            }
            this.ClearPointSearchResults();
        }

        public bool RemoveLocalDirectory(FileDetails file)
        {
            if (!file.IsFolder)
            {
                return false;
            }

            bool haveFilesBeyondDateRange = false;
            // Remove all the children
            if (file.Children != null)
            {
                foreach (FileDetails nextChild in file.Children)
                {
                    if (nextChild.IsFolder)
                    {
                        // The recursion runs first and the flag is OR-ed in afterwards, so every
                        // child folder is visited even after a file has been found.
                        haveFilesBeyondDateRange = this.RemoveLocalDirectory(nextChild) || haveFilesBeyondDateRange;
                    }
                    else
                    {
                        haveFilesBeyondDateRange = true;
                    }
                }
            }

            // Remove this directory
            if (haveFilesBeyondDateRange)
            {
                // A folder that still holds files, directly or further down, stays in the list but
                // is switched to online; only folders with no files are removed.
                file.SetToLocationOnline();
            }
            else
            {
                _FileDetailsList.Remove(file);
            }
            return haveFilesBeyondDateRange;
        }

        public EvmeriaDoc MainDocument { get; protected set; }

        public EvmeriaDoc CreateDocument(FileDetails file)
        {
            EvmeriaDoc doc = EvmeriaDoc.CreateDocument(file);
            lock (_DocumentsList)
            {
                if (null != doc)
                {
                    _DocumentsList.Add(doc);
                }
            }

            return doc;
        }

        public EvmeriaDoc GetDocument(string key)
        {
            return _DocumentsList.Find(item => item.DocumentId.ToString() == key);
        }

        public EvmeriaDoc GetDocument(FileDetails details)
        {
            return _DocumentsList.Find(item => item.Metadata == details);
        }

        // Open the document
        public async Task<bool> OpenDocumentAsync(EvmeriaDoc doc, Stream fileStream, bool openNewMainDocument)
        {
            // Points and lines are added only when the document goes from Closed to open. An
            // already open document only becomes the main document when asked, so its items are
            // not added twice.
            if (doc.State == FileState.Closed)
            {
                // Don't have the file open, so open it.
                if (null == fileStream)
                {
                    return false;
                }

                bool opened = await doc.OpenDocumentAsync(fileStream);
                if (!opened)
                {
                    return false;
                }

                // Get all the points from the file
                lock (PointsList)
                {
                    PointsList.AddRange(doc.GetPointsList().Values.ToList());
                    // The whole list is sorted again after each open, so GetPointByIndex and the
                    // search results follow comparer order, not file order.
                    PointsList.Sort(new Tormero.Core.IPointComparer());
                }

                // Get all the lines to go with it.
                lock (LinesList)
                {
                    LinesList.AddRange(doc.GetLinesList());
                }
            }

            if (openNewMainDocument)
            {
                // Change the Main Document
                this.MainDocument = doc;
            }
            return true;
        }

        // Close the document
        public async Task CloseDocumentAsync(EvmeriaDoc doc)
        {
            // The close runs on a worker thread. After the document is removed, PointsList and
            // LinesList are rebuilt from the visible documents left, rather than having this
            // document's items taken out one by one.
            await Task.Factory.StartNew(() =>
            {
                doc.CloseDocument();

                if (this.MainDocument == doc)
                {
                    this.MainDocument = null;
                }

                lock (_DocumentsList)
                {
                    _DocumentsList.Remove(doc);

                    // Clear the points from this object out of the points list
                    lock (PointsList)
                    {
                        PointsList.Clear();

                        foreach (EvmeriaDoc nextDoc in _DocumentsList)
                        {
                            if (nextDoc.Visible)
                            {
                                PointsList.AddRange(nextDoc.GetPointsList().Values.ToList());
                            }
                        }

                        // This sort runs while both the PointsList and _DocumentsList locks
                        // are held.
                        PointsList.Sort(new Tormero.Core.IPointComparer());
                    }

                    // Clear the lines for this object out of the lines list
                    lock (LinesList)
                    {
                        LinesList.Clear();

                        foreach (EvmeriaDoc nextDoc in _DocumentsList)
                        {
                            if (nextDoc.Visible)
                            {
                                LinesList.AddRange(nextDoc.GetLinesList());
                            }
                        }
                    }

                    this.ClearPointSearchResults();
                }
            });
        }

        public void CloseAllOpenDocuments()
        {
            // First close each open file
            foreach (EvmeriaDoc nextDoc in _DocumentsList)
            {
                nextDoc.CloseDocument();
            }

            lock (_DocumentsList)
            {
                _DocumentsList.Clear();
            }

            lock (this.PointsList)
            {
                PointsList.Clear();
            }

            lock (this.LinesList)
            {
                LinesList.Clear();
            }

            this.ClearPointSearchResults();
            this.MainDocument= null;
        }

        public List<List<DisplayItem>> GetDocumentDetails(FileDetails file)
        {
            List<List<DisplayItem>> output = new List<List<DisplayItem>>();

            // File Details
            List<DisplayItem> fileDetails = new List<DisplayItem>();
            output.Add(fileDetails);

            DisplayItem header = new DisplayItem
            {
                Type = DisplayItemType.Header,
                Text = Strings.Details
            };
            fileDetails.Add(header);


            EvmeriaDoc doc = this._DocumentsList.Find(x => x.Metadata == file);
            if (doc == null)
            {
                // A document that is not loaded yields just the Details header, with no size or
                // counts.
                return output;
            }

            DisplayItem fileSize = new DisplayItem
            {
                Indent = 1,
                Type = DisplayItemType.KeyValue,
                Label = Strings.FileSize,
                Text = doc.Metadata.Size.FormatFileSize()
            };
            fileDetails.Add(fileSize);

            DisplayItem numPoints = new DisplayItem
            {
                Indent = 1,
                Type = DisplayItemType.KeyValue,
                Label = Strings.NumberPoints,
                Text = doc.GetPointsList().Count.ToString()
            };
            fileDetails.Add(numPoints);

            DisplayItem numLines = new DisplayItem
            {
                Indent = 1,
                Type = DisplayItemType.KeyValue,
                Label = Strings.NumberLines,
                Text = doc.GetLinesList().Count.ToString()
            };
            fileDetails.Add(numLines);

            List<DisplayItem> pictureDetails = new List<DisplayItem>();
            DisplayItem pictureHeader = new DisplayItem
            {
                Type = DisplayItemType.Header,
                Text = Strings.LinkedPictures
            };
            pictureDetails.Add(pictureHeader);

            List<DisplayItem> fileList = new List<DisplayItem>();
            DisplayItem fileHeader = new DisplayItem
            {
                Type = DisplayItemType.Header,
                Text = Strings.LinkedFiles
            };
            fileList.Add(fileHeader);

            foreach (FileDetails nextDetail in doc.GetLinkedFileList())
            {
                nextDetail.GetExtension().ToUpper();
                if (nextDetail.IsPicture)
                {
                    DisplayItem pictureEntry = new DisplayItem
                    {
                        Indent = 1,
                        Type = DisplayItemType.LinkedFile,
                        Label = nextDetail.Modified?.ToString(),
                        Text = nextDetail.Name,
                        LinkedFile = nextDetail.IsSurveyDataFile ? null : nextDetail.FilePath
                    };
                    pictureDetails.Add(pictureEntry);
                }
                else
                {
                    DisplayItem fileEntry = new DisplayItem
                    {
                        Indent = 1,
                        Type = DisplayItemType.Data,
                        Label = nextDetail.Modified?.ToString(),
                        Text = nextDetail.Name,
                        LinkedFile = nextDetail.IsSurveyDataFile ? null : nextDetail.FilePath
                    };
                    fileList.Add(fileEntry);

                }
            }

            // A section is added only if it holds more than its header row.
            if (pictureDetails.Count > 1)
            {
                output.Add(pictureDetails);
            }

            if (fileList.Count > 1)
            {
                output.Add(fileList);
            }
            return output;
        }

        // Got all the points
        protected List<IEvmeriaPoint> PointsList { get; set; }

        protected List<Line> LinesList { get; set; }

        public class FileDetailsSorter : IComparer<FileDetails>
        {
            public int Compare(FileDetails detail1, FileDetails detail2)
            {
                // Entries whose parent is "/" sort first. Within one parent, files come before
                // folders; after that, DocumentKey decides.
                if (detail1.ParentFolder.CompareTo("/") == 0 && detail2.ParentFolder.CompareTo("/") != 0)
                {
                    return -1;
                }
                if (detail2.ParentFolder.CompareTo("/") == 0 && detail1.ParentFolder.CompareTo("/") != 0)
                {
                    return 1;
                }
                if (detail1.ParentFolder.CompareTo(detail2.ParentFolder) == 0 && detail1.IsFolder && !detail2.IsFolder)
                {
                    return 1;
                }

                if (detail1.ParentFolder.CompareTo(detail2.ParentFolder) == 0 && detail2.IsFolder && !detail1.IsFolder)
                {
                    return -1;
                }

                int retVal = detail1.DocumentKey.CompareTo(detail2.DocumentKey);
                if (retVal == 0)
                {
                    if (detail1 == detail2)
                    {
                        return 0;
                    }

                    // When two different entries share a DocumentKey, the online one sorts first,
                    // which keeps each pair of local and online copies in a fixed order.
                    return (detail1.Location != FileLocation.Online) ? 1 : -1;
                }
                else
                {
                    return retVal;
                }
            }
        }

        public class FileDetailsPlainSorter : IComparer<FileDetails>
        {
            public int Compare(FileDetails detail1, FileDetails detail2)
            {
                int retVal = detail1.DocumentKey.CompareTo(detail2.DocumentKey);
                if (retVal == 0)
                {
                    if (detail1 == detail2)
                    {
                        return 0;
                    }

                    return (detail1.Location != FileLocation.Online) ? 1 : -1;
                }
                else
                {
                    return retVal;
                }
            }
        }
        public delegate void PointSearchDelegate(List<IEvmeriaPoint> foundResults, bool finished);

        public List<IEvmeriaPoint> GetListOfVisiblePoints()
        {
            List<IEvmeriaPoint> copyOfPointsList = new List<IEvmeriaPoint>();
            lock(this.PointsList)
            {
                copyOfPointsList.AddRange(this.PointsList.FindAll(x => x.Visible));
            }

            return copyOfPointsList;
        }

        public int GetPointCount()
        {
            return this.PointsList.Count;
        }

        public IEvmeriaPoint GetPointByIndex(int index)
        {
            IEvmeriaPoint output = null;
            lock (this.PointsList)
            {
                // An index out of range returns null instead of throwing.
                if (index >= 0 && index < this.PointsList.Count)
                {
                    output = this.PointsList[index];
                }
            }
            return output;
        }

        public IEvmeriaPoint GetMainDocumentPointByName(string name)
        {
            if (this.MainDocument == null)
            {
                return null;
            }

            return this.MainDocument.FindPointByName(name);
        }

        public int GetPointSearchResultsCount()
        {
            if (this.PointSearchResults == null)
            {
                return 0;
            }
            return this.PointSearchResults.Count;
        }

        public IEvmeriaPoint GetPointSearchResultAt(int index)
        {
            if (this.PointSearchResults == null)
            {
                return null;
            }
            if (index < 0 || index >= this.PointSearchResults.Count)
            {
                return null;
            }
            return this.PointSearchResults[index];
        }

        public void ClearPointSearchResults()
        {
            if (this.PointSearchResults != null)
            {
                this.PointSearchResults.Clear();
                this.PointSearchResults = null;
            }

            this.PointSearchString = null;
            this.PointSearchRegion = null;
        }

        public async Task SearchPointsAsync(string searchString, Action OnFinished, CancellationToken cancelToken, bool filterVisible)
        {
            string search = searchString.ToUpperInvariant();
            this.PointSearchString = search;
            await Task.Run(() =>
            {
                SearchPoints(searchString, cancelToken, filterVisible);
            }
            );
            OnFinished();
        }

        public void SearchPoints(string searchString, CancellationToken cancelToken, bool filterVisible)
        {
            string search = searchString.ToUpperInvariant();
            List<IEvmeriaPoint> foundResults = new List<IEvmeriaPoint>();
            lock (this.PointsList)
            {
                foreach (IEvmeriaPoint point in PointsList)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        // A cancelled search returns without storing anything, so earlier results
                        // in PointSearchResults stay in place.
                        return;
                    }

                    if (filterVisible && !point.Visible)
                    {
                        continue;
                    }

                    String name = point.Name.ToUpperInvariant();
                    String description = point.Description.ToUpperInvariant();
                    String code = point.Code.ToUpperInvariant();
                    // The match uses the upper-cased text of this method's own argument.
                    if (name.Contains(search) || description.Contains(search) || code.Contains(search))
                    {
                        foundResults.Add(point);
                    }
                }
            }

            this.PointSearchResults = foundResults;
        }

        public async Task SearchPointsAsync(IExtents region, Action OnFinished, CancellationToken cancelToken, bool filterVisible)
        {
            this.PointSearchString = null;
            await Task.Run(() =>
            {
                SearchPoints(region, cancelToken, filterVisible);
            }
            );
            OnFinished();
        }

        public int SearchPoints(IExtents region, CancellationToken cancelToken, bool filterVisible)
        {
            List<IEvmeriaPoint> foundResults = new List<IEvmeriaPoint>();
            foreach (IDrawable draw in this.GetListOfObjectsInView(region))
            {
                if (cancelToken.IsCancellationRequested)
                {
                    // Unlike the text search, cancelling a region search clears all stored results
                    // and returns zero.
                    this.ClearPointSearchResults();
                    return 0;
                }

                IEvmeriaPoint point = draw as IEvmeriaPoint;
                if (point == null)
                {
                    continue;
                }
                if (filterVisible && !point.Visible)
                {
                    continue;
                }
                foundResults.Add(point);
            }

            // Sorting gives region results the same order as PointsList, because both use
            // IPointComparer.
            foundResults.Sort(new IPointComparer());

            this.PointSearchRegion = region;
            this.PointSearchResults = foundResults;
            return foundResults.Count;
        }

        public async Task SearchPointsAsync(string searchString, PointSearchDelegate searchDelegate, CancellationToken cancelToken)
        {
            List<IEvmeriaPoint> pointSearchResults = new List<IEvmeriaPoint>();

            string search = searchString.ToLower();
            // Cached results are reused only when the lowered search text matches the stored one
            // and results exist; the first callback then gets the whole cached list with finished
            // set to true.
            if (this.PointSearchString != null && this.PointSearchString == search && this.PointSearchResults != null)
            {
                pointSearchResults.AddRange(PointSearchResults);
                searchDelegate(pointSearchResults, true);
                return;
            }


            this.PointSearchString = search;
            // PointSearchResults is replaced before the background work starts, so readers of the
            // count see a growing list while the search runs.
            this.PointSearchResults = new List<IEvmeriaPoint>();

            await Task.Run(() =>
            {
                lock (this.PointsList)
                {
                    foreach (IEvmeriaPoint point in PointsList)
                    {
                        if (cancelToken.IsCancellationRequested)
                        {
                            // Cancelling returns before the final delegate call, so the caller
                            // never gets finished set to true, and PointSearchResults holds only
                            // the batches already sent.
                            return;
                        }
                        String name = point.Name.ToLower();
                        String description = point.Description.ToLower();
                        String code = point.Code.ToLower();
                        if (name.Contains(PointSearchString) || description.Contains(PointSearchString) || code.Contains(PointSearchString))
                        {
                            pointSearchResults.Add(point);
                            // Results are pushed to the delegate in batches once a batch passes 15
                            // points, so the first callback carries 16 points; each batch is also
                            // appended to PointSearchResults and a fresh list is started, so the
                            // delegate never sees a list that is later changed.
                            if (pointSearchResults.Count > 15)
                            {
                                searchDelegate(pointSearchResults, false);
                                PointSearchResults.AddRange(pointSearchResults);
                                pointSearchResults = new List<IEvmeriaPoint>();
                            }
                        }
                    }
                }

                PointSearchResults.AddRange(pointSearchResults);

                searchDelegate(pointSearchResults, true);
            }
            );
        }

        public List<Line> GetListOfVisibleLines()
        {
            List<Line> copyOfLinesList = new List<Line>();
            lock (this.LinesList)
            {
                copyOfLinesList.AddRange(this.LinesList);
            }

            return copyOfLinesList;
        }

        /// <summary>
        /// This is an iterator, so the lock on _DocumentsList is taken at the first MoveNext and
        /// held until the enumeration ends or is disposed; a caller that stops enumerating without
        /// disposing keeps the list locked.
        /// </summary>
        public IEnumerable<IDrawable> GetListOfObjectsInView(IExtents visibleWorldSpace)
        {
            lock (_DocumentsList)
            {
                foreach (EvmeriaDoc doc in _DocumentsList)
                {
                    // Only documents that are open and visible add objects; closed or hidden
                    // documents are skipped here and in GetVisibleWorldExtents.
                    if (doc.State != FileState.Open || !doc.Visible)
                    {
                        continue;
                    }
                    IEnumerable<IDrawable> results = doc.SpatialList.GetObjects(visibleWorldSpace);

                    foreach (IDrawable nextDraw in results)
                    {
                        yield return nextDraw;
                    }
                }
            }
        }

        public IExtents GetVisibleWorldExtents()
        {
            Extents extents = new Extents();
            lock (_DocumentsList)
            {
                foreach (EvmeriaDoc doc in _DocumentsList)
                {
                    if (doc.State != FileState.Open || !doc.Visible)
                    {
                        continue;
                    }

                    extents.Union(doc.WorldExtents);
                }
            }
            return extents;
        }
    }
}
