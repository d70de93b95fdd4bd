using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using GallaZo;

using Tormero.Core;
using Tormero.DataExchange;

namespace Evmeria.Android
{
	/// <summary>
	/// Fragment showing a list of survey file points, or points in search results.
	/// 
	/// This class will either:
	/// 
	/// 1) Show all points in the current survey file.
	/// 2) Show all points in the current point search results.
	/// 3) Search for points within a rectangular extents, and show points matching the
	/// specified extents.
	/// 4) Search for points matching a specified string, and show points matching the
	/// search string.
	/// 
	/// When searching, this class will wait on the AppService until the search results
	/// are obtained before displaying matching points.
	/// </summary>

	public class SurveyFilePointsFragment : Fragment
	{

		protected bool IsDualPane;
		protected ListView PointListView;
		protected PointAdapter PointListAdapter;

		/// <summary>
		///  True if we have started performing the search.
		/// </summary>

		private bool StartedSearch;

		/// <summary>
		/// True if we have finished performing the search.
		/// </summary>

		private bool FinishedSearch;

		/// <summary>
		/// True if we are showing search results instead of points in the current survey file.
		/// </summary>

		private bool ShowSearch;

		/// <summary>
		/// Search string used when searching for points with names matching a specified string.
		/// </summary>

		private String SearchString;

		/// <summary>
		/// Search region extents used when searching for points within a rectangular geographic region.
		/// </summary>

		private Extents SearchRegion;

		/// <summary>
		/// Cancellation token source used to cancel a pending point search operation.
		/// </summary>

		protected CancellationTokenSource SearchCancel;

		/// <summary>
		/// True if this fragment is being called in such a way that a point selection operation
		/// is in progress.
		/// </summary>

		private bool InPointSelectionMode;

		/// <summary>
		/// Message handler to handle messages from the AppService.
		/// </summary>

		private SurveyFilePointsFragmentHandler MessageHandler;

		/// <summary>
		/// Text view used to display messages instead of the point list.
		/// </summary>

		private TextView MessageView;

		/// <summary>
		/// Create a new SurveyFilePointsFragment instance.
		/// </summary>

		public static SurveyFilePointsFragment NewInstance(bool showSearch, String searchString, bool pointSelectionMode)
		{
			var f = new SurveyFilePointsFragment() { Arguments = new Bundle() };
			f.Arguments.PutBoolean("ShowSearch", showSearch);
			f.Arguments.PutString("SearchString", searchString);
			f.Arguments.PutBoolean("PointSelectionMode", pointSelectionMode);
			return f;
		}

		/// <summary>
		/// Create a new SurveyFilePointsFragment instance for searching survey file points
		/// within a rectangular region.
		/// </summary>

		public static SurveyFilePointsFragment NewInstance(bool showSearch, IExtents searchRegion, bool pointSelectionMode)
		{
			var f = new SurveyFilePointsFragment() { Arguments = new Bundle() };
			f.Arguments.PutBoolean("ShowSearch", showSearch);
			f.Arguments.PutBoolean("PointSelectionMode", pointSelectionMode);

			// Store extents components instead of storing the IExtents interface object directly
			// because the interface object can't be stored in a Bundle handle as saved instance
			// state.

			f.Arguments.PutDouble("SearchRegionTop", searchRegion.Top ?? 0f);
			f.Arguments.PutDouble("SearchRegionBottom", searchRegion.Bottom ?? 0f);
			f.Arguments.PutDouble("SearchRegionLeft", searchRegion.Left ?? 0f);
			f.Arguments.PutDouble("SearchRegionRight", searchRegion.Right ?? 0f);

			return f;
		}

		/// <summary>
		/// This class is a list adapter to display lists of survey file points or search results
		/// retrieved from the current open survey file.
		/// </summary>

		public class PointAdapter : BaseAdapter<IEvmeriaPoint>
		{
			private SurveyFilePointsFragment Self;
			private int LayoutId;
			private GenericPoint _dummy = new GenericPoint();

