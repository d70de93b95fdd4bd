using System;

using Android.App;
using Android.OS;
using Android.Views;

namespace Evmeria.Android
{
    /// <summary>
    /// Lists the points matching the search string passed in the Intent, in a single tagged
    /// fragment.
    /// </summary>
    [Activity(Label = "PointSearchActivity")]
    public class PointSearchActivity : Activity
    {
        public const string TAB_POINTS = "TAB_POINTS";

        protected bool IsDualPane;

         private bool ShowSearch { get; set; }
        private string SearchString { get; set; }
        private string SearchLabelFilter { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.PointSearchActivityLayout);

            // The extras are read from the Intent each time the activity is created. SearchString
            // can be null if the caller left it out.
            ShowSearch = Intent.GetBooleanExtra("ShowSearch", false);
            SearchString = Intent.GetStringExtra("SearchString");
            SearchLabelFilter = Intent.GetStringExtra("SearchLabelFilter");

            // Check whether the activity is using the layout version with the details FrameLayout.
            View detailsFrame = this.FindViewById(Resource.Id.MapDetailsHost);
            IsDualPane = detailsFrame != null && detailsFrame.Visibility == global::Android.Views.ViewStates.Visible;

            // Show the search string in the title.
            ActionBar.Title = string.Format(this.Resources.GetString(Resource.String.SearchTitle), SearchString);
            ActionBar.SetIcon(Resource.Drawable.icon_24x24_stats);

            // Looking the fragment up by tag first stops a second copy being added when the
            // activity is recreated with its saved fragments.
            Fragment pointsTab = FragmentManager.FindFragmentByTag(TAB_POINTS);
            if (pointsTab == null)
            {
                pointsTab = SurveyFilePointsFragment.NewInstance(ShowSearch, SearchString, false);
                FragmentTransaction ft = FragmentManager.BeginTransaction();
                ft.Add(Resource.Id.SearchPointTabContent, pointsTab, TAB_POINTS);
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
