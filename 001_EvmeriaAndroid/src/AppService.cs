using System;
using System.IO;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using GallaZo;
using Tormero.Core;
using ZeusApi;
using System.Linq;
using Android.Preferences;
using Android.Content.PM;
using Android.Net;
using Java.Net;

namespace Evmeria.Android
{
	/// <summary>
	/// Other components can start or bind this service through this intent action.
	/// </summary>
	[Service]
	[IntentFilter(new String[] { "com.garviro.SurveyProCentral.AppService" })]
	public class AppService : Service, IAppPlatformCore
	{ 
		// This is returned to client.
		public class LocalBinder : Binder 
		{
			/// <summary>
			/// This binder holds a direct reference to the service, so it only works for clients in
			/// the same process.
			/// </summary>
			AppService Service;
			public LocalBinder(AppService service) { Service = service; }
			public AppService GetService() { return Service; }
		}

		// Our singleton instance accessibility
		private static AppService sAppServiceInstance;
		public static AppService Instance { get { return sAppServiceInstance; } }

		#region Messages
		// Message to send to the handler if the file list has updated
		public const int MESSAGE_FILELISTUPDATE = 0;
		// Message to send to the handler if the points loaded
		public const int MESSAGE_POINTSUPDATE = 1;
		// Message to send to the handler if the records loaded
		public const int MESSAGE_RECORDSUPDATE = 2;
		// Message to send to the handler if file was opened
		public const int MESSAGE_FILEOPENED = 3;
		// Message to send to the handler if file was closed
		public const int MESSAGE_FILECLOSED = 4;
		// Message to send to the handler if file was set to visible
		public const int MESSAGE_FILEVISIBLE = 5;
		// Message to send to the handler if file was set to invisible
		public const int MESSAGE_FILEINVISIBLE = 6;
		// Message to send to the handler if a calculation started
		public const int MESSAGE_CALCULATIONSTART = 7;
		// Message to send to the handler if a calculation completed
		public const int MESSAGE_CALCULATIONSTOP = 8;
		// Message to send to the handler if a new calc argument is available
		public const int MESSAGE_CALCULATIONADDARG = 9;
		// Message to send to the handler if calc argument is removed
		public const int MESSAGE_CALCULATIONREMOVEARG = 10;
		// Message to send to the handler if the user login status has changed
		public const int MESSAGE_LOGIN_CHANGED = 11;
		// Message to send to the handler if the user login failed
		public const int MESSAGE_LOGIN_FAILED = 13;
		// Message to send to the handler if any status has changed
		public const int MESSAGE_STATUS_CHANGED = 12;
		// Message to send to the handler when starting an opening file download
		public const int MESSAGE_DOWNLOAD_OPEN_START = 100;
		// Message to send to the handler when the opening file download has failed
		public const int MESSAGE_DOWNLOAD_OPEN_FAILED = 101;
		// Message to send to the handler when the downloaded file is a survey file
		public const int MESSAGE_DOWNLOAD_OPEN_SURVEY_SUCCESS = 102;
		// Message to send to the handler when the downloaded file is not a survey file
		public const int MESSAGE_DOWNLOAD_OPEN_NONSURVEY_SUCCESS = 103;
		// Message to send to the handler when starting a multiple download
		public const int MESSAGE_DOWNLOAD_MULTIPLE_START = 200;
		// Message to send to the handler when the multiple download has that status has changed
		public const int MESSAGE_DOWNLOAD_MULTIPLE_UPDATE = 201;
		// Message to send to the handler when the multiple download has finished
		public const int MESSAGE_DOWNLOAD_MULTIPLE_FINISH = 202;
		// Message to send to the handler when the multiple download has failed
		public const int MESSAGE_DOWNLOAD_MULTIPLE_FAILED = 203;
		// Message to send to the handler when the search records finished
		public const int MESSAGE_SEARCH_FINISHED = 300;
		// Message to send to the handler when the cloud activity has updated
		public const int MESSAGE_CLOUD_ACTIVITY_UPDATE = 400;
		// Message to send to the handler when the cloud activity page has gotten an additional page
		public const int MESSAGE_CLOUD_ACTIVITY_MORE = 401;
		// Message to send to the handler when the linked file operation failed
		public const int MESSAGE_LINKED_FILE_ERROR = 500;
		// Message to send to the handler when the linked file operation couldn't find the file
		public const int MESSAGE_LINKED_FILE_DELETED = 501;
		// Message to send to the handler when the file browser should open a new folder
		public const int MESSAGE_LINKED_OPEN_FOLDER = 502;
		#endregion
		
		// Internal list of handlers we want to send messages to
		private List<Handler> HandlerList = new List<Handler>();
		// Service Binder
		private LocalBinder ServiceBinder;
		// Our cached NotificationManager
		private NotificationManager NotificationMgr;
		// This is the notification id used to show in the notification
		const int NotificationId = 99;
		// Internal mapping between the current file name and the icon we assign it
		public Dictionary<string, int> DocumentPointIcons = new Dictionary<string, int>();
		// List of all of the icons we can assign to a file
		public List<int> IconList = new List<int>();

		/// <summary>
		/// We Create a default constructor to set our instance
		/// </summary>
		public AppService()
		{
			// The instance is registered in the constructor, so AppCore can reach this platform
			// core before OnCreate runs.
			sAppServiceInstance = this;
			AppCore.Instance.RegisterPlatformCore(this);

			IconList.Add(Resource.Drawable.icon_blue);
			IconList.Add(Resource.Drawable.icon_purple);
			IconList.Add(Resource.Drawable.icon_pink);
			IconList.Add(Resource.Drawable.icon_yellow);
			IconList.Add(Resource.Drawable.icon_green);
			DownloadMultipleFilesInProgress = false;

			ShowSplashScreen = true;

			DidInitialLogin = false;
		}

		/// <summary>
		/// Our oncreate method directs evmeria to use our file system
		/// </summary>
		public override void OnCreate()
		{
			base.OnCreate();
			InitializeDocumentManager();
		}

		/// <summary>
		/// When start is called, fill our local member as needed
		/// </summary>
		/// <param name="intent">Intent.</param>
		/// <param name="startId">Start identifier.</param>
		public override void OnStart(Intent intent, int startId)
		{
			base.OnStart(intent, startId);

			// if we haven't yet cached our notification manager, go ahead and do that now
			if(NotificationMgr == null)
			    NotificationMgr = (NotificationManager)GetSystemService (NotificationService);
		}

		/// <summary>
		/// Called when app instance is destroyed.
		/// </summary>
		public override void OnDestroy()
		{
            // The notification is cancelled, the polling timer stopped and AppCore released before the
            // static instance is cleared. After this, Instance returns null.
            Shutdown();
            StopCloudActivityTimer();
            AppCore.Instance.DeregisterPlatformCore();
            AppCore.CleanUpInstance();
			sAppServiceInstance = null;
			base.OnDestroy();
		}

