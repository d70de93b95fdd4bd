// Stands in for Google Play services Maps (Android.Gms.Maps, Android.Gms.Maps.Model of
// Xamarin.GooglePlayServices.Maps) and for the Plugin.CurrentActivity and Plugin.Permissions packages.
// No map tiles are drawn: the map keeps its type, camera and markers, and works out its visible region
// from the camera with the Web Mercator projection (256 dp tiles). The plugins keep their state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Gms.Maps
{
	public interface IOnMapReadyCallback
	{
		void OnMapReady(GoogleMap googleMap);
	}

	/// <summary>The view that shows a map; a drag pans and a pinch zooms its camera, as the map's own gestures do.</summary>
	public class MapView : FrameLayout, ScaleGestureDetector.IOnScaleGestureListener, GestureDetector.IOnGestureListener
	{
		readonly ScaleGestureDetector pinch;
		readonly GestureDetector pan;

		public MapView(Context context) : base(context)
		{
			Map = new GoogleMap(this);
			pinch = new ScaleGestureDetector(context, this);
			pan = new GestureDetector(context, this);
		}

		public GoogleMap Map { get; }

		public override bool OnTouchEvent(MotionEvent e)
		{
			pinch.OnTouchEvent(e);
			if (!pinch.IsInProgress)
				pan.OnTouchEvent(e);
			return true;
		}

		public bool OnScale(ScaleGestureDetector detector)
		{
			var camera = Map.CameraPosition;
			Map.MoveCamera(CameraUpdateFactory.NewCameraPosition(CameraPosition.FromLatLngZoom(camera.Target, camera.Zoom + (float)Math.Log(detector.ScaleFactor, 2))));
			return true;
		}

		public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
		{
			var camera = Map.CameraPosition;
			double world = GoogleMap.WorldSize(camera.Zoom, Map.Density);
			var target = new LatLng(GoogleMap.Latitude(GoogleMap.Y(camera.Target.Latitude) + distanceY / world), GoogleMap.Longitude(GoogleMap.X(camera.Target.Longitude) + distanceX / world));
			Map.MoveCamera(CameraUpdateFactory.NewCameraPosition(CameraPosition.FromLatLngZoom(target, camera.Zoom)));
			return true;
		}

		public bool OnScaleBegin(ScaleGestureDetector detector) { return true; }
		public void OnScaleEnd(ScaleGestureDetector detector) { }
		public bool OnDown(MotionEvent e) { return true; }
		/// <summary>
		/// The platform's map keeps gliding after a fling, but returning false here means a fling
		/// adds nothing beyond the drag that came before it.
		/// </summary>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) { return false; }
		public void OnLongPress(MotionEvent e) { }
		public void OnShowPress(MotionEvent e) { }
		public bool OnSingleTapUp(MotionEvent e) { return false; }
	}

	public class MapFragment : Android.App.Fragment
	{
		readonly List<IOnMapReadyCallback> waiting = new List<IOnMapReadyCallback>();
		MapView mapView;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			mapView = new MapView(inflater.Context);
			foreach (var callback in waiting)
				Deliver(callback);
			waiting.Clear();
			return mapView;
		}

		/// <summary>Calls back on the UI thread once the map's view exists.</summary>
		public void GetMapAsync(IOnMapReadyCallback callback)
		{
			if (mapView == null)
				waiting.Add(callback);
			else
				Deliver(callback);
		}

		void Deliver(IOnMapReadyCallback callback)
		{
			var map = mapView.Map;
			new Handler(Looper.MainLooper).Post(() => callback.OnMapReady(map));
		}
	}

	public sealed class UiSettings : Java.Lang.Object
	{
		public bool ZoomControlsEnabled { get; set; } = true;
		public bool RotateGesturesEnabled { get; set; } = true;
		public bool MyLocationButtonEnabled { get; set; } = true;
	}

	public sealed class Projection : Java.Lang.Object
	{
		readonly GoogleMap map;

		internal Projection(GoogleMap map) { this.map = map; }

		public VisibleRegion VisibleRegion
		{
			get
			{
				map.ViewSize(out int width, out int height);
				var camera = map.CameraPosition;
				double scale = GoogleMap.WorldSize(camera.Zoom, map.Density);
				double cx = GoogleMap.X(camera.Target.Longitude) * scale, cy = GoogleMap.Y(camera.Target.Latitude) * scale;
				var southwest = new LatLng(GoogleMap.Latitude((cy + height / 2.0) / scale), GoogleMap.Longitude((cx - width / 2.0) / scale));
				var northeast = new LatLng(GoogleMap.Latitude((cy - height / 2.0) / scale), GoogleMap.Longitude((cx + width / 2.0) / scale));
				return new VisibleRegion(new LatLngBounds(southwest, northeast));
			}
		}
	}

	public sealed class CameraUpdate : Java.Lang.Object
	{
		internal Func<GoogleMap, CameraPosition> Apply;
	}

	public sealed class CameraUpdateFactory : Java.Lang.Object
	{
		public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition)
		{
			return new CameraUpdate { Apply = map => cameraPosition };
		}

		/// <summary>The camera that shows the bounds, inset by padding pixels, as large as the view allows.</summary>
		public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding)
		{
			return new CameraUpdate
			{
				Apply = map =>
				{
					map.ViewSize(out int width, out int height);
					double east = bounds.Northeast.Longitude, west = bounds.Southwest.Longitude;
					if (east < west)
						east += 360;
					double spanX = GoogleMap.X(east) - GoogleMap.X(west);
					double spanY = GoogleMap.Y(bounds.Southwest.Latitude) - GoogleMap.Y(bounds.Northeast.Latitude);
					double zoomX = spanX > 0 ? Math.Log(Math.Max(1, width - 2 * padding) / (spanX * GoogleMap.WorldSize(0, map.Density)), 2) : GoogleMap.MaxZoom;
					double zoomY = spanY > 0 ? Math.Log(Math.Max(1, height - 2 * padding) / (spanY * GoogleMap.WorldSize(0, map.Density)), 2) : GoogleMap.MaxZoom;
					float zoom = (float)Math.Max(GoogleMap.MinZoom, Math.Min(GoogleMap.MaxZoom, Math.Min(zoomX, zoomY)));
					double centerY = (GoogleMap.Y(bounds.Southwest.Latitude) + GoogleMap.Y(bounds.Northeast.Latitude)) / 2;
					double centerLon = (west + east) / 2;
					if (centerLon > 180)
						centerLon -= 360;
					return CameraPosition.FromLatLngZoom(new LatLng(GoogleMap.Latitude(centerY), centerLon), zoom);
				}
			};
		}
	}

	public sealed class GoogleMap : Java.Lang.Object
	{
		public const int MapTypeNone = 0;
		public const int MapTypeNormal = 1;
		public const int MapTypeSatellite = 2;
		public const int MapTypeTerrain = 3;
		public const int MapTypeHybrid = 4;
		internal const float MinZoom = 2, MaxZoom = 21;

		readonly MapView view;
		readonly List<Marker> markers = new List<Marker>();

		internal GoogleMap(MapView view)
		{
			this.view = view;
			UiSettings = new UiSettings();
			Projection = new Projection(this);
		}

		public int MapType { get; set; } = MapTypeNormal;
		/// <summary>
		/// On the platform, turning this on without a granted location permission throws a
		/// SecurityException; this stub stores the flag and checks no permission.
		/// </summary>
		public bool MyLocationEnabled { get; set; }
		public UiSettings UiSettings { get; }
		public Projection Projection { get; }
		public CameraPosition CameraPosition { get; private set; } = CameraPosition.FromLatLngZoom(new LatLng(0, 0), MinZoom);

		/// <summary>The markers on the map.</summary>
		public IReadOnlyList<Marker> Markers
		{
			// The platform's GoogleMap gives no list of its markers; this copy, taken under the
			// lock, exists only in the stub.
			get { lock (markers) return markers.ToList(); }
		}

		internal float Density => view.Context.Resources.DisplayMetrics.Density;

		/// <summary>The map view's size; before its first layout pass, the screen's.</summary>
		internal void ViewSize(out int width, out int height)
		{
			var metrics = view.Context.Resources.DisplayMetrics;
			width = view.Width > 0 ? view.Width : metrics.WidthPixels;
			height = view.Height > 0 ? view.Height : metrics.HeightPixels;
		}

		public Marker AddMarker(MarkerOptions options)
		{
			var marker = new Marker(this, options);
			lock (markers) markers.Add(marker);
			return marker;
		}

		internal void RemoveMarker(Marker marker)
		{
			lock (markers) markers.Remove(marker);
		}

		/// <summary>Moves the camera at once; the camera-change listeners are told on the UI thread.</summary>
		public void MoveCamera(CameraUpdate update)
		{
			var position = update.Apply(this);
			CameraPosition = CameraPosition.FromLatLngZoom(position.Target, Math.Max(MinZoom, Math.Min(MaxZoom, position.Zoom)));
			var moved = CameraPosition;
			new Handler(Looper.MainLooper).Post(() => CameraChange?.Invoke(this, new CameraChangeEventArgs(moved)));
		}

		public event EventHandler<CameraChangeEventArgs> CameraChange;

		public class CameraChangeEventArgs : EventArgs
		{
			public CameraChangeEventArgs(CameraPosition position) { Position = position; }

			public CameraPosition Position { get; }
		}

		// Web Mercator: x and y run 0..1 over the world; the world is 256 dp wide at zoom 0.
		internal static double WorldSize(float zoom, float density) { return 256 * density * Math.Pow(2, zoom); }
		internal static double X(double longitude) { return (longitude + 180) / 360; }
		internal static double Y(double latitude)
		{
			double sin = Math.Sin(Math.Max(-85.05112878, Math.Min(85.05112878, latitude)) * Math.PI / 180);
			return 0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI);
		}
		internal static double Longitude(double x)
		{
			double lon = x * 360 - 180;
			return lon - 360 * Math.Floor((lon + 180) / 360);
		}
		internal static double Latitude(double y)
		{
			y = Math.Max(0, Math.Min(1, y));
			return 90 - 360 * Math.Atan(Math.Exp((y - 0.5) * 2 * Math.PI)) / Math.PI;
		}
	}
}

