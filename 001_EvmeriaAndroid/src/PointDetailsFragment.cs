using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using GallaZo;
using Tormero.Core;

namespace Evmeria.Android
{
	/// <summary>
	/// Fragment showing a point's display items as a list, and its own data source for that list.
	/// Taps open a linked record, point or file, and while a linked file is fetched the list is
	/// swapped for a progress view.
	/// </summary>
	public class PointDetailsFragment : Fragment, DisplayItemListAdapter.DisplayItemSource
	{
		IEvmeriaPoint Point;
		private List<DisplayItem> RecordItemList;

		//	Bottom list stuff
		private DisplayItemListAdapter Adapter;
		private ListView PointListView;

		private View Progress;

		private bool IsDualPane { get; set;}

		//	Message Handling
		private PointDetailsFragmentHandler MessageHandler;

		/// <summary>
		/// Runs posted app messages on the UI thread. It exists only between OnStart and OnStop, so
		/// it never touches the fragment's views while the fragment is stopped.
		/// </summary>
		private class PointDetailsFragmentHandler : global::Android.OS.Handler
		{
			private PointDetailsFragment Self;

			//=========================================================================
			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="activity">The fragment that will get the UI update.</param>
			//-------------------------------------------------------------------------
			public PointDetailsFragmentHandler(PointDetailsFragment activity)
			{
				Self = activity;
			}

			//=========================================================================
			/// <summary>
			/// Dispatches messages to the fragment.
			/// </summary>
			/// <param name="msg">The Android.OS.Message.</param>
			//-------------------------------------------------------------------------
			public override void HandleMessage(Message msg) 
			{
				switch(msg.What)
				{
				case AppMessageType.DOC_LOADED:
					Self.UpdateUI();
					break;

				case AppMessageType.PRODUCTION_DAY_UPDATED:
					Self.UpdateUI();
					break;

				// Every branch ends in UpdateUI so the progress view follows
				// OpenFileLinkInProgress after each file-link event.
				case AppMessageType.FILE_LINK_OPENED:
					{
						//	Needs to be the activity cause it needs the Intent to launch the app
						AppService.Instance.ViewNonSurveyFile (Self.Activity);
						Self.UpdateUI ();
					}
					break;

				// All three outcomes show the same toast built from the message's CloudPath. The
				// list is then shown again once the fetch is no longer in progress.
				case AppMessageType.FILE_LINK_COPY_STARTED:
				case AppMessageType.FILE_LINK_ERROR:
				case AppMessageType.FILE_LINK_SKIPPED:
					Toast.MakeText (Self.Activity, string.Format (Self.Resources.GetString (Resource.String.FileLinkCopying), msg.Data.GetString ("CloudPath")), ToastLength.Long).Show ();
					Self.UpdateUI ();
					break;
				}
			}
		}

		//=========================================================================
		/// <summary>
		/// Factory method for safe instance creation.
		/// </summary>
		/// <returns>The new (or existing in the case of restart) instance.</returns>
		//-------------------------------------------------------------------------
		public static PointDetailsFragment NewInstance(string pointName)
		{
			// The point name goes in the arguments bundle, not a field, because Android rebuilds
			// the fragment from its arguments after a restart.
			PointDetailsFragment fragment = new PointDetailsFragment { Arguments = new Bundle() };
			fragment.Arguments.PutString("PointName", pointName);   // To survive restarts
			return fragment;
		}

		//=========================================================================
		/// <summary>
		/// On Create event.
		/// </summary>
		//-------------------------------------------------------------------------
		public override void OnCreate(Bundle savedInstanceState) 
		{
			base.OnCreate(savedInstanceState);

			// An empty name, including a missing argument, leaves Point null. UpdateUI then
			// shows an empty list.
			string pointName = this.Arguments.GetString("PointName", "");
			if (pointName != "") 
			{
				Point = AppCore.Instance.DocManager.GetMainDocumentPointByName(pointName);
			}
		}

		//=========================================================================
		/// <summary>
		/// On Create View event.
		/// </summary>
		//-------------------------------------------------------------------------
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
		{
			return inflater.Inflate(Resource.Layout.PointDetailsFragmentLayout, container, false);
		}

		//=========================================================================
		/// <summary>
		/// On Activity Created event.
		/// </summary>
		//-------------------------------------------------------------------------
		public override void OnActivityCreated(Bundle savedInstanceState) 
		{
			base.OnActivityCreated (savedInstanceState);

			// Check to see if we have two frames, which indicates that we 
			// should use two-pane mode:
			View detailsFrame = this.Activity.FindViewById<FrameLayout> (Resource.Id.MapDetailsHost);
			// Dual pane only when the host frame exists and is visible. A layout without
			// MapDetailsHost gives single pane.
			IsDualPane = detailsFrame != null && detailsFrame.Visibility == ViewStates.Visible;

            // The adapter is created here and not in OnCreateView because it needs both the
            // activity and the inflated view to be available.
            Adapter = new DisplayItemListAdapter (Activity, Resource.Layout.RecordDetailsItemLayout, this);

			this.PointListView = View.FindViewById<ListView> (Resource.Id.RawDataListView);
			this.PointListView.Adapter = this.Adapter;
			this.PointListView.ChoiceMode = ChoiceMode.None;
			this.PointListView.ItemClick += this.OnItemClicked;

            Progress = View.FindViewById(Resource.Id.div_indeterminate_progress);
        }