		/// <summary>
		/// Called after OnStart() when a client activity is binding to this service.
		/// We should return our local binder.
		/// </summary>
		/// <param name = "intent">Intent.</param>
		public override IBinder OnBind(Intent intent)
		{
			// if we don't have a ServiceBinder, go ahead and initialize it now
			if(ServiceBinder == null)
				ServiceBinder = new LocalBinder(this);

			// if we haven't yet cached our notification manager, go ahead and do that now
			if(NotificationMgr == null)
				NotificationMgr = (NotificationManager)GetSystemService (NotificationService);
			
			return ServiceBinder;
		}

		/// <summary>
		/// Call to dismiss notifications created by the service.
		/// </summary>
		public void Shutdown()
		{
			if(NotificationMgr != null)
				NotificationMgr.Cancel(NotificationId);
		}

		/// <summary>
		/// Register the handler with the service.
		/// </summary>
		/// <param name = "handler">Handler.</param>
		public void RegisterHandler(Handler handler)
		{
			// Handlers are added and removed on the UI thread while messages are sent from worker
			// threads and timers, so every use of the list holds its lock.
			lock(HandlerList)
			{
				// don't add handlers that are already in our list
				if( HandlerList.Find( item => item == handler) != null)
					return;

				HandlerList.Add(handler);
			}
		}

		/// <summary>
		/// Deregister the handler with the service.
		/// </summary>
		/// <param name = "handler">Handler.</param>
		public void DeregisterHandler(Handler handler)
		{
			lock(HandlerList)
			if( HandlerList.Find( item => item == handler) != null)
				HandlerList.Remove(handler);
		}

		/// <summary>
		/// Notifies all registered handlers of the incoming message.
		/// </summary>
		public void SendMessage(int message)
		{
			bool cleanupNullHandlers = false;
			// Notify all of our handlers
			lock(HandlerList)
			foreach(Handler handler in HandlerList)
			{
				// Null entries are only noted inside the loop and removed afterwards, because
				// changing a List during foreach throws.
				if(handler != null)
					handler.ObtainMessage(message).SendToTarget();
				else
					cleanupNullHandlers = true;
			}

			// Clean up handlers with a null reference
			lock(HandlerList)
			if(cleanupNullHandlers)
				HandlerList.RemoveAll( item => (item == null) );
		}

		/// <summary>
		/// Notifies all registered handlers of the incoming message and object.
		/// </summary>
		public void SendMessage(int message, Java.Lang.Object obj)
		{
			bool cleanupNullHandlers = false;
			// Notify all of our handlers
			lock(HandlerList)
			foreach( Handler handler in HandlerList)
			{
				if(handler != null)
					handler.ObtainMessage(message, obj).SendToTarget();
				else
					cleanupNullHandlers = true;
			}

			// Clean up handlers with a null reference
			lock(HandlerList)
			if(cleanupNullHandlers)
				HandlerList.RemoveAll( item => (item == null) );
		}

		/// <summary>
		/// Notifies all registered handlers of the incoming message and data.
		/// </summary>
		public void SendMessage(int message, Bundle data)
		{
			bool cleanupNullHandlers = false;
			// Notify all of our handlers
			lock(HandlerList)
			foreach(Handler handler in HandlerList)
			{
				if(handler != null)
				{
					Message msg = handler.ObtainMessage(message);
					// PutAll copies the bundle's entries into each message's own data bundle.
					msg.Data.PutAll(data);
					msg.SendToTarget();
				}
				else
					cleanupNullHandlers = true;
			}

			// Clean up handlers with a null reference
			lock(HandlerList)
			if(cleanupNullHandlers)
				HandlerList.RemoveAll( item => (item == null) );
		}

		/// <summary>
		/// A method to create a new notification for the activity as well
		/// </summary>
		void ShowNotification()
		{
			// The PendingIntent to launch our activity if the user selects this notification
			Notification notification = new Notification(Resource.Drawable.icon, "Evmeria Droid");

			PendingIntent contentIntent = PendingIntent.GetActivity( this, 0, new Intent(this, typeof(MainActivity)), 0);

			notification.SetLatestEventInfo( this, "Evmeria Droid", "Notification", contentIntent);

			// Ongoing and NoClear stop the user from dismissing this notification. Only Shutdown,
			// which cancels the same NotificationId, removes it.
			notification.Flags |= NotificationFlags.Ongoing | NotificationFlags.NoClear;

			NotificationMgr.Notify(NotificationId, notification);
		}

		/// <summary>
		/// Initializes the document manager by creating the document storage directory and then calling GallaZo's version
		/// </summary>
		public void InitializeDocumentManager()
		{
			// If the folder cannot be created, this returns without initializing the document
			// manager.
			if(!Directory.Exists ( PathToDeviceFiles ) )
			{
				try
				{
					Directory.CreateDirectory ( PathToDeviceFiles );
				}
				catch(Exception)	{ return; }
			}

			AppCore.Instance.InitializeDocumentManager( PathToDeviceFiles );
		}

		/// <summary>
		/// Gets the path to device files.
		/// </summary>
		/// <value>The path to device files.</value>
		public string PathToDeviceFiles
		{
			get
			{
				var localPath = Path.Combine(this.FilesDir.ToString(), "Central/");
				SecureSettings settings = GetSecureSettings();
				// Each organization gets its own subfolder. For example, organization "orgA" gives
				// FilesDir/Central/orgA/. An empty organization uses FilesDir/Central/ itself.
				if (!String.IsNullOrEmpty(settings.Organization))
					localPath = Path.Combine(localPath, settings.Organization + "/");
				return localPath;
			}
		}

		public List<FileDetails> GetLocalFiles(string path)
		{
			List<FileDetails> updatedFileDetails = new List<FileDetails>();
			// Remove any leading slashes if the path is not the root path
			string fixedPath = path.TrimStart(FileDetails.Slash);
			// create our base path for the current folder
			string basePath = Path.Combine(PathToDeviceFiles, fixedPath);
			// Make sure we have exactly 1 trailing slash
			basePath = basePath.TrimEnd(FileDetails.Slash) + "/";

			// A missing folder gives an empty list, not an exception.
			if(!Directory.Exists(basePath))
				return updatedFileDetails;
			
			// get the list of files
			foreach(string file in Directory.GetFiles(basePath))
			{
				FileInfo info = new FileInfo(file);
				updatedFileDetails.Add( new FileDetails( Path.GetFileName(file), PathToDeviceFiles, path,
				                                        info.Length, info.CreationTimeUtc, info.LastWriteTimeUtc, FileLocation.LocalDisk) );
			}
			
			// get the list of directories and add them to the local file system
			foreach(string dir in Directory.GetDirectories(basePath))
			{
				// Get just the folder name
				string folderName = dir.Substring(basePath.Length);
				// Add our folder to our list
				updatedFileDetails.Add( new FileDetails(folderName,  PathToDeviceFiles, path, FileLocation.LocalDisk));
			}

			return updatedFileDetails;
		}

