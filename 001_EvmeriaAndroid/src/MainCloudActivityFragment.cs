using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using GallaZo;
using Tormero.Core;

namespace Evmeria.Android
{
	/// <summary>
	/// Lists cloud file activity and acts as its own adapter source. When more pages are available,
	/// one extra row past the last event stands for "load more".
	/// </summary>
	public class MainCloudActivityFragment : Fragment, MainActivity.IMainActivityScreen, DisplayItemListAdapter.DisplayItemSource
    {
		/// <summary>
		/// First visible row to restore after recreation. -1 means there is nothing to restore, and
		/// the value is reset once it has been applied.
		/// </summary>
		int CloudListPosition = -1;
		/// <summary>
		/// Row whose details are showing in dual pane. -1 means no row.
		/// </summary>
		int LastDetailsPosition = -1;
        ListView ActivityListView;
		TextView MessageTextView;
		RelativeLayout ProgressLayout;
		List<CloudActivityEvent> ActivityStream;
		DisplayItemListAdapter Adapter;
		CloudActivityHandler MessageHandler;
		DisplayItem LoadingMore;
		bool IsDualPane;

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			LoadingMore = new DisplayItem() { Text = Resources.GetString(Resource.String.CloudActivityShowProgressMessageTitle), Type = DisplayItemType.CloudActivityShowProgress };

			if (savedInstanceState != null)
			{
				CloudListPosition = savedInstanceState.GetInt("CloudListPosition", -1);
			}

			// IsDualPane is still false here because it is only computed in OnActivityCreated, so
			// this branch always runs.
			if (!IsDualPane)
			{
				LastDetailsPosition = -1;
			}
		}

		public override void OnActivityCreated (Bundle savedInstanceState)
		{
			base.OnActivityCreated (savedInstanceState);

			View detailsView = Activity.FindViewById (Resource.Id.details_layout);

			// Dual pane only when the activity layout has a visible details container.
			// MainActivity hides that container on every screen except the activity list.
			IsDualPane = detailsView != null && detailsView.Visibility == ViewStates.Visible;

            ActivityListView = View.FindViewById<ListView>(Resource.Id.mobile_activity_list);
			MessageTextView = View.FindViewById<TextView>(Resource.Id.screen_message);
			ProgressLayout = View.FindViewById<RelativeLayout>(Resource.Id.progress_layout);

			ActivityListView.Visibility = ViewStates.Gone;
			MessageTextView.Visibility = ViewStates.Gone;
			ProgressLayout.Visibility = ViewStates.Gone;

			ActivityListView.ChoiceMode = IsDualPane ? ChoiceMode.Single : ChoiceMode.None;
            ActivityListView.ItemClick += OnCloudActivityClicked;
            ActivityListView.Scroll += OnCloudActivityScroll;

			Adapter = new DisplayItemListAdapter (Activity, Resource.Layout.listitem_display_item, this);

			if (savedInstanceState != null)
			{
				CloudListPosition = savedInstanceState.GetInt("CloudListPosition", -1);
			}

			// In single pane, a checked row or a leftover details fragment from an earlier
			// dual-pane layout would show stale state, so both are cleared.
			if (!IsDualPane)
			{
				if (ActivityListView.CheckedItemPosition >= 0)
				{
					ActivityListView.SetItemChecked (ActivityListView.CheckedItemPosition, false);
				}

				Fragment fragment = FragmentManager.FindFragmentById(Resource.Id.details_layout);

				if (fragment != null)
				{
					FragmentTransaction transaction = FragmentManager.BeginTransaction ();

					transaction.Remove (fragment);
					transaction.Commit ();
				}
			}
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View root = inflater.Inflate(Resource.Layout.fragment_main_cloudactivity, container, false);

			return root;
		}

		public override void OnStart ()
		{
			base.OnStart ();

			// A new handler is made on each start and dropped on stop, so service notifications
			// reach this fragment only while it is started.
			MessageHandler = new CloudActivityHandler (this);

            AppService.Instance.RegisterHandler(MessageHandler);
		}

		public override void OnResume ()
		{
			base.OnResume ();

			UpdateScreen();
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState (outState);

			if (ActivityListView != null)
			{
				// Only the first visible row is kept, not the scroll offset inside it. It is
				// restored with a top offset of 0.
				outState.PutInt("CloudListPosition", ActivityListView.FirstVisiblePosition);
			}
		}

		public override void OnStop ()
		{
            AppService.Instance.DeregisterHandler(MessageHandler);

			MessageHandler = null;

			base.OnStop ();
		}

		public override void OnPause ()
		{
			base.OnPause ();
		}