namespace Android.Gms.Maps.Model
{
	public sealed class LatLng : Java.Lang.Object
	{
		/// <summary>
		/// The platform's LatLng clamps latitude to -90..90 and wraps longitude into -180..180 (so
		/// longitude 190 becomes -170); this stub keeps both values exactly as given.
		/// </summary>
		public LatLng(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		/// <summary>
		/// The platform's LatLng cannot be changed after construction; these setters let a caller
		/// change a point's coordinates in place.
		/// </summary>
		public double Latitude { get; set; }
		public double Longitude { get; set; }

		public override string ToString() { return FormattableString.Invariant($"lat/lng: ({Latitude},{Longitude})"); }
	}

	public sealed class LatLngBounds : Java.Lang.Object
	{
		/// <summary>
		/// The platform's constructor is public and throws when the southwest latitude lies north
		/// of the northeast one; this one is internal and checks nothing.
		/// </summary>
		internal LatLngBounds(LatLng southwest, LatLng northeast)
		{
			Southwest = southwest;
			Northeast = northeast;
		}

		public LatLng Southwest { get; }
		public LatLng Northeast { get; }

		public sealed class Builder : Java.Lang.Object
		{
			double south = double.PositiveInfinity, north = double.NegativeInfinity;
			double west = double.NaN, east = double.NaN;

