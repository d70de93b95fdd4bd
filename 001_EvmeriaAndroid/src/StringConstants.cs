/*
 * Shared string keys used to name Bundle and Intent extras, so a value written under one key on
 * one screen is read back elsewhere with the identical string.
 */
namespace Evmeria.Android
{
    using global::Android.App;
    using global::Android.Content;
    using global::Android.OS;
    using global::Android.Runtime;
    using global::Android.Views;
    using global::Android.Widget;

    /// <summary>
    /// Every member is a compile-time constant whose value equals its name. Changing a value breaks
    /// any reader that still uses the old string for state saved or sent under it.
    /// </summary>
    class StringConstants
    {
        public const string RecordID = "RecordID";
        public const string PointName = "PointName";

        /// <summary>
        /// SurveyFileActivity stores the selected action bar tab index under TabPosition in its
        /// saved instance state.
        /// </summary>
        public const string TabPosition = "TabPosition";
        public const string FileListPosition = "FileListPosition";
        public const string RecordsFirstVisiblePosition = "RecordsFirstVisiblePosition";
        public const string PointListPosition = "PointListPosition";
        public const string CloudListPosition = "CloudListPosition";
        public const string CloudEventKey = "CloudEventKey";
        public const string SavedListPosition = "SavedListPosition";
        public const string LastDetailsPosition = "LastDetailsPosition";
        public const string CloudPath = "CloudPath";

        public const string ShowSearch = "ShowSearch";
        public const string SearchString = "SearchString";
        public const string SearchLabelFilter = "SearchLabelFilter";
        public const string StartedSearch = "StartedSearch";
        public const string FinishedSearch = "FinishedSearch";

        public const string PointSelectionMode = "PointSelectionMode";
        /// <summary>
        /// SelectedPoint carries the point name that a map search activity returns to
        /// SurveyFileActivity.
        /// </summary>
        public const string SelectedPoint = "SelectedPoint";
        public const string MapOnTop = "MapOnTop";
        public const string ValidExtents = "ValidExtents";
        public const string ExtentsTop = "ExtentsTop";
        public const string ExtentsLeft = "ExtentsLeft";
        public const string ExtentsBottom = "ExtentsBottom";
        public const string ExtentsRight = "ExtentsRight";
        public const string MapScale = "MapScale";
        public const string GoogleMapType = "GoogleMapType";

        /// <summary>
        /// The four SearchRegion keys carry the edges of a map rectangle as doubles to the search
        /// activity; an edge with no value is sent as 0.0.
        /// </summary>
        public const string SearchRegionTop = "SearchRegionTop";
        public const string SearchRegionBottom = "SearchRegionBottom";
        public const string SearchRegionLeft = "SearchRegionLeft";
        public const string SearchRegionRight = "SearchRegionRight";
    }
}
