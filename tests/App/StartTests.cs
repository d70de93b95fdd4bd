/*
 * Covers starting the app and the account flow: the splash screen, login and its checks on each
 * field, the links to web pages, automatic login from saved credentials, and log-out. Most tests
 * begin through Start. The first starts the device itself so that it can see the splash screen
 * before any login.
 */
using Xunit;

namespace Evmeria.Tests.App
{
    /// <summary>Start with splash and auto-login, log in, reset password and About, log out.</summary>
    public class StartTests : AppTest
    {
        public StartTests(AppFixture fixture) : base(fixture) { }

        [Fact]
        public void SplashThenLoginThenAutoLoginFromSavedCredentials()
        {
            // Starting the device directly, not through Start, lets the test watch the splash
            // screen give way to the login form.
            Device = AndroidHost.Device.Start(Fixture.Server.Url, Data);
            Assert.Contains("MainSplashFragment", Device.Screen());
            Assert.Contains("#edit_password", Device.Until("MainLoginFragment"));
            Run("type edit_organization demo");
            Run("type edit_user sam");
            Run("type edit_password survey123");
            // Pressing done on the password field submits the form, and the logout menu item shows
            // that the login succeeded.
            Assert.Contains("action_logout", Run("done edit_password", "MainCloudActivityFragment"));

            // After a restart, the saved credentials take the app from the splash screen straight
            // to the feed.
            Restart();
            Assert.Contains("MainSplashFragment", Device.Screen());
            Assert.Contains("#mobile_activity_list", Device.Until("MainCloudActivityFragment"));
        }

        [Fact]
        public void LoginRefusesEachEmptyFieldAndAWrongPassword()
        {
            Start(logIn: false);
            // The fields are checked in a fixed order, user name, then organization, then
            // password, so each step fills in the field that was just reported.
            Assert.Contains("toast: Please enter your user name.", Run("tap login_button"));
            Run("type edit_user sam");
            Assert.Contains("toast: Please enter your organization.", Run("tap login_button"));
            Run("type edit_organization demo");
            Assert.Contains("toast: Please enter your password.", Run("tap login_button"));
            Run("type edit_password wrong");
            string screen = Run("tap login_button", "toast: Login failed.");
            Assert.Contains("toast: Login failed. Check the organization", screen);
            Assert.Contains("MainLoginFragment", screen);
        }

        [Fact]
        public void ResetPasswordAndAboutOpenWebPages()
        {
            Start(logIn: false);
            Run("type edit_organization demo");
            Run("type edit_user sam");
            Assert.Contains("intent for another app: android.intent.action.VIEW https://portal.example/Account/ResetPasswordRequest?username=sam&organization=demo",
                Run("tap reset_password"));
            Assert.Contains("intent for another app: android.intent.action.VIEW http://portal.example/Home/About", Run("menu action_about"));
        }

        [Fact]
        public void LogOutReturnsToLoginAndForgetsThePassword()
        {
            Start();
            string screen = Run("menu action_logout", "MainLoginFragment");
            Assert.DoesNotContain("action_logout", screen);
            Assert.Contains("EditText #edit_user \"sam\"", screen);
            // The user name is kept but the password is not, so the next restart stops at the
            // login screen.
            Assert.DoesNotContain("EditText #edit_password \"*", screen);
            Restart();
            Assert.Contains("MainLoginFragment", Device.Until("MainLoginFragment"));
        }
    }
}
