/*
 * Drives the log-in screens as a user would, tapping and typing through User, and checks the
 * session the app keeps, the page it shows and the messages it gives. Most tests reach the form
 * from the welcome slides through LoginFBButton. They wait with Until, because each answer from
 * the service arrives later. A test that needs the app started a second time calls Run again on
 * the same Phone, so the new process reads the preferences the first one wrote.
 */
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.User.Model;
using Ixtania.XForms.Pages.Browser;
using Ixtania.XForms.Pages.Login;
using Ixtania.XForms.Pages.RootNavigation;
using Ixtania.XForms.Pages.Utils;
using Ixtania.XForms.Popups;
using Ixtania.XForms.Statics;
using Xamarin.Forms;
using Xunit;

namespace Ixtania.Tests.Jobs
{
    public class LoginTests
    {
        [Fact]
        public void LoggingInKeepsTheSessionAndOpensTheBrowserWithTheMenu()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                Assert.IsType<RootNavigationPage>(user.OnMain(() => user.Application.MainPage));
                var stored = user.OnMain(() => DependencyService.Get<IPreferencesService>().GetKey<SessionDataModel>("Login.preferences"));
                Assert.Equal("ana@example.com", stored.COD_USUARIO);
                // The session id kept in the preferences must be the one UserInfo holds, or a
                // later start would resume a different session.
                Assert.Equal(stored.ID_SESION, user.OnMain(() => UserInfo.SessionIdentifier));
                // Only the start is checked: eight lower-case hex digits and a dash, the first
                // group of a GUID in its usual text form.
                Assert.Matches("^[0-9a-f]{8}-", user.OnMain(() => UserInfo.DeviceUID));
            });
        }

        [Fact]
        public void WithThePhoneStatePermissionRefusedTheLoginStillEnds()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                // This is set inside the body, before LogIn starts the app, so this run's app
                // meets the refusal from the start. The log-in must still end at the browser, with
                // a device id that begins with "anonymous_device_".
                Android.Emulator.GrantPermissions = false;
                user.LogIn("ana@example.com");
                Assert.StartsWith("anonymous_device_", user.OnMain(() => UserInfo.DeviceUID));
            });
        }

        [Fact]
        public void AWrongPasswordShowsTheServersMessageAndTheLoginStays()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                user.Tap("LoginFBButton");
                user.Type("userNameEntry", "ana@example.com");
                user.Type("passwordEntry", "Mala123");
                user.Tap("LoginButton");
                // The toast comes only after the server answers, so the wait comes first;
                // comparing the whole array also proves only one toast was shown.
                user.Until(() => user.Toasts.Length > 0, "a toast");
                Assert.Equal(new[] { "Usuario o contraseña incorrectos" }, user.Toasts);
                Assert.IsType<LoginPage>(user.Page);
                Assert.Null(user.OnMain(() => UserInfo.Session));
            });
        }

        [Fact]
        public void TheKeyboardLogsInOnlyWhenBothFieldsAreFilled()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                user.Tap("LoginFBButton");
                // The entry is found once and kept, so both SendCompleted calls act on the same
                // password field.
                var password = user.Find<Entry>("passwordEntry");
                user.Type("passwordEntry", "Clave123");
                user.OnMain(() => password.SendCompleted());
                // If the empty user name wrongly started a log-in, Settle gives it time to change
                // the page before the page and session are checked.
                user.Settle();
                Assert.IsType<LoginPage>(user.Page);
                Assert.Null(user.OnMain(() => UserInfo.Session));

                user.Type("userNameEntry", "ana@example.com");
                user.OnMain(() => password.SendCompleted());
                user.Until(() => user.Page is CompanyBrowsePage, "the browser");
            });
        }

        [Fact]
        public void AStoredSessionOpensTheBrowserWhenTheAppStartsAgain()
        {
            using var phone = new Phone();
            // The first run only logs in; its process ends, but the session stays in the Phone's
            // data folder for the next run.
            phone.Run(async user => user.LogIn("ana@example.com"));
            phone.Run(async user =>
            {
                user.Start();
                user.Until(() => user.Page is CompanyBrowsePage, "the browser");
                Assert.Equal(UserType.REGISTERED, user.OnMain(() => UserInfo.Type));
            });
        }

        [Fact]
        public void TheForgottenPasswordLabelOpensItsWebPage()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                user.Tap("LoginFBButton");
                user.Tap("RecoverCredentialsLabel");
                var web = user.Find<WebView>("webView");
                Assert.Equal("the web address of the password recovery page", user.OnMain(() => ((UrlWebViewSource)web.Source).Url));
            });
        }

        [Fact]
        public void AnErrorWhileLoggingInShowsTheOkDialogUntilItsButtonCloses()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                user.LoseTheService();
                user.Tap("LoginFBButton");
                user.Type("userNameEntry", "ana@example.com");
                user.Type("passwordEntry", "Clave123");
                user.Tap("LoginButton");
                // The dialog is modal, so the wait is on the modal stack holding one page rather
                // than on Page.
                user.Until(() => user.OnMain(() => user.Application.MainPage.Navigation.ModalStack.Count) == 1, "the dialog");
                Assert.Contains("ERROR", user.Screen);
                user.Tap("OkButton");
                user.Until(() => user.Page is LoginPage, "the login page again");
            });
        }
    }
}
