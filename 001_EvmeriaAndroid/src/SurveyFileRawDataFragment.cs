using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;

using System;
using System.Text;
using System.Threading.Tasks;

using GallaZo;

using Tormero.Core;

namespace Evmeria.Android
{
	/// <summary>
	/// Lists either the document's records or its record search results, and shows details beside
	/// the list in dual-pane layouts or in a separate activity otherwise.
	/// </summary>
	public class SurveyFileRawDataFragment : Fragment, DisplayItemListAdapter.DisplayItemSource
	{
		private bool StartedSearch = false;
		private bool FinishedSearch = false;

		private TextView MessageView;

		/// <summary>
		/// Returned for every row while a search is running, so the adapter never indexes into
		/// results that are still being filled.
		/// </summary>
		private DisplayItem _dummyRecordItem;

		private bool IsDualPane { get; set; }

		private ListView RecordItemListView { get; set; }
		private DisplayItemListAdapter Adapter { get; set; }
		private int RecordsFirstVisiblePosition { get; set; }
		private int CurrentRecordPosition { get; set; }

		private bool ShowSearch { get; set; }
		private string SearchString { get; set; }
		private string SearchLabelFilter { get; set; }

		SurveyFileRawDataFragmentHandler MessageHandler { get; set; }

		/// <summary>Returns the main survey document.
		/// This is the document that the app is currently working with.</summary>
		private EvmeriaDoc Document { get { return AppCore.Instance.MainDocument; } }