			public Builder() { }

			public Builder Include(LatLng point)
			{
				south = Math.Min(south, point.Latitude);
				north = Math.Max(north, point.Latitude);
				double lon = point.Longitude;
				if (double.IsNaN(west))
				{
					west = east = lon;
				}
				else if (!Contains(lon))
				{
					// Widen on the side that needs the smaller step, as the platform's builder does.
					if (Mod360(west - lon) < Mod360(lon - east))
						west = lon;
					else
						east = lon;
				}
				return this;
			}

			bool Contains(double lon)
			{
				return west <= east ? west <= lon && lon <= east : west <= lon || lon <= east;
			}

			static double Mod360(double d) { return (d % 360 + 360) % 360; }

			public LatLngBounds Build()
			{
				if (double.IsNaN(west))
					throw new InvalidOperationException("no included points");
				return new LatLngBounds(new LatLng(south, west), new LatLng(north, east));
			}
		}
	}

	public sealed class VisibleRegion : Java.Lang.Object
	{
		internal VisibleRegion(LatLngBounds bounds) { LatLngBounds = bounds; }

		public LatLngBounds LatLngBounds { get; }
	}

	public sealed class CameraPosition : Java.Lang.Object
	{
		/// <summary>
		/// The platform's camera also carries bearing and tilt; this one keeps only target and
		/// zoom, so nothing here rotates or tilts the map.
		/// </summary>
		CameraPosition(LatLng target, float zoom)
		{
			Target = target;
			Zoom = zoom;
		}

		public LatLng Target { get; }
		public float Zoom { get; }

		public static CameraPosition FromLatLngZoom(LatLng target, float zoom)
		{
			return new CameraPosition(new LatLng(target.Latitude, target.Longitude), zoom);
		}
	}

	public sealed class BitmapDescriptor : Java.Lang.Object
	{
		internal BitmapDescriptor(int resourceId) { ResourceId = resourceId; }

		public int ResourceId { get; }
	}

