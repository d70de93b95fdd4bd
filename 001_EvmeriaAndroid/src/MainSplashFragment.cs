using System;
using Android.App;
using Android.Views;
using Android.OS;
using Android.Content;

namespace Evmeria.Android
{
    /// <summary>
    /// Splash screen with no state of its own. MainActivity replaces it once the splash timer and
    /// initial login finish.
    /// </summary>
    public class MainSplashFragment : Fragment, MainActivity.IMainActivityScreen
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                var view = inflater.Inflate(Resource.Layout.fragment_main_splash, container, false);

                return view;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            UpdateScreen();
        }

        public void UpdateScreen()
        {

        }
    }
}