		public static SurveyFileRawDataFragment NewInstance(bool showSearch, string searchString, string searchLabelFilter)
		{
			SurveyFileRawDataFragment frag = new SurveyFileRawDataFragment();

			Bundle args = new Bundle();
		    args.PutBoolean("ShowSearch", showSearch);
		    args.PutString("SearchString", searchString);
		    args.PutString("SearchLabelFilter", searchLabelFilter);
		    frag.Arguments = args;

		    return frag;
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			_dummyRecordItem = new DisplayItem();

			// -1 means no scroll position to restore; UpdateUI consumes a non-negative value once
			// and resets it.
			RecordsFirstVisiblePosition = -1;

			ShowSearch = false;
			SearchString = null;
			SearchLabelFilter = null;

			if (Arguments != null) {
				ShowSearch = Arguments.GetBoolean("ShowSearch");
				SearchString = Arguments.GetString("SearchString");
				SearchLabelFilter = Arguments.GetString("SearchLabelFilter");
			}

			// Saved state overrides the fragment arguments, so a search already started is not
			// started again after recreation.
			if (savedInstanceState != null) {
				// Restore last state for checked position.
				RecordsFirstVisiblePosition = savedInstanceState.GetInt("RecordsFirstVisiblePosition", -1);

				StartedSearch = savedInstanceState.GetBoolean("StartedSearch", false);
				ShowSearch = savedInstanceState.GetBoolean("ShowSearch", false);
				SearchString = savedInstanceState.GetString("SearchString", null);
				SearchLabelFilter = savedInstanceState.GetString("SearchLabelFilter", null);
				FinishedSearch = savedInstanceState.GetBoolean("FinishedSearch", false);
			}

			// Always turn off.
			CurrentRecordPosition = -1;
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			FrameLayout detailsFrame = Activity.FindViewById<FrameLayout>(Resource.Id.record_details_container);
			// Dual-pane is decided by whether the hosting layout has a visible details container.
			IsDualPane = detailsFrame != null && detailsFrame.Visibility == ViewStates.Visible;

			Adapter = new DisplayItemListAdapter(this.Activity, Resource.Layout.RecordItemListView, this);

			RecordItemListView = Activity.FindViewById<ListView>(Resource.Id.record_items_list);
			RecordItemListView.Adapter = Adapter;
			RecordItemListView.Clickable = true;
			// Only dual-pane keeps a checked row, since it mirrors what the details pane shows.
			RecordItemListView.ChoiceMode = IsDualPane ? ChoiceMode.Single : ChoiceMode.None;

			RecordItemListView.ItemClick += OnRecordsListViewItemClick;

			MessageView = View.FindViewById<TextView>(Resource.Id.message_view);

			UpdateUI();
		}

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.SurveyFileRawDatafragment, container, false);
        }

		public override void OnStart()
		{
			base.OnStart();

			// The handler lives only between OnStart and OnStop, so search-finished messages
			// arriving while stopped are not seen by this instance.
			MessageHandler = new SurveyFileRawDataFragmentHandler(this);
			AppService.Instance.RegisterHandler(MessageHandler);
		}

		public override void OnResume()
		{
			base.OnResume();

			UpdateUI();
            
			// See if we have anything to initiate first time.
			if (ShowSearch && !StartedSearch)
			{
				DoSearch();
			}
		}

		public override void OnSaveInstanceState (Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			// Save current position
			if (RecordItemListView != null) {
				outState.PutInt("RecordsFirstVisiblePosition", RecordItemListView.FirstVisiblePosition);
			}

			outState.PutBoolean("StartedSearch", StartedSearch);
			outState.PutBoolean("ShowSearch", ShowSearch);
			outState.PutString("SearchString", SearchString);
			outState.PutString("SearchLabelFilter", SearchLabelFilter);
			outState.PutBoolean("FinishedSearch", FinishedSearch);
		}

		public override void OnPause()
		{
			base.OnPause();
		}

		public override void OnStop()
		{
			AppService.Instance.DeregisterHandler(MessageHandler);
			MessageHandler = null;

			// An unfinished search's result message would be missed while stopped, so OnResume
			// starts it again.
			if (!FinishedSearch)
			{
				StartedSearch = false;
			}

			base.OnStop();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

        public int DisplayItemCount
        {
            get 
	    	{
	    		if (ShowSearch)
	    		{
	    			// Reports zero rows until the finished message arrives, keeping the list empty
	    			// during the search.
	    			if (!FinishedSearch)
	    			{
	    				return 0;
	    			}
		    		return AppCore.Instance.MainDocument.RecordSearchResults.Count;
	    		}

                return AppCore.Instance.MainDocument.RecordsList.Count;
            }
        }

        public DisplayItem GetDisplayItemAt(int index)
        {
            DisplayItem item = null;
            
			if (ShowSearch)
			{
				if (!FinishedSearch)
				{
					return _dummyRecordItem;
				}

				// Get from search results.
				var SearchResults = AppCore.Instance.MainDocument.RecordSearchResults;
				// Locks the shared results list, which is filled by the background search.
				lock (SearchResults)
				{
					var result = AppCore.Instance.MainDocument.RecordSearchResults[index];

                    item = result.Key.ToRecordItem();
					item.Summary = "";
					// Joins the result's strings with newlines, e.g. "a" and "b" give "a\nb"; an
					// empty set gives an empty summary.
					foreach (string s in result.Value)
					{
						if (item.Summary.Length > 0)
						{
							item.Summary += "\n";
						}
						item.Summary += s;
					}
				}
			}
			else
			{
				var Records = AppCore.Instance.MainDocument.RecordsList;
				lock (Records)
				{
                    item = AppCore.Instance.MainDocument.RecordsList[index].ToRecordItem();
				}
			}

		    return item;
		}

	    public bool DisplayItemHasDetails(int index)
	    {
		    DisplayItem item = GetDisplayItemAt(index);
			if (item == null) {
				return false;
			}
			
			// A row has details if it has a positive record ID, a point name or a linked file.
			if (item.RecordID > 0
					|| !string.IsNullOrEmpty(item.PointName)
					|| !string.IsNullOrEmpty(item.LinkedFile)) 
			{
			    return true;
			}
		    return false;
	    }
	
	    public bool DisplayItemShowProgress(int index)
	    {
	    	return false;
	    }

		public bool DisplayItemShowOverlay(int index)
		{
			DisplayItem item = GetDisplayItemAt(index);

			if (item == null) 
			{
				return false;
			}

			switch (item.State)
			{
				case DisplayItemState.Current:
					return true;
				default:
					break;
			}
			return false;
		}

		public int GetDisplayItemOverlayID(int index)
		{
			DisplayItem item = GetDisplayItemAt(index);

			if (item == null)
			{
				return 0;
			}

			switch (item.State)
			{
				case DisplayItemState.Current:
					return Resource.Drawable.map_pointer_navigate_grn;
				default:
					break;
			}
			return 0;
		}

		protected void ShowList()
		{
			RecordItemListView.Visibility = ViewStates.Visible;
			MessageView.Visibility = ViewStates.Gone;
		}

		protected void ShowMessage(string message)
		{
			RecordItemListView.Visibility = ViewStates.Gone;
			MessageView.Visibility = ViewStates.Visible;
			MessageView.Text = message;
		}

		public void UpdateUI()
		{
			// Refreshes the adapter first so DisplayItemCount and the checked position below
			// reflect current data.
			Adapter.NotifyDataSetChanged();

			if (ShowSearch)
			{
				if (FinishedSearch)
				{
					if (DisplayItemCount == 0) 
					{
						ShowMessage(Resources.GetString(Resource.String.non_results));
					} 
					else 
					{
						ShowList();
					}
				}
				else
				{
					ShowMessage(Resources.GetString(Resource.String.copy_please_wait));
				}
			}
			else
			{
				ShowList();
			}

			if (RecordItemListView.Visibility == ViewStates.Visible)
			{
				if (IsDualPane)
				{
					// After recreation the details pane can be empty while a row is still checked,
					// so the details are rebuilt for that row.
					if (FragmentManager.FindFragmentById(Resource.Id.record_details_container) == null 
							&& RecordItemListView.CheckedItemPosition >= 0)
					{
						ShowRecordDetails(RecordItemListView.CheckedItemPosition);
					}

					// If we have nothing checked select the first item.
					if (DisplayItemCount > 0 && RecordItemListView.CheckedItemPosition == -1)
					{
						RecordItemListView.SetItemChecked(0, true);
						ShowRecordDetails(0);
					}
				}

				if (RecordsFirstVisiblePosition >= 0)
				{
					// Restores the scroll position saved before leaving for the details activity
					// or before recreation.
					RecordItemListView.SetSelectionFromTop(RecordsFirstVisiblePosition, 0);
					RecordsFirstVisiblePosition = -1;
				}
			}
		}

		public void OnRecordsListViewItemClick(object parent, AdapterView.ItemClickEventArgs args)
		{
			ShowRecordDetails(args.Position);
		}

		public void ShowRecordDetails(int position)
		{
			DisplayItem item = Adapter[position];

			// A click on a row without details must not move the checked row, so the previous one
			// is re-checked.
			if (!this.DisplayItemHasDetails(position)) 
			{
				// Restore selection if record has no details to show.
				if (IsDualPane) {
					RecordItemListView.SetItemChecked(CurrentRecordPosition, true);
				}
				return;
			}
			else
			{
				if (IsDualPane) 
				{
				    // We can display record details in this fragment. Check if new content should be shown.
				    Fragment details = FragmentManager.FindFragmentById(Resource.Id.record_details_container);
					// Skips replacing the details fragment when the same row is tapped again and
					// its details are already shown.
					if (position != CurrentRecordPosition || details == null) 
					{
						// Make new fragment to show this selection.
						details = RecordDetailsFragment.NewInstance(item.RecordID);

						// Execute a transaction, replacing any existing fragment
						// with this one inside the frame.
						FragmentTransaction ft = FragmentManager.BeginTransaction();
						ft.SetTransition(FragmentTransit.FragmentFade);
						ft.Replace(Resource.Id.record_details_container, details);
						ft.Commit();
					}
				} 
				else 
				{
					// Otherwise we need to launch a new activity to display the record.
					RecordsFirstVisiblePosition = RecordItemListView.FirstVisiblePosition;

					Intent intent = new Intent();
					intent.SetClass(Activity, typeof(RecordDetailsActivity));
	                intent.PutExtra("RecordID", (int) item.RecordID);
					StartActivity(intent);
				}
			}

			// Only set once details were actually shown, so it always names the last row with
			// details.
			CurrentRecordPosition = position;
		}

		protected void DoSearch()
		{
			if (Document == null) {
				return;
			}

			if (!ShowSearch || StartedSearch) {
				return;
			}

			// Set before the task starts so a second call cannot launch a parallel search.
			StartedSearch = true;
			
            // The search runs off the UI thread; completion is reported only through the
            // registered handler's message.
            Task.Run(async () => { 
				await AppService.Instance.SearchRecords(SearchString, SearchLabelFilter);
			});
		}

        private class SurveyFileRawDataFragmentHandler : Handler
        {
			/// <summary>
			/// These codes must match the ones posted by AppService; other codes are ignored.
			/// </summary>
			private const int UpdateRecordViewMessage = AppService.MESSAGE_STATUS_CHANGED;
			private const int FinishedRecordSearchMessage = AppService.MESSAGE_SEARCH_FINISHED;

			private SurveyFileRawDataFragment Self;

            public SurveyFileRawDataFragmentHandler(SurveyFileRawDataFragment activity)
            {
				Self = activity;
            }

            public override void HandleMessage(Message msg)
            {
				switch (msg.What)
				{
					case UpdateRecordViewMessage:
						Self.UpdateUI();
						break;
					case FinishedRecordSearchMessage:
						// The flag must be set before UpdateUI so the results, or the no-results
						// message, replace the waiting message.
						Self.FinishedSearch = true;
						Self.UpdateUI();
						break;
					default:
						break;
				}
			}
		}
    }
}
