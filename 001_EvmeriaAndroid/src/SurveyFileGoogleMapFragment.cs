using Android.OS;
using Android.Support.V4.App;
using Android.Gms.Maps.Model;
using System.Collections.Generic;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using Android.Util;
using Android.Gms.Maps;
using GallaZo;
using Tormero.Core;
using System.Diagnostics;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;

namespace Evmeria.Android
{
    /// <summary>
    /// Map fragment that thins survey points to at most one pin per cell of a GridResolution x
    /// GridResolution grid laid over the visible region, rebuilt on every camera change.
    /// </summary>
    public class SurveyFileGoogleMapFragment : global::Android.Gms.Maps.MapFragment, IOnMapReadyCallback
    {
        // Constants
        private const int GridResolution = 20;

        // Members
        public static bool       ResetZoom       = false;
        public static int        CurrentMapType  = GoogleMap.MapTypeNormal;
        private IEnumerable<IPoint> PointList;
        private GoogleMap         Map;
        private IEvmeriaPoint        ZoomPoint;
        private LatLngBounds     MapBounds;
        /// <summary>
        /// Two marker buffers swap roles on each update: one holds last pass's markers, the other
        /// is cleared and refilled, so existing pins are reused instead of recreated.
        /// </summary>
        private Marker[]         MarkersA        = new Marker[GridResolution * GridResolution];
        private Marker[]         MarkersB        = new Marker[GridResolution * GridResolution];
        private bool             MarkerState     = true;

        // Get the map async
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            GetMapAsync(this);

            // Request Android permissions for using location
            RequestPermissionsAsync();
        }

