using System;

using Android.App;
using Android.OS;

using Tormero.Core;

namespace Evmeria.Android
{
    /// <summary>
    /// Search results for either a text string or a map region. If both are present, the string
    /// wins.
    /// </summary>
    [Activity(Label = "MapSearchActivity")]
    public class MapSearchActivity : Activity
    {
        public const string SEARCH_DETAILS = "SEARCH_DETAILS";

        protected bool IsDualPane;

        private bool ShowSearch { get; set; }
        private string SearchString { get; set; }
        private string SearchLabelFilter { get; set; }
        private Extents SearchRegion { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.MapSearchActivityLayout);

            ShowSearch = Intent.GetBooleanExtra("ShowSearch", false);
            SearchLabelFilter = Intent.GetStringExtra("SearchLabelFilter");


            // Intent.Extras is null when the Intent carries no extras, and ContainsKey would then
            // throw.
            if (Intent.Extras.ContainsKey("SearchString"))
            {
                SearchString = Intent.GetStringExtra("SearchString");
            }
            else if (Intent.Extras.ContainsKey("SearchRegionTop"))
            {
                //  Search region.
                SearchRegion = new Extents
                {
                    Top = Intent.Extras.GetDouble("SearchRegionTop"),            // North
                    Bottom = Intent.Extras.GetDouble("SearchRegionBottom"),      // South
                    Left = Intent.Extras.GetDouble("SearchRegionLeft"),          // West
                    Right = Intent.Extras.GetDouble("SearchRegionRight")         // East
                };
            }

            // Show the search string in the title.
            ActionBar.Title = string.Format(this.Resources.GetString(Resource.String.SearchTitle), SearchString);
            ActionBar.SetIcon(Resource.Drawable.icon_24x24_stats);

            Fragment surveyFileFragment = FragmentManager.FindFragmentByTag(SEARCH_DETAILS);
            if (surveyFileFragment == null)
            {
                // If neither a string nor a region was given, surveyFileFragment stays null and is
                // still passed to Add.
                if (SearchString != null)
                {
                    surveyFileFragment = SurveyFilePointsFragment.NewInstance(ShowSearch, SearchString, true);
                }
                else
                    if (SearchRegion != null)
                {
                    surveyFileFragment = SurveyFilePointsFragment.NewInstance(ShowSearch, SearchRegion, true);
                }

                FragmentTransaction ft = FragmentManager.BeginTransaction();
                ft.Add(Resource.Id.SearchMapTabContent, surveyFileFragment, SEARCH_DETAILS);
                ft.Commit();
            }
        }
    }
}