			/// <summary>
			/// Construct a new adapter over the current set of search results.
			/// </summary>

			public PointAdapter(SurveyFilePointsFragment self, int layoutId)
				: base()
			{
				Self = self;
				LayoutId = layoutId;
			}

			public override long GetItemId(int position)
			{
				// The list position serves as the item id, because rows have no stable id of their
				// own.
				return position;
			}

			public override IEvmeriaPoint this[int i]
			{
				get { return Self.GetPointAt(i); }
			}

			public override int Count
			{
				get { return Self.GetPointCount(); }
			}

			public class ViewHolder : Java.Lang.Object
			{
				public CheckableLinearLayout OuterLayout;
				public ImageView Icon;
				public TextView Name;
				public TextView Description;
				public TextView LabelA;
				public TextView LabelB;
				public TextView LabelC;
				public TextView ValueA;
				public TextView ValueB;
				public TextView ValueC;
				public ImageView Info;
			}

			/// <summary>
			/// Construct a displayable element to show a single item in the data set.
			/// </summary>

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				ViewHolder viewHolder = null;
				View view = convertView;

				if (view == null)
				{
					view = (Self.Activity.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(LayoutId, null);

					viewHolder = new ViewHolder();
					viewHolder.Icon = view.FindViewById<ImageView>(Resource.Id.icon);
					viewHolder.Name = view.FindViewById<TextView>(Resource.Id.name);
					viewHolder.Description = view.FindViewById<TextView>(Resource.Id.description);
					viewHolder.LabelA = view.FindViewById<TextView>(Resource.Id.labelA);
					viewHolder.LabelB = view.FindViewById<TextView>(Resource.Id.labelB);
					viewHolder.LabelC = view.FindViewById<TextView>(Resource.Id.labelC);
					viewHolder.ValueA = view.FindViewById<TextView>(Resource.Id.valueA);
					viewHolder.ValueB = view.FindViewById<TextView>(Resource.Id.valueB);
					viewHolder.ValueC = view.FindViewById<TextView>(Resource.Id.valueC);
					viewHolder.Info = view.FindViewById<ImageView>(Resource.Id.info);
					viewHolder.OuterLayout = view.FindViewById<CheckableLinearLayout>(Resource.Id.outerLayout);

					// The position tag is rewritten for recycled rows as well, because a reused
					// view still carries the position of the row it showed before.
					viewHolder.OuterLayout.SetTag(Resource.Id.position, new Java.Lang.Integer(position));
					view.SetTag(LayoutId, viewHolder);
				}
				else
				{
					viewHolder = (ViewHolder)view.GetTag(LayoutId);
					viewHolder.OuterLayout.SetTag(Resource.Id.position, new Java.Lang.Integer(position));
				}

				// Set the point label text content.

				IEvmeriaPoint point = this[position];

				// Set the text content.

				viewHolder.Name.Text = point.Name;
				viewHolder.Description.Text = "";

				// The description and code are joined with a newline only when both are non-empty.
				// For example, "Fence" and "FN" become "Fence\nFN", and "" and "FN" become just
				// "FN".
				if (point.Description.Length > 0)
				{
					viewHolder.Description.Text = point.Description;
				}
				if (point.Code.Length > 0)
				{
					if (viewHolder.Description.Text.Length > 0)
					{
						viewHolder.Description.Text += "\n";
					}
					viewHolder.Description.Text += point.Code;
				}

				// Set the point location display.

				var fields = point.FormatLocation();

				// This assumes FormatLocation returns at least three fields; each one fills one
				// label/value row.
				viewHolder.LabelA.Text = Labels.LocationLabel(fields[0].Label, true) + ":";
				viewHolder.LabelB.Text = Labels.LocationLabel(fields[1].Label, true) + ":";
				viewHolder.LabelC.Text = Labels.LocationLabel(fields[2].Label, true) + ":";

				viewHolder.ValueA.Text = fields[0].Value;
				viewHolder.ValueB.Text = fields[1].Value;
				viewHolder.ValueC.Text = fields[2].Value;

				// Show the info indicator if we are in normal mode, or hide it otherwise.

				viewHolder.Info.Visibility = (Self.InPointSelectionMode ? ViewStates.Invisible : ViewStates.Visible);

				return view;
			}
		}

