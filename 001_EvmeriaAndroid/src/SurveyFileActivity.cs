/*
 * Shows a survey document in a screen with three action bar tabs (map, points and raw data),
 * swapping one fragment per tab into the container view and, in wide layouts, showing a details
 * pane beside it. The first tab event for a tab creates its fragment; later events detach and
 * reattach that fragment. The tab index is kept so that OnResume and saved instance state can
 * reopen the same tab. Search requests arrive as new intents and are passed to a search activity
 * that matches the current tab. Map searches, including region searches started from the map view,
 * return through OnActivityResult to zoom to or select the named point.
 */
namespace Evmeria.Android
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.OS;
    using global::Android.Runtime;
    using global::Android.Views;
    using global::Android.Widget;
    using GallaZo;
    using Tormero.Core;

    [Activity(Label = "@string/EvmeriaAndroidMain", LaunchMode = global::Android.Content.PM.LaunchMode.SingleTask,
        Icon = "@drawable/Evmeria_Icon_1", WindowSoftInputMode = global::Android.Views.SoftInput.AdjustNothing)]
    public class SurveyFileActivity : Activity, SurveyFileMapView.IPointSearchByRegionListener
    {
        /// <summary>
        /// Tab tags double as fragment tags in the FragmentManager, so each tab's fragment is found
        /// with FindFragmentByTag using the tab's tag.
        /// </summary>
        public const string TAB_MAP = "TAB_MAP";
        public const string TAB_POINTS = "TAB_POINTS";
        public const string TAB_RAWDATA = "TAB_RAWDATA";

        /// <summary>
        /// Request codes for StartActivityForResult; OnActivityResult switches on them to choose
        /// between zooming to a point and selecting it.
        /// </summary>
        protected const int SearchMapResults = 1;
        protected const int SearchMapByRegionResults = 2;

        /// <summary>
        /// Index of the tab that OnResume selects. Tab events and the saved bundle set it;
        /// otherwise it stays 0, which is the map tab because that tab is added first.
        /// </summary>
        protected int TabPosition;
        /// <summary>
        /// True only when the inflated layout contains a detailsLayout view and that view is
        /// visible.
        /// </summary>
        protected bool IsDualPane;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.SurveyFileLayout);

            //determine if we are in Dual Pane or single Pane.
            View detailsView = FindViewById(Resource.Id.detailsLayout);
            IsDualPane = ((detailsView != null) && (detailsView.Visibility == ViewStates.Visible));

            this.ActionBar.Title = AppCore.Instance.MainDocument.Name;
            this.ActionBar.SetIcon(Resource.Drawable.ActionBarIcon);
            this.ActionBar.NavigationMode = ActionBarNavigationMode.Tabs;

            // The order of these calls fixes tab positions 0, 1 and 2, which TabPosition stores.
            this.AddTabToActionBar(this.Resources.GetString(Resource.String.map_label), TAB_MAP);
            this.AddTabToActionBar(this.Resources.GetString(Resource.String.points_label), TAB_POINTS);
            this.AddTabToActionBar(this.Resources.GetString(Resource.String.raw_data_label), TAB_RAWDATA);

            // In single-pane mode there is no pane for details, so any details fragment or back
            // stack left from an earlier configuration is removed.
            if (!IsDualPane)
            {
                this.CleanUpDetails();
            }

            // Detaches fragments that the FragmentManager restored after recreation, so only the
            // tab selected in OnResume is attached again, through the tab events.
            this.DetachAllTabs();

            if (bundle != null)
            {
                // Restores the index written by OnSaveInstanceState; a fresh start keeps 0.
                TabPosition = bundle.GetInt(StringConstants.TabPosition);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Selecting the tab here runs OnTabSelected or OnTabReselected, which attach that
            // tab's fragment.
            this.ActionBar.SelectTab(ActionBar.GetTabAt(TabPosition));
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Saves the live selection so that a recreated activity reopens the same tab.
            outState.PutInt(StringConstants.TabPosition, this.ActionBar.SelectedTab.Position);
        }

        protected void UpdateUIForTab(string tag)
        {
            var detailsFrame = this.FindViewById<FrameLayout>(Resource.Id.detailsLayout);
            View filterButton = FindViewById(Resource.Id.options_filter);

            // Both views exist only in some layouts; if either is missing, nothing is shown or
            // hidden.
            if (detailsFrame != null && filterButton != null)
            {
                // The points and raw data tabs use the details pane and the filter button; the map
                // tab hides both.
                if (tag == TAB_RAWDATA || tag == TAB_POINTS)
                {
                    detailsFrame.Visibility = ViewStates.Visible;
                    filterButton.Visibility = ViewStates.Visible;
                }
                else
                {
                    detailsFrame.Visibility = ViewStates.Gone;
                    filterButton.Visibility = ViewStates.Gone;
                }
            }

            // Rebuilds the options menu so that OnCreateOptionsMenu runs again for the new current
            // tab.
            this.InvalidateOptionsMenu();
        }

		
        /// <summary>
        ///	remove the details layout from the back stack and the FragmentManager.
        /// </summary>
        protected void CleanUpDetails()
        {
            if (this.FragmentManager.BackStackEntryCount > 0)
            {
                // Passing a null name with Inclusive pops every back stack entry at once, and does
                // it immediately rather than later.
                this.FragmentManager.PopBackStackImmediate(null, PopBackStackFlags.Inclusive);
            }

            // Any details fragment still in the pane after popping is removed in its own committed
            // transaction.
            Fragment detailsFragment = this.FragmentManager.FindFragmentById(Resource.Id.detailsLayout);

            if (detailsFragment != null)
            {
                FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                transaction.Remove(detailsFragment);
                transaction.Commit();
            }
        }


        //Search options
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            this.MenuInflater.Inflate(Resource.Menu.uV_option_menu, menu);

            var searchManager = (SearchManager)this.GetSystemService(Context.SearchService);

            var actionItem = menu.FindItem(Resource.Id.option_search);
            var searchView = (SearchView)actionItem.ActionView;

            string tag = this.GetCurrentTab();
            // All three tab tags pass this test, so the search item is removed only when the
            // selected tab has some other tag.
            if (tag == TAB_MAP || tag == TAB_POINTS || tag == TAB_RAWDATA)
            {
                actionItem.SetShowAsAction(ShowAsAction.Always);
                    
                // Binds the search view to this activity's searchable configuration, so a
                // submitted query is delivered as a search intent to HandleIntent.
                searchView.SetSearchableInfo(searchManager.GetSearchableInfo(ComponentName));
                searchView.SetIconifiedByDefault(true);
            }
            else
            {
                menu.RemoveItem(actionItem.ItemId);
            }

            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
			int id = item.ItemId;
			if (id == Resource.Id.option_search)
			{
				// Returning true marks the item as handled; any other item returns false and is
				// not consumed here.
				this.OnSearchRequested();
				return true;
			}
            return false;
        }

        protected override void OnNewIntent(Intent intent)
        {
            // Because the launch mode is SingleTask, the running instance receives the search
            // intent here instead of a new instance being created.
            this.HandleIntent(intent);
        }

        private void HandleIntent(Intent intent)
        {
            if (Intent.ActionSearch.Equals(intent.Action))
            {
                // "query" is the extra key under which the platform search stores the typed text.
                string query = intent.GetStringExtra("query");

                // The search is forwarded only when a tab fragment is in the container.
                if (FragmentManager.FindFragmentById(Resource.Id.container) != null)
                {
                    string tag = this.GetCurrentTab();
                    if (tag == TAB_RAWDATA)
                    {
                        var searchIntent = new Intent(this, typeof(RawDataSearchActivity));
                        searchIntent.PutExtra(StringConstants.ShowSearch, true);
                        searchIntent.PutExtra(StringConstants.SearchString, query);
                        this.StartActivity(searchIntent);
                    }
                    else if (tag == TAB_POINTS)
                    {
                        var searchIntent = new Intent(this, typeof(PointSearchActivity));
                        searchIntent.PutExtra(StringConstants.ShowSearch, true);
                        searchIntent.PutExtra(StringConstants.SearchString, query);
                        this.StartActivity(searchIntent);
                    }
                    else if (tag == TAB_MAP)
                    {
                        // Only the map search waits for a result: a selected point name, handled
                        // under SearchMapResults.
                        var searchIntent = new Intent(this, typeof(MapSearchActivity));
                        searchIntent.PutExtra(StringConstants.ShowSearch, true);
                        searchIntent.PutExtra(StringConstants.SearchString, query);
                        this.StartActivityForResult(searchIntent, SearchMapResults);
                    }
                }
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Cancelled searches and results without data are ignored.
            if (resultCode != Result.Ok || data == null)
            {
                return;
            }

            switch (requestCode)
            {
                case SearchMapResults:
                    {
                        String pointName = data.GetStringExtra(StringConstants.SelectedPoint);

                        IEvmeriaPoint p = AppCore.Instance.MainDocument.FindPointByName(pointName);

                        // The map fragment is found by the TAB_MAP tag it was added under; if it
                        // does not exist, the result is dropped.
                        var mapFragment = this.FragmentManager.FindFragmentByTag<SurveyFileMapFragment>(SurveyFileActivity.TAB_MAP);
                        if (mapFragment != null)
                        {
                            mapFragment.ZoomToPoint(p);
                        }
                    }
                    break;

                case SearchMapByRegionResults:
                    {
                        String pointName = data.GetStringExtra(StringConstants.SelectedPoint);

                        IEvmeriaPoint p = AppCore.Instance.MainDocument.FindPointByName(pointName);

                        var mapFragment = this.FragmentManager.FindFragmentByTag<SurveyFileMapFragment>(SurveyFileActivity.TAB_MAP);
                        if (mapFragment != null)
                        {
                            // A region result selects the point on the map instead of zooming to
                            // it.
                            mapFragment.SelectPointOnMap(p);
                        }
                    }
                    break;
            }
        }

        protected void AddTabToActionBar(string label, string tag)
        {
            var tab = this.ActionBar.NewTab();
            tab.SetText(label);
            // Wrapped in Java.Lang.String because Tab.SetTag takes a Java object; every reader
            // casts the tag back and calls ToString.
            tab.SetTag(new Java.Lang.String(tag));
            tab.TabSelected += this.OnTabSelected;
            tab.TabUnselected += this.OnTabUnselected;
            tab.TabReselected += this.OnTabReselected;
            this.ActionBar.AddTab(tab);
        }

        protected string GetCurrentTab()
        {
            // Requires a selected tab whose tag was set by AddTabToActionBar.
            return (this.ActionBar.SelectedTab.Tag as Java.Lang.String).ToString();
        }

        protected Fragment GetNewTab(string tag)
        {
            // An unknown tag returns null.
            Fragment fragment = null;

            switch (tag)
            {
                case TAB_MAP:
                    fragment = new SurveyFileMapFragment();
                    break;

                case TAB_POINTS:
                    fragment = new SurveyFilePointsFragment();
                    break;

                case TAB_RAWDATA:
                    fragment = new SurveyFileRawDataFragment();
                    break;

                default:
                    break;
            }

            return fragment;
        }

        protected void DetachAllTabs()
        {
            Fragment fragment = null;
            FragmentTransaction transaction = this.FragmentManager.BeginTransaction();

            fragment = this.FragmentManager.FindFragmentByTag(SurveyFileActivity.TAB_MAP);
            if (fragment != null)
            {
                transaction.Detach(fragment);
            }
            fragment = this.FragmentManager.FindFragmentByTag(SurveyFileActivity.TAB_POINTS);
            if (fragment != null)
            {
                transaction.Detach(fragment);
            }
            fragment = this.FragmentManager.FindFragmentByTag(SurveyFileActivity.TAB_RAWDATA);
            if (fragment != null)
            {
                transaction.Detach(fragment);
            }

            // Commits only when something was detached; an empty transaction is skipped.
            if (!transaction.IsEmpty)
            {
                transaction.Commit();
            }
        }


        protected void OnTabSelected(object sender, ActionBar.TabEventArgs tabEventArgs)
        {
            ActionBar.Tab tab = (ActionBar.Tab)sender;
            //remember our position so that when we resume we open the same tab.
            TabPosition = tab.Position;

            string tag = (tab.Tag as Java.Lang.String).ToString();
            // There are three cases. With no fragment yet, one is created and added to the
            // container under the tag. A detached fragment is reattached. An attached fragment is
            // left as it is.
            Fragment tabFragment = this.FragmentManager.FindFragmentByTag(tag);

            if(tabFragment == null)
            {
                tabFragment = this.GetNewTab(tag);

                // Changes go into the transaction that the action bar supplies and commits, so no
                // Commit call is made here.
                tabEventArgs.FragmentTransaction.Add(Resource.Id.container, tabFragment, tag);
            }
            else if (tabFragment.IsDetached)
            {
                tabEventArgs.FragmentTransaction.Attach(tabFragment);
            }

            this.UpdateUIForTab(tag);
        }

        protected void OnTabReselected(object sender, ActionBar.TabEventArgs tabEventArgs)
        {
            ActionBar.Tab tab = (ActionBar.Tab)sender;

            //remember our position so that when we resume we open the same tab.
            TabPosition = tab.Position;

			string tag = (tab.Tag as Java.Lang.String).ToString();
			Fragment existingFragment = this.FragmentManager.FindFragmentByTag(tag);

			// Unlike OnTabSelected, this never creates a fragment that does not exist yet.
			if (existingFragment != null && existingFragment.IsDetached)
			{
				tabEventArgs.FragmentTransaction.Attach(existingFragment);
			}

			this.UpdateUIForTab(tag);
		}

        protected void OnTabUnselected(object sender, ActionBar.TabEventArgs tabEventArgs)
        {
            string tag = ((sender as ActionBar.Tab).Tag as Java.Lang.String).ToString();

            Fragment existingFragment = this.FragmentManager.FindFragmentByTag(tag);

            if(existingFragment != null)
            {
                // Detaching keeps the fragment in the FragmentManager, so selecting the tab again
                // reattaches it with its state instead of building a new one.
                tabEventArgs.FragmentTransaction.Detach(existingFragment);
            }

            // The street map sits in the map tab's view, so it is detached with that tab (the map
            // tab attaches it again when it starts); else a relaunch finds no view to put it in.
            Fragment googleMap = this.FragmentManager.FindFragmentByTag("GoogleMap");
            if (tag == TAB_MAP && googleMap != null)
            {
                tabEventArgs.FragmentTransaction.Detach(googleMap);
            }

            // The details pane is cleared on every tab switch, so details from one tab do not stay
            // beside another.
            this.CleanUpDetails();
        }

        #region IPointSearchByRegionListener

        public void OnPointSearchByRegion(IExtents searchRegion)
        {
            // Called through the map view's listener when a region search starts. Any null edge is
            // sent as 0.0, and the chosen point comes back under SearchMapByRegionResults.
            var intent = new Intent(this, typeof(MapSearchActivity));
            intent.PutExtra(StringConstants.ShowSearch, true);
            intent.PutExtra(StringConstants.SearchRegionTop, searchRegion.Top ?? 0.0);
            intent.PutExtra(StringConstants.SearchRegionBottom, searchRegion.Bottom ?? 0.0);
            intent.PutExtra(StringConstants.SearchRegionLeft, searchRegion.Left ?? 0.0);
            intent.PutExtra(StringConstants.SearchRegionRight, searchRegion.Right ?? 0.0);
            this.StartActivityForResult(intent, SearchMapByRegionResults);
        }

        #endregion

    }
}