		/// <summary>
		/// Downloads the file with the incoming details to our local storage.
		/// </summary>
		/// <returns>The file to local disk async.</returns>
		/// <param name="file">File.</param>
		public async Task<OpenFileResult> DownloadFileToLocalDiskAsync( FileDetails file )
		{
			DownloadFileToLocalDiskInProgress = true;
			OpenFileResult result = OpenFileResult.Fail;
			try
			{
				// Determine the full path for the Device
				string parentDir = Path.Combine(PathToDeviceFiles, file.ParentFolder.TrimStart(FileDetails.Slash));
				if(!Directory.Exists( parentDir ) )
					Directory.CreateDirectory ( parentDir );
				String realPath = Path.Combine(parentDir, Path.GetFileName(file.Name));

				// The first call records the local location before the download. The second call,
				// after the stream is closed, adds the real size and timestamps.
				file.DownloadedToLocalPath(this.PathToDeviceFiles);

				// FileMode.Create overwrites an existing local copy. Disposing the stream before
				// FileInfo is read makes the reported length final.
				using (var downloadedFile = new FileStream(realPath, FileMode.Create))
				{
					await AppCore.Instance.ZeusClient.DownloadFileAsync(file.FilePath, downloadedFile);
				}

				var info = new FileInfo( realPath );

				file.DownloadedToLocalPath(PathToDeviceFiles, info.Length, info.CreationTimeUtc, info.LastWriteTimeUtc);

				result = OpenFileResult.Success;
		        
		    }
			catch(ZeusApiNetworkException)	{ }
			catch(ZeusApiUnauthorizedException)	{ }
			catch(System.Exception)	{ }
			finally
			{
				// The finally block clears the flag and sends a status change on success and on
				// failure alike. Errors are swallowed and the result stays Fail.
				DownloadFileToLocalDiskInProgress = false;
				SendMessage(MESSAGE_STATUS_CHANGED);
			}
			
			return result;
		}

		/// <summary>
		/// Opens the file stream for file.
		/// </summary>
		/// <returns>The file stream for file.</returns>
		/// <param name="file">File.</param>
		public System.IO.Stream OpenFileStreamForFile(FileDetails file)
		{
			FileStream localFile = null;
			
			try
			{
				// On any failure this returns null. On success the caller owns the returned stream
				// and must dispose it.
				localFile = File.Open( file.AbsoluteFilePath, FileMode.Open, FileAccess.Read );
			}
			catch(Exception) {	}
			
			return localFile;
		}