        // Check location permissions on Android
        private async void RequestPermissionsAsync()
        {
            try {
                Plugin.Permissions.Abstractions.PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                if (status != PermissionStatus.Granted)
                {
                    await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location);
                    Dictionary<Permission, PermissionStatus> results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                    if (results.ContainsKey(Permission.Location))
                        status = results[Permission.Location];
                }
            }
            catch (System.Exception)
            {
            }
        }

        // On Resume
        public async override void OnResume()
        {
            base.OnResume();
            await BuildMapBoundsAsync(AppCore.Instance.DocManager.GetListOfVisiblePoints());
            await SetMapType(CurrentMapType);
        }

        // On Map Ready
        public void OnMapReady(GoogleMap googleMap)
        {
            Map = googleMap;
            // A new map starts without the old map's markers.
            Array.Clear(MarkersA, 0, MarkersA.Length);
            Array.Clear(MarkersB, 0, MarkersB.Length);
            Map.CameraChange += OnCameraChange;
        }

        // Get Map
        protected async Task<GoogleMap> GetMapAsync()
        {
            if(Map == null)
            {
                Stopwatch stopWatch = Stopwatch.StartNew();
                while(Map == null && stopWatch.Elapsed.TotalMilliseconds < 5000)
                {
                    await Task.Delay(100);
                }
            }
            return Map;
        }

        // On camera change
        private void OnCameraChange(object sender, GoogleMap.CameraChangeEventArgs e)
        {
            UpdateMarkers();
        }

        /// <summary>
        /// When west &gt; east the visible region crosses the antimeridian, so longitude is visible
        /// if it lies east of west or west of east.
        /// </summary>
        private bool PositionVisible(LatLng position, double south, double west, double north, double east) {
            var latitudeOkay = position.Latitude >= south && position.Latitude <= north;
            var longitudeOkay = false;
            if (west < east) {
                longitudeOkay = position.Longitude >= west && position.Longitude <= east;
            } else {
                longitudeOkay = position.Longitude > west || position.Longitude < east;
            }
            return latitudeOkay && longitudeOkay;
        }

        /// <summary>
        /// Index is gy * GridResolution + gx, from 0 to 399. Example: a region 2 degrees tall gives
        /// sx = 0.1, so a point 0.35 above south lands in gx = 3.
        /// </summary>
        private int GetGridIndex(LatLng position, double south, double west, double north, double east) {
            
            var px = position.Latitude;
            var py = position.Longitude;

            var sx = Math.Abs(north - south) / GridResolution;
            // A point exactly on the north edge would give gx = GridResolution, so it is kept in
            // the last cell.
            var gx = Math.Min((int)((px - south) / sx), GridResolution - 1);

            // Across the antimeridian, east and negative longitudes shift by 360 so the span is
            // continuous. Example: west 170, east -170 becomes 170 to 190, a 20 degree span, and a
            // point at -175 becomes 185.
            if(west > east) {
                east += 360.0;
                if(py < 0.0) {
                    py += 360.0;
                }
            }
            var sy = Math.Abs(east - west) / GridResolution;
            var gy = Math.Min((int)((py - west) / sy), GridResolution - 1);
            return gy * GridResolution + gx;
        }

       // Update Markers
        private void UpdateMarkers()
        {
            // Camera events can arrive before OnResume has supplied the points; nothing is drawn
            // until then.
            if(PointList == null)
                return;

            Stopwatch stopWatch = Stopwatch.StartNew();

            var pin = BitmapDescriptorFactory.FromResource(Resource.Drawable.pin);

            var south = Map.Projection.VisibleRegion.LatLngBounds.Southwest.Latitude;
            var north = Map.Projection.VisibleRegion.LatLngBounds.Northeast.Latitude;
            var west = Map.Projection.VisibleRegion.LatLngBounds.Southwest.Longitude;
            var east = Map.Projection.VisibleRegion.LatLngBounds.Northeast.Longitude;
            
            // The buffer filled on the previous pass supplies the markers to reuse, and the other
            // buffer is refilled for this pass.
            var markers = MarkerState ? MarkersA : MarkersB;
            var visibleMarkers = MarkerState ? MarkersB : MarkersA;
            // Flipping here means the next pass reads the buffer this pass fills.
            MarkerState = !MarkerState;
            
            for (int i = 0; i < visibleMarkers.Length; i++) {
                visibleMarkers[i] = null;
            }
            // Reuses old markers
            for (int i = 0; i < markers.Length; i++) {
                var marker = markers[i];
                if (marker == null) {
                    continue;
                }
                // A reused marker keeps its cell only if it is still on screen and no earlier
                // marker claimed that cell. Otherwise it is removed from the map, since nothing
                // else keeps a reference to it.
                if(PositionVisible(marker.Position, south, west, north, east)) {
                    var gridIndex = GetGridIndex(marker.Position, south, west, north, east);
                    if (visibleMarkers[gridIndex] == null) {
                        visibleMarkers[gridIndex] = marker;
                    }
                    else {
                        marker.Remove();
                    }
                }
                else
                {
                    marker.Remove();
                }
            }
            // Adds new ones for new visible areas
            MarkerOptions markerOptions = new MarkerOptions();
            foreach(IPoint pt in PointList)
            {
                // The 2D check comes first because the latitude and longitude values are read with
                // .Value just below.
                if(!pt.GeodeticValid2D())
                    continue;

                // LatLng is immutable in the bindings, so each point gets its own.
                LatLng position = new LatLng(pt.LatitudeDecimal().Value, pt.LongitudeDecimal().Value);

                // Check that point is visible
                if(PositionVisible(position, south, west, north, east))
                {
                    // The point just zoomed to replaces whatever pin holds its cell, so its own
                    // pin can show the info window.
                    if (ZoomPoint == pt && visibleMarkers[GetGridIndex(position, south, west, north, east)] != null) {
                        visibleMarkers[GetGridIndex(position, south, west, north, east)].Remove();
                        visibleMarkers[GetGridIndex(position, south, west, north, east)] = null;
                    }
                    if(visibleMarkers[GetGridIndex(position, south, west, north, east)] == null)
                    {
                        markerOptions.SetPosition(position);
                        markerOptions.Anchor(0.5f, 0.5f);
                        markerOptions.SetTitle(pt.Name);
                        // markerOptions is shared, so the snippet is cleared when a point has no
                        // description or code.
                        if(pt.Description.Length > 0 && pt.Code.Length > 0)
                        {
                            markerOptions.SetSnippet($"{pt.Description} {pt.Code}");
                        }
                        else if(pt.Description.Length > 0)
                        {
                            markerOptions.SetSnippet(pt.Description);
                        }
                        else if(pt.Code.Length > 0)
                        {
                            markerOptions.SetSnippet(pt.Code);
                        }
                        else
                        {
                            markerOptions.SetSnippet(null);
                        }
                        markerOptions.InvokeIcon(pin);
                        markerOptions.Visible(true);
                        visibleMarkers[GetGridIndex(position, south, west, north, east)] = Map.AddMarker(markerOptions);
                        if (ZoomPoint == pt) {
                            visibleMarkers[GetGridIndex(position, south, west, north, east)].ShowInfoWindow();
                            // Cleared once shown so later camera moves do not keep replacing that
                            // cell's pin.
                            ZoomPoint = null;
                        }
                    }
                }
            }
        }

        // Build map bounds
        protected async Task BuildMapBoundsAsync(IEnumerable<IPoint> pointList)
        {
            // Stored before the bounds are built so UpdateMarkers works from this list even when
            // no point is valid.
            PointList = pointList;
            var pointBounds = new LatLngBounds.Builder();
            bool startMapBounds = false;
            foreach(IPoint point in pointList)
            {
                // Add only valid map points to map bounds.
                if(point.GeodeticValid3D())
                {
                    pointBounds.Include(new LatLng(point.LatitudeDecimal().Value, point.LongitudeDecimal().Value));
                    startMapBounds = true;
                }
            }
            if(startMapBounds)
            {
                MapBounds = pointBounds.Build();
            }
            if (ResetZoom)
            {
                await ZoomExtentsAsync();
            }
        }

        // Zoom map extents
        public async Task ZoomExtentsAsync()
        {
            // Each guard returns without clearing ResetZoom, so the zoom is tried again on the
            // next BuildMapBoundsAsync.
            if (MapBounds != null && IsVisible)
            {
                GoogleMap map = await GetMapAsync();
                if (map != null) {
                    // The padding of 1 pixel keeps edge points on screen. The camera moves on the
                    // UI thread because this method can resume off it.
                    Activity.RunOnUiThread(() => { map.MoveCamera(CameraUpdateFactory.NewLatLngBounds(MapBounds, 1)); });
                    ResetZoom = false;
                }
            }
        }

        // Zoom map to position
        public async Task ZoomToPointAsync(IEvmeriaPoint zoomPoint)
        {
           if (zoomPoint != null && IsVisible)
           {
              GoogleMap map = await GetMapAsync();
              // Camera target is the point itself at zoom level 20. The casts throw if the point
              // has no coordinates.
              CameraPosition camera = CameraPosition.FromLatLngZoom(new LatLng((double)zoomPoint.LatitudeDecimal(), (double)zoomPoint.LongitudeDecimal()), 20);
           
              if (map != null)
              {
                  Activity.RunOnUiThread(() => { map.MoveCamera(CameraUpdateFactory.NewCameraPosition(camera));});
                    // Set after the move is queued, so the next UpdateMarkers pass, fired by the
                    // camera change, opens this point's info window.
                    ZoomPoint = zoomPoint;
                }
            }
        }

        public async Task SwitchMapTypeFromMenuAsyc(int menuId){
            if (IsVisible)
            {
                GoogleMap map = await GetMapAsync();
                if (map != null)
                {
                    int mapType = GoogleMap.MapTypeNormal;
                    switch(menuId)
                    {
                        case Resource.Id.surface_menu_hybrid:
                            mapType = GoogleMap.MapTypeHybrid;
                            break;
                        case Resource.Id.MapSettingsMenuNoMapsButton:
                            mapType = GoogleMap.MapTypeNone;
                            break;
                        case Resource.Id.MapSettingsMenuSatelliteMapButton:
                            mapType = GoogleMap.MapTypeSatellite;
                            break;
                        case Resource.Id.MapSettingsMenuTerrainMapButton:
                            mapType = GoogleMap.MapTypeTerrain;
                            break;
                    }
                    Activity.RunOnUiThread(() => { map.MapType = mapType; });
                    // Static, so the chosen style survives the fragment being recreated and is
                    // reapplied in OnResume.
                    CurrentMapType = mapType;

                }
            }
        }
        public int GetMapType()
        {
            return CurrentMapType;
        }

        // Set Map Type
        public async Task SetMapType(int mapType)
        {
            GoogleMap map = await GetMapAsync();
            // GetMapAsync returns null after its 5 second wait; the try block absorbs that here,
            // and the MapType lambda below checks for it.
            Activity.RunOnUiThread(() => { 
                try
                {
                    map.UiSettings.ZoomControlsEnabled = false;
                    map.UiSettings.RotateGesturesEnabled = false;
                    map.UiSettings.MyLocationButtonEnabled = true;
                    // Enabling my-location throws if location permission is not yet granted, which
                    // the empty catch absorbs.
                    map.MyLocationEnabled = true;
                }
                catch(System.Exception)
                {
                }
            });
            Activity.RunOnUiThread(() => { if (map != null) map.MapType = mapType; });
        }
    }
}