        public void OnCloudActivityClicked(object parent, AdapterView.ItemClickEventArgs args )
		{
			// Event rows open details. Every other row, including the trailing "load more" row,
			// falls through to the paging logic.
			if (DisplayItemHasDetails(args.Position))
			{
				ShowDetails (args.Position);
				return;
			}

			// clicked on the last row indicating to load more files

			// Restore the position of the details row if its not visible
			if (LastDetailsPosition >= 0)
			{
				// Clicking a row without details would otherwise move the check mark, so the check
				// goes back to the row whose details are shown.
				ActivityListView.SetItemChecked (LastDetailsPosition, true);
			}
			else
			{
				ActivityListView.SetItemChecked (ActivityListView.CheckedItemPosition, false);
			}

			// Index equal to ActivityStream.Count is the trailing "load more" row. The in-progress
			// check stops a second page request from running concurrently.
			if (args.Position == ActivityStream.Count && !AppService.Instance.GetNextCloudActivityPageInProgress)
			{
				// Runs off the UI thread. Completion comes back as a LoadedNextCloudActivityPage
				// notification, not through this task.
				Task.Run(async () => await AppService.Instance.GetNextCloudActivityPageAsync());

				// Update UI to show a status message
				UpdateScreen(false);
			}
		}

        public void OnCloudActivityScroll(object sender, AbsListView.ScrollEventArgs args)
        {
            AutoLoadNextPage();
        }

		public void ShowDetails(int position)
		{
			if (position < 0 || position >= ActivityStream.Count)
				return;

			// The event is passed to details by key rather than as an object, so both the details
			// fragment and the details activity can look it up.
			string key = AppService.Instance.AddCloudActivityEvent (ActivityStream [position]);

			if (IsDualPane)
			{
				Fragment details = CloudActivityDetailsFragment.NewInstance (key);

				FragmentTransaction transaction = FragmentManager.BeginTransaction ();

				transaction.SetTransition (FragmentTransit.FragmentFade);
				transaction.Replace (Resource.Id.details_layout, details);
				transaction.Commit();

				// Recorded only in dual pane. It drives re-selection after the list changes.
				LastDetailsPosition = position;
			}
			else
			{
				// start detail activity
				Intent intent = new Intent();

				intent.SetClass(Activity, typeof(Evmeria.Android.CloudActivityDetailsActivity));
				intent.PutExtra ("CloudEventKey", key);

				Activity.StartActivity(intent);
			}
		}

		public void ShowList()
		{
			if (ActivityListView.Visibility != ViewStates.Visible)
			{
				// The adapter is attached only while the list is visible. ShowProgress and
				// ShowMessage detach it.
				ActivityListView.Adapter = Adapter;

				ActivityListView.Visibility = ViewStates.Visible;
				MessageTextView.Visibility = ViewStates.Gone;
				ProgressLayout.Visibility = ViewStates.Gone;
			}
		}

		public void ShowProgress()
		{
			if (ProgressLayout.Visibility != ViewStates.Visible)
			{
				ActivityListView.Adapter = null;

				ActivityListView.Visibility = ViewStates.Gone;
				MessageTextView.Visibility = ViewStates.Gone;
				ProgressLayout.Visibility = ViewStates.Visible;
            }
        }

        public void ShowMessage(string message)
        {
            if (MessageTextView.Visibility != ViewStates.Visible)
            {
                ActivityListView.Adapter = null;

                ActivityListView.Visibility = ViewStates.Gone;
                MessageTextView.Visibility = ViewStates.Visible;
                ProgressLayout.Visibility = ViewStates.Gone;
            }

            MessageTextView.Text = message;
        }

		/// <summary>
		/// Update the list view.
		/// </summary>
		public void UpdateScreen()
		{
			UpdateScreen (true);
		}