		/// <summary>
		/// Deletes the file from local disk
		/// </summary>
		/// <returns><c>true</c>, if file from local disk was deleted, <c>false</c> otherwise.</returns>
		/// <param name="file">File.</param>
		public bool DeleteFileFromLocalDisk( FileDetails file )
		{
			try
			{
				if(file.IsFolder)
				{
					// The recursive delete removes the folder together with everything in it.
					Directory.Delete(file.AbsoluteFilePath, true);
				}
				else
				{
					File.Delete(file.AbsoluteFilePath);
				}
			}
			catch(Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Loads the documents for the given path
		/// </summary>
		public async Task FillDocListAsync(string path)
		{
			// This message is sent before and after the fill, so screens can show a loading state
			// and then the refreshed list, even when the fill throws.
			SendMessage(MESSAGE_FILELISTUPDATE);

			try
			{
				await AppCore.Instance.FillFileListAsync(path);
			}
			catch(Exception)	{ }
			
			SendMessage(MESSAGE_FILELISTUPDATE);
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Evmeria.Android.AppService"/> download multiple files in progress.
		/// </summary>
		/// <value><c>true</c> if download multiple files in progress; otherwise, <c>false</c>.</value>
		public bool DownloadMultipleFilesInProgress { get; protected set; }

		/// <summary>
		/// Gets the file download status data.
		/// </summary>
		/// <value>The file download status data.</value>
		public AppCore.DownloadMultipleFilesStatusData DownloadMultipleFilesStatusData { get; protected set; }

		/// <summary>
		/// Downloads multiple files and saves them to local storage.
		/// </summary>
		/// <returns>The multiple files.</returns>
		/// <param name="fileList">File list.</param>
		public async Task DownloadMultipleFiles( List<FileDetails> fileList )
		{
			// Only one multi-download runs at a time. A second call returns without sending any
			// message.
			if( DownloadMultipleFilesInProgress )
				return;

			DownloadMultipleFilesInProgress = true;
			DownloadCancel = new System.Threading.CancellationTokenSource();
			SendMessage(MESSAGE_DOWNLOAD_MULTIPLE_START);
			OpenFileResult result = OpenFileResult.Fail;
			try
			{
				result = await AppCore.Instance.DownloadMultipleFilesAsync(fileList, DownloadMultipleFilesStatus, DownloadCancel.Token );
			}
			catch(Exception) {}

			// The flag and status data are cleared before the finish or failed message is sent, so
			// handlers reading DownloadMultipleFilesStatusData at that point get null.
			DownloadMultipleFilesInProgress = false;
			DownloadMultipleFilesStatusData = null;
			if( result == OpenFileResult.Success )
				SendMessage(MESSAGE_DOWNLOAD_MULTIPLE_FINISH);
			else
				SendMessage(MESSAGE_DOWNLOAD_MULTIPLE_FAILED);
		}

		public bool DownloadFileToLocalDiskInProgress;
		protected System.Threading.CancellationTokenSource DownloadCancel;

		/// <summary>
		/// Cancels the multiple download.
		/// </summary>
		public void CancelMultipleDownload()
		{
			DownloadCancel.Cancel();
		}

		/// <summary>
		/// Notifies subscribers of the current multiple download task's status
		/// </summary>
		/// <param name="status">Status.</param>
		public void DownloadMultipleFilesStatus( AppCore.DownloadMultipleFilesStatusData status )
		{
			// The status is stored before the message so handlers can read
			// DownloadMultipleFilesStatusData when MESSAGE_DOWNLOAD_MULTIPLE_UPDATE arrives.
			DownloadMultipleFilesStatusData = status;
			SendMessage(MESSAGE_DOWNLOAD_MULTIPLE_UPDATE);
		}

		/// <summary>
		/// Saves the thumbnail for an image file to local app storage
		/// </summary>
		/// <returns>The thumbnail for image file async.</returns>
		/// <param name="file">File.</param>
		public async Task SaveThumbnailForImageFileAsync( FileDetails file, Stream image )
		{
		}

		private const string SecureSettingsSeed = "Failed to download file \"{0}\".";

		/// <summary>
		/// Returns the user's stored password
		/// </summary>
		/// <returns>The secure settings.</returns>
		public SecureSettings GetSecureSettings()
		{
			ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
			SecureSettings secureSettings = new SecureSettings();

			try
			{
				secureSettings.UserName = prefs.GetString("pref_username", "");
				secureSettings.Organization = prefs.GetString("pref_organization", "");
				string hashedPassword = prefs.GetString("pref_password", "");
				// An empty stored password leaves Password untouched. Any read or decrypt error
				// resets all three fields to empty strings.
				if(!String.IsNullOrEmpty(hashedPassword))
					secureSettings.Password = SimpleCrypto.Decrypt(SecureSettingsSeed, hashedPassword);
			}
			catch(Exception) { secureSettings.UserName = ""; secureSettings.Organization = ""; secureSettings.Password = ""; }

			return secureSettings;
		}

		/// <summary>
		/// Saves the secure settings.
		/// </summary>
		/// <param name="secureSettings">Secure settings.</param>
		public void SaveSecureSettings( SecureSettings secureSettings )
		{
			ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(this).Edit();
			
			try
			{
				editor.PutString("pref_username", secureSettings.UserName);
				editor.PutString("pref_organization", secureSettings.Organization);
				// An empty password is saved as "" without encryption, which makes
				// GetSecureSettings skip decryption on read.
				if( String.IsNullOrEmpty(secureSettings.Password) )
					editor.PutString("pref_password", "");
				else
					editor.PutString("pref_password", SimpleCrypto.Encrypt(SecureSettingsSeed, secureSettings.Password ) );
				// Commit writes synchronously. Any exception while saving is swallowed, and
				// nothing is saved in that case.
				editor.Commit();
			}
			catch(Exception){}
		}

		/// <summary>
		/// Gets the current retained settings map options.
		/// </summary>
		/// <returns>The settings map options.</returns>
		public SurveyMapOptions GetSettingsMapOptions()
		{
			ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(this);
			return new SurveyMapOptions()
			{
				ShowPointName = prefs.GetBoolean("pref_MapShowPointName", true),
				ShowPointDescription = prefs.GetBoolean("pref_MapShowPointDescription", false),
				ShowPointCode = prefs.GetBoolean("pref_MapShowPointCode", false)
			};
		}

		/// <summary>
		/// Saves the current settings.
		/// </summary>
		/// <param name="options">Options.</param>
		public void SaveSettings(SurveyMapOptions options)
		{
			ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(this).Edit();
			editor.PutBoolean("pref_MapShowPointName", options.ShowPointName);
			editor.PutBoolean("pref_MapShowPointDescription", options.ShowPointDescription);
			editor.PutBoolean("pref_MapShowPointCode", options.ShowPointCode);
			editor.Commit();
		}

		/// <summary>
		/// Gets a value indicating whether we have done our initial login process.
		/// </summary>
		/// <value><c>true</c> if did initial login; otherwise, <c>false</c>.</value>
		public bool DidInitialLogin { get; protected set; }

		/// <summary>
		/// // Handle any logic we want performed before the activity is visible
		/// </summary>
		/// <returns>The initial login async.</returns>
		public async Task DoInitialLoginAsync()
		{
			// instantiate our api with any retained secore settings
			SecureSettings settings = AppCore.Instance.AppSecureSettings;
			// attempt to login if we have user info cached
			if(settings != null && settings.Password != "" && settings.UserName != "" && settings.Organization != "" )
				await LoginUserAsync(settings.Organization, settings.UserName, settings.Password);
			// only mark as initial login as completed if we have already tried to login at least once
			DidInitialLogin = true;
			SendMessage(MESSAGE_LOGIN_CHANGED);
		}

		/// <summary>
		/// Attempts to log the user in
		/// </summary>
		public async Task<bool> LoginUserAsync( string organization, string userName, string password)
		{
			// Notify any interested parties that we are attempting to login
			SendMessage(MESSAGE_LOGIN_CHANGED);
			try
			{
				await AppCore.Instance.LogInAsync(organization, userName, password, ClientType.Android);
			}
			catch
			{
				// any error just causes a failed login
			}

			// MESSAGE_LOGIN_FAILED is sent before the final MESSAGE_LOGIN_CHANGED, so handlers see
			// the failure first.
			if(!AppCore.Instance.LoggedIn)
				SendMessage(MESSAGE_LOGIN_FAILED);
			
			SendMessage(MESSAGE_LOGIN_CHANGED);
			return AppCore.Instance.LoggedIn;
		}

		/// <summary>
		/// Log the user out of their session
		/// </summary>
		public async Task LogoutUserAsync()
		{
			await AppCore.Instance.LogoutAsync();
			// Online file entries are dropped after logout, so the list holds only local files.
			await AppCore.Instance.DocManager.RemoveFilesFromLocation( FileLocation.Online );
			SendMessage(MESSAGE_LOGIN_CHANGED);
		}

		/// <summary>
		/// Reinitializes the document manager and refills the evmeria document list as well as updates the current file path
		/// </summary>
		/// <returns>The fill evmeria document list async.</returns>
		public async Task ReFillEvmeriaDocListAsync()
		{
			// Make sure our document manager is initialized properly
			AppCore.Instance.InitializeDocumentManager( PathToDeviceFiles );
			// We need to make sure the path exists before we pass it to the document manager
			if(!Directory.Exists(PathToDeviceFiles))
			{
				try
				{
					Directory.CreateDirectory(PathToDeviceFiles);
				}
				catch(Exception)	{ return; }
			}
			
			// Have our local document manager grab the list of documents from local disk
			await FillEvmeriaDocListAsync("/");
		}

		/// <summary>
		/// Fills the evmeria document list async.
		/// </summary>
		/// <returns>The evmeria document list async.</returns>
		/// <param name="path">Path.</param>
		public async Task FillEvmeriaDocListAsync(string path)
		{
			await AppCore.Instance.FillFileListAsync(path);
			SendMessage(MESSAGE_FILELISTUPDATE);
		}

		/// <summary>
		/// This looks for the next available icon based on the least number of other files using that icon
		/// </summary>
		/// <returns>The integer value of the Resource.Drawable reference.</returns>
		protected int GetNextAvailableIcon()
		{
			// Setup our current best case and the icon
			int currentMax = int.MaxValue;
			// First() throws on an empty list. The constructor always adds five icons, so it has
			// entries here.
			int bestIcon = IconList.First();
			// Iterate over each possible icon to identify the best one to return
			foreach(int nextIcon in IconList)
			{
				// Identify the number of uses for the current icon
				int usedCount = DocumentPointIcons.Values.Count( x => x == nextIcon);
				// If this icon hasn't been used, return it right away
				if(usedCount == 0)
					return nextIcon;
				// Otherwise if this is a better alternative to use than our current best match,
				// then go ahead and store this one away
				else if(usedCount < currentMax)
				{
					currentMax = usedCount;
					bestIcon = nextIcon;
				}
			}
			// Return our best matched icon
			return bestIcon;
		}

		/// <summary>
		/// Gets the icon for document at the incoming key, or if it doesn't exist, then returns the first icon
		/// </summary>
		/// <returns>The icon for document.</returns>
		/// <param name="docKey">Document key.</param>
		public int GetIconForDocument(string docKey)
		{
			int iconFragment = 0;
			// An unknown key falls back to the first icon in IconList. The fallback is not
			// recorded in DocumentPointIcons.
			if( DocumentPointIcons.TryGetValue(docKey, out iconFragment) )
				return iconFragment;

			return IconList.First();
		}

		public bool DownloadAndOpenFileInProgress;
		private FileDetails LastFileDetails;

		/// <summary>
		/// Downloads the and open file.
		/// </summary>
		/// <returns>The and open file.</returns>
		/// <param name="details">Details.</param>
		public async Task DownloadAndOpenFileAsync( FileDetails details )
		{
			if( DownloadAndOpenFileInProgress )
				return;

			DownloadAndOpenFileInProgress = true;
			// LastFileDetails is cleared at the start, so a failed open can never leave an earlier
			// file for ViewNonSurveyFile.
			LastFileDetails = null;
			SendMessage(MESSAGE_DOWNLOAD_OPEN_START);
			OpenFileResult result;
			try
			{
				result = await AppCore.Instance.OpenDocumentAsync(details, details.IsSurveyDataFile);
			}
			catch(Exception)
			{
				result = OpenFileResult.Fail;
			}
			finally
			{
				// The flag is cleared before the result message, so a handler may start another
				// open when that message arrives.
				DownloadAndOpenFileInProgress = false;
			}

			switch(result)
			{
			case OpenFileResult.Success:
				SendMessage(MESSAGE_DOWNLOAD_OPEN_SURVEY_SUCCESS);
				break;
			// NotHandled is treated as a non-survey success. The details are kept for
			// ViewNonSurveyFile to open with an external viewer.
			case OpenFileResult.NotHandled:
				LastFileDetails = details;
				SendMessage(MESSAGE_DOWNLOAD_OPEN_NONSURVEY_SUCCESS);
				break;
			default:
				SendMessage(MESSAGE_DOWNLOAD_OPEN_FAILED);
				break;
			}
		}

		/// <summary>
		/// Displays the successfully opened file
		/// </summary>
		/// <param name="context">Context.</param>
		public void ViewSurveyFile(Context context)
		{
			// Don't do anything if we don't have a document to open
			if( AppCore.Instance.MainDocument == null )
				return;

			try
			{
				// Setup the parameters for invoking the intent
				Intent intent = new Intent();
				intent.SetClass(context, typeof(SurveyFileActivity));
				
				// Request the intent to show the file
				context.StartActivity ( intent );
			}
			catch(Exception){}
		}

		/// <summary>
		/// Displays the non survey file if one is available
		/// </summary>
		/// <param name="context">Context.</param>
		public void ViewNonSurveyFile(Context context)
		{
			// Don't do anything if we don't have a file to open
			if( LastFileDetails == null )
				return;

			// Try to get some kind of valid intent based on the content
			try
			{
				// Get a URI to our file on the device.
				global::Android.Net.Uri filePath = global::Android.Net.Uri.Parse(CentralContentProvider.CONTENT + LastFileDetails.AbsoluteFilePath);
				// Find out what type of file this is from the current filename and choose an appropiate
				// intent based on the contents
				string fileMimeType = URLConnection.GuessContentTypeFromName(LastFileDetails.AbsoluteFilePath);

				// If no mime type, couldn't find the program to handle this file
				if(String.IsNullOrEmpty(fileMimeType))
				{
					Toast.MakeText( context, Resource.String.DownloadAndOpenFile_CompatibleInstalled_InvalidMimeType, ToastLength.Short ).Show();
				}
				else
				{
					// Create the intent and try to find a program to handle it
					Intent intent = new Intent(Intent.ActionView);
			        intent.SetDataAndType(filePath, fileMimeType);
					
					// StartActivity is called only when some installed activity can handle the
					// type, which avoids launching an intent that nothing handles.
					if( PackageManager.QueryIntentActivities(intent, 0).Count > 0 )
					{   
						context.StartActivity(intent);
				    }
				    else
					{
						Toast.MakeText( context, Resource.String.DownloadAndOpenFile_CompatibleInstalled_NoIntent, ToastLength.Short ).Show();
				    }
				}
			}
			catch(Exception)
			{
				Toast.MakeText( context, Resource.String.DownloadAndOpenFile_CompatibleInstalled_NoIntentForExtension, ToastLength.Short ).Show();
			}

			// LastFileDetails is cleared after any attempt, so each download can be viewed at most
			// once.
			LastFileDetails = null;
		}

		/// <summary>
		/// Opens the file link.
		/// </summary>
		/// <param name="cloudFilePath">Cloud file path.</param>
		public async Task OpenFileLink( string cloudFilePath )
		{
			Bundle data = new Bundle();
			data.PutString("CloudPath", cloudFilePath);
			try
			{
				if(OpenFileLinkInProgress)
					return;
				
				OpenFileLinkInProgress = true;
				SendMessage(MESSAGE_STATUS_CHANGED);
				// Attempt to download file info using the cloudFilePath
				var fileInfo = await AppCore.Instance.ZeusClient.GetFileInfoAsync(cloudFilePath);
				// Notify that the file is gone if we can't get a valid result
				if(fileInfo == null)
				{
					SendMessage(MESSAGE_LINKED_FILE_DELETED, data);
					return;
				}
				
				// Refill our list with any files in the returned path and then identify the file we
				// are trying to open
				await AppCore.Instance.FillFileListAsync(fileInfo.Path);
				// Paths are matched case-insensitively against the list filled from the file's
				// parent path.
				FileDetails details = AppCore.Instance.FileDetailsList.Find( x => ( String.Compare(x.FilePath, cloudFilePath, StringComparison.OrdinalIgnoreCase) == 0 ) );
				if(details == null)
					throw new System.ArgumentNullException("details", "file was discovered online but didn't make it into FileDetailsList somehow");
				
				// Attempt to download the file and open it
				await DownloadAndOpenFileAsync(details);
				SendMessage(MESSAGE_STATUS_CHANGED);
				return;
			}
			catch( ZeusApiNotFoundException )
			{
				SendMessage(MESSAGE_LINKED_FILE_DELETED, data);
				return;
			}
			catch(Exception)
			{
				// if something went wrong opening, then notify the client that they can't view this file
				SendMessage(MESSAGE_LINKED_FILE_ERROR, data);
				return;
			}
			finally
			{
				OpenFileLinkInProgress = false;
			}
		}

		/// <summary>
		/// Opens the folder link.
		/// </summary>
		/// <param name="cloudFolderPath">Cloud folder path.</param>
		public async Task OpenFolderLink( string cloudFolderPath )
		{
			Bundle data = new Bundle();
			data.PutString("CloudPath", cloudFolderPath);

			try
			{
				if(OpenFolderLinkInProgress)
					return;
				
				OpenFolderLinkInProgress = true;
				SendMessage(MESSAGE_STATUS_CHANGED);
				CloudFile folderInfo = await AppCore.Instance.ZeusClient.GetFileInfoAsync(cloudFolderPath);
				if(folderInfo == null)
				{
					SendMessage(MESSAGE_LINKED_FILE_DELETED, data);
					return;
				}
				
				// Refill our list with any files in the returned path and then notify any registered handlers to open a new file browser
				await AppCore.Instance.FillFileListAsync(cloudFolderPath);
				SendMessage(MESSAGE_LINKED_OPEN_FOLDER, data);
				return;
			}
			catch( ZeusApiNotFoundException )
			{
				SendMessage(MESSAGE_LINKED_FILE_DELETED, data);
				return;
			}
			catch(Exception)
			{
				// if something went wrong opening, then notify the client that they can't view this file
				SendMessage(MESSAGE_LINKED_FILE_ERROR, data);
				return;
			}
			finally
			{
				OpenFolderLinkInProgress = false;
			}
		}

		/// <summary>
		/// Launches the file browser activity with the folder set to the incoming parameter
		/// </summary>
		/// <param name="folder">Folder.</param>
		/// <param name="context">Context.</param>
		public void ShowFileBrowser( string folder, Context context )
		{
			AppCore.Instance.NavigationAtDirectory = folder;

			Intent intent = new Intent();
			intent.SetClass(context, typeof(FileBrowserActivity));
			context.StartActivity ( intent );
		}

		/// <summary>
		/// Gets the icon reference for record item type.
		/// </summary>
		/// <returns>The icon for record item.</returns>
		/// <param name="type">Type.</param>
		public static int GetIconForRecordItem( DisplayItemType type )
		{
			switch( type )
			{
				case DisplayItemType.ADVOFFSET: return Resource.Drawable.Adv_Offset_icon;
				case DisplayItemType.ARCLENGTH: return Resource.Drawable.Arc_Length_icon;
				case DisplayItemType.AREANEZ: return Resource.Drawable.Area_NEZ_icon;
				case DisplayItemType.AREASURFACE: return Resource.Drawable.Area_Surface_icon;
				case DisplayItemType.AREAZONES: return Resource.Drawable.Area_Zones_icon;
				case DisplayItemType.FEATUREAREA: return Resource.Drawable.feature_area;
				case DisplayItemType.FEATURELINE: return Resource.Drawable.feature_line;
				case DisplayItemType.FEATUREPOINT: return Resource.Drawable.feature_point;
				case DisplayItemType.BACKSHOT: return Resource.Drawable.Backshot_icon;
				case DisplayItemType.BACKSIGHT: return Resource.Drawable.Backsight_icon;
				case DisplayItemType.BENCH: return Resource.Drawable.Bench_icon;
				case DisplayItemType.CALCULATION: return Resource.Drawable.Calculation_icon;
				case DisplayItemType.CALIBRATION_POINT: return Resource.Drawable.Calibration_Point_icon;
				case DisplayItemType.CALIBRATION_RESIDUAL: return Resource.Drawable.Calibration_Residual_icon;
				case DisplayItemType.COGO_POFB: return Resource.Drawable.COGO_line_icon;
				case DisplayItemType.COGO_POFD: return Resource.Drawable.COGO_line_icon;
				case DisplayItemType.COGO_POFL: return Resource.Drawable.COGO_line_icon;
				case DisplayItemType.COGO_ARCFB: return Resource.Drawable.COGO_Arc_icon;
				case DisplayItemType.COGO_ARCFP: return Resource.Drawable.COGO_Arc_icon;
				case DisplayItemType.COGO_ARCIP: return Resource.Drawable.COGO_Arc_icon;
				case DisplayItemType.COGO_ARCPP: return Resource.Drawable.COGO_Arc_icon;
				case DisplayItemType.COGO_ARCPL: return Resource.Drawable.COGO_Arc_icon;
				case DisplayItemType.COGO_ARCRADTAN: return Resource.Drawable.COGO_Arc_icon;
				case DisplayItemType.COGO_ARCDEFINED: return Resource.Drawable.COGO_Arc_icon;
				case DisplayItemType.COGO_ARCTWOTAN: return Resource.Drawable.COGO_Arc_icon;
				case DisplayItemType.COMPASS_RULE: return Resource.Drawable.Compass_Rule_icon;
				case DisplayItemType.CONTROL: return Resource.Drawable.Control_icon;
				case DisplayItemType.CONTROL_DEF: return Resource.Drawable.Control_Def_icon;
				case DisplayItemType.SETUP: return Resource.Drawable.Setup_icon;
				case DisplayItemType.DTM_SHOTS: return Resource.Drawable.DTM_Shots_icon;
				case DisplayItemType.FIELD_SOFTWARE_LINE: return Resource.Drawable.Field_Software_Line_icon;
				case DisplayItemType.FreeStation: return Resource.Drawable.Free_Station_icon;
				case DisplayItemType.GPS_ATTRIBUTES: return Resource.Drawable.GPS_Attributes_icon;
				case DisplayItemType.GPS_BASELINE_VECTOR: return Resource.Drawable.GPS_Baseline_Vector_icon;
				case DisplayItemType.HORIZONTAL_ANGLE: return Resource.Drawable.Horizontal_Angle_icon;
				case DisplayItemType.HORIZONTAL_DISTANCE: return Resource.Drawable.Horizontal_Distance_icon;
				case DisplayItemType.HORIZONTAL_ANGLE_DISTANCE: return Resource.Drawable.HorizontalAngleDistance;
				case DisplayItemType.HORIZONTAL_SCALE_FACTOR: return Resource.Drawable.Horizontal_Scale_Factor_icon;
				case DisplayItemType.LEICA_PC_CMD: return Resource.Drawable.Leica_PC_Cmd_icon;
				case DisplayItemType.MASS_FILL: return Resource.Drawable.Mass_Fill_icon;
				case DisplayItemType.NEZ_REFERENCED_OFFSET: return Resource.Drawable.NEZ_referenced_offset_icon;
				case DisplayItemType.NEZ_OFFSET: return Resource.Drawable.NEZ_offset_icon;
				// All of these note types share one icon.
				case DisplayItemType.NOTE: 
				case DisplayItemType.NOTE_MULTISHOT:
				case DisplayItemType.NOTE_CORRECT_POINT:
				case DisplayItemType.NOTE_STA_WORD:
				case DisplayItemType.NOTE_JOB_RECORD:
				case DisplayItemType.NOTE_DTM_REMAINING: return Resource.Drawable.note_icon;
				case DisplayItemType.NOTE_GPS: return Resource.Drawable.note_gps;
				case DisplayItemType.NOTE_MEASURE_SLOPE: return Resource.Drawable.note_measure_slope;
				case DisplayItemType.RADIAL_SCALE_FACTOR: return Resource.Drawable.Radial_Scale_Factor_icon;
				case DisplayItemType.OBSERVATION: return Resource.Drawable.Observation_icon;
				case DisplayItemType.OFFSET_ARC: return Resource.Drawable.Offset_Arc_icon;
				case DisplayItemType.CLEAR_CORRECTIONS: return Resource.Drawable.Photo_Vector_icon;
				case DisplayItemType.PLANE: return Resource.Drawable.Plane_icon;
				case DisplayItemType.POINT: return Resource.Drawable.Point_icon;
				case DisplayItemType.POINT_ADVANCED: return Resource.Drawable.Point_icon;
				case DisplayItemType.POINT_CORRECTION: return Resource.Drawable.Point_Correction_icon;
				case DisplayItemType.PROJECTION_CONVERGENCE: return Resource.Drawable.Convergence_icon;
				case DisplayItemType.PROJECTION_DISTORTION: return Resource.Drawable.Distortion_icon;
				case DisplayItemType.PROJECTIONORIGIN: return Resource.Drawable.Projection_Origin_icon;
				case DisplayItemType.PROJECTIONPARAMS: return Resource.Drawable.Projection_Params_icon;
				case DisplayItemType.PROJECTIONSCALEFACTOR: return Resource.Drawable.Projection_Scalefactor_icon;
				case DisplayItemType.SESSION:
				case DisplayItemType.SESSION_CORRECTIONS:
				case DisplayItemType.SESSION_REFRACTION:
				case DisplayItemType.SESSION_PPM:
				case DisplayItemType.SESSION_THEME_CONDITIONS:
				case DisplayItemType.SESSION_VERIFICATION: return Resource.Drawable.Session_icon;
				case DisplayItemType.SLOPE_REDUCTION: return Resource.Drawable.Slope_Reduction_icon;
				case DisplayItemType.STATION: return Resource.Drawable.Station_icon;
				case DisplayItemType.STATION_CORRECTION: return Resource.Drawable.Station_Correction_icon;
				case DisplayItemType.SWING: return Resource.Drawable.Swing_icon;
				case DisplayItemType.TARGET: return Resource.Drawable.Target_icon;
				case DisplayItemType.TARGET_HEIGHT: return Resource.Drawable.Target_Height_icon;
				case DisplayItemType.THIRD_PARTY_COMMENT: return Resource.Drawable.Third_Party_Comment_icon;
				case DisplayItemType.TIME: return Resource.Drawable.Time_icon;
				case DisplayItemType.TRIMBLE_EVENT: return Resource.Drawable.Trimble_Event_icon;
				case DisplayItemType.TRIMBLE_EVENT_H: return Resource.Drawable.Trimble_Event_icon;
				case DisplayItemType.TRIMBLE_EVENT_G: return Resource.Drawable.Trimble_Event_icon;
				case DisplayItemType.TGO_PhotoData: return Resource.Drawable.TGO_Photo_Data_icon;
				case DisplayItemType.TGO_PhotoVector: return Resource.Drawable.TGO_Photo_Vector_icon;
				case DisplayItemType.TGO_Photo_Vector_Ex: return Resource.Drawable.TGO_Photo_Vector_icon;
				case DisplayItemType.TGO_SurveyStyleLibrary: return Resource.Drawable.TGO_Survey_Style_Library_icon;
				case DisplayItemType.TRIMBLE_CALC_HEADER: return Resource.Drawable.Trimble_Calc_Header_icon;
				case DisplayItemType.TGO_FileAdjustment: return Resource.Drawable.TGO_File_Adjustment_icon;
				case DisplayItemType.TGO_HelperBaseline: return Resource.Drawable.TGO_Helper_Baseline_icon;
				case DisplayItemType.TGO_Units: return Resource.Drawable.TGO_Units_icon;
				case DisplayItemType.TGO_AntennaSetting: return Resource.Drawable.TGO_Antenna_Settings_icon;
				case DisplayItemType.GPS_BASELINE_PROCESSING: return Resource.Drawable.GPS_Baseline_Processing_icon;
				case DisplayItemType.TGO_SCS_ADJUSTMENTS: return Resource.Drawable.TGO_SCS_Adjustments_icon;
				case DisplayItemType.VECTOR_COMPASS_RULE: return Resource.Drawable.Vector_Compass_Rule_icon;
				case DisplayItemType.VERTICAL_ANGLE: return Resource.Drawable.Vertical_Angle_icon;
				case DisplayItemType.VERTICAL_DISTANCE: return Resource.Drawable.Vertical_Distance_icon;
				case DisplayItemType.VERTICAL_SCALE_FACTOR: return Resource.Drawable.Vertical_Scale_Factor_icon;
				case DisplayItemType.WORKFLOW_SETTINGS: return Resource.Drawable.Workflow_Settings_icon;
				// Any type without its own icon gets none_icon.
				default: return Resource.Drawable.none_icon;
			}
		}

		/// <summary>
		/// Searches the records in our main document
		/// </summary>
		/// <returns>The records.</returns>
		/// <param name="searchString">Search string.</param>
		/// <param name="searchLabelFilter">Search label filter.</param>
		public async Task SearchRecords(string searchString, string searchLabelFilter)
		{
			// Any earlier search is cancelled first, so only the most recent search reports
			// completion.
			if(CancelSearchRecords != null)
				CancelSearchRecords.Cancel();
			CancelSearchRecords = new System.Threading.CancellationTokenSource();
			await AppCore.Instance.MainDocument.SearchRecordsAsync(searchString, searchLabelFilter, OnSearchRecordsFinished, CancelSearchRecords.Token );
		}

		/// <summary>
		/// Raises the search records finished event.
		/// </summary>
		/// <param name="foundResults">Found results.</param>
		public void OnSearchRecordsFinished(List<KeyValuePair<Record, List<string>>> foundResults, bool finished)
		{
			// When the search is finished, notify handlers
			if(finished)
				SendMessage(MESSAGE_SEARCH_FINISHED);
		}

		public async Task SearchPoints(string searchString, bool filterVisible)
		{
			// As with record search, a new point search cancels the previous one.
			if( CancelSearchPoints != null )
				CancelSearchPoints.Cancel();

			CancelSearchPoints = new System.Threading.CancellationTokenSource();
			await AppCore.Instance.DocManager.SearchPointsAsync( searchString, OnSearchPointsFinished, CancelSearchPoints.Token, filterVisible );
		}

		public async Task SearchPoints( IExtents region, bool filterVisible )
		{
			// Make sure we are allowed to over write the cancellation token source for point searching
			if(CancelSearchPoints != null )
				CancelSearchPoints.Cancel();

			// Create the new cancellation token source and kick off the point search function
			CancelSearchPoints = new System.Threading.CancellationTokenSource();
			await AppCore.Instance.DocManager.SearchPointsAsync( region, OnSearchPointsFinished, CancelSearchPoints.Token, filterVisible );
		}

		/// <summary>
		/// Raises the search points finished event.
		/// </summary>
		public void OnSearchPointsFinished()
		{
			SendMessage(MESSAGE_SEARCH_FINISHED);
		}

		private System.Threading.CancellationTokenSource CancelSearchRecords;
		private System.Threading.CancellationTokenSource CancelSearchPoints;

		/// <summary>
		/// Adds a cloud activity event for possible photo download requests.
		/// </summary>
		/// <returns>The cloud activity event.</returns>
		/// <param name="cloudEvent">Cloud event.</param>
		public string AddCloudActivityEvent( CloudActivityEvent cloudEvent )
		{
			// The storage is created on the first add. GetCloudActivityEvent and
			// RemoveCloudActivityEvent expect at least one add to have happened first.
			if(CloudActivityStorage == null)
				CloudActivityStorage = new Dictionary<string, CloudActivityEvent>();

			// The post-increment gives each event a unique key: "CloudActivityEvent0", then
			// "CloudActivityEvent1", and so on. Keys are never reused, even after a removal.
			string key = String.Format("CloudActivityEvent{0}", CloudActivityStorageCount++);
			CloudActivityStorage.Add(key, cloudEvent);
			return key;
		}

		/// <summary>
		/// Gets the cloud activity event for the incoming key, if possible
		/// </summary>
		/// <returns>The cloud activity event.</returns>
		/// <param name="key">Key.</param>
		public CloudActivityEvent GetCloudActivityEvent( string key )
		{
			if( CloudActivityStorage.ContainsKey(key) )
				return CloudActivityStorage[key];
			return null;
		}

		/// <summary>
		/// Removes the cloud activity event for the incoming key, if it exists already.
		/// </summary>
		/// <returns>The cloud activity event.</returns>
		/// <param name="key">Key.</param>
		public void RemoveCloudActivityEvent( string key )
		{
			if( CloudActivityStorage.ContainsKey(key) )
				CloudActivityStorage.Remove(key);
		}

		/// <summary>
		/// Periodically loads cloud activity events and will trigger message events
		/// so attached handles can update them.
		/// </summary>
		public void StartCloudActivityTimer()
		{
			if(CloudActivityTimer != null)
				return;

			// Initialize our timer and start it right away
			CloudActivityTimer = new System.Threading.Timer( OnCloudActivityTimer, null, 0, CloudActivityInterval );
		}

		/// <summary>
		/// Stops the cloud activity timer.
		/// </summary>
		public void StopCloudActivityTimer()
		{
			if(CloudActivityTimer != null)
			{
				CloudActivityTimer.Dispose();
				CloudActivityTimer = null;
			}
		}
		
		/// <summary>
		/// Raises the cloud activity timer event.
		/// </summary>
		/// <param name="state">State.</param>
		async void OnCloudActivityTimer(object state)
		{
			// This is async void because the Timer callback must return void, so an exception
			// thrown here is not observed by any caller.
			await UpdateCloudAcivityAsync();
		}

		public async Task UpdateCloudAcivityAsync()
		{
			if( UpdateCloudAcivityAsyncInProgress )
				return;

			UpdateCloudAcivityAsyncInProgress = true;
			
			// Call to update the current cloud activity, and use the provided callback to execute the
			// message update
			await AppCore.Instance.UpdateCloudAcivityAsync( () => { UpdateCloudAcivityAsyncInProgress = false; SendMessage( MESSAGE_CLOUD_ACTIVITY_UPDATE ); } );
		}

		public async Task GetNextCloudActivityPageAsync()
		{
			if( GetNextCloudActivityPageInProgress )
				return;

			GetNextCloudActivityPageInProgress = true;
			// MESSAGE_STATUS_CHANGED is sent after the flag is set, so handlers that read
			// GetNextCloudActivityPageInProgress see true.
			SendMessage(MESSAGE_STATUS_CHANGED);

			// As with cloud activity, the in-progress flag is reset only by the callback, which
			// also sends MESSAGE_CLOUD_ACTIVITY_MORE.
			await AppCore.Instance.GetNextCloudActivityPageAsync( () => { GetNextCloudActivityPageInProgress = false; SendMessage( MESSAGE_CLOUD_ACTIVITY_MORE ); } );
		}

		/// <summary>
		/// Gets a value indicating whether we should show the splash screen.
		/// </summary>
		/// <value><c>true</c> if show splash screen; otherwise, <c>false</c>.</value>
		public bool ShowSplashScreen { get; protected set; }

		/// <summary>
		/// Starts the splash screen timer.
		/// </summary>
		public void StartSplashScreenTimer()
		{
			// log that we want to show the splash screen
			ShowSplashScreen = true;
			// A period of -1 makes the timer fire once, SplashScreenTimerInterval (2000 ms) after
			// this call. Each call replaces SplashScreenTimer with a new timer and sets
			// ShowSplashScreen back to true.
			SplashScreenTimer = new System.Threading.Timer( OnSplashScreenTimer, null, SplashScreenTimerInterval, -1);
		}

		/// <summary>
		/// Raises the splash screen timer event.
		/// </summary>
		/// <param name="state">State.</param>
		private void OnSplashScreenTimer(object state)
		{
			// This runs on a thread-pool thread. Handlers receive the status change through their
			// own message queues.
			ShowSplashScreen = false;
			SendMessage(MESSAGE_STATUS_CHANGED);
		}

		public bool OpenFileLinkInProgress;
		public bool OpenFolderLinkInProgress;
		public bool UpdateCloudAcivityAsyncInProgress;
		public bool GetNextCloudActivityPageInProgress;
		private System.Threading.Timer CloudActivityTimer;
		/*
		 * Our cloud activity will update every 15 seconds
		 */
		private const int CloudActivityInterval = 15000;
		private Dictionary<string, CloudActivityEvent> CloudActivityStorage;
		private int CloudActivityStorageCount;
		private System.Threading.Timer SplashScreenTimer;
		/*
		 * Our splash screen timer will hide the splash screen after 2 seconds
		 */
		private const int SplashScreenTimerInterval = 2000;
	}
}
