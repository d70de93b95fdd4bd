using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using GallaZo;
using Tormero.Core;

using Views = Android.Views;

namespace Evmeria.Android
{
    /// <summary>
    /// Login form fragment. Its field accessors return null when the views cannot be found.
    /// </summary>
    [Activity( Label = "Home" )]
    public class MainLoginFragment : Fragment, MainActivity.IMainActivityScreen
    {
        HomeLoginActivityHandler Handler;

        /// <summary>
        /// Reads through Activity, not View, so it returns null once the layout is gone. Callers
        /// must allow null as well as an empty string.
        /// </summary>
        string OrganizationText
        {
            get
            {
                EditText view = Activity.FindViewById<EditText>(Resource.Id.edit_organization);

                if (view != null)
                {
                    return view.Text;
                }

                return null;
            }

            set
            {
                EditText view = Activity.FindViewById<EditText>(Resource.Id.edit_organization);

                if (view != null)
                {
                    view.Text = value;
                }
            }
        }

        string UserNameText
        {
            get
            {
				EditText view = Activity.FindViewById<EditText>(Resource.Id.edit_user);

				if (view != null)
				{
					return view.Text;
				}

				return null;
            }

            set
            {
       			EditText view = Activity.FindViewById<EditText>(Resource.Id.edit_user);

				if (view != null)
				{
					view.Text = value;
				}
			}
		}

        string PasswordText
        {
			get
			{
				EditText view = Activity.FindViewById<EditText>(Resource.Id.edit_password);

				if (view != null)
				{
					return view.Text;
				}

				return null;
			}

			set
			{
				EditText view = Activity.FindViewById<EditText>(Resource.Id.edit_password);

				if (view != null)
				{
					view.Text = value;
				}
			}
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

			View.FindViewById<Button>(Resource.Id.login_button).Click += delegate
			{
				Login();
			};

			(View.FindViewById(Resource.Id.reset_password) as TextView).Click += OnResetPassword;

			(View.FindViewById(Resource.Id.edit_password) as EditText).EditorAction += (object sender, TextView.EditorActionEventArgs e) =>
			{
				if (e.ActionId == Views.InputMethods.ImeAction.Done)
				{
					Login();
				}
			};

            // A first show pre-fills the fields from stored settings. After recreation, the user's
            // unsaved edits are restored instead.
            if (savedInstanceState == null)
            {
                OrganizationText = AppCore.Instance.AppSecureSettings.Organization;
                UserNameText = AppCore.Instance.AppSecureSettings.UserName;
                PasswordText = AppCore.Instance.AppSecureSettings.Password;
            }
            else
            {
                OrganizationText = savedInstanceState.GetString("OrganizationText");
                UserNameText = savedInstanceState.GetString("UserNameText");
                PasswordText = savedInstanceState.GetString("PasswordText");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_main_login, container, false);

            return view;
        }

		public override void OnStart()
		{
			base.OnStart();

			Handler = new HomeLoginActivityHandler(this);

			AppService.Instance.RegisterHandler(Handler);

		}
		public override void OnResume()
		{
			base.OnResume();

			UpdateScreen();
		}
		public override void OnSaveInstanceState(Bundle outState)
		{
			// Field contents, including the password, are kept in the saved state so edits survive
			// recreation.
			outState.PutString("OrganizationText", OrganizationText );
			outState.PutString("UserNameText", UserNameText );
			outState.PutString("PasswordText", PasswordText );

			base.OnSaveInstanceState(outState);
		}
		public override void OnStop()
		{
			// AppService.Instance is checked because the service may already be gone when the
			// fragment stops.
			if (Handler != null && AppService.Instance != null)
			{
				AppService.Instance.DeregisterHandler(Handler);

				Handler = null;
			}

			base.OnStop();
		}

        void OnResetPassword(object sender, System.EventArgs e)
        {
            // The values are inserted unescaped, so characters such as '&' in the user name or
            // organization change the query.
            string uri = string.Format("https://portal.example/Account/ResetPasswordRequest?username={0}&organization={1}", 
                                       UserNameText, 
                                       OrganizationText);

            var url = global::Android.Net.Uri.Parse(uri);
            var intent = new Intent(Intent.ActionView, url);
            Activity.StartActivity(intent);
        }

        public void UpdateScreen()
        {
            // Called from handlers and after Login, and can run before the view exists or after it
            // is destroyed.
            if (View == null)
                return;

            View login_progress_bar = Activity.FindViewById(Resource.Id.login_progress_bar);
            View login_organization = Activity.FindViewById(Resource.Id.login_organization);
            View edit_organization = Activity.FindViewById(Resource.Id.edit_organization);
            View login_user = Activity.FindViewById(Resource.Id.login_user);
            View edit_user = Activity.FindViewById(Resource.Id.edit_user);
            View login_password = Activity.FindViewById(Resource.Id.login_password);
            View edit_password = Activity.FindViewById(Resource.Id.edit_password);
            View login_button = Activity.FindViewById(Resource.Id.login_button);
            View forgot_password = Activity.FindViewById(Resource.Id.reset_password);

            // While logging in, only the progress bar shows and every input is hidden, which also
            // blocks a second submit.
            login_progress_bar.Visibility = AppCore.Instance.LoggingIn ? ViewStates.Visible : ViewStates.Gone;

            var show = AppCore.Instance.LoggingIn ? ViewStates.Gone : ViewStates.Visible;

            login_organization.Visibility = show;
            edit_organization.Visibility = show;
            login_user.Visibility = show;
            edit_user.Visibility = show;
            login_password.Visibility = show;
            edit_password.Visibility = show;
            login_button.Visibility = show;
            forgot_password.Visibility = show;
        }

        protected void Login()
        {
            var input = Activity.GetSystemService(Context.InputMethodService) as InputMethodManager;
            input.HideSoftInputFromWindow(View.WindowToken, 0);

            var org = OrganizationText;
            var user = UserNameText;
            var pass = PasswordText;

			// The checks run in the order user, organization, password, so only the first missing
			// field is reported. A null field passes these checks.
			if (user == "")
			{
				Toast.MakeText(AppService.Instance, Resource.String.ErrorNoUser, ToastLength.Long).Show();
				return;
			}

			if (org == "")
			{
				Toast.MakeText(AppService.Instance, Resource.String.ErrorNoOrganization, ToastLength.Long).Show();
				return;
			}

			if (pass == "")
			{
				Toast.MakeText(AppService.Instance, Resource.String.ErrorNoPassword, ToastLength.Long).Show();
				return;
			}
                
            // Runs in the background. The result arrives as a LoginCompleted or LoginFailed
            // notification.
            Task.Run(async () => await AppService.Instance.LoginUserAsync(org, user, pass));

            // Refreshes immediately so the progress bar shows without waiting for the
            // notification.
            UpdateScreen();
        }

		class HomeLoginActivityHandler : Handler
		{
			MainLoginFragment Self;
			
			public HomeLoginActivityHandler(MainLoginFragment activity)
			{
				Self = activity;
			}
			
			public override void HandleMessage(Message msg)
			{
				switch( msg.What )
				{
					case AppNotification.LoginCompleted:
						Self.UpdateScreen();
						break;
				}
			}
		}
	}
}