	public sealed class BitmapDescriptorFactory : Java.Lang.Object
	{
		public static BitmapDescriptor FromResource(int resourceId) { return new BitmapDescriptor(resourceId); }
	}

	public sealed class Marker : Java.Lang.Object
	{
		readonly GoogleMap map;

		internal Marker(GoogleMap map, MarkerOptions options)
		{
			this.map = map;
			Position = new LatLng(options.Position.Latitude, options.Position.Longitude);
			Title = options.Title;
			Snippet = options.Snippet;
			Icon = options.Icon;
			IsVisible = options.IsVisible;
		}

		/// <summary>
		/// The platform's Marker lets its position, title, snippet, icon and visibility be changed
		/// after it is added; here they are fixed once the marker is created.
		/// </summary>
		public LatLng Position { get; }
		public string Title { get; }
		public string Snippet { get; }
		public BitmapDescriptor Icon { get; }
		public bool IsVisible { get; }
		public bool IsInfoWindowShown { get; private set; }

		public void Remove() { map.RemoveMarker(this); }
		public void ShowInfoWindow() { IsInfoWindowShown = true; }
	}

	public sealed class MarkerOptions : Java.Lang.Object
	{
		public MarkerOptions() { }

		internal LatLng Position { get; private set; }
		internal string Title { get; private set; }
		internal string Snippet { get; private set; }
		internal BitmapDescriptor Icon { get; private set; }
		internal bool IsVisible { get; private set; } = true;
		internal float AnchorU { get; private set; } = 0.5f;
		internal float AnchorV { get; private set; } = 1f;

		public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
		public MarkerOptions Anchor(float u, float v) { AnchorU = u; AnchorV = v; return this; }
		public MarkerOptions SetTitle(string title) { Title = title; return this; }
		public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
		public MarkerOptions InvokeIcon(BitmapDescriptor icon) { Icon = icon; return this; }
		public MarkerOptions Visible(bool visible) { IsVisible = visible; return this; }
	}
}

namespace Plugin.CurrentActivity
{
	public interface ICurrentActivity
	{
		Activity Activity { get; set; }
		void Init(Activity activity, Bundle bundle);
	}

	/// <summary>Keeps the activity now in front, following every activity that resumes after Init.</summary>
	sealed class CurrentActivityImplementation : ICurrentActivity
	{
		bool following;

		public Activity Activity { get; set; }

		public void Init(Activity activity, Bundle bundle)
		{
			Activity = activity;
			if (following || Application.Current == null)
				return;
			following = true;
			Application.Current.ActivityResumed += a => Activity = a;
		}
	}

	public static class CrossCurrentActivity
	{
		static readonly ICurrentActivity current = new CurrentActivityImplementation();

		public static ICurrentActivity Current => current;
	}
}

namespace Plugin.Permissions.Abstractions
{
	public enum Permission
	{
		Unknown = 0,
		Calendar = 1,
		Camera = 2,
		Contacts = 3,
		Location = 4,
	}

	public enum PermissionStatus
	{
		Denied = 0,
		Disabled = 1,
		Granted = 2,
		Restricted = 3,
		Unknown = 4,
	}

	public interface IPermissions
	{
		Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
		Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
		Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
	}
}

namespace Plugin.Permissions
{
	using Plugin.Permissions.Abstractions;

	/// <summary>
	/// The app's runtime permissions. Nothing is granted at first; a request is answered by the user with
	/// <see cref="UserAnswer"/> (set by the host; granting by default) and the answer is kept.
	/// </summary>
	public sealed class PermissionsImplementation : IPermissions
	{
		readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();
		readonly HashSet<Permission> deniedOnce = new HashSet<Permission>();

		public PermissionStatus UserAnswer { get; set; } = PermissionStatus.Granted;

		public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
		{
			lock (statuses)
				return Task.FromResult(statuses.TryGetValue(permission, out var s) ? s : PermissionStatus.Denied);
		}

		public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
		{
			lock (statuses)
				return Task.FromResult(deniedOnce.Contains(permission));
		}

		public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
		{
			var results = new Dictionary<Permission, PermissionStatus>();
			lock (statuses)
				foreach (var p in permissions)
				{
					if (!statuses.TryGetValue(p, out var s) || s != PermissionStatus.Granted)
					{
						s = UserAnswer;
						statuses[p] = s;
						if (s != PermissionStatus.Granted)
							deniedOnce.Add(p);
					}
					results[p] = s;
				}
			return Task.FromResult(results);
		}
	}

	public static class CrossPermissions
	{
		static readonly PermissionsImplementation current = new PermissionsImplementation();

		public static IPermissions Current => current;
	}
}
