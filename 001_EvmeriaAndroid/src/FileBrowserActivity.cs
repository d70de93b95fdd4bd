using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using GallaZo;
using Tormero.DataExchange;

namespace Evmeria.Android
{
	[Activity (Label = "Files")]		
	public class FileBrowserActivity : Activity
    {
        private JavaList<FileDetails> FilesList;
        private ListView FilesListView;
        private FileDetailsAdapter FilesAdapter;
        private FileListActivityHandler MessageHandler;
        private RelativeLayout ProgressLayout;
        private ProgressBar Progress;
        private TextView ProgressStatus;
        private LinearLayout MessageLayout;
        private TextView Message;
        private bool IsResumed;
        protected System.Collections.Generic.List<FileDetails> DeleteFilesList;
        private int FilesListPosition = -1;
        private View FolderListLayout;
        private string CurrentNavigationFolder;
        private bool NeedToScrollFolders;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.FilesList);
            ActionBar.SetIcon(Resource.Drawable.MatProgypsFolderDefault);

            FolderListLayout = FindViewById(Resource.Id.FolderListLayout);

            FilesList = new JavaList<FileDetails>();
            FilesListView = FindViewById<ListView>(Resource.Id.FilesListView);
            FilesListView.SetMultiChoiceModeListener(new MultiChoiceModeListener(this));
            FilesListView.ChoiceMode = ChoiceMode.MultipleModal;
            FilesListView.ItemClick += OnFileItemClicked;
            FilesListView.ItemLongClick += OnFileItemLongClicked;
            FilesAdapter = new FileDetailsAdapter(this, Resource.Layout.FilesListItem, FilesList);
            FilesListView.Adapter = FilesAdapter;

            ProgressLayout = FindViewById(Resource.Id.DocumentListProgress) as RelativeLayout;
            Progress = FindViewById<ProgressBar>(Resource.Id.DocumentListProgressBar);
            ProgressStatus = FindViewById<TextView>(Resource.Id.DocumentListProgressStatus);
            MessageLayout = FindViewById<LinearLayout>(Resource.Id.DocumentListMessage);
            Message = FindViewById<TextView>(Resource.Id.DocumentListMessageText);