		/// <summary>
		/// Update the list view and detalis view depending upon whether or not extra download stuff is required.
		/// </summary>
		/// <param name="update">If set to <c>true</c> update.</param>
		public void UpdateScreen(bool update)
		{
			// bail out if we are not visible
			if (!IsResumed)
				return;

			List<CloudActivityEvent> cloudActivity = AppCore.Instance.GetCloudActivity ();

			// An error takes precedence over any data already loaded.
			if (AppCore.Instance.CloudActivityError)
			{
                ShowMessage(Resources.GetString(Resource.String.CloudActivityRetryMessagePrompt));
				return;
			}

			// Null means nothing has loaded yet; an empty list means there are no files.
			if (cloudActivity == null)
			{
				ShowProgress ();
				return;
			}

			if (cloudActivity.Count == 0)
			{
                ShowMessage(Resources.GetString(Resource.String.CloudActivityNoFilesMessage));
				return;
			}

			ShowList ();

            // prevCount is taken from the stream before ActivityStream is replaced below.
            int prevCount = ActivityStream == null ? 0 : ActivityStream.Count;
            DisplayItem lastItem = (LastDetailsPosition >= 0) ? GetDisplayItemAt(LastDetailsPosition) : null;
            bool checkDetails = false;

            if (update && LastDetailsPosition >= 0)
            {
                // The shift is the number of events the new list adds over the old one. With
                // update and a remembered position, ActivityStream is non-null.
                int newPosition = LastDetailsPosition + (cloudActivity.Count - prevCount);

                if (newPosition != LastDetailsPosition)
                {
                    checkDetails = true;
                }
                else if (lastItem != null)
                {
                    // When the position is unchanged but a different item now sits there, the
                    // details pane is refreshed.
                    DisplayItem newItem = GetDisplayItemAt(newPosition);

                    if (lastItem != newItem)
                        checkDetails = true;
                }

                LastDetailsPosition = newPosition;
            }

			ActivityStream = cloudActivity;

			Adapter.NotifyDataSetChanged();

			// Applied once after data is present, so a restored scroll position does not fight
			// later updates.
			if (CloudListPosition >= 0)
			{
				ActivityListView.SetSelectionFromTop (CloudListPosition, 0);
				CloudListPosition = -1;
			}

			// Find out of the user has clicked on anything, when in dual pane mode
			if (IsDualPane && ActivityListView.CheckedItemPosition == -1)
			{
				for (int i = 0; i < DisplayItemCount; i++)
				{
					bool match = false;
					DisplayItemType type = GetDisplayItemAt(i).Type;

					if ((type == DisplayItemType.CloudActivityStartCommunication) ||
						(type == DisplayItemType.CloudActivityEndCommunication) ||
					    (type == DisplayItemType.CloudActivityDataSent) ||
						(type == DisplayItemType.CloudActivityDataReceived))
					{
						match = true;
					}

					if (match)
					{
						LastDetailsPosition = i;
						checkDetails = true;
						break;
					}
				}
			}

            if (checkDetails)
            {
                // The check must be set before ShowDetails so the highlighted row matches the
                // details shown.
                ActivityListView.SetItemChecked (LastDetailsPosition, true);
				ShowDetails (LastDetailsPosition);
            }
			ActivityListView.InvalidateViews();
		}

		public void AutoLoadNextPage()
		{
			// Fires when the last row is visible. Each flag avoids overlapping requests or paging
			// before login or an initial load, and scroll events can call this many times.
			if (ActivityListView != null &&
                (ActivityListView.LastVisiblePosition >= ActivityListView.Count - 1) &&
				AppCore.Instance.MoreCloudActivityPagesAvailable &&
				AppCore.Instance.LoggedIn &&
				AppCore.Instance.HaveCloudActivity &&
				!AppService.Instance.GetNextCloudActivityPageInProgress &&
				!AppService.Instance.UpdateCloudAcivityAsyncInProgress)
			{
				Task.Run(async () => await AppService.Instance.GetNextCloudActivityPageAsync());
			}
		}

        public int DisplayItemCount
        {
            get
            {
                // Haven't got anything yet
                if (ActivityStream == null)
                    return 0;

                // +1 adds the "load more" row. For example, 20 events with more pages give 21
                // rows, and index 20 is that row.
                if (AppCore.Instance.MoreCloudActivityPagesAvailable)
                    return ActivityStream.Count + 1;
                else
                    return ActivityStream.Count;
            }
        }

        public DisplayItem GetDisplayItemAt(int index)
        {
            // Any index at or past the end returns the shared LoadingMore item. ActivityStream
            // must be non-null.
            if (index < ActivityStream.Count)
            {
                return ActivityStream[index].Event;
            }

            return LoadingMore;
        }

        public bool DisplayItemHasDetails(int index)
        {
			DisplayItem item = GetDisplayItemAt (index);

			if (item != null &&
				(((item.Type >= DisplayItemType.CloudActivityEvent) &&
				  (item.Type <= DisplayItemType.CloudActivityDataSent))))
			{
				return true;
			}

			return false;
        }

        public bool DisplayItemShowProgress(int index)
        {
        	if (GetDisplayItemAt(index).Type == DisplayItemType.CloudActivityShowProgress)
				return true;

			return false;
        }

        public bool DisplayItemShowOverlay(int index)
        {
			return false;
        }

        public int GetDisplayItemOverlayID(int index)
        {
			return 0;
        }

        /// <summary>
        /// Runs on the thread whose looper created it, which here is the UI thread in OnStart, so
        /// UpdateScreen can touch views.
        /// </summary>
        class CloudActivityHandler : Handler
        {
        	MainCloudActivityFragment Self;

        	public CloudActivityHandler(MainCloudActivityFragment activity)
        	{
        		Self = activity;
        	}

            public override void HandleMessage(Message msg)
            {
                switch (msg.What)
                {
                    case AppNotification.AddedCloudActivity:
                        Self.UpdateScreen();
						Self.AutoLoadNextPage();
                        break;
					case AppNotification.LoadedNextCloudActivityPage:
						// A new page only appends, so update is false and the details position is
						// not re-checked.
						Self.UpdateScreen(false);
						Self.AutoLoadNextPage();
						break;
                    case AppNotification.InitialLoginCompleted:
                        Self.UpdateScreen(false);
                        break;
                }
            }
        }
	}
}
