using System;
using System.Diagnostics;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using GallaZo;

using Tormero.Core;

namespace Evmeria.Android
{
    public class SurveyFileMapFragment : Fragment
    {
        private const string GoogleMapFragmentTag = "GoogleMap";

        private enum MapOnTop
        {
            GoogleMap,
            SurveyMap
        }

        private SurveyFileGoogleMapFragment GoogleMap;
        private int GoogleMapType = -1;
        private SurveyFileMapView SurveyMap;
        private Extents CachedExtents;
        private double CachedScale;
        private MapOnTop CurrentMap;

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            var btn = Activity.FindViewById<ImageButton>(Resource.Id.SurveyFileGoogleMapButton);
            if (null != btn)
            {
                btn.Click += OnGoogleMapButton;
            }

            btn = Activity.FindViewById<ImageButton>(Resource.Id.SurveyFileMapButton);
            if (null != btn)
            {
                btn.Click += OnSurveyMapButton;
            }

            btn = Activity.FindViewById<ImageButton>(Resource.Id.ZoomExtentsButton);
            if (null != btn)
            {
                btn.Click += OnZoomExtentsButton;
            }

            btn = Activity.FindViewById<ImageButton>(Resource.Id.MapSettingsButton);
            if (null != btn)
            {
                btn.Click += OnMapSettingsButton;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.SurveyFileMap, container, false);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                // Maps
                if (!Enum.TryParse<MapOnTop>(savedInstanceState.GetString("MapOnTop"), out CurrentMap))
                {
                    // A missing or unrecognised saved name falls back to the survey map, the same
                    // default as a fresh start.
                    CurrentMap = MapOnTop.SurveyMap;
                }

                // Extents and scale are read only when the saved state marked them valid;
                // otherwise CachedExtents stays null and CachedScale stays 0.
                if (savedInstanceState.GetBoolean("ValidExtents"))
                {
                    CachedExtents = new Extents()
                    {
                        Top = savedInstanceState.GetDouble("ExtentsTop"),
                        Left = savedInstanceState.GetDouble("ExtentsLeft"),
                        Bottom = savedInstanceState.GetDouble("ExtentsBottom"),
                        Right = savedInstanceState.GetDouble("ExtentsRight")
                    };

                    CachedScale = savedInstanceState.GetDouble("MapScale");
                }