            if (bundle != null)
            {
                FilesListPosition = bundle.GetInt("FileListPosition", -1);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Service connection may not be established if this is first client on single-process app.
            if (AppService.Instance != null)
            {
                MessageHandler = new FileListActivityHandler(this);
                AppService.Instance.RegisterHandler(MessageHandler);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            IsResumed = true;
            UpdateUI();

            Task.Run(async () =>
                {
                    await UpdateDocListAsync();
                });
        }

        protected override void OnPause()
        {
            IsResumed = false;
            base.OnPause();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Save the position of the file list
            outState.PutInt("FileListPosition", FilesListView.FirstVisiblePosition);
        }

        protected override void OnStop()
        {
            if (MessageHandler != null && AppService.Instance != null)
            {
                AppService.Instance.DeregisterHandler(MessageHandler);
                MessageHandler = null;
            }

            base.OnStop();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.FilesActivityMenu, menu);

            var ptfolderdiscover = menu.FindItem(Resource.Id.FilesMenuOptionPTFolderDiscover);

            if (!AppCore.Instance.LoggedIn)
            {
                menu.RemoveItem(ptfolderdiscover.ItemId);
            }

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {

                case Resource.Id.FilesMenuOptionPTFolderDiscover:
                    AppCore.Instance.ForgetFolderDiscovery(AppCore.Instance.NavigationAtDirectory);

                    Task.Run(async () =>
                        {
                            await UpdateDocListAsync();
                        });

                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public async Task UpdateDocListAsync()
        {
            try
            {
                await AppService.Instance.FillDocListAsync(AppCore.Instance.NavigationAtDirectory);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs only while resumed, since service messages can arrive while paused. Chooses among
        /// three states: progress while a download runs or the folder has never been listed, the
        /// list when it has entries, or the empty-folder message.
        /// </summary>
        public void UpdateUI()
        {
            if (!IsResumed)
            {
                return;
            }

            if (AppCore.Instance.NavigationAtDirectory == "/")
            {
                ActionBar.Title = "Central";
            }
            else
            {
                // NavigationAtDirectory always ends in "/", so dropping the last char gives the
                // folder path without the slash; e.g. "/a/b/" becomes "/a/b" and its directory
                // name is "/a".
                string prevDir = AppCore.Instance.NavigationAtDirectory.Remove(AppCore.Instance.NavigationAtDirectory.Length - 1);
                prevDir = Path.GetDirectoryName(prevDir);
                // Path.GetDirectoryName yields "/" for a top-level folder, which already ends in a
                // slash, so the slash is appended only for deeper parents, keeping prevDir in the
                // form "/a/".
                if (prevDir != "/")
                {
                    prevDir += "/";
                }

                // Removing one char fewer than prevDir keeps the leading slash; e.g. "/a/b/" with
                // prevDir "/a/" leaves "/b/", and the Substring below strips both slashes to give
                // "b".
                string dirRelativeToPrev = AppCore.Instance.NavigationAtDirectory.Remove(0, prevDir.Length - 1);
                ActionBar.Title = dirRelativeToPrev.Substring(1, dirRelativeToPrev.Length - 2);
            }

            UpdateFolderList();

            // A running multi-file download takes priority over the list; Index is zero-based, so
            // one is added for the "n of m" text.
            if (AppService.Instance != null && AppService.Instance.DownloadMultipleFilesInProgress)
            {
                if (AppService.Instance.DownloadMultipleFilesStatusData != null)
                {
                    ShowProgress(string.Format(Resources.GetString(Resource.String.FileListActivityHandlerDownloadMultipleFilesProgress), AppService.Instance.DownloadMultipleFilesStatusData.Index + 1, AppService.Instance.DownloadMultipleFilesStatusData.Count));
                }
                else
                {
                    ShowProgress(null);
                }
            }
            else if (AppService.Instance != null && AppService.Instance.DownloadAndOpenFileInProgress)
            {
                ShowProgress(null);
            }
            else
            {
                // Have doc list been discovered for this folder?
                if (!AppCore.Instance.FolderPreviouslyDiscovered(AppCore.Instance.NavigationAtDirectory))
                {
                    ShowProgress(null);
                    return;
                }

                // Update the list
                FilesList.Clear();
                List<FileDetails> folders = null;
                List<FileDetails> files = null;
                // The shared list is read under its lock so a background fill cannot change it
                // while the two filtered copies are taken; only the copies are used after the lock
                // is released.
                lock (AppCore.Instance.FileDetailsList)
                {
                    // Folders come before files and each group is sorted on its own; the root
                    // entry is excluded so it never lists itself. Parent paths are compared
                    // ignoring case.
                    folders = AppCore.Instance.FileDetailsList.FindAll(x => x.IsFolder && !x.IsRoot && String.Compare(x.ParentFolder, AppCore.Instance.NavigationAtDirectory, StringComparison.OrdinalIgnoreCase) == 0);
                    folders.Sort(new DocumentManager.FileDetailsPlainSorter());

                    files = AppCore.Instance.FileDetailsList.FindAll(x => !x.IsFolder && String.Compare(x.ParentFolder, AppCore.Instance.NavigationAtDirectory, StringComparison.OrdinalIgnoreCase) == 0);
                    files.Sort(new DocumentManager.FileDetailsPlainSorter());
                }

                foreach (FileDetails d in folders)
                {
                    FilesList.Add(d);
                }

                foreach (FileDetails d in files)
                {
                    FilesList.Add(d);
                }

                FilesAdapter.NotifyDataSetChanged();

                // A saved scroll position is applied once, on the first list fill after
                // re-creation, then cleared to -1 so later refreshes do not jump back.
                if (FilesListPosition >= 0)
                {
                    FilesListView.SetSelectionFromTop(FilesListPosition, 0);
                    FilesListPosition = -1;
                }

                if (FilesList.Count != 0)
                {
                    ShowList();
                }
                else
                {
                    ShowMessage(Resources.GetString(Resource.String.FileListActivityHandlerEmptyDocListMessage));
                }
            }
        }

        protected void ShowList()
        {
            FolderListLayout.Visibility = ViewStates.Visible;
            FilesListView.Visibility = ViewStates.Visible;
            ProgressLayout.Visibility = ViewStates.Gone;
            MessageLayout.Visibility = ViewStates.Gone;
        }

        protected void ShowProgress(string status)
        {
            FolderListLayout.Visibility = ViewStates.Visible;
            FilesListView.Visibility = ViewStates.Gone;
            ProgressLayout.Visibility = ViewStates.Visible;
            MessageLayout.Visibility = ViewStates.Gone;
            if (string.IsNullOrEmpty(status))
            {
                ProgressStatus.Visibility = ViewStates.Gone;
            }
            else
            {
                ProgressStatus.Visibility = ViewStates.Visible;
                ProgressStatus.Text = status;
            }
        }

        protected void ShowMessage(string message)
        {
            FolderListLayout.Visibility = ViewStates.Visible;
            FilesListView.Visibility = ViewStates.Gone;
            ProgressLayout.Visibility = ViewStates.Gone;
            MessageLayout.Visibility = ViewStates.Visible;
            Message.Text = message;
        }

        // Breadcrumbs representation
        protected void UpdateFolderList()
        {
            // The breadcrumb bar is rebuilt only when the folder changes, so repeated UpdateUI
            // calls keep the existing buttons and scroll state.
            if (CurrentNavigationFolder == AppCore.Instance.NavigationAtDirectory)
            {
                return;
            }

            // Get a breadcrumbs list of folder names
            CurrentNavigationFolder = AppCore.Instance.NavigationAtDirectory;
            List<KeyValuePair<string, string>> folders = new List<KeyValuePair<string, string>>();
            var path = AppCore.Instance.NavigationAtDirectory;
            // Walks up from the current folder, one crumb per level; e.g. "/a/b/" gives ("b",
            // "/a/b/") then ("a", "/a/"), and the loop ends when the directory name reaches "/".
            while (path != "/")
            {
                path = path.TrimEnd(FileDetails.Slash);
                string name = Path.GetFileName(path);
                folders.Add(new KeyValuePair<string, string>(name, path + "/"));
                path = Path.GetDirectoryName(path);
            }

            folders.Add(new KeyValuePair<string, string>("Central", "/"));
            // The walk collected crumbs deepest first, so the list is reversed to run root to
            // leaf.
            folders.Reverse();

            // Draw them as buttons in the container
            var foldersLayout = FindViewById(Resource.Id.FolderList) as LinearLayout;
            foldersLayout.RemoveAllViews();
            // Set to true after the first button, so a "/" separator goes between crumbs but not
            // before "Central".
            bool first = false;
            foreach (var folder in folders)
            {
                if (first)
                {
                    // Draw slash before the entry, but not before the first one
                    var folderSlash = new TextView(this);
                    folderSlash.Text = "/";
                    foldersLayout.AddView(folderSlash);
                }

                var button = new Button(this);
                button.Text = folder.Key;
                button.SetTextColor(Resources.GetColor(Resource.Color.MatProgypsTop));
                button.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.MatProgypsFolderEntryButton));
                // The lambda captures this iteration's folder, so each button navigates to its own
                // path.
                button.Click += (object sender, EventArgs e) => { OnFolderClicked(folder.Value); };
                foldersLayout.AddView(button);
                first = true;
            }

            // Scroll so that the last folder entry is visible
            NeedToScrollFolders = true;
            var scroll = FindViewById(Resource.Id.FolderListScroll) as HorizontalScrollView;
            // A new handler is added on every rebuild and none is removed; the flag makes the
            // older ones do nothing.
            scroll.LayoutChange += (object sender, View.LayoutChangeEventArgs e) =>
                {
                    if (NeedToScrollFolders)
                    {
                        scroll.ScrollTo(foldersLayout.Right, 0);
                        NeedToScrollFolders = false;
                    }
                };
        }

        protected void OnFolderClicked(string folderPath)
        {
            // Tapping the current folder's crumb does nothing, which avoids a needless reload.
            if (folderPath == AppCore.Instance.NavigationAtDirectory)
            {
                return;
            }

            AppCore.Instance.NavigationAtDirectory = folderPath;

            Task.Run(async () =>
                {
                    await UpdateDocListAsync();
                });
        }

        protected void OnFileItemClicked(object sender, AdapterView.ItemClickEventArgs args)
        {
            // With no items checked a tap opens the item; once selection mode is active a tap
            // toggles the check instead.
            if (FilesListView.CheckedItemCount == 0)
            {
                var details = FilesList[args.Position];
                if (details.IsFolder)
                {
                    AppCore.Instance.NavigationAtDirectory = details.FilePath;
                    // The list refresh runs off the UI thread; the new contents arrive through the
                    // message handler.
                    Task.Run(async () =>
                        {
                            await UpdateDocListAsync();
                        });
                }
                else
                {
                    Task.Run(async () =>
                        {
                            await AppService.Instance.DownloadAndOpenFileAsync(details);
                        });
                }
            }
            else
            {
                ToggleFileItem(args.Position);
            }
        }

        protected void OnFileItemLongClicked(object sender, AdapterView.ItemLongClickEventArgs args)
        {
            ToggleFileItem(args.Position);
        }

        protected void ToggleFileItem(int position)
        {
            var newState = !FilesListView.IsItemChecked(position);
            FilesListView.SetItemChecked(position, newState);
        }

        protected void OnFileItemClicked(FileDetails details)
        {
            if (details.IsFolder)
            {
                AppCore.Instance.NavigationAtDirectory = details.FilePath;

                Task.Run(async () =>
                    {
                        await UpdateDocListAsync();
                    });
            }
            else
            {
                Task.Run(async () =>
                    {
                        await AppService.Instance.DownloadAndOpenFileAsync(details);
                    });
            }
        }

        protected void DownloadSelectedFiles()
        {
            var downloadList = new List<FileDetails>();
            // Positions in the ListView match the adapter's because the adapter indexes the same
            // list, so checked positions map straight to FileDetails.
            for (int i = 0; i < FilesListView.Count; ++i)
            {
                if (FilesListView.IsItemChecked(i))
                {
                    downloadList.Add(FilesAdapter[i]);
                }
            }

            Task.Run(async () =>
                {
                    await AppService.Instance.DownloadMultipleFiles(downloadList);
                });
        }

        protected void StartDeleteSelectedFiles()
        {
            // The selection is captured before the dialog, because the action mode finishes right
            // after this returns and the checks are cleared.
            DeleteFilesList = new List<FileDetails>();
            for (int i = 0; i < FilesListView.Count; ++i)
            {
                if (FilesListView.IsItemChecked(i))
                {
                    DeleteFilesList.Add(FilesAdapter[i]);
                }
            }

            var alert = new AlertDialog.Builder(this);
            alert.SetTitle(Resource.String.FileListActivityAlertDeleteFilesTitle);
            alert.SetMessage(Resource.String.FileListActivityAlertDeleteFilesMessage);
            alert.SetPositiveButton(Resource.String.FileListActivityAlertDeleteFilesYesButton, new DialogInterfaceOnClickListener(FinishDeleteSelectedFiles));
            alert.SetNegativeButton(Resource.String.FileListActivityAlertDeleteFilesNoButton, new DialogInterfaceOnClickListener(() => { }));
            var alertDialog = alert.Create();
            alertDialog.Show();
        }

        /// <summary>
        /// Async void because it is run from a dialog click listener; DeleteFilesList is reset
        /// afterwards so a second confirmation finds null and returns.
        /// </summary>
        protected async void FinishDeleteSelectedFiles()
        {
            if (DeleteFilesList == null)
            {
                return;
            }

            if (await AppCore.Instance.DeleteFilesAsync(DeleteFilesList))
            {
                Toast.MakeText(this, Resource.String.FileListActivityDeleteFilesYesToast, ToastLength.Short).Show();
            }
            else
            {
                Toast.MakeText(this, Resource.String.FileListActivityDeleteFilesNoToast, ToastLength.Long).Show();
            }

            DeleteFilesList = null;
            await UpdateDocListAsync();
        }

        /// <summary>
        /// Gets messages from the service while the activity is started; registered in OnStart and
        /// removed in OnStop, so nothing arrives after stop.
        /// </summary>
        protected class FileListActivityHandler : Handler
        {
            private FileBrowserActivity Self;

            public FileListActivityHandler(FileBrowserActivity target)
            {
                Self = target;
            }

            public override void HandleMessage(Message msg)
            {
                switch (msg.What)
                {
                    case AppMessages.FileListActivityHandlerMessageDocListChanged:
                    // All of these simply redraw from the current state held by the service and
                    // the core.
                    case AppMessages.ActivityHandlerMessageChangeGPSFixState:
                    case AppMessages.AppServiceMessageDownloadFileDone:
                    case AppMessages.AppServiceMessageOpenMultipleFilesError:
                    case AppMessages.AppServiceMessageOpenMultipleFilesFinished:
                    case AppMessages.AppServiceMessageOpenMultipleFilesCancelled:
                        Self.UpdateUI();
                        break;

                    case AppMessages.AppServiceMessageDownloadAndViewSurveyFile:
                        // The download finished, so the viewer is started from this activity
                        // before the list is redrawn.
                        AppService.Instance.ViewSurveyFile(Self);
                        Self.UpdateUI();
                        break;

                    case AppMessages.AppServiceMessageDownloadAndViewNonSurveyFile:
                        AppService.Instance.ViewNonSurveyFile(Self);
                        Self.UpdateUI();
                        break;

                    case AppMessages.FileViewerActivityHandlerMessageDownloadFileError:
                        Toast.MakeText(Self, Resource.String.FileListActivityDownloadFilesErrorToast, ToastLength.Short).Show();
                        Task.Run(async () =>
                            {
                                await Self.UpdateDocListAsync();
                            });
                        Self.UpdateUI();
                        break;

                    case AppMessages.AppServiceMessageLogonResult:
                        Toast.MakeText(Self, Resource.String.FileListActivityLogonErrorToast, ToastLength.Short).Show();

                        Task.Run(async () =>
                            {
                                await Self.UpdateDocListAsync();
                            });
                        Self.UpdateUI();
                        break;
                }
            }
        }

        public class FileDetailsAdapter : BaseAdapter<FileDetails>
        {
            private FileBrowserActivity Self;
            private int ResourceId;
            private JavaList<FileDetails> ItemsList;

            public FileDetailsAdapter(FileBrowserActivity fileActivity, int textViewResourceId, JavaList<FileDetails> objects)
            {
                Self = fileActivity;
                ResourceId = textViewResourceId;
                ItemsList = objects;
            }

            public override FileDetails this[int i]
            {
                get { return ItemsList[i]; }
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override int Count
            {
                get
                {
                    return ItemsList.Count;
                }
            }

            /// <summary>
            /// Recycled rows keep their ViewHolder in a tag keyed by the layout resource id, so
            /// FindViewById runs only when a row is inflated.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                ViewHolder viewHolder = null;
                View itemView = convertView;

                if (itemView == null)
                {
                    // Each view in the ListView needs its own ViewHolder to hold sub-views. Create one here.
                    itemView = (Self.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(ResourceId, null);
                    viewHolder = new ViewHolder();

                    viewHolder.TypeIcon = itemView.FindViewById<ImageView>(Resource.Id.FilesListItemTypeIcon);
                    viewHolder.TypeOverlay = itemView.FindViewById<ImageView>(Resource.Id.FilesListItemTypeOverlay);
                    viewHolder.FileName = itemView.FindViewById<TextView>(Resource.Id.FilesListItemFileName);
                    viewHolder.Status = itemView.FindViewById<TextView>(Resource.Id.FilesListItemStatus);
                    viewHolder.OuterLayout = itemView.FindViewById<CheckableLinearLayout>(Resource.Id.FilesListItemOuterLayout);
                    itemView.SetTag(ResourceId, viewHolder);
                }
                else
                {
                    viewHolder = (ViewHolder)itemView.GetTag(ResourceId);
                }

                var item = this[position];
                viewHolder.FileName.Text = item.Name;

                if (item.IsFolder)
                {
                    // item is a folder
                    viewHolder.TypeIcon.SetImageResource(Resource.Drawable.MatProgypsFolderDefault);
                    // Overlay and size are hidden for folders; every branch sets them explicitly
                    // because a recycled view may come from a file row.
                    viewHolder.TypeOverlay.Visibility = ViewStates.Invisible;
                    viewHolder.Status.Visibility = ViewStates.Gone;
                }
                else
                {
                    // item is a file
                    string ext = item.GetExtension();
                    // The extension is compared as an upper-case literal; any other value gets the
                    // default document icon.
                    if (ext == ".SURVEY")
                    {
                        viewHolder.TypeIcon.SetImageResource(Resource.Drawable.MatProgypsDocTypeSurveyDefault);
                    }
                    else
                    {
                        viewHolder.TypeIcon.SetImageResource(Resource.Drawable.MatProgypsDocTypeDefaultDefault);
                    }

                    // Sync overlays are shown only when logged in. A server file shows download or
                    // upload need by its sync state; a file not on the server shows the "in PT"
                    // overlay.
                    if (AppCore.Instance.LoggedIn)
                    {
                        viewHolder.TypeOverlay.Visibility = ViewStates.Visible;
                        if (item.Location == FileLocation.Online)
                        {
                            if (item.SyncState == FileSyncState.OnlineNewer)
                            {
                                viewHolder.TypeOverlay.SetImageResource(Resource.Drawable.MatProgypsDocNeedDownloadFromPTSmall);
                            }
                            else if (item.SyncState == FileSyncState.OnlineOlder)
                            {
                                viewHolder.TypeOverlay.SetImageResource(Resource.Drawable.MatProgypsDocNeedUploadToPTSmall);
                            }
                            else
                            {
                                viewHolder.TypeOverlay.Visibility = ViewStates.Invisible;
                            }
                        }
                        else
                        {
                            viewHolder.TypeOverlay.SetImageResource(Resource.Drawable.MatProgypsDocInPTSmall);
                        }
                    }
                    else
                    {
                        viewHolder.TypeOverlay.Visibility = ViewStates.Invisible;
                    }

                    viewHolder.Status.Visibility = ViewStates.Visible;
                    viewHolder.Status.Text = item.Size.FormatFileSize();
                }

                return itemView;
            }

            public class ViewHolder : Java.Lang.Object
            {
                public CheckableLinearLayout OuterLayout;
                public ImageView TypeIcon;
                public ImageView TypeOverlay;
                public TextView FileName;
                public TextView Status;
            }
        }

        // Class for handling multi selection in the doc list
        protected class MultiChoiceModeListener : Java.Lang.Object, AbsListView.IMultiChoiceModeListener, ActionMode.ICallback
        {
            private FileBrowserActivity Self;

            public MultiChoiceModeListener(FileBrowserActivity s)
            {
                Self = s;
            }

            public bool OnCreateActionMode(ActionMode mode, IMenu menu)
            {
                // The download action is removed when logged out, so only delete stays available
                // offline.
                Self.MenuInflater.Inflate(Resource.Menu.FilesActivitySelectedMenu, menu);
                var pt = menu.FindItem(Resource.Id.FilesMenuOptionDownloadSelected);
                if (!AppCore.Instance.LoggedIn)
                {
                    menu.RemoveItem(pt.ItemId);
                }
                return true;
            }

            public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
            {
                return true;
            }

            public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
            {
                switch (item.ItemId)
                {
                    case Resource.Id.FilesMenuOptionDownloadSelected:
                        Self.DownloadSelectedFiles();
                        break;

                    case Resource.Id.FilesMenuOptionDeleteSelected:
                        Self.StartDeleteSelectedFiles();
                        break;
                }
                // The action mode ends after any action, which clears the checked items.
                mode.Finish();
                return true;
            }

            public void OnDestroyActionMode(ActionMode mode)
            {
            }

            public void OnItemCheckedStateChanged(ActionMode mode, int position, long id, bool isChecked)
            {
            }
        }

        protected class DialogInterfaceOnClickListener : Java.Lang.Object, IDialogInterfaceOnClickListener
        {
            public delegate void ActionOnClick();
            private ActionOnClick Action;

            public DialogInterfaceOnClickListener(ActionOnClick action)
            {
                Action = action;
            }

            /// <summary>
            /// The callback runs before the dialog is dismissed, whichever button was pressed.
            /// </summary>
            public void OnClick(IDialogInterface dialog, int which)    // which [DialogInterfaceDialogButtonType]
            {
                Action();
                dialog.Dismiss();
            }
        }
	}

}
