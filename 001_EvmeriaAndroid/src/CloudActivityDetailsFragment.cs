using System;
using System.Linq;
using System.Text;

using GallaZo;
using Tormero.Core;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace Evmeria.Android
{
	/// <summary>
	/// Lists the folders and files of one cloud activity event and opens them from the cloud when
	/// tapped.
	/// </summary>
	public class CloudActivityDetailsFragment : Fragment, DisplayItemListAdapter.DisplayItemSource
	{
		// State
		string EventKey;
		/// <summary>
		/// Null when the key no longer resolves; the item source then reports no items.
		/// </summary>
		CloudActivityEvent EventData;
		/// <summary>
		/// Set when state is saved, so OnDestroy keeps the event for recreation instead of removing
		/// it.
		/// </summary>
		bool StateSaved;

		// Binding
		ListView CloudActivityList;
		DisplayItemListAdapter Adapter;

		// Message/Event Handling
		protected class CloudDetailsHandler : Handler
		{
			private CloudActivityDetailsFragment Self;
			public CloudDetailsHandler(CloudActivityDetailsFragment target)
			{
				Self = target;
			}
			public override void HandleMessage(Message msg)
			{
				// Message codes come from AppService; every handled case refreshes the display
				// afterwards.
				int requestCode = msg.What;
				switch (requestCode)
				{
				case EvmeriaMain.STATE_CHANGED_ID:
				case EvmeriaMain.SYNCHRONIZATION_PROGRESS_ID:
					Self.UpdateDisplay();
					break;
				case EvmeriaMain.FILE_ADDED_ID:
					AppService.Instance.ViewSurveyFile(Self.Activity);
					Self.UpdateDisplay();
					break;
				case EvmeriaMain.FILE_CHANGED_ID:
					AppService.Instance.ViewNonSurveyFile(Self.Activity);
					Self.UpdateDisplay();
					break;
				case EvmeriaMain.FOLDER_SYNCHRONIZED_ID:
					{
						Bundle messageData = msg.Data;
						string path = messageData.GetString(EvmeriaMain.CLOUD_PATH);

						// Trailing slashes are trimmed first, otherwise GetFileName returns an
						// empty name for a folder path.
						path = path.TrimEnd(FileDetails.Slash);
						path = System.IO.Path.GetFileName(path);

						Toast.MakeText(Self.Activity, String.Format(Self.Resources.GetString(Resource.String.CloudFolderSynchronized), path), ToastLength.Long).Show();
					}
					Self.UpdateDisplay();
					break;
				case EvmeriaMain.CLOUD_FILE_DELETED_ID:
				case EvmeriaMain.CLOUD_FILE_MISSING_ID:
					{
						Bundle messageData = msg.Data;
						Toast.MakeText(Self.Activity, String.Format(Self.Resources.GetString(Resource.String.CloudFileMissing),
							messageData.GetString(EvmeriaMain.CLOUD_PATH)), ToastLength.Long).Show();
					}
					Self.UpdateDisplay();
					break;
				case EvmeriaMain.SHOW_FILE_BROWSER_ID:
					{
						Bundle messageData = msg.Data;
						string path = messageData.GetString(EvmeriaMain.CLOUD_PATH);
						AppService.Instance.ShowFileBrowser(path, Self.Activity);
						Self.UpdateDisplay();
					}
					break;
				}
			}
		}
		private CloudDetailsHandler MessageHandler;

		View ProgressLayout;

		// State to save and restore
		int SavedListPosition = -1;

		// Instantiation
		public static CloudActivityDetailsFragment NewInstance(string eventKey)
		{
			CloudActivityDetailsFragment fragment = new CloudActivityDetailsFragment();
			Bundle arguments = fragment.Arguments = new Bundle();
			arguments.PutString(EvmeriaMain.CLOUD_EVENT_KEY, eventKey);
			return (fragment);
		}

		// Activity Lifecycle
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// An empty key is used when the argument is absent.
			EventKey = Arguments.GetString(EvmeriaMain.CLOUD_EVENT_KEY, "");
			EventData = AppService.Instance.GetCloudActivityEvent(EventKey);

			if (savedInstanceState != null)
			{
				SavedListPosition = savedInstanceState.GetInt("SavedListPosition", -1);
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Inflate the layout for this fragment
			return inflater.Inflate(Resource.Layout.CloudActivityDetailsFragment, container, false);
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			Adapter = new DisplayItemListAdapter(Activity, Resource.Layout.DisplayItemListItem, this);

			CloudActivityList = View.FindViewById(Resource.Id.CloudActivityLinearLayout) as ListView;
			CloudActivityList.Clickable = true;
			CloudActivityList.ChoiceMode = ChoiceMode.None;
			CloudActivityList.ItemClick += OnCloudActivityListClicked;

			ProgressLayout = View.FindViewById(Resource.Id.CloudActivityProgressLayout);

			// Both views start hidden; UpdateDisplay chooses one on resume.
			CloudActivityList.Visibility = ViewStates.Gone;
			ProgressLayout.Visibility = ViewStates.Gone;

			if (savedInstanceState != null)
			{
				SavedListPosition = savedInstanceState.GetInt("SavedListPosition", -1);
			}
		}

		public override void OnStart()
		{
			base.OnStart();
			// The handler is registered only while started and removed in OnStop, so messages
			// arrive only between those calls.
			if (AppService.Instance != null)
			{
				MessageHandler = new CloudDetailsHandler(this);
				AppService.Instance.RegisterHandler(MessageHandler);
			}
		}

		public override void OnResume()
		{
			base.OnResume();

			UpdateDisplay();
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			if (CloudActivityList != null)
			{
				// Records the current scroll position both for the bundle and for use if the view
				// is reused.
				outState.PutInt("SavedListPosition", SavedListPosition = CloudActivityList.FirstVisiblePosition);
			}
			StateSaved = true;
		}

		public override void OnStop()
		{
			if (MessageHandler != null && AppService.Instance != null)
			{
				AppService.Instance.DeregisterHandler(MessageHandler);
				MessageHandler = null;
			}

			base.OnStop();
		}

		public override void OnDestroy()
		{
			if (!StateSaved)
			{
				// The event is dropped only on a final destroy; after a state save the recreated
				// fragment still needs it.
				AppService.Instance.RemoveCloudActivityEvent(EventKey);
			}

			base.OnDestroy();
		}

		// Utilities
		private void ShowProgress()
		{
			// Only acts on the switch to progress, so the list position is captured once and not
			// overwritten by later calls.
			if (ProgressLayout.Visibility != ViewStates.Visible)
			{
				if (CloudActivityList.Visibility == ViewStates.Visible)
				{
					SavedListPosition = CloudActivityList.FirstVisiblePosition;
				}
				// Detaching the adapter keeps the hidden list from binding rows while a link is
				// opening.
				CloudActivityList.Adapter = null;
				CloudActivityList.Visibility = ViewStates.Gone;
				ProgressLayout.Visibility = ViewStates.Visible;
			}
		}

		private void ShowList()
		{
			if (CloudActivityList.Visibility != ViewStates.Visible)
			{
				CloudActivityList.Adapter = Adapter;
				CloudActivityList.Visibility = ViewStates.Visible;
				ProgressLayout.Visibility = ViewStates.Gone;
			}
		}

		private void UpdateDisplay()
		{
			// Messages can arrive before resume or after pause; the views are updated only while
			// resumed.
			if (!IsResumed)
			{
				return;
			}

			// While either link open is running the list is hidden and no position is restored.
			if (AppService.Instance.OpenFileLinkInProgress ||
				AppService.Instance.OpenFolderLinkInProgress)
			{
				ShowProgress();
				return;
			}
			else
			{
				ShowList();
			}

			// Set the list to display any data that we have.
			Adapter.NotifyDataSetChanged();

			// Restores the saved scroll position once, then clears it so later refreshes do not
			// jump back.
			if (SavedListPosition >= 0)
			{
				CloudActivityList.SetSelectionFromTop(SavedListPosition, 0);
				SavedListPosition = -1;
			}
		}

		public async void OnCloudActivityListClicked(object parent, AdapterView.ItemClickEventArgs args)
		{
			DisplayItem item = GetDisplayItemAt(args.Position);
			// Items without a linked file cannot be opened, so taps on them are ignored.
			if (item == null ||
			    String.IsNullOrEmpty(item.LinkedFile))
			{
				return;
			}
			DisplayItemType itemType = item.Type;
			// Directory and Project open as folder links; File and ProjectFile as file links;
			// other types do nothing.
			switch (itemType)
			{
			case DisplayItemType.Directory:
			case DisplayItemType.Project:
				{
					await AppService.Instance.OpenFolderLink(item.LinkedFile);
				}
				break;
			case DisplayItemType.File:
			case DisplayItemType.ProjectFile:
				{
					await AppService.Instance.OpenFileLink(item.LinkedFile);
				}
				break;
			}
		}

		#region DisplayItemSource Conformance
		public int DisplayItemCount
		{
			get {
				if (EventData == null)
				{
					return 0;
				}
				return EventData.ActivityList.Count;
			}
		}

		public DisplayItem GetDisplayItemAt(int index)
		{
			// Returns null for out-of-range indices instead of throwing.
			if (EventData == null || index >= EventData.ActivityList.Count)
			{
				return null;
			}
			return (EventData.ActivityList[index]);
		}

		public bool DisplayItemHasDetails(int index)
		{
			return (false);
		}

		public bool DisplayItemShowProgress(int index)
		{
			return (false);
		}

		/// <summary>
		/// Only Directory, File and ProjectFile rows carry the event-type overlay; Project rows do
		/// not.
		/// </summary>
		public bool DisplayItemShowOverlay(int index)
		{
			DisplayItem item = GetDisplayItemAt(index);
			DisplayItemType itemType = item.Type;
			switch (itemType)
			{
			case DisplayItemType.Directory:
			case DisplayItemType.File:
			case DisplayItemType.ProjectFile:
				{
					return (true);
				}
			}
			return (false);
		}

		public int GetDisplayItemOverlayID(int index)
		{
			if (DisplayItemShowOverlay(index))
			{
				// The overlay follows the type of the whole event, not of the row, so all overlaid
				// rows share one icon.
				switch(EventData.Event.Type)
				{
				case DisplayItemType.CloudLink: return (Resource.Drawable.Cloud);
				case DisplayItemType.CloudNew:
				case DisplayItemType.CloudActivityFolderAdded:
				case DisplayItemType.CloudActivityFolderUndeleted:
				case DisplayItemType.CloudActivityFolderCopied: return (Resource.Drawable.NewCloudActivity);
				case DisplayItemType.CloudDeleted:
				case DisplayItemType.CloudActivityFolderDeleted: return (Resource.Drawable.DeletedCloudActivity);
				case DisplayItemType.CloudActivityFolderChanged:
				case DisplayItemType.CloudActivityFolderRenamed:
				case DisplayItemType.CloudActivityFolderMoved: return (Resource.Drawable.NewCloudEdit);
				case DisplayItemType.CloudMissing: return (Resource.Drawable.MissingCloudActivity);
				case DisplayItemType.CloudEditNew: return (Resource.Drawable.NewCloudEdit);
				case DisplayItemType.CloudEditOld: return (Resource.Drawable.OldCloudEdit);
				case DisplayItemType.CloudEditDeleted: return (Resource.Drawable.DeletedCloudEdit);
				}
			}
			// 0 means no overlay drawable.
			return (0);
		}
		#endregion
	}
}