                // Google Map
                GoogleMapType = savedInstanceState.GetInt("GoogleMapType", -1);
            }
            else
            {
                CurrentMap = MapOnTop.SurveyMap;
            }
        }

        public override void OnStop()
        {
            if (SurveyMap == null)
            {
                SurveyMap = Activity.FindViewById<SurveyFileMapView>(Resource.Id.SurveyFileMap);
            }

            // Copies the view's extents and scale so OnResume can hand them back to the view after
            // the fragment returns from the background.
            CachedExtents = new Extents(SurveyMap.ExtentsToSave);
            CachedScale = SurveyMap.ScaleToSave;

            base.OnStop();
        }

        public override void OnResume()
        {
            base.OnResume();

            SurveyMap = Activity.FindViewById<SurveyFileMapView>(Resource.Id.SurveyFileMap);
            if (SurveyMap != null)
            {
                SurveyMap.CachedExtents = CachedExtents;
                SurveyMap.CachedScale = CachedScale;

                SurveyMap.PointSearchListener = Activity as SurveyFileMapView.IPointSearchByRegionListener;
            }

            // A map fragment added in OnStart is not found until its transaction has run, so the
            // one OnStart created is kept then.
            GoogleMap = FragmentManager.FindFragmentByTag<SurveyFileGoogleMapFragment>(GoogleMapFragmentTag) ?? GoogleMap;
            // -1 is the "no type saved" marker from OnCreate, so the shared map type is only
            // overwritten when a real type was saved.
            if(GoogleMap != null && -1 != GoogleMapType)
            {
                SurveyFileGoogleMapFragment.CurrentMapType = GoogleMapType;
            }

            // A zoom requested through ZoomToPoint before the screen resumed is replayed here, off
            // the UI thread; OnZoomToPointAsync clears it when done.
            if (CachedZoomPoint != null)
            {
                Task.Run(async () =>
                {
                    await OnZoomToPointAsync(CachedZoomPoint);
                });
            }
        }

        public override void OnStart()
        {
            base.OnStart();

            GoogleMap = FragmentManager.FindFragmentByTag<SurveyFileGoogleMapFragment>(GoogleMapFragmentTag);

            // No tagged fragment exists on a first start, so one is added and told to zoom to
            // extents the first time it is shown.
            if (GoogleMap == null)
            {
                GoogleMap = new SurveyFileGoogleMapFragment();
                SurveyFileGoogleMapFragment.ResetZoom = true;

                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.GoogleMapFragment, GoogleMap, GoogleMapFragmentTag);
                transaction.Commit();
            }
            else
            {
                //Using this to refresh the Google Map in the event the top map is changed from underneath.
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                transaction.Detach(GoogleMap);
                transaction.Attach(GoogleMap);
                transaction.Commit();
            }

            switch (CurrentMap)
            {
                case MapOnTop.SurveyMap:
                    FragmentTransaction transHideGoogle = FragmentManager.BeginTransaction();
                    // The fragment is hidden and its container set to Gone so the survey map is
                    // the only map that takes space and touches.
                    transHideGoogle.Hide(GoogleMap);
                    transHideGoogle.Commit();

                    Activity.FindViewById(Resource.Id.GoogleMapFragment).Visibility = ViewStates.Gone;

                    SurveyMap = Activity.FindViewById<SurveyFileMapView>(Resource.Id.SurveyFileMap);
                    if (SurveyMap == null)
                    {
                        throw new InvalidOperationException("SurveyMap is null!");
                    }

                    SurveyMap.Visibility = ViewStates.Visible;

                    break;
                case MapOnTop.GoogleMap:
                    SurveyMap = Activity.FindViewById<SurveyFileMapView>(Resource.Id.SurveyFileMap);
                    if (SurveyMap == null)
                    {
                        throw new InvalidOperationException("SurveyMap is null!");
                    }
                    SurveyMap.Visibility = ViewStates.Gone;

                    FragmentTransaction transShowGoogle = FragmentManager.BeginTransaction();
                    transShowGoogle.Show(GoogleMap);
                    transShowGoogle.Commit();

                    // A map type saved across a restart is reapplied once the street/satellite map
                    // is shown; -1 means none was saved.
                    if (-1 != GoogleMapType)
                    {
                        Task.Run(async () =>
                        {
                            await GoogleMap.SetMapType(GoogleMapType);
                        });
                    }

                    break;
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutString("MapOnTop", Enum.GetName(typeof(MapOnTop), CurrentMap));

            if (SurveyMap == null)
            {
                SurveyMap = Activity.FindViewById<SurveyFileMapView>(Resource.Id.SurveyFileMap);
            }

            if (SurveyMap != null)
            {
                // A null edge is written as a fixed default (top and right 300, left and bottom
                // -300), so a restored view always has four numbers and ValidExtents is always
                // true when the view exists.
                var newExtents = SurveyMap.PrepNewExtents();

                outState.PutBoolean("ValidExtents", true);
                outState.PutDouble("ExtentsTop", newExtents.Top ?? 300d);
                outState.PutDouble("ExtentsLeft", newExtents.Left ?? -300d);
                outState.PutDouble("ExtentsBottom", newExtents.Bottom ?? -300d);
                outState.PutDouble("ExtentsRight", newExtents.Right ?? 300d);
                outState.PutDouble("MapScale", SurveyMap.ScaleToSave);
            }

            if (GoogleMap != null)
            {
                // Saved so OnCreate can restore the chosen map type; without it GoogleMapType
                // reads back as -1.
                outState.PutInt("GoogleMapType", GoogleMap.GetMapType());
            }

            base.OnSaveInstanceState(outState);
        }

        private async void OnGoogleMapButton(object sender, EventArgs e)
        {
            //Only transition if the SurveyMap is currently on top.
            if (MapOnTop.GoogleMap != CurrentMap)
            {
                SurveyMap = Activity.FindViewById<SurveyFileMapView>(Resource.Id.SurveyFileMap);
                if (SurveyMap == null)
                {
                    throw new InvalidOperationException("SurveyMap is null!");
                }
                SurveyMap.Visibility = ViewStates.Gone;

                Activity.FindViewById(Resource.Id.GoogleMapFragment).Visibility = ViewStates.Visible;

                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                transaction.Show(GoogleMap);
                transaction.Commit();

                // The zoom to extents runs only while the map fragment still asks for a reset,
                // after waiting for it to become visible so it has a size to fit to.
                if (SurveyFileGoogleMapFragment.ResetZoom)
                {
                    await WaitForGoogleMapAsync();
                    await GoogleMap.ZoomExtentsAsync();
                }

                // The flag changes only after the switch and any zoom finish, so a second tap
                // during the await can run the switch again.
                CurrentMap = MapOnTop.GoogleMap;
            }
        }

        /// <summary>
        /// Busy-waits on a worker thread until the fragment reports visible, giving up after 5000
        /// ms; it returns the same way on timeout, so callers cannot tell the two apart.
        /// </summary>
        protected async Task WaitForGoogleMapAsync()
        {
            await Task.Run(() =>
            {
                Stopwatch startWatch = Stopwatch.StartNew();
                do
                {
                    //Return as soon as we have the chance.
                    if (GoogleMap.IsVisible)
                    {
                        return;
                    }

                    //Wait for 5 seconds max before timing out.
                } while (startWatch.Elapsed.TotalMilliseconds < 5000);
            });
        }

        private async void OnSurveyMapButton(object sender, EventArgs e)
        {
            //Only transition if the google map is currently on top.
            if (MapOnTop.SurveyMap != CurrentMap)
            {
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                transaction.Hide(GoogleMap);
                transaction.Commit();

                Activity.FindViewById(Resource.Id.GoogleMapFragment).Visibility = ViewStates.Gone;

                SurveyMap = Activity.FindViewById<SurveyFileMapView>(Resource.Id.SurveyFileMap);
                if (SurveyMap == null)
                {
                    throw new InvalidOperationException("SurveyMap is null!");
                }

                SurveyMap.Visibility = ViewStates.Visible;

                // Waits for the view to build its transformer so zooms issued right after the
                // switch have something to work with.
                await WaitForSurveyMapAsync();

                CurrentMap = MapOnTop.SurveyMap;
            }
        }

        /// <summary>
        /// Same polling as WaitForGoogleMapAsync, but it waits until the survey view has a
        /// MapTransformer, again capped at 5000 ms with no timeout signal.
        /// </summary>
        protected async Task WaitForSurveyMapAsync()
        {
            await Task.Run(() =>
            {
                Stopwatch startWatch = Stopwatch.StartNew();
                do
                {
                    //Return as soon as we have the chance.
                    if (SurveyMap.MapTransformer != null)
                    {
                        return;
                    }

                    //Waite for 5 seconds max before timing out.
                } while (startWatch.Elapsed.TotalMilliseconds < 5000);
            });
        }

        private void OnZoomExtentsButton(object sender, EventArgs e)
        {
            switch (CurrentMap)
            {
                case MapOnTop.GoogleMap:
                    if (GoogleMap == null)
                    {
                        throw new InvalidOperationException("GoogleMap is null!");
                    }

                    // Runs on a worker thread and is not awaited, so the handler returns before
                    // the zoom finishes.
                    Task.Run(async () =>
                    {
                        await GoogleMap.ZoomExtentsAsync();
                    });
                    break;
                case MapOnTop.SurveyMap:
                    SurveyMap = Activity.FindViewById<SurveyFileMapView>(Resource.Id.SurveyFileMap);
                    if (SurveyMap == null)
                    {
                        throw new InvalidOperationException("SurveyMap is null!");
                    }
                    SurveyMap.ZoomExtents();
                    break;
                default:
                    break;
            }
        }

        private void OnMapSettingsButton(object sender, EventArgs e)
        {
            //We are going to use a popup menu with the for showing the map layers.
            View menuItemView = Activity.FindViewById<View>(Resource.Id.MapSettingsButton);
            // The action bar's themed context gives the popup the same styling as the action bar
            // that holds the button.
            PopupMenu popupMenu = new PopupMenu(Activity.ActionBar.ThemedContext, menuItemView);

            // Each map has its own menu; the click handler below covers items from both.
            switch (CurrentMap)
            {
                case MapOnTop.GoogleMap:
                    popupMenu.Inflate(Resource.Menu.LinearLayoutGoogleMapSettingsOverflowMenu);
                    break;
                case MapOnTop.SurveyMap:
                    popupMenu.Inflate(Resource.Menu.LinearLayoutSurveyMapSettingsOverflowMenu);
                    break;
                default:
                    break;
            }

            popupMenu.MenuItemClick += (s1, arg1) =>
            {
                switch (arg1.Item.ItemId)
                {
                    case Resource.Id.MapSettingsMenuOptionsButton:
                        Intent layersIntent = new Intent();
                        layersIntent.SetClass(Activity, typeof(SurveyMapOptionsActivity));
                        Activity.StartActivity(layersIntent);
                        break;

                    case Resource.Id.MapSettingsMenuNoMapsButton:
                    case Resource.Id.MapSettingsMenuRoadMapButton:
                    case Resource.Id.MapSettingsMenuSatelliteMapButton:
                    case Resource.Id.MapSettingsMenuTerrainMapButton:
                        // The type is read back after the switch so it is saved and restored on
                        // the next start.
                        Task.Run(async () => { await GoogleMap.SwitchMapTypeFromMenuAsyc(arg1.Item.ItemId); GoogleMapType = GoogleMap.GetMapType(); });
                        break;

                    case Resource.Id.MapSettingsMenuLayersButton:
                        //Show Layers
                        Intent layersIntent2 = new Intent();
                        layersIntent2.SetClass(Activity, typeof(LayersActivity));
                        Activity.StartActivity(layersIntent2);
                        break;

                    case Resource.Id.MapSettingsMenuLegendButton:
                    case Resource.Id.MapSettingsMenuLabelsButton:
                    case Resource.Id.MapSettingsMenuFlagMarkersButton:
                        // These items are accepted but do nothing here.
                        break;
                }
            };

            popupMenu.Show();
        }

        //Note that ZoomToPoint gets set after an async function is called to set the searchWord.
        //Ideally, we would await the boolean being set but this isn't really a necessity.
        //DO CORE ASYNC TASKS FIRST.
        #region ZoomToPoint
        private IEvmeriaPoint CachedZoomPoint = null;

        /// <summary>
        /// This only stores the point; OnResume performs the zoom and then the point is cleared.
        /// </summary>
        public void ZoomToPoint(IEvmeriaPoint zoomPoint)
        {
            this.CachedZoomPoint = zoomPoint;
        }

        /// <summary>
        /// Only the survey map supports selection; on the street/satellite map the call does
        /// nothing.
        /// </summary>
        public void SelectPointOnMap(IEvmeriaPoint point)
        {
            switch (CurrentMap)
            {
                case MapOnTop.SurveyMap:
                    SurveyMap = Activity.FindViewById<SurveyFileMapView>(Resource.Id.SurveyFileMap);

                    if (SurveyMap == null)
                    {
                        throw new InvalidOperationException("SurveyMap is null!");
                    }

                    SurveyMap.SelectPoint(point);

                    break;

                case MapOnTop.GoogleMap:
                default:
                    break;
            }
        }

        /// <summary>
        /// Waits for whichever map is on top to be ready, up to 5 s, before zooming, because a call
        /// from OnResume can come before the map has laid out.
        /// </summary>
        public async Task OnZoomToPointAsync(IEvmeriaPoint zoomPoint)
        {
            switch (CurrentMap)
            {
                case MapOnTop.GoogleMap:
                    await WaitForGoogleMapAsync();

                    if (GoogleMap == null)
                    {
                        throw new InvalidOperationException("GoogleMap is null!");
                    }
                    await GoogleMap.ZoomToPointAsync(zoomPoint);
                    break;
                case MapOnTop.SurveyMap:
                    await WaitForSurveyMapAsync();

                    SurveyMap = Activity.FindViewById<SurveyFileMapView>(Resource.Id.SurveyFileMap);
                    if (SurveyMap == null)
                    {
                        throw new InvalidOperationException("SurveyMap is null!");
                    }
                    SurveyMap.ZoomToPoint(zoomPoint);
                    break;
                default:
                    break;
            }

            //Reset the cached zoom point now that we have finished the edit.
            CachedZoomPoint = null;
        }
        #endregion
    }
}