		//=========================================================================
		/// <summary>
		/// On Start event.
		/// </summary>
		//-------------------------------------------------------------------------
		public override void OnStart()
		{
			base.OnStart();

			// A new handler on every start pairs with the deregister in OnStop, so the fragment
			// gets no messages while it is stopped.
			MessageHandler = new PointDetailsFragmentHandler(this);
			AppService.Instance.RegisterHandler(MessageHandler);
		}

		//=========================================================================
		/// <summary>
		/// On Resume event.
		/// </summary>
		//-------------------------------------------------------------------------
		public override void OnResume()
		{
			base.OnResume();
			// Refreshes on every resume, because messages that arrived while the fragment was
			// stopped were never delivered.
			UpdateUI();
		}

		//=========================================================================
		/// <summary>
		/// On Stop event.
		/// </summary>
		//-------------------------------------------------------------------------
		public override void OnStop()
		{
			// Deregister comes before base.OnStop so no message is handled during or after the
			// stop.
			AppService.Instance.DeregisterHandler(MessageHandler);
			MessageHandler = null;
			base.OnStop();
		}

		//	Bottom list view stuff.

		//=========================================================================
		/// <summary>
		/// Item clicked. If it's a record or a point, show its details. If
		/// it's a file link and it's not already in progress, start processing it.
		/// </summary>
		//-------------------------------------------------------------------------
		public void OnItemClicked(object parent, AdapterView.ItemClickEventArgs args) 
		{
			//	Selected a line with details so show the details
			DisplayItem item = Adapter [args.Position];
			// A record link takes priority over a point link, and a point link over a file link.
			// Only the first matching link is followed.
			if (item.RecordID != 0)
			{
				global::Android.Content.Intent intent = new global::Android.Content.Intent();
				intent.SetClass(Activity, typeof(RecordDetailsActivity));
				// RecordID is sent as an int and cast back to uint by RecordDetailsActivity, so
				// the value round-trips through the Intent.
				intent.PutExtra("RecordID", (int) item.RecordID);
				Activity.StartActivity(intent);
			}
			else
				if (!string.IsNullOrEmpty(item.PointName))
				{
					global::Android.Content.Intent intent = new global::Android.Content.Intent();
					intent.SetClass(Activity, typeof(PointDetailsActivity));
					intent.PutExtra("PointName", item.PointName);
					Activity.StartActivity(intent);
				}
				else
					//	Selected a supported non survey file link so get the file
					//	If already in progress, ignore it.
					if (!string.IsNullOrEmpty(item.LinkedFile) && !AppService.Instance.OpenFileLinkInProgress)
					{
						// The tap returns at once while the file is fetched in the background.
						// Progress and the result come back as app messages through the handler.
						Task.Run (async () =>   // Fire and forget async task.
						{
							await AppService.Instance.OpenFileLink(item.LinkedFile);
						});
					}
		}

		//=========================================================================
		/// <summary>
		/// Update the UI based on the state of the app.
		/// </summary>
		//-------------------------------------------------------------------------
		protected void UpdateUI()
		{
            // Runs only after OnActivityCreated, because it needs PointListView, Progress and
            // Adapter to be set.
            if (AppService.Instance.OpenFileLinkInProgress)
            {
                //  Hide the list and display
                PointListView.Visibility = ViewStates.Gone;
                Progress.Visibility = ViewStates.Visible;
            }
            else
            {
                //  Show the list and Don't Hide the display
                PointListView.Visibility = ViewStates.Visible;
                Progress.Visibility = ViewStates.Gone;
            }

            // The list is rebuilt from the point on every update, so document reloads show up
            // without caching.
            RecordItemList = Point == null ? null : Point.ToDisplayItemList ();
			Adapter.NotifyDataSetChanged ();
		}

        #region DisplayItemSource

        public int DisplayItemCount
        {
            // A null list counts as empty, so the adapter can be asked for its count before the
            // first UpdateUI.
            get { return RecordItemList == null ? 0 : RecordItemList.Count; }
        }

        public DisplayItem GetDisplayItemAt(int index)
        {
            // Null only when the list is null or empty. Otherwise the index must lie within the
            // list.
            if (RecordItemList == null || RecordItemList.Count == 0)
                return null;
            else
                return RecordItemList[index];
        }

        public bool DisplayItemHasDetails(int index)
        {
            DisplayItem item = GetDisplayItemAt(index);

            if (item == null)
                return false;

            // Any one link makes the row tappable, which matches the three branches in
            // OnItemClicked.
            return item.RecordID > 0 || !String.IsNullOrEmpty(item.PointName) || !String.IsNullOrEmpty(item.LinkedFile);
        }

        public bool DisplayItemShowProgress(int index)
        {
            return false;
        }

        public bool DisplayItemShowOverlay(int index)
        {
            DisplayItem item = GetDisplayItemAt(index);

            if (item == null)
                return false;

            DisplayItemState s = item.State;

            return s == DisplayItemState.Open;
        }

        public int GetDisplayItemOverlayID(int index)
        {
            DisplayItem item = GetDisplayItemAt(index);

            if (item == null)
                return 0;

            DisplayItemState s = item.State;

            return s == DisplayItemState.Open ? Resource.Drawable.icon_24x24_open : 0;
        }

        #endregion
    }
}
