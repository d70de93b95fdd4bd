using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Util;
using Android.Views;

using GallaZo;
using Tormero.Core;

namespace Evmeria.Android
{
	[Activity(Label = "@string/SurveyProCentral", MainLauncher = true)]			
	public class MainActivity : Activity
	{
		/// <summary>
		/// Which fragment fills fragment_container. Uninitialized means there is no recognised
		/// fragment yet.
		/// </summary>
		protected enum ScreenState
		{
			Uninitialized = 0,
			ShowSplash,
			ShowLogin,
			ShowFileActivity,
		}

		public interface IMainActivityScreen
		{
			void UpdateScreen();
		}

		class AppServiceConnection : Java.Lang.Object, IServiceConnection
		{
			public AppService Service { get; private set; }
			public bool Bound { get; private set; }
			
			public MainActivity ThisActivity;
		
			public AppServiceConnection(MainActivity activity)
			{
				ThisActivity = activity;
				Bound = false;
			}
			
			#region IServiceConnection implementation
			/// <summary>
			/// Runs once binding completes. The handler is registered here because OnStart may run
			/// before the service is bound.
			/// </summary>
			public void OnServiceConnected(ComponentName name, IBinder service)
			{
				AppService.LocalBinder serviceBinder = service as AppService.LocalBinder;
				
				Service = serviceBinder.GetService();
				Bound = true;
				
				ThisActivity.RegisterHandler();
				
				AppService.Instance.StartSplashScreenTimer();
				
				Task.Run(async () => await Service.DoInitialLoginAsync());
			}
			
			public void OnServiceDisconnected(ComponentName name)
			{
				// After a disconnect, ConnectedToService is false, and OnStart makes a new binding
				// on the next start.
				ThisActivity.ServiceConnection = null;
				Bound = false;
			}			
			#endregion
		}

		class HomeActivityHandler : Handler
		{
			MainActivity Self;
			
			public HomeActivityHandler(MainActivity activity)
			{
				Self = activity;
			}
			
			public override void HandleMessage(Message msg)
			{
				switch( msg.What )
				{
					case AppNotification.InitialLoginCompleted:
					case AppNotification.LoginCompleted:
						// The cloud activity polling timer follows login state on both the initial
						// and the interactive login.
						if (AppCore.Instance.LoggedIn)
						{
							AppService.Instance.StartCloudActivityTimer();
						}
						else
						{
							AppService.Instance.StopCloudActivityTimer();
						}
						
						Self.UpdateUI();
						break;
					case AppNotification.LoginFailed:
                        Toast.MakeText(Self, Resource.String.ErrorLoginFailed, ToastLength.Long).Show();
						break;
				}
			}
		}

		bool ConnectedToService
		{
			get { return ( ServiceConnection != null ) && ServiceConnection.Bound; }
		}
		
		AppServiceConnection ServiceConnection;
		HomeActivityHandler ActivityHandler;
		
		bool isConfigurationChange;
		bool IsResumed;
		
		protected override void OnCreate(Bundle bundle) 
		{
			base.OnCreate(bundle);
			
			SetContentView (Resource.Layout.activity_home);			

			Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this, bundle);

			// A connection kept across a configuration change is reused, so the service is not
			// rebound.
			ServiceConnection = LastNonConfigurationInstance as AppServiceConnection;
			
			if ( ServiceConnection == null )
			{
				ServiceConnection = new AppServiceConnection(this);
			}
			else
			{
				// Since the instance is being retained for a configuration change, need to 
				// update the reference to the activity
				ServiceConnection.ThisActivity = this;
			}
        }
		protected override void OnStart()
		{
			base.OnStart ();
			
			if (ServiceConnection == null || !ServiceConnection.Bound)
			{
				BindToService();
			}

			RegisterHandler();
		}
		protected override void OnResume()
		{
			base.OnResume ();
			
			IsResumed = true;
			
			UpdateUI();
		}

		public override Java.Lang.Object OnRetainNonConfigurationInstance()
		{
			// NOTE- seems this must be called from a method that was overridden from a super class
			base.OnRetainNonConfigurationInstance();
		
			// Tells OnDestroy to keep the binding, because the next activity instance takes over
			// this connection.
			isConfigurationChange = true;
			return ServiceConnection;
		}		
		
		protected override void OnPause ()
		{
			IsResumed = false;
			
			base.OnPause ();
		}
		protected override void OnStop ()
		{
			DeregisterHandler();
			
			base.OnStop ();
		}
		
		protected override void OnDestroy ()
		{
			if ( !isConfigurationChange )
			{
				// The service is unbound only when the activity is actually finishing, not when it
				// is recreated.
				UnbindFromService();
			}
			
			base.OnDestroy();
		}
		
		
		void BindToService()
		{		
			ServiceConnection = new AppServiceConnection(this);
			
			Intent intent = new Intent("com.garviro.SurveyProCentral.AppService");
			intent.SetPackage(PackageName);

			// Binds through ApplicationContext so the binding is not tied to one activity instance
			// and can outlive a configuration change.
			ApplicationContext.BindService (intent, ServiceConnection, Bind.AutoCreate);
		}
		void UnbindFromService()
		{			
			if (ConnectedToService)
			{
				ApplicationContext.UnbindService(ServiceConnection);
			}
		}
		