		/// <summary>
		/// Called to do initial creation of a fragment.
		/// </summary>

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Initialize the search settings to their defaults.

			ShowSearch = false;
			SearchString = null;
			StartedSearch = false;

			// Process creation arguments.

			if (Arguments != null)
			{
				ShowSearch = Arguments.GetBoolean("ShowSearch");
				InPointSelectionMode = Arguments.GetBoolean("PointSelectionMode");
				SearchString = Arguments.GetString("SearchString", null);

				// The top key marks a region search; the four keys are always written together.
				if (Arguments.ContainsKey("SearchRegionTop"))
				{
					SearchRegion = new Extents()
					{
						Top = Arguments.GetDouble("SearchRegionTop"),
						Bottom = Arguments.GetDouble("SearchRegionBottom"),
						Left = Arguments.GetDouble("SearchRegionLeft"),
						Right = Arguments.GetDouble("SearchRegionRight"),
					};
				}
			}

			// Override creation arguments with restored saved instance state if needed.

			if (savedInstanceState != null)
			{
				// Restored state overrides the creation arguments. A restored StartedSearch of
				// true means OnResume will not run the search again, so the list waits for a
				// finished message or a restored FinishedSearch.
				PointListPosition = savedInstanceState.GetInt("PointListPosition", -1);
				StartedSearch = savedInstanceState.GetBoolean("StartedSearch", false);
				ShowSearch = savedInstanceState.GetBoolean("ShowSearch", false);
				SearchString = savedInstanceState.GetString("SearchString", null);
				FinishedSearch = savedInstanceState.GetBoolean("FinishedSearch", false);
				InPointSelectionMode = savedInstanceState.GetBoolean("PointSelectionMode", false);

				// Restore search region from the saved state.

				if (savedInstanceState.ContainsKey("SearchRegionTop"))
				{
					SearchRegion = new Extents()
					{
						Top = savedInstanceState.GetDouble("SearchRegionTop"),
						Bottom = savedInstanceState.GetDouble("SearchRegionBottom"),
						Left = savedInstanceState.GetDouble("SearchRegionLeft"),
						Right = savedInstanceState.GetDouble("SearchRegionRight"),
					};
				}
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View v = inflater.Inflate(Resource.Layout.view_surveyfile_points, container, false);
			return v;
		}

		/// <summary>
		/// Called when the fragment's activity has been created and this fragment's view hierarchy instantiated.
		/// </summary>

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);

			// Determine if we're in dual pane mode, based on whether we found a container
			// for showing the details of a point detail view.

			View detailsView = Activity.FindViewById(Resource.Id.pointdetails);
			// The container must both exist and be visible; a layout can include the pane but hide
			// it on narrow screens.
			IsDualPane = (detailsView != null && detailsView.Visibility == ViewStates.Visible);

			// But if we're in point selection mode, we're not in dual pane mode.

			if (InPointSelectionMode)
			{
				// In selection mode a tap returns the point to the caller, so no details pane or
				// checked row is used, whatever the layout offers.
				IsDualPane = false;
			}

			// Create the list adapter to reference the current open survey file data.

			PointListAdapter = new PointAdapter(this, Resource.Layout.view_simpleitem_points);

			// Initialize the list view.

			PointListView = View.FindViewById<ListView>(Resource.Id.PointListView);
			PointListView.Adapter = PointListAdapter;
			PointListView.ChoiceMode = (IsDualPane ? ChoiceMode.Single : ChoiceMode.None);
			PointListView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(OnPointListItemClick);

			// Get the message text view. When a search is in progress, this view
			// is used to display the progress.

			MessageView = View.FindViewById(Resource.Id.messageView) as TextView;

