using System;

using Android.App;
using Android.OS;
using Android.Views;

namespace Evmeria.Android
{
    /// <summary>
    /// Raw data search. It reuses the point search layout and its SearchPointTabContent host, and
    /// passes the label filter to its fragment.
    /// </summary>
    [Activity(Label = "RawDataSearchActivity")]
    public class RawDataSearchActivity : Activity
    {
        public const string TAB_RAWDATA = "TAB_RAWDATA";

        protected bool IsDualPane;

        private bool ShowSearch { get; set; }
        private string SearchString { get; set; }
        private string SearchLabelFilter { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.PointSearchActivityLayout);

            ShowSearch = Intent.GetBooleanExtra("ShowSearch", false);
            SearchString = Intent.GetStringExtra("SearchString");
            SearchLabelFilter = Intent.GetStringExtra("SearchLabelFilter");

            // Check whether the activity is using the layout version with the details FrameLayout.
            View detailsFrame = this.FindViewById(Resource.Id.MapDetailsHost);
            IsDualPane = detailsFrame != null && detailsFrame.Visibility == global::Android.Views.ViewStates.Visible;

            // Show the search string in the title.
            ActionBar.Title = string.Format(this.Resources.GetString(Resource.String.SearchTitle), SearchString);
            ActionBar.SetIcon(Resource.Drawable.icon_24x24_stats);

            // Tag lookup stops the fragment being added twice when the activity is recreated.
            Fragment pointsTab = FragmentManager.FindFragmentByTag(TAB_RAWDATA);
            if (pointsTab == null)
            {
                pointsTab = SurveyFileRawDataFragment.NewInstance(ShowSearch, SearchString, SearchLabelFilter);
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                ft.Add(Resource.Id.SearchPointTabContent, pointsTab, TAB_RAWDATA);
                ft.Commit();
            }

            //  If we're in single pane mode, make sure no details on back stack,etc.
            if (!IsDualPane)
                CleanUpDetails();
        }

        #region Single Pane Cleanup

        //=========================================================================
        /// <summary>
        /// In single pane mode, don't want to see old details.
        /// </summary>
        //-------------------------------------------------------------------------
        protected void CleanUpDetails()
        {
            //  In single pane mode, don't want the details fragment back stack.
            if (FragmentManager.BackStackEntryCount > 0)
                FragmentManager.PopBackStackImmediate(null, PopBackStackFlags.Inclusive);

            //  In single pane mode, make sure the details fragment is gone.
            var detailsFrag = FragmentManager.FindFragmentById(Resource.Id.MapDetailsHost);
            if (detailsFrag != null)
            {
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                ft.Remove(detailsFrag);
                ft.Commit();
            }
        }
        #endregion
    }
}