		void RegisterHandler()
		{
			if (ServiceConnection == null || !ServiceConnection.Bound)
				return;
			
			if (ActivityHandler == null)
				ActivityHandler = new HomeActivityHandler(this);
				
			ServiceConnection.Service.RegisterHandler(ActivityHandler);
		}
		void DeregisterHandler()
		{
			if (ServiceConnection == null || 
			    !ServiceConnection.Bound || 
				ActivityHandler == null)
					return;
				
			ServiceConnection.Service.DeregisterHandler(ActivityHandler);
		}

		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			// No menu on the splash screen. Logout is removed when nobody is logged in.
			if (GetNewScreenState() == ScreenState.ShowSplash)
			{
				return true;
			}

			MenuInflater.Inflate(Resource.Menu.options, menu);

			var logout = menu.FindItem(Resource.Id.action_logout);

			if (!AppCore.Instance.LoggedIn)
			{
				menu.RemoveItem(logout.ItemId);
			}

			return true;
		}
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			var id = item.ItemId;

			switch (id)
			{
				case Resource.Id.action_logout:
					Task.Run(async () => await AppService.Instance.LogoutUserAsync());
					return true;

				case Resource.Id.action_file_browser:
					var intent = new Intent();
					intent.SetClass(this, typeof(FileBrowserActivity));
					StartActivity(intent);
					return true;

				case Resource.Id.action_about:
					var url = global::Android.Net.Uri.Parse("http://portal.example/Home/About");
					var browser = new Intent(Intent.ActionView, url);
					StartActivity(browser);

					return true;
			}

			return base.OnOptionsItemSelected(item);
		}

		ScreenState GetCurrentScreenState()
		{
			Fragment current = FragmentManager.FindFragmentById(Resource.Id.fragment_container);

			if (current != null)
			{
				if (current.GetType() == typeof(MainSplashFragment))
				{
					return ScreenState.ShowSplash;
				}

				if (current.GetType() == typeof(MainLoginFragment))
				{
					return ScreenState.ShowLogin;
				}

				if (current.GetType() == typeof(MainCloudActivityFragment))
				{
					return ScreenState.ShowFileActivity;
				}
			}

			return ScreenState.Uninitialized;
		}

		ScreenState GetNewScreenState()
		{
			// The splash stays until the service and core exist, the splash timer has ended, and
			// the initial login attempt is done.
			if ((AppService.Instance == null) ||
				(AppCore.Instance == null) ||
				AppService.Instance.ShowSplashScreen ||
				!AppService.Instance.DidInitialLogin)
			{
				return ScreenState.ShowSplash;
			}

			if (AppCore.Instance.LoggedIn)
			{
				return ScreenState.ShowFileActivity;
			}
			else
			{
				return ScreenState.ShowLogin;
			}
		}

		protected void UpdateUI()
		{
			if (!IsResumed)
				return;

			ScreenState screen = GetNewScreenState();

			// On the same screen the fragment is refreshed in place. Replacing it would lose its
			// list and form state.
			if (screen == GetCurrentScreenState())
			{
				Fragment current = FragmentManager.FindFragmentById(Resource.Id.fragment_container);

				if (current is IMainActivityScreen)
				{
					(current as IMainActivityScreen).UpdateScreen();
				}
			}
			else
			{
				Fragment newfragment = null;

				switch( screen )
				{
					case ScreenState.ShowSplash:
						newfragment = new MainSplashFragment();
						break;

					case ScreenState.ShowLogin:
						newfragment = new MainLoginFragment();
						break;

					case ScreenState.ShowFileActivity:
						newfragment = new MainCloudActivityFragment();
						break;
				}

				FragmentTransaction transaction = FragmentManager.BeginTransaction();

				transaction.Replace(Resource.Id.fragment_container, newfragment);
				transaction.Commit();
			}

			// Make dual pane to show the file browser when its time
			// only on a tablet and only when we are ready to switch away
			// from showing the splash screen
			var fileBrowserVisible = (ScreenState.ShowFileActivity == screen) ? ViewStates.Visible : ViewStates.Gone;

			var detailsView = FindViewById(Resource.Id.details_layout);

			if (detailsView != null)
			{
				detailsView.Visibility = fileBrowserVisible;
			}

			var dividerView = FindViewById(Resource.Id.details_divider);

			if (dividerView != null)
			{
				dividerView.Visibility = fileBrowserVisible;
			}

			// The menu depends on screen and login state, so it is rebuilt after every update.
			InvalidateOptionsMenu ();
		}
	}
}