			// Update the UI to reflect any data changes.

			UpdateUI();
		}

		/// <summary>
		/// Called when the Fragment is visible to the user.
		/// </summary>

		public override void OnStart()
		{
			base.OnStart();

			// Connect the fragment to the application service.

			MessageHandler = new SurveyFilePointsFragmentHandler(this);
			AppService.Instance.RegisterHandler(MessageHandler);
		}

		/// <summary>
		/// Called when the fragment is visible to the user and actively running.
		/// </summary>

		public override void OnResume()
		{
			base.OnResume();

			UpdateUI();

			// If we're showing a search, but we weren't already in the middle of
			// running a search prior to a pause and resume, then run the search
			// now. The search must be invoked as a task, because the search is
			// going to be started from the main UI thread, and will then make
			// asynchronous calls to obtain the search results.

			if (ShowSearch && (StartedSearch == false))
			{
				// DoSearch sets StartedSearch before its first await, so a second OnResume cannot
				// start a duplicate search. The result is not awaited here, so completion is
				// signalled only by the handler message, not by this task.
				Task.Run(async () =>
				{
					await DoSearch();
				});
			}
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			// Record information about the current list view positions so that we can
			// restore the current position when we are resumed.

			if (PointListView != null)
			{
				outState.PutInt("PointListPosition", PointListView.FirstVisiblePosition);
			}

			// Save information about the state of the search, if any.

			outState.PutBoolean("StartedSearch", StartedSearch);
			outState.PutBoolean("ShowSearch", ShowSearch);
			outState.PutString("SearchString", SearchString);
			outState.PutBoolean("FinishedSearch", FinishedSearch);
			outState.PutBoolean("PointSelectionMode", InPointSelectionMode);

			// Region keys are written only when a region exists, so a restored fragment for a
			// string search does not gain a region.
			if (SearchRegion != null)
			{
				outState.PutDouble("SearchRegionTop", SearchRegion.Top ?? 0f);
				outState.PutDouble("SearchRegionBottom", SearchRegion.Bottom ?? 0f);
				outState.PutDouble("SearchRegionLeft", SearchRegion.Left ?? 0f);
				outState.PutDouble("SearchRegionRight", SearchRegion.Right ?? 0f);
			}
		}

		/// <summary>
		/// Called when the Fragment is no longer visible to the user.
		/// </summary>

		public override void OnStop()
		{

			// Disconnect the fragment from the application service.

			AppService.Instance.DeregisterHandler(MessageHandler);
			MessageHandler = null;

			base.OnStop();
		}

		/// <summary>
		/// Called when a point item is selected in the list view.
		/// </summary>

		protected void OnPointListItemClick(object parent, AdapterView.ItemClickEventArgs args)
		{
			// If we are in point selection mode...

			if (InPointSelectionMode)
			{
				// Get the selected point.

				var selectedPoint = PointListAdapter[args.Position];

				// Return the selected point in the result.

				Intent result = new Intent();
				// Only the point name is returned; the caller must look the point up by name.
				result.PutExtra("SelectedPoint", selectedPoint.Name);
				Activity.SetResult(Result.Ok, result);
				// Finishing the activity sends the result back and closes the selection screen.
				Activity.Finish();
			}

			// Otherwise, show point details.

			else
			{
				ShowPointDetails(PointListAdapter[args.Position]);
			}
		}

		/// <summary>
		/// Cause the list view to be displayed, and cause any message view to be hidden.
		/// </summary>

		protected void ShowList()
		{
			PointListView.Visibility = ViewStates.Visible;
			MessageView.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Display a message, and cause the list view to be hidden.
		/// </summary>

		protected void ShowMessage(string message)
		{
			PointListView.Visibility = ViewStates.Gone;
			MessageView.Visibility = ViewStates.Visible;

			MessageView.Text = message;
		}

		/// <summary>
		/// Update the UI to reflect changes in the view content.
		/// </summary>

		protected void UpdateUI()
		{
			// The adapter reads its count and items live from DocManager, so notifying it is
			// enough to pick up new data.
			PointListAdapter.NotifyDataSetChanged();

			// For a search that has not finished, the count is 0, so this branch also covers the
			// progress state as well as empty results.
			if (GetPointCount() == 0)
			{
				// When a search in progress we need to present a message
				// instead of the content view to show the search is in
				// progress.

				if (ShowSearch && !FinishedSearch)
				{
					ShowMessage(Resources.GetString(Resource.String.surveyfilepoints_search_message_view_text));
				}

				// If a search is not in progress, but we are searching and
				// we have finished, show our empty search results message.

				else if (ShowSearch)
				{
					ShowMessage(Resources.GetString(Resource.String.surveyfilepoints_search_no_results_message));
				}

				// Otherwise, we must be showing survey points, but none was found.
				// Show a message indicating that no survey file points were found.

				else
				{
					ShowMessage(Resources.GetString(Resource.String.surveyfilepoints_no_points_found_message));
				}
			}
			else
			{
				// We must be either showing survey file points, or search results
				// data. In either case, we have a list of one or more points to show.

				ShowList();

				// In dual pane mode, show the current point's details.

				if (IsDualPane)
				{
					// Show the details of the currently selected point.

					if (FragmentManager.FindFragmentById(Resource.Id.pointdetails) == null)
					{
						// The details pane is refilled from the checked row only when the
						// container is empty, so an existing details fragment is kept as it is.
						if (PointListView.CheckedItemPosition >= 0)
						{
							ShowPointDetails(GetPointAt(PointListView.CheckedItemPosition));
						}
					}

					// Or, select the first item if nothing is selected.

					if (GetPointCount() > 0 && PointListView.CheckedItemPosition == -1)
					{
						PointListView.SetItemChecked(0, true);
						ShowPointDetails(GetPointAt(0));
					}
				}

				// If the view has a saved point list position, then restore that position.
				// This is done so that we can restore our position when we're moved back to
				// the front of the view stack.

				if (PointListPosition >= 0)
				{
					PointListView.SetSelectionFromTop(PointListPosition, 0);
					// This is reset to -1 so the saved scroll position is applied once and later
					// UpdateUI calls do not jump the list back.
					PointListPosition = -1;
				}
			}
		}

		/// <summary>
		/// Show details of the specified point, in dual pane mode or in single
		/// pane mode depending on the receiver's configuration.
		/// </summary>

		protected void ShowPointDetails(IEvmeriaPoint point)
		{
			// Don't do anything if the specified point name is empty.
			// It doesn't represent a valid name. This could happen if
			// no point is selected.

			if (string.IsNullOrEmpty(point.Name))
			{
				return;
			}

			// In dual pane mode, find an existing point details fragment and
			// replace it, or create one and add it to the left hand side.

			if (IsDualPane)
			{
				// Pop the back stack first, so that we don't pile up unlimited
				// instances of the same details view.

				if (FragmentManager.BackStackEntryCount > 0)
				{
					// Popping inclusively with a null name clears the whole back stack before the
					// replace, so repeated selections do not stack details fragments.
					FragmentManager.PopBackStackImmediate(null, PopBackStackFlags.Inclusive);
				}

				// Create a new instance of the details fragment.

				Fragment fragment = PointDetailsFragment.NewInstance(point.Name);

				// Replace any other instances of the details fragment that might exist in the
				// pointdetails container.

				FragmentTransaction tx = FragmentManager.BeginTransaction();
				tx.SetTransition(FragmentTransit.FragmentOpen);
				tx.Replace(Resource.Id.pointdetails, fragment);

				tx.Commit();
			}
			else
			{
				// In single pane mode, simply start a new point details activity
				// to show the point details.

				Intent intent = new Intent();
				intent.SetClass(Activity, typeof(PointDetailsActivity));
				intent.PutExtra("PointName", point.Name);
				StartActivity(intent);
			}
		}

		/// <summary>
		/// Perform a survey file point search using the current search setup parameters.
		/// </summary>

		protected async Task DoSearch()
		{
			// If search is not enabled, simply return immediately.

			if (ShowSearch == false || StartedSearch)
			{
				return;
			}

			// Set before any await so that a repeated call, or a restore from saved state, does
			// not start the search again.
			StartedSearch = true;

			// If there is an existing search still going on, cancel it
			// before starting a new one.

			if (SearchCancel != null)
			{
				SearchCancel.Cancel();
			}

			// Create a new cancellation token so that we can cancel this
			// search later if desired.

			SearchCancel = new CancellationTokenSource();

			// If we're doing a search using string filtering, do that here.

			if (SearchString != null)
			{
				// A string search takes priority over a region search; if neither is set, no
				// search runs and the fragment keeps showing the progress message.
				await AppService.Instance.SearchPoints(SearchString, InPointSelectionMode);
			}

			// Otherwise assume we're doing a search using a rectangular region.

			else if (SearchRegion != null)
			{
				await AppService.Instance.SearchPoints(SearchRegion, InPointSelectionMode);
			}
		}

		/// <summary>
		/// Get the number of survey file points (or search results) to be shown.
		/// </summary>

		protected int GetPointCount()
		{
			// If we are a dynamic search, wait until we have finished the search
			// before showing the results.

			if (ShowSearch)
			{
				if (FinishedSearch)
				{
					return AppCore.Instance.DocManager.GetPointSearchResultsCount();
				}
				else
				{
					return 0;
				}
			}

			// Otherwise show the current survey file points.

			else
			{
				return AppCore.Instance.DocManager.GetPointCount();
			}
		}

		/// <summary>
		/// Get a point object describing the point that should be displayed at the
		/// specified list position (0-based index).
		/// </summary>

		protected GallaZo.IEvmeriaPoint GetPointAt(int index)
		{
			GallaZo.IEvmeriaPoint point = null;

			// If we are a dynamic search, wait until we have finished the search
			// before showing the results.

			if (ShowSearch)
			{
				if (FinishedSearch)
				{
					point = AppCore.Instance.DocManager.GetPointSearchResultAt(index);
				}
				else
				{
					point = null;
				}
			}

			// Otherwise show the current survey file points.

			else
			{
				point = AppCore.Instance.DocManager.GetPointByIndex(index);
			}

			// Use a dummy value if no point was found.

			if (point == null)
			{
				// Substituting an empty point keeps GetView and the click handler from
				// dereferencing null. Its empty name makes ShowPointDetails return without doing
				// anything.
				point = _dummyPoint;
			}

			return point;
		}

		/// <summary>
		/// If the fragment is configured to support view saved instance state, this
		/// value stores the point list view saved instance state position.
		/// </summary>

		protected int PointListPosition = -1;

		/// <summary>
		/// Dummy point instance used as a place holder when the survey file has
		/// no points to be referenced.
		/// </summary>

		private GallaZo.GenericPoint _dummyPoint = new GallaZo.GenericPoint();

		/// <summary>
		/// Local handler to handle messages from the AppService indicating new
		/// survey file points are available.
		/// </summary>

		private class SurveyFilePointsFragmentHandler : Handler
		{
			private SurveyFilePointsFragment Self;

			public SurveyFilePointsFragmentHandler(SurveyFilePointsFragment self)
			{
				Self = self;
			}

			/// <summary>
			/// Message handling function to handle messages from the app
			/// service indicating that a point search has finished.
			/// </summary>

			public override void HandleMessage(Message msg)
			{
				switch (msg.What)
				{
					// Only this message ends the wait; until it arrives GetPointCount returns 0
					// and UpdateUI keeps the progress message up. Other message codes are ignored.
					case (int) Evmeria.Enums.EvmeriaAppServiceMessages.FullTextPointSearchFinished:
						// FinishedSearch must be set before UpdateUI, or the count would still
						// read 0 and the list would stay hidden.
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
