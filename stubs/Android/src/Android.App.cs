// Stands in for Android.App of Mono.Android and for the platform's activity and service managers:
// the manifest attributes, Application (the host's hook: it starts the MainLauncher activity, keeps the
// activity stack, binds [Service] classes by their [IntentFilter] action and keeps what the screen shows:
// toasts, dialogs, popup menus and intents for other apps), Activity and Fragment lifecycles,
// FragmentManager transactions, the ActionBar with tabs, dialogs, notifications and search.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public string Icon { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		/// <summary>
		/// Only actions are kept here. Mono.Android's IntentFilterAttribute also takes categories
		/// and data filters.
		/// </summary>
		public IntentFilterAttribute(string[] actions) { Actions = actions; }

		public string[] Actions { get; }
	}

	public enum Result
	{
		Canceled = 0,
		Ok = -1,
		FirstUser = 1,
	}

	public enum ActionBarNavigationMode
	{
		Standard = 0,
		List = 1,
		Tabs = 2,
	}

	public enum FragmentTransit
	{
		None = 0,
		FragmentOpen = 4097,
		FragmentFade = 4099,
	}

	[Flags]
	public enum PopBackStackFlags
	{
		Inclusive = 1,
	}

	[Flags]
	public enum NotificationFlags
	{
		Ongoing = 2,
		NoClear = 32,
	}

	[Flags]
	public enum PendingIntentFlags { }

	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}

	/// <summary>
	/// The app's process on the device. The host sets the app assembly and folders and calls
	/// <see cref="Start"/>, then runs <see cref="Looper.MainLooper"/>; everything the platform would do
	/// (activity transitions, service binding, fragment transactions, layout passes) runs as messages on
	/// that looper, the UI thread.
	/// </summary>
	public class Application : ContextWrapper
	{
		sealed class ActivityRecord
		{
			public Activity Activity;
			public Intent Intent;
			public int RequestCode = -1;
			public ActivityRecord ResultTo;
			public Bundle SavedState;
			public bool NeedsRelaunch;
			public readonly List<(int Code, Result Result, Intent Data)> PendingResults = new List<(int, Result, Intent)>();
		}

		sealed class ServiceRecord
		{
			public Service Service;
			public IBinder Binder;
			public ComponentName Name;
			public readonly List<IServiceConnection> Connections = new List<IServiceConnection>();
		}

		sealed class DevicePackageManager : PackageManager
		{
			/// <summary>
			/// The flags are ignored. An intent without a component resolves here only through
			/// OutsideAppActions and never to the app's own activities, whereas Android's package
			/// manager also matches it against their intent filters.
			/// </summary>
			public override IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
			{
				var list = new List<ResolveInfo>();
				if (intent.Component != null)
				{
					if (intent.Component.Type != null)
						list.Add(new ResolveInfo(intent.Component));
				}
				else if (intent.Action != null && Current.OutsideAppActions.Contains(intent.Action))
					list.Add(new ResolveInfo(new ComponentName("outside.app", intent.Action)));
				return list;
			}
		}

		/// <summary>The app's .NET assembly (holding its activities, services and Resource class).</summary>
		public static Assembly AppAssembly { get; set; }
		/// <summary>The app's Resources folder (values/, layout/, menu/, drawable/, xml/ ...).</summary>
		public static string ResourceDirectory { get; set; }
		/// <summary>The device storage of the app: files/ and shared_prefs/ live here.</summary>
		public static string DataDirectory { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "android-data");
		public static string AppPackageName { get; set; }

		public static Application Current { get; private set; }

		readonly List<ActivityRecord> stack = new List<ActivityRecord>();
		readonly Dictionary<Type, ServiceRecord> services = new Dictionary<Type, ServiceRecord>();
		readonly Handler ui = new Handler(Looper.MainLooper);
		readonly object shown = new object();
		readonly List<Toast> toasts = new List<Toast>();
		readonly List<Dialog> dialogs = new List<Dialog>();
		readonly List<Intent> outsideIntents = new List<Intent>();
		Android.Content.Res.Resources resources;

		internal readonly PackageManager PackageManagerInstance = new DevicePackageManager();
		internal readonly ContentResolver Resolver = new ContentResolver();
		internal readonly Android.Views.InputMethods.InputMethodManager InputMethods = new Android.Views.InputMethods.InputMethodManager();
		internal readonly SearchManager SearchManagerInstance = new SearchManager();
		public NotificationManager Notifications { get; } = new NotificationManager();
		/// <summary>
		/// A fixed screen of 720 by 1280 pixels at density 2, not read from a display as on a
		/// device. Rotate swaps the two sizes, giving 1280 by 720 in landscape.
		/// </summary>
		public Android.Util.DisplayMetrics Metrics { get; } = new Android.Util.DisplayMetrics { WidthPixels = 720, HeightPixels = 1280, Density = 2f };

		/// <summary>Actions that other apps on the device handle (a browser and file viewers by default).</summary>
		public ISet<string> OutsideAppActions { get; } = new HashSet<string> { Intent.ActionView };

		internal event Action<Activity> ActivityResumed;

		/// <summary>
		/// Sets up the app process and queues the start of the activity marked MainLauncher. Run the
		/// main looper afterwards to let it come up.
		/// </summary>
		public static Application Start(Assembly app, string resourceDirectory = null, string dataDirectory = null)
		{
			AppAssembly = app ?? throw new ArgumentNullException(nameof(app));
			if (resourceDirectory != null)
				ResourceDirectory = resourceDirectory;
			if (dataDirectory != null)
				DataDirectory = dataDirectory;
			if (AppPackageName == null)
				AppPackageName = app.GetName().Name.ToLowerInvariant();
			if (ResourceDirectory == null)
				ResourceDirectory = FindResourceDirectory(app);
			Directory.CreateDirectory(DataDirectory);

			var application = new Application();
			Current = application;
			application.ui.Post(() =>
			{
				// Content providers come up before any activity, as in the platform's app start.
				foreach (var type in AppTypes().Where(t => typeof(ContentProvider).IsAssignableFrom(t) && !t.IsAbstract))
				{
					var attribute = type.GetCustomAttribute<ContentProviderAttribute>();
					if (attribute == null)
						continue;
					var provider = (ContentProvider)Activator.CreateInstance(type);
					provider.Context = application;
					foreach (var authority in attribute.Authorities)
						application.Resolver.Add(authority, provider);
					provider.OnCreate();
				}
				var main = AppTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) &&
					t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
					?? throw new ActivityNotFoundException("No activity with MainLauncher = true in " + app.GetName().Name);
				application.StartActivity(application, new Intent(Intent.ActionMain) { Component = new ComponentName(application, main) }, -1);
			});
			return application;
		}

		/// <summary>A "Resources" folder next to the app's assembly or in a folder above it.</summary>
		static string FindResourceDirectory(Assembly app)
		{
			var starts = new[] { Path.GetDirectoryName(app.Location), Directory.GetCurrentDirectory() };
			foreach (var start in starts.Where(s => !string.IsNullOrEmpty(s)))
				for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					string candidate = Path.Combine(dir.FullName, "Resources");
					if (Directory.Exists(Path.Combine(candidate, "values")))
						return candidate;
				}
			return null;
		}

		static IEnumerable<Type> AppTypes()
		{
			try { return AppAssembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}

		public override Android.Content.Res.Resources Resources
		{
			get
			{
				if (resources == null)
					resources = new Android.Content.Res.Resources(new Android.Content.Res.ResourceTable(
						Android.Content.Res.ResourceTable.FindResourceClass(AppAssembly), ResourceDirectory));
				return resources;
			}
		}

		System.Xml.Linq.XElement manifest;

		/// <summary>The app's manifest (Properties/AndroidManifest.xml beside the resources folder), or null.</summary>
		internal System.Xml.Linq.XElement Manifest
		{
			get
			{
				if (manifest == null && ResourceDirectory != null)
				{
					string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(ResourceDirectory)), "Properties", "AndroidManifest.xml");
					if (File.Exists(file))
						manifest = System.Xml.Linq.XDocument.Load(file).Root;
				}
				return manifest;
			}
		}

		/// <summary>The app's label from its manifest (what an activity without a label of its own shows).</summary>
		internal string Label => Manifest?.Element("application")?.Attribute(Android.Content.Res.ResourceTable.AndroidNs + "label")?.Value;

		/// <summary>"port" or "land".</summary>
		public string Orientation => Metrics.WidthPixels > Metrics.HeightPixels ? "land" : "port";

		// ---------------- what the screen shows ----------------

		/// <summary>The activity stack, bottom first.</summary>
		public IReadOnlyList<Activity> Activities
		{
			get { lock (shown) return stack.Select(r => r.Activity).ToList(); }
		}

		public Activity TopActivity
		{
			get { lock (shown) return stack.Count > 0 ? stack[stack.Count - 1].Activity : null; }
		}

		/// <summary>Every toast shown, oldest first.</summary>
		public IReadOnlyList<Toast> Toasts
		{
			get { lock (shown) return toasts.ToList(); }
		}

		/// <summary>Dialogs now showing, the frontmost last.</summary>
		public IReadOnlyList<Dialog> Dialogs
		{
			get { lock (shown) return dialogs.ToList(); }
		}

		/// <summary>The popup menu now showing, or null.</summary>
		public PopupMenu PopupMenu { get; internal set; }

		/// <summary>Intents handed to other apps (web pages, file viewers), oldest first.</summary>
		public IReadOnlyList<Intent> OutsideIntents
		{
			get { lock (shown) return outsideIntents.ToList(); }
		}

		internal void AddToast(Toast toast) { lock (shown) toasts.Add(toast); }
		internal void AddDialog(Dialog dialog) { lock (shown) if (!dialogs.Contains(dialog)) dialogs.Add(dialog); }
		internal void RemoveDialog(Dialog dialog) { lock (shown) dialogs.Remove(dialog); }

		// ---------------- what the user does ----------------

		/// <summary>The back key: closes a popup, dialog or action mode, else tells the top activity.</summary>
		public void Back()
		{
			ui.Post(() =>
			{
				if (PopupMenu != null)
				{
					PopupMenu.Dismiss();
					return;
				}
				var dialog = Dialogs.LastOrDefault();
				if (dialog != null)
				{
					dialog.Cancel();
					return;
				}
				var top = TopActivity;
				if (top == null)
					return;
				if (top.CurrentActionMode != null)
				{
					top.CurrentActionMode.Finish();
					return;
				}
				top.OnBackPressed();
			});
		}

		/// <summary>Turns the device: width and height swap and the top activity is recreated.</summary>
		public void Rotate()
		{
			ui.Post(() =>
			{
				int w = Metrics.WidthPixels;
				Metrics.WidthPixels = Metrics.HeightPixels;
				Metrics.HeightPixels = w;
				ActivityRecord top;
				lock (shown)
				{
					foreach (var r in stack)
						r.NeedsRelaunch = true;
					top = stack.LastOrDefault();
				}
				if (top != null)
					Relaunch(top);
			});
		}

		/// <summary>
		/// Submits a search from the system search UI: an ACTION_SEARCH intent with extra "query" goes to the
		/// top activity when it is searchable. Returns false when it is not.
		/// </summary>
		public bool Search(string query)
		{
			var top = TopActivity;
			var info = top == null ? null : SearchManagerInstance.GetSearchableInfo(top.ComponentName);
			if (info == null)
				return false;
			top.SearchRequested = false;
			SubmitSearch(info, query);
			return true;
		}

		internal void SubmitSearch(SearchableInfo info, string query)
		{
			var intent = new Intent(Intent.ActionSearch) { Component = info.Component };
			intent.PutExtra(SearchManager.Query, query);
			StartActivity(this, intent, -1);
		}

		// ---------------- activity manager ----------------

		internal void Post(Action action) { ui.Post(action); }

		internal void RunOnUiThread(Action action)
		{
			if (Looper.MainLooper.IsCurrentThread)
				action();
			else
				ui.Post(action);
		}

		ActivityRecord RecordOf(Activity activity)
		{
			lock (shown) return stack.FirstOrDefault(r => r.Activity == activity);
		}

		internal void StartActivity(Context from, Intent intent, int requestCode)
		{
			// An implicit intent never reaches the app's own activities here, even one whose
			// intent filter lists its action. On Android the manifest's filters would resolve it,
			// where this code throws ActivityNotFoundException.
			var type = intent.Component?.Type;
			if (type == null)
			{
				if (intent.Component == null && intent.Action != null && OutsideAppActions.Contains(intent.Action))
				{
					lock (shown) outsideIntents.Add(intent);
					return;
				}
				throw new ActivityNotFoundException("No Activity found to handle " + intent);
			}
			if (!typeof(Activity).IsAssignableFrom(type))
				throw new ActivityNotFoundException("Unable to find explicit activity class " + type.FullName);
			var caller = from is Activity a ? RecordOf(a) : null;
			ui.Post(() => Launch(type, intent, requestCode, caller));
		}

		void Launch(Type type, Intent intent, int requestCode, ActivityRecord caller)
		{
			var mode = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? LaunchMode.Multiple;
			ActivityRecord top, existing = null;
			lock (shown)
			{
				top = stack.LastOrDefault();
				// SingleInstance is handled the same as SingleTask, on the one shared stack,
				// whereas on Android such an activity runs alone in a task of its own.
				if (mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance)
					existing = stack.LastOrDefault(r => r.Activity.GetType() == type);
				else if (mode == LaunchMode.SingleTop && top != null && top.Activity.GetType() == type)
					existing = top;
			}

			if (existing != null)
			{
				if (top.Activity.State == Activity.LifecycleState.Resumed)
					top.Activity.PerformPause();
				List<ActivityRecord> above;
				lock (shown) above = stack.Skip(stack.IndexOf(existing) + 1).ToList();
				foreach (var r in Enumerable.Reverse(above))
				{
					r.Activity.IsFinishing = true;
					Remove(r);
				}
				existing.Activity.NewIntent(intent);
				BringBack(existing);
				return;
			}

			if (top != null && top.Activity.State == Activity.LifecycleState.Resumed)
				top.Activity.PerformPause();

			var record = new ActivityRecord { Intent = intent, RequestCode = requestCode, ResultTo = requestCode >= 0 ? caller : null };
			record.Activity = (Activity)Activator.CreateInstance(type);
			lock (shown) stack.Add(record);
			record.Activity.Attach(intent, null);
			record.Activity.PerformCreate(null);
			record.Activity.PerformStart();
			record.Activity.PerformResume();
			ActivityResumed?.Invoke(record.Activity);

			if (top != null && top.Activity.State == Activity.LifecycleState.Paused)
			{
				top.SavedState = top.Activity.PerformSaveInstanceState();
				top.Activity.PerformStop();
			}
		}

		/// <summary>Makes a stopped or paused activity that is on top again visible and resumed.</summary>
		void BringBack(ActivityRecord record)
		{
			if (record.NeedsRelaunch)
			{
				Relaunch(record);
				return;
			}
			if (record.Activity.State == Activity.LifecycleState.Stopped)
				record.Activity.PerformStart();
			DeliverResults(record);
			record.Activity.PerformResume();
			ActivityResumed?.Invoke(record.Activity);
		}

		void DeliverResults(ActivityRecord record)
		{
			foreach (var result in record.PendingResults.ToList())
				record.Activity.DeliverResult(result.Code, result.Result, result.Data);
			record.PendingResults.Clear();
		}

		void Remove(ActivityRecord record)
		{
			var activity = record.Activity;
			if (activity.State == Activity.LifecycleState.Resumed)
				activity.PerformPause();
			if (activity.State == Activity.LifecycleState.Paused)
				activity.PerformStop();
			lock (shown) stack.Remove(record);
			if (record.ResultTo != null)
				record.ResultTo.PendingResults.Add((record.RequestCode, activity.ResultCode, activity.ResultData));
			if (activity.State != Activity.LifecycleState.Destroyed)
				activity.PerformDestroy();
		}

		internal void Finish(Activity activity)
		{
			ui.Post(() =>
			{
				var record = RecordOf(activity);
				if (record == null)
					return;
				bool wasTop = TopActivity == activity;
				if (wasTop && activity.State == Activity.LifecycleState.Resumed)
					activity.PerformPause();
				lock (shown) stack.Remove(record);
				if (record.ResultTo != null)
					record.ResultTo.PendingResults.Add((record.RequestCode, activity.ResultCode, activity.ResultData));
				ActivityRecord next;
				lock (shown) next = stack.LastOrDefault();
				if (wasTop && next != null)
					BringBack(next);
				if (activity.State == Activity.LifecycleState.Paused)
					activity.PerformStop();
				if (activity.State != Activity.LifecycleState.Destroyed)
					activity.PerformDestroy();
			});
		}

		/// <summary>Recreates an activity after a configuration change, handing over its saved state and
		/// its retained non-configuration instance.</summary>
		void Relaunch(ActivityRecord record)
		{
			record.NeedsRelaunch = false;
			var old = record.Activity;
			bool resume = TopActivity == old;
			Bundle saved = record.SavedState;
			if (old.State == Activity.LifecycleState.Resumed)
				old.PerformPause();
			if (old.State == Activity.LifecycleState.Paused)
			{
				saved = old.PerformSaveInstanceState();
				old.PerformStop();
			}
			var retained = old.OnRetainNonConfigurationInstance();
			old.PerformDestroy();

			var fresh = (Activity)Activator.CreateInstance(old.GetType());
			record.Activity = fresh;
			fresh.Attach(record.Intent, retained);
			fresh.ResultCode = old.ResultCode;
			fresh.ResultData = old.ResultData;
			fresh.PerformCreate(saved);
			fresh.PerformStart();
			if (resume)
			{
				DeliverResults(record);
				fresh.PerformResume();
				ActivityResumed?.Invoke(fresh);
			}
			else
			{
				fresh.PerformStop();
			}
		}

		// ---------------- services ----------------

		internal bool BindService(Intent intent, IServiceConnection conn, Bind flags)
		{
			var type = intent.Component?.Type;
			if (type == null && intent.Action != null && (intent.Package == null || intent.Package == AppPackageName))
				type = AppTypes().FirstOrDefault(t => typeof(Service).IsAssignableFrom(t) &&
					t.GetCustomAttribute<ServiceAttribute>() != null &&
					t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions != null && f.Actions.Contains(intent.Action)));
			if (type == null || !typeof(Service).IsAssignableFrom(type))
				return false;
			ui.Post(() =>
			{
				if (!services.TryGetValue(type, out var record))
				{
					if ((flags & Bind.AutoCreate) == 0)
						return;
					record = new ServiceRecord { Name = new ComponentName(this, type) };
					record.Service = (Service)Activator.CreateInstance(type);
					services[type] = record;
					record.Service.OnCreate();
				}
				if (record.Binder == null)
					record.Binder = record.Service.OnBind(intent);
				record.Connections.Add(conn);
				conn.OnServiceConnected(record.Name, record.Binder);
			});
			return true;
		}

		internal void UnbindService(IServiceConnection conn)
		{
			ui.Post(() =>
			{
				foreach (var kv in services.ToList())
				{
					if (!kv.Value.Connections.Remove(conn) || kv.Value.Connections.Count > 0)
						continue;
					services.Remove(kv.Key);
					kv.Value.Service.OnDestroy();
				}
			});
		}
	}

	public class Activity : ContextThemeWrapper
	{
		internal enum LifecycleState { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

		const string FragmentsKey = "android:fragments";

		FragmentManagerImpl fragments;
		DecorView decor;
		ActionBar actionBar;
		bool menuRebuildPosted;

		internal LifecycleState State { get; private set; }
		internal Result ResultCode { get; set; }
		internal Intent ResultData { get; set; }

		public Activity() { }

		internal void Attach(Intent intent, Java.Lang.Object lastNonConfigurationInstance)
		{
			Intent = intent;
			LastNonConfigurationInstance = lastNonConfigurationInstance;
			fragments = new FragmentManagerImpl(this);
			actionBar = new ActionBar(this);
			var label = GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
			actionBar.Title = Resources.Table.ResolveText(label ?? Application.Current.Label ?? GetType().Name);
		}

		// ---- lifecycle, driven by Application ----
		internal void PerformCreate(Bundle saved)
		{
			OnCreate(saved);
			State = LifecycleState.Created;
			fragments.DispatchState(FragmentState.ActivityCreated);
		}

		internal void PerformStart()
		{
			fragments.ExecutePendingTransactions();
			OnStart();
			State = LifecycleState.Started;
			fragments.DispatchState(FragmentState.Started);
			decor?.RequestLayout();
		}

		internal void PerformResume()
		{
			OnResume();
			State = LifecycleState.Resumed;
			fragments.DispatchState(FragmentState.Resumed);
			fragments.ExecutePendingTransactions();
			if (OptionsMenu == null)
				InvalidateOptionsMenu();
		}

		internal void PerformPause()
		{
			fragments.DispatchState(FragmentState.Started);
			OnPause();
			State = LifecycleState.Paused;
		}

		internal Bundle PerformSaveInstanceState()
		{
			var outState = new Bundle();
			OnSaveInstanceState(outState);
			return outState;
		}

		internal void PerformStop()
		{
			fragments.DispatchState(FragmentState.Stopped);
			OnStop();
			State = LifecycleState.Stopped;
			decor?.ReleaseSurfaces();
		}

		internal void PerformDestroy()
		{
			CurrentActionMode?.Finish();
			fragments.DispatchState(FragmentState.Initializing);
			OnDestroy();
			State = LifecycleState.Destroyed;
			decor?.ReleaseSurfaces();
		}

		internal void NewIntent(Intent intent)
		{
			OnNewIntent(intent);
		}

		internal void DeliverResult(int requestCode, Result resultCode, Intent data)
		{
			OnActivityResult(requestCode, resultCode, data);
		}

		// ---- overridable lifecycle ----
		protected virtual void OnCreate(Bundle savedInstanceState)
		{
			if (savedInstanceState != null && savedInstanceState.GetBundle(FragmentsKey) is Bundle state)
				fragments.RestoreAllState(state);
			fragments.DispatchState(FragmentState.Created);
		}

		protected virtual void OnStart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }

		protected virtual void OnSaveInstanceState(Bundle outState)
		{
			outState.PutBundle(FragmentsKey, fragments.SaveAllState());
		}

		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data) { }
		public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }
		public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }

		public virtual void OnBackPressed()
		{
			if (!fragments.PopBackStackImmediate(null, 0))
				Finish();
		}

		public virtual Java.Lang.Object OnRetainNonConfigurationInstance() { return null; }

		/// <summary>Opens the system search UI; the host then submits it with Application.Search.</summary>
		public virtual bool OnSearchRequested()
		{
			SearchRequested = true;
			return true;
		}

		/// <summary>True once the search UI was asked for (the host shows it).</summary>
		public bool SearchRequested { get; internal set; }

		// ---- state ----
		public virtual Intent Intent { get; set; }
		public virtual FragmentManager FragmentManager => fragments;
		public virtual ActionBar ActionBar => actionBar;
		public virtual MenuInflater MenuInflater => new MenuInflater(this);
		public virtual LayoutInflater LayoutInflater => new LayoutInflater(this);
		public virtual Java.Lang.Object LastNonConfigurationInstance { get; private set; }
		public virtual ComponentName ComponentName => new ComponentName(this, GetType());
		public bool IsFinishing { get; internal set; }

		/// <summary>The options menu as last built by OnCreateOptionsMenu (null when it declined one).</summary>
		public IMenu OptionsMenu { get; private set; }

		/// <summary>The contextual action mode now showing, or null.</summary>
		public ActionMode CurrentActionMode { get; internal set; }

		/// <summary>The window's root view (holds the content view), or null before SetContentView.</summary>
		public ViewGroup Window => decor;

		internal bool IsVisibleOnScreen => State == LifecycleState.Started || State == LifecycleState.Resumed || State == LifecycleState.Paused;

		// ---- calls ----
		public virtual void SetContentView(int layoutResID)
		{
			var content = EnsureDecor();
			content.RemoveAllViews();
			LayoutInflater.Inflate(layoutResID, content, true);
		}

		public virtual void SetContentView(View view)
		{
			var content = EnsureDecor();
			content.RemoveAllViews();
			content.AddView(view);
		}

		internal ViewGroup EnsureDecor()
		{
			if (decor == null)
			{
				decor = new DecorView(this);
				decor.AddView(new FrameLayout(this) { Id = Android.Resource.Id.Content });
			}
			return (ViewGroup)decor.GetChildAt(0);
		}

		public virtual View FindViewById(int id)
		{
			return decor?.FindViewById(id);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)FindViewById(id);
		}

		public virtual void InvalidateOptionsMenu()
		{
			if (menuRebuildPosted)
				return;
			menuRebuildPosted = true;
			Application.Current.Post(() =>
			{
				menuRebuildPosted = false;
				if (State == LifecycleState.Destroyed)
					return;
				var menu = new Menu(this, OnOptionsItemSelected);
				OptionsMenu = OnCreateOptionsMenu(menu) ? menu : null;
			});
		}

		public override void StartActivity(Intent intent)
		{
			Application.Current.StartActivity(this, intent, -1);
		}

		public virtual void StartActivityForResult(Intent intent, int requestCode)
		{
			Application.Current.StartActivity(this, intent, requestCode);
		}

		public void SetResult([Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public virtual void Finish()
		{
			IsFinishing = true;
			Application.Current.Finish(this);
		}

		public void RunOnUiThread(Action action)
		{
			Application.Current.RunOnUiThread(action);
		}

		public ActionMode StartActionMode(ActionMode.ICallback callback)
		{
			CurrentActionMode?.Finish();
			var mode = new ActionMode(this, callback);
			if (!callback.OnCreateActionMode(mode, mode.Menu))
				return null;
			callback.OnPrepareActionMode(mode, mode.Menu);
			CurrentActionMode = mode;
			return mode;
		}
	}

	/// <summary>The root of an activity's window.</summary>
	sealed class DecorView : FrameLayout
	{
		public DecorView(Activity activity) : base(activity)
		{
			Activity = activity;
			WindowTokenBinder = new Android.OS.Binder();
		}

		public Activity Activity { get; }
		public Android.OS.Binder WindowTokenBinder { get; }

		bool traversalPosted, inTraversal;

		internal void ScheduleTraversal()
		{
			if (traversalPosted || inTraversal)
				return;
			traversalPosted = true;
			Application.Current.Post(Traverse);
		}

		/// <summary>The layout pass: sizes the window to the screen, lays out the tree (list views fetch
		/// their rows), and creates or destroys surfaces as views are shown or hidden.</summary>
		void Traverse()
		{
			traversalPosted = false;
			if (!Activity.IsVisibleOnScreen)
				return;
			inTraversal = true;
			try
			{
				var metrics = Application.Current.Metrics;
				Layout(0, 0, metrics.WidthPixels, metrics.HeightPixels);
				UpdateSurfaces(true);
			}
			finally
			{
				inTraversal = false;
			}
		}

		internal void ReleaseSurfaces()
		{
			UpdateSurfaces(false);
		}
	}

	public class ListActivity : Activity
	{
		ListView list;

		public virtual ListView ListView
		{
			get
			{
				if (list == null)
				{
					var content = EnsureDecor();
					list = content.FindViewById(Android.Resource.Id.List) as ListView;
					if (list == null)
					{
						list = new ListView(this) { Id = Android.Resource.Id.List };
						content.RemoveAllViews();
						content.AddView(list);
					}
					list.ItemClick += (s, e) => OnListItemClick(list, e.View, e.Position, e.Id);
				}
				return list;
			}
		}

		public virtual IListAdapter ListAdapter
		{
			get { return ListView.Adapter; }
			set { ListView.Adapter = value; }
		}

		protected virtual void OnListItemClick(ListView l, View v, int position, long id) { }
	}

	// ---------------- fragments ----------------

	enum FragmentState { Initializing = 0, Created = 1, ActivityCreated = 2, Stopped = 3, Started = 4, Resumed = 5 }

	public class Fragment : Java.Lang.Object
	{
		internal FragmentState State;
		internal Activity Host;
		internal FragmentManagerImpl Manager;
		internal int ContainerId;
		internal string FragmentTag;
		internal bool Added, Detached, Hidden;
		internal Bundle SavedState;
		View view;

		public Fragment() { }

		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) { return null; }
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroy() { }
		public virtual void OnSaveInstanceState(Bundle outState) { }

		public Bundle Arguments { get; set; }
		public Activity Activity => Host;
		public virtual View View => view;
		internal View ViewInternal { get => view; set => view = value; }
		public int Id => ContainerId;
		public string Tag => FragmentTag;
		public bool IsAdded => Host != null && Added;
		public bool IsResumed => State == FragmentState.Resumed;
		public bool IsHidden => Hidden;
		public bool IsDetached => Detached;
		public bool IsVisible => IsAdded && !Hidden && view != null && view.WindowToken != null && view.Visibility == ViewStates.Visible;

		public Android.Content.Res.Resources Resources =>
			(Host ?? throw new InvalidOperationException("Fragment " + GetType().Name + " not attached to Activity")).Resources;

		public FragmentManager FragmentManager => Manager;

		public virtual void StartActivity(Intent intent)
		{
			(Host ?? throw new InvalidOperationException("Fragment " + GetType().Name + " not attached to Activity")).StartActivity(intent);
		}
	}

	public abstract class FragmentManager : Java.Lang.Object
	{
		public abstract Fragment FindFragmentById(int id);
		public abstract Fragment FindFragmentByTag(string tag);
		public T FindFragmentById<T>(int id) where T : Fragment { return (T)FindFragmentById(id); }
		public T FindFragmentByTag<T>(string tag) where T : Fragment { return (T)FindFragmentByTag(tag); }
		public abstract FragmentTransaction BeginTransaction();
		public abstract int BackStackEntryCount { get; }
		public abstract bool PopBackStackImmediate(string name, [Android.Runtime.GeneratedEnum] PopBackStackFlags flags);
		public abstract bool ExecutePendingTransactions();
		/// <summary>The fragments now added (not a platform member: the host shows them).</summary>
		public abstract IReadOnlyList<Fragment> Fragments { get; }
	}

	sealed class FragmentManagerImpl : FragmentManager
	{
		readonly Activity activity;
		readonly List<Fragment> active = new List<Fragment>();
		readonly List<FragmentTransactionImpl> pending = new List<FragmentTransactionImpl>();
		FragmentState state;
		bool execPosted;

		public FragmentManagerImpl(Activity activity) { this.activity = activity; }

		public override Fragment FindFragmentById(int id)
		{
			return active.LastOrDefault(f => f.Added && f.ContainerId == id) ?? active.LastOrDefault(f => f.ContainerId == id);
		}

		public override Fragment FindFragmentByTag(string tag)
		{
			if (tag == null)
				return null;
			return active.LastOrDefault(f => f.Added && f.FragmentTag == tag) ?? active.LastOrDefault(f => f.FragmentTag == tag);
		}

		public override FragmentTransaction BeginTransaction() { return new FragmentTransactionImpl(this); }

		// No transaction is put on the back stack here (the app never asks for it), so it stays empty.
		public override int BackStackEntryCount => 0;

		public override IReadOnlyList<Fragment> Fragments => active.Where(f => f.Added).ToList();

		/// <summary>
		/// Only runs pending transactions and returns false. On Android it pops the top back-stack
		/// entry, or the one named, and returns true when something was popped.
		/// </summary>
		public override bool PopBackStackImmediate(string name, PopBackStackFlags flags)
		{
			ExecutePendingTransactions();
			return false;
		}

		internal void Enqueue(FragmentTransactionImpl transaction)
		{
			pending.Add(transaction);
			if (execPosted)
				return;
			execPosted = true;
			Application.Current.Post(() =>
			{
				execPosted = false;
				ExecutePendingTransactions();
			});
		}

		public override bool ExecutePendingTransactions()
		{
			bool any = false;
			while (pending.Count > 0)
			{
				var t = pending[0];
				pending.RemoveAt(0);
				t.Run();
				any = true;
			}
			return any;
		}

		// ---- operations ----
		internal void Add(Fragment f, int containerId, string tag)
		{
			if (f.Added)
				throw new InvalidOperationException("Fragment already added: " + f.GetType().Name);
			f.Host = activity;
			f.Manager = this;
			f.ContainerId = containerId;
			if (tag != null)
				f.FragmentTag = tag;
			f.Added = true;
			if (!active.Contains(f))
				active.Add(f);
			MoveToState(f, state);
		}

		internal void Remove(Fragment f)
		{
			if (!active.Contains(f))
				return;
			f.Added = false;
			MoveToState(f, FragmentState.Initializing);
			active.Remove(f);
			f.Host = null;
		}

		internal void Replace(int containerId, Fragment f)
		{
			foreach (var old in active.Where(o => o.ContainerId == containerId && o.Added && o != f).ToList())
				Remove(old);
			Add(f, containerId, null);
		}

		internal void Detach(Fragment f)
		{
			if (f.Detached)
				return;
			f.Detached = true;
			MoveToState(f, FragmentState.Created);
		}

		internal void Attach(Fragment f)
		{
			if (!f.Detached)
				return;
			f.Detached = false;
			MoveToState(f, state);
		}

		internal void SetHidden(Fragment f, bool hidden)
		{
			f.Hidden = hidden;
			if (f.ViewInternal != null)
				f.ViewInternal.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
		}

		// ---- states ----
		/// <summary>Moves every fragment to the activity's new state, then runs the transactions their
		/// callbacks committed meanwhile, as the platform's fragment manager does.</summary>
		internal void DispatchState(FragmentState newState)
		{
			state = newState;
			foreach (var f in active.ToList())
				MoveToState(f, newState);
			ExecutePendingTransactions();
		}

		void MoveToState(Fragment f, FragmentState target)
		{
			if (f.Detached && target > FragmentState.Created)
				target = FragmentState.Created;
			while (f.State < target)
			{
				switch (f.State)
				{
					case FragmentState.Initializing:
						f.State = FragmentState.Created;
						f.OnCreate(f.SavedState);
						break;
					case FragmentState.Created:
						CreateView(f);
						f.State = FragmentState.ActivityCreated;
						f.OnActivityCreated(f.SavedState);
						f.SavedState = null;
						break;
					case FragmentState.ActivityCreated:
						f.State = FragmentState.Stopped;
						break;
					case FragmentState.Stopped:
						f.State = FragmentState.Started;
						f.OnStart();
						break;
					case FragmentState.Started:
						f.State = FragmentState.Resumed;
						f.OnResume();
						break;
				}
			}
			while (f.State > target)
			{
				switch (f.State)
				{
					case FragmentState.Resumed:
						f.State = FragmentState.Started;
						f.OnPause();
						break;
					case FragmentState.Started:
						f.State = FragmentState.Stopped;
						f.OnStop();
						break;
					case FragmentState.Stopped:
						f.State = FragmentState.ActivityCreated;
						break;
					case FragmentState.ActivityCreated:
						var v = f.ViewInternal;
						if (v?.Parent is ViewGroup parent)
							parent.RemoveView(v);
						f.ViewInternal = null;
						f.State = FragmentState.Created;
						break;
					case FragmentState.Created:
						f.State = FragmentState.Initializing;
						f.OnDestroy();
						break;
				}
			}
		}

		void CreateView(Fragment f)
		{
			ViewGroup container = null;
			if (f.ContainerId != 0)
			{
				container = activity.FindViewById(f.ContainerId) as ViewGroup;
				if (container == null)
					throw new ArgumentException("No view found for id 0x" + f.ContainerId.ToString("x") + " (" +
						SafeName(f.ContainerId) + ") for fragment " + f.GetType().Name);
			}
			var view = f.OnCreateView(activity.LayoutInflater, container, f.SavedState);
			f.ViewInternal = view;
			if (view == null)
				return;
			if (container != null)
				container.AddView(view);
			if (f.Hidden)
				view.Visibility = ViewStates.Gone;
		}

		string SafeName(int id)
		{
			try { return activity.Resources.GetResourceEntryName(id); }
			catch (Exception) { return "unknown"; }
		}

		// ---- configuration change ----
		internal Bundle SaveAllState()
		{
			ExecutePendingTransactions();
			var all = new Bundle();
			int i = 0;
			foreach (var f in active)
			{
				var entry = new Bundle();
				entry.Map["class"] = f.GetType();
				entry.PutInt("id", f.ContainerId);
				entry.PutString("tag", f.FragmentTag);
				entry.PutBoolean("added", f.Added);
				entry.PutBoolean("detached", f.Detached);
				entry.PutBoolean("hidden", f.Hidden);
				if (f.Arguments != null)
					entry.PutBundle("arguments", new Bundle(f.Arguments));
				var saved = new Bundle();
				f.OnSaveInstanceState(saved);
				entry.PutBundle("state", saved);
				all.PutBundle((i++).ToString(), entry);
			}
			return all;
		}

		internal void RestoreAllState(Bundle all)
		{
			for (int i = 0; all.GetBundle(i.ToString()) is Bundle entry; i++)
			{
				var f = (Fragment)Activator.CreateInstance((Type)entry.Get("class"));
				f.Host = activity;
				f.Manager = this;
				f.ContainerId = entry.GetInt("id");
				f.FragmentTag = entry.GetString("tag");
				f.Added = entry.GetBoolean("added");
				f.Detached = entry.GetBoolean("detached");
				f.Hidden = entry.GetBoolean("hidden");
				f.Arguments = entry.GetBundle("arguments");
				f.SavedState = entry.GetBundle("state");
				active.Add(f);
			}
		}
	}

	public abstract class FragmentTransaction : Java.Lang.Object
	{
		public abstract FragmentTransaction Add(int containerViewId, Fragment fragment);
		public abstract FragmentTransaction Add(int containerViewId, Fragment fragment, string tag);
		public abstract FragmentTransaction Replace(int containerViewId, Fragment fragment);
		public abstract FragmentTransaction Remove(Fragment fragment);
		public abstract FragmentTransaction Attach(Fragment fragment);
		public abstract FragmentTransaction Detach(Fragment fragment);
		public abstract FragmentTransaction Hide(Fragment fragment);
		public abstract FragmentTransaction Show(Fragment fragment);
		public abstract FragmentTransaction SetTransition([Android.Runtime.GeneratedEnum] FragmentTransit transit);
		public abstract bool IsEmpty { get; }
		public abstract int Commit();
	}

	sealed class FragmentTransactionImpl : FragmentTransaction
	{
		readonly FragmentManagerImpl manager;
		readonly List<Action> ops = new List<Action>();
		bool committed;

		public FragmentTransactionImpl(FragmentManagerImpl manager) { this.manager = manager; }

		FragmentTransaction Op(Fragment fragment, Action action)
		{
			if (fragment == null)
				throw new ArgumentNullException(nameof(fragment));
			ops.Add(action);
			return this;
		}

		public override FragmentTransaction Add(int containerViewId, Fragment fragment) { return Op(fragment, () => manager.Add(fragment, containerViewId, null)); }
		public override FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { return Op(fragment, () => manager.Add(fragment, containerViewId, tag)); }
		public override FragmentTransaction Replace(int containerViewId, Fragment fragment) { return Op(fragment, () => manager.Replace(containerViewId, fragment)); }
		public override FragmentTransaction Remove(Fragment fragment) { return Op(fragment, () => manager.Remove(fragment)); }
		public override FragmentTransaction Attach(Fragment fragment) { return Op(fragment, () => manager.Attach(fragment)); }
		public override FragmentTransaction Detach(Fragment fragment) { return Op(fragment, () => manager.Detach(fragment)); }
		public override FragmentTransaction Hide(Fragment fragment) { return Op(fragment, () => manager.SetHidden(fragment, true)); }
		public override FragmentTransaction Show(Fragment fragment) { return Op(fragment, () => manager.SetHidden(fragment, false)); }
		/// <summary>
		/// The transit is ignored and no animation runs, unlike Android, which animates the
		/// fragments being added or removed.
		/// </summary>
		public override FragmentTransaction SetTransition(FragmentTransit transit) { return this; }
		public override bool IsEmpty => ops.Count == 0;

		public override int Commit()
		{
			if (committed)
				throw new InvalidOperationException("commit already called");
			committed = true;
			manager.Enqueue(this);
			return -1;
		}

		internal void Run()
		{
			foreach (var op in ops)
				op();
		}
	}

	// ---------------- action bar ----------------

	public class ActionBar : Java.Lang.Object
	{
		readonly Activity activity;
		readonly List<Tab> tabs = new List<Tab>();

		internal ActionBar(Activity activity) { this.activity = activity; }

		public virtual string Title { get; set; }
		public int IconResource { get; private set; }
		public virtual ActionBarNavigationMode NavigationMode { get; set; }
		public virtual Tab SelectedTab { get; private set; }
		public int TabCount => tabs.Count;
		public virtual Context ThemedContext => activity;

		public virtual void SetIcon(int resId) { IconResource = resId; }
		public virtual Tab NewTab() { return new Tab(this); }

		public virtual void AddTab(Tab tab)
		{
			tab.Position = tabs.Count;
			tabs.Add(tab);
			if (tabs.Count == 1)
				SelectTab(tab);
		}

		public virtual Tab GetTabAt(int index) { return tabs[index]; }

		public virtual void SelectTab(Tab tab)
		{
			if (NavigationMode != ActionBarNavigationMode.Tabs)
			{
				SelectedTab = tab;
				return;
			}
			var transaction = activity.FragmentManager.BeginTransaction();
			if (SelectedTab == tab)
				tab?.Raise(2, transaction);
			else
			{
				var old = SelectedTab;
				old?.Raise(1, transaction);
				SelectedTab = tab;
				tab?.Raise(0, transaction);
			}
			if (!transaction.IsEmpty)
				transaction.Commit();
		}

		public class Tab : Java.Lang.Object
		{
			readonly ActionBar bar;

			internal Tab(ActionBar bar) { this.bar = bar; }

			public virtual string Text { get; private set; }
			public virtual Java.Lang.Object Tag { get; private set; }
			public virtual int Position { get; internal set; } = -1;

			public virtual Tab SetText(string text) { Text = text; return this; }
			public virtual Tab SetTag(Java.Lang.Object obj) { Tag = obj; return this; }

			/// <summary>Selects this tab, as a tap on it does.</summary>
			public virtual void Select() { bar.SelectTab(this); }

			public event EventHandler<TabEventArgs> TabSelected;
			public event EventHandler<TabEventArgs> TabUnselected;
			public event EventHandler<TabEventArgs> TabReselected;

			/// <summary>Tells the listeners: 0 selected, 1 unselected, 2 reselected.</summary>
			internal void Raise(int which, FragmentTransaction transaction)
			{
				var handler = which == 0 ? TabSelected : which == 1 ? TabUnselected : TabReselected;
				handler?.Invoke(this, new TabEventArgs(transaction));
			}
		}

		public class TabEventArgs : EventArgs
		{
			public TabEventArgs(FragmentTransaction transaction) { FragmentTransaction = transaction; }

			public FragmentTransaction FragmentTransaction { get; }
		}
	}

	// ---------------- dialogs ----------------

	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		public Dialog(Context context) { Context = context; }

		public Context Context { get; }
		public bool IsShowing { get; private set; }

		public virtual void Show()
		{
			IsShowing = true;
			Application.Current.AddDialog(this);
		}

		public virtual void Dismiss()
		{
			IsShowing = false;
			Application.Current.RemoveDialog(this);
		}

		/// <summary>
		/// Only dismisses the dialog, whereas Android first calls the dialog's cancel listener and
		/// then dismisses.
		/// </summary>
		public virtual void Cancel() { Dismiss(); }
	}

	public class AlertDialog : Dialog
	{
		readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();

		AlertDialog(Context context) : base(context) { }

		public string Title { get; private set; }
		public string Message { get; private set; }

		/// <summary>The button of <see cref="DialogButtonType"/> value <paramref name="whichButton"/>, or
		/// null; clicking it calls its listener and closes the dialog.</summary>
		public virtual Button GetButton(int whichButton)
		{
			return buttons.TryGetValue(whichButton, out var b) ? b : null;
		}

		public class Builder : Java.Lang.Object
		{
			readonly Context context;
			string title, message;
			readonly List<(int Which, string Text, IDialogInterfaceOnClickListener Listener)> buttonSpecs = new List<(int, string, IDialogInterfaceOnClickListener)>();

			public Builder(Context context) { this.context = context; }

			/// <summary>
			/// This builder takes only resource ids for the title, message and buttons. Android's
			/// builder also accepts the text itself.
			/// </summary>
			public virtual Builder SetTitle(int titleId) { title = context.Resources.GetString(titleId); return this; }
			public virtual Builder SetMessage(int messageId) { message = context.Resources.GetString(messageId); return this; }

			public virtual Builder SetPositiveButton(int textId, IDialogInterfaceOnClickListener listener)
			{
				buttonSpecs.Add(((int)DialogButtonType.Positive, context.Resources.GetString(textId), listener));
				return this;
			}

			public virtual Builder SetNegativeButton(int textId, IDialogInterfaceOnClickListener listener)
			{
				buttonSpecs.Add(((int)DialogButtonType.Negative, context.Resources.GetString(textId), listener));
				return this;
			}

			public virtual AlertDialog Create()
			{
				var dialog = new AlertDialog(context) { Title = title, Message = message };
				foreach (var spec in buttonSpecs)
				{
					var button = new Button(context) { Text = spec.Text };
					button.Click += (s, e) =>
					{
						spec.Listener?.OnClick(dialog, spec.Which);
						dialog.Dismiss();
					};
					dialog.buttons[spec.Which] = button;
				}
				return dialog;
			}
		}
	}

	// ---------------- service & notifications ----------------

	public abstract class Service : ContextWrapper
	{
		public virtual void OnCreate() { }
		[Obsolete] public virtual void OnStart(Intent intent, int startId) { }
		public virtual void OnDestroy() { }
		public abstract IBinder OnBind(Intent intent);
	}

	public class NotificationManager : Java.Lang.Object
	{
		readonly Dictionary<int, Notification> active = new Dictionary<int, Notification>();

		/// <summary>The notifications now in the status bar, by id.</summary>
		public IReadOnlyDictionary<int, Notification> Active
		{
			get { lock (active) return new Dictionary<int, Notification>(active); }
		}

		public virtual void Cancel(int id) { lock (active) active.Remove(id); }
		public virtual void Notify(int id, Notification notification) { lock (active) active[id] = notification; }
	}

	public sealed class Notification : Java.Lang.Object
	{
		public Notification(int icon, string tickerText)
		{
			Icon = icon;
			TickerText = tickerText;
		}

		public int Icon { get; }
		public string TickerText { get; }
		public string ContentTitle { get; private set; }
		public string ContentText { get; private set; }
		public PendingIntent ContentIntent { get; private set; }
		public NotificationFlags Flags { get; set; }

		[Obsolete]
		public void SetLatestEventInfo(Context context, string contentTitle, string contentText, PendingIntent contentIntent)
		{
			ContentTitle = contentTitle;
			ContentText = contentText;
			ContentIntent = contentIntent;
		}
	}

	public sealed class PendingIntent : Java.Lang.Object
	{
		PendingIntent(Context context, Intent intent)
		{
			Context = context;
			Intent = intent;
		}

		public Context Context { get; }
		public Intent Intent { get; }

		/// <summary>Starts the activity the intent names, as tapping the notification does.</summary>
		public void Send() { Context.StartActivity(Intent); }

		/// <summary>
		/// The request code and flags are ignored, so every call gives a new PendingIntent. On
		/// Android, the request code and flags pick, update or cancel an existing matching one.
		/// </summary>
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, [Android.Runtime.GeneratedEnum] PendingIntentFlags flags)
		{
			return new PendingIntent(context, intent);
		}
	}

	// ---------------- search ----------------

	public sealed class SearchableInfo : Java.Lang.Object
	{
		internal SearchableInfo(ComponentName component, string hint)
		{
			Component = component;
			Hint = hint;
		}

		public ComponentName Component { get; }
		public string Hint { get; }
	}

	public class SearchManager : Java.Lang.Object
	{
		public const string Query = "query";

		/// <summary>
		/// The search configuration of an activity: the searchable XML that the app's manifest
		/// (Properties/AndroidManifest.xml beside the resources folder) names in the activity's
		/// "android.app.searchable" meta-data, or null when it names none.
		/// </summary>
		public virtual SearchableInfo GetSearchableInfo(ComponentName componentName)
		{
			var table = Application.Current.Resources.Table;
			var manifest = Application.Current.Manifest;
			if (componentName?.Type == null || manifest == null)
				return null;
			var android = Android.Content.Res.ResourceTable.AndroidNs;
			var activity = manifest.Descendants("activity")
				.FirstOrDefault(e => (string)e.Attribute(android + "name") == componentName.ClassName);
			var meta = activity?.Elements("meta-data").FirstOrDefault(e => (string)e.Attribute(android + "name") == "android.app.searchable");
			int xml = table.ResolveReference((string)meta?.Attribute(android + "resource"));
			if (xml == 0)
				return null;
			var root = Application.Current.Resources.GetXml(xml, "Xml", "xml");
			return new SearchableInfo(componentName, table.ResolveText((string)root.Attribute(android + "hint")));
		}
	}
}

namespace Android.Content
{
	public enum DialogButtonType
	{
		Positive = -1,
		Negative = -2,
		Neutral = -3,
	}
}
