/*
 * Checks how the app copes when the server's state changes under it or a request cannot be made.
 * The cases are a restarted server, a session ended from another device, redirects named by the
 * server, error messages and an address that no longer answers. RestartServer and the HttpClient
 * calls act between two runs, while the app of the second run still holds the first run's session.
 * LoseTheService points IXTANIA_BASE_URL at a closed port; setting the variable back restores the
 * service for later requests in the same run.
 */
using System.Linq;
using System.Net.Http;
using Android.Widget;
using Ixtania.XForms;
using Ixtania.XForms.Data;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.User.Model;
using Ixtania.XForms.Pages.Admin;
using Ixtania.XForms.Pages.Browser;
using Ixtania.XForms.Pages.Company;
using Ixtania.XForms.Pages.Welcome;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Ixtania.Tests.Jobs
{
    public class SessionTests
    {
        /// <summary>
        /// The wait for the browser comes first, because Start returns before the stored session
        /// has opened it.
        /// </summary>
        private static ListView SearchCompanies(User user, string text)
        {
            user.Until(() => user.Page is CompanyBrowsePage, "the browser");
            user.Search(text);
            return user.Results;
        }

        [Fact]
        public void AfterTheServerRestartsTheSessionIsRenewedAndTheSearchMadeAgain()
        {
            using var phone = new Phone();
            phone.Run(async user => user.LogIn("ana@example.com"));
            // The server loses every session, but the data folder keeps the one the first run
            // stored.
            phone.RestartServer();
            phone.Run(async user =>
            {
                user.Start();
                var results = SearchCompanies(user, "telmaro");
                // One result and no toast: the app is expected to renew the session and repeat the
                // search without showing an error.
                user.Until(() => user.Rows<object>(results).Length == 1, "the result");
                Assert.Empty(user.Toasts);
            });
        }

        [Fact]
        public void ASessionEndedByAPasswordChangeElsewhereLogsOutWithAMessage()
        {
            using var phone = new Phone();
            phone.Run(async user => user.LogIn("ana@example.com"));
            using (var http = new HttpClient())
            {
                // Logs in as a second device would and reads the session id from the "User" object
                // of the JSON answer, to authorise the password change.
                var login = JObject.Parse(http.GetStringAsync(phone.ServiceUrl + "usuario/login?u=ana@example.com&p=Clave123").Result);
                // This changes the password from Clave123 to Nueva456. The app's own session, made
                // under the old password, is then expected to be refused.
                http.GetStringAsync(phone.ServiceUrl + "usuario/cambio-pass?u=ana@example.com&s=" + login["User"]["ID_SESION"] + "&p=Clave123&n=Nueva456").Wait();
            }
            phone.Run(async user =>
            {
                user.Start();
                user.Until(() => user.Page is CompanyBrowsePage, "the browser");
                user.Search("telmaro");
                user.Find<Label>(x => x.Text == "SESIÓN EXPIRADA", "the message");
                user.Tap("Ok");
                user.Until(() => user.Page is WelcomePage, "the welcome page");
                Assert.Null(user.OnMain(() => DependencyService.Get<IPreferencesService>().GetKey<SessionDataModel>("Login.preferences")));
            });
        }

        [Fact]
        public void ACompanyThatRedirectsOpensTheReportOfTheCompanyItNames()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                // "telmaro" gives one result; tapping it shows a price dialog first, and OK opens
                // the company the redirect names rather than the row tapped.
                user.OpenResult("telmaro", 1, 0);
                user.Find<Label>(x => x.Text == "(6 euros)", "the report's price");
                user.Tap("OkButton");
                user.Until(() => user.Page is CompanyMasterPage page && page.Title == "NORVANTA SOCIEDAD LIMITADA", "the named company");
                user.Find<Label>(x => x.Text == "Resumen", "its report");
            });
        }

        [Fact]
        public void AnAdministratorRedirectOpensTheNamedReportAndARegistrationOneTheWelcome()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                user.SelectTab("ADMINISTRADOR");
                user.OpenResult("garcia", 2, 0);
                user.Find<Label>(x => x.Text == "(3 euros)", "the report's price");
                user.Tap("OkButton");
                user.Until(() => user.Page is AdminPage page && page.Title == "GARCIA LOPEZ, JUAN", "the named administrator");
                user.Find<Label>(x => x.Text == "Empresas vinculadas", "the report");

                // The redirect event is raised directly on the main thread with LINT "TO_REG",
                // which is expected to lead to the welcome page.
                user.OnMain(() => App.Current.SubscribeToRedirectEvents(new BaseService.RedirectEventArgs(new RedirectData { LINT = "TO_REG" })));
                user.Until(() => user.Page is WelcomePage, "the welcome page");
            });
        }

        [Fact]
        public void AnErrorWithAServerMessageShowsItShortThenLong()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                user.OpenMenu();
                user.Tap("Perfil");
                user.Tap("labelChangePassword");
                user.Type("oldPasswordEntry", "Clave123");
                user.Type("newPasswordEntry", "sindigitos");
                user.Tap("BtnSavePassword");
                user.Until(() => user.Toasts.Length == 2, "the messages");
                // Locks the same list that User.Toasts locks, so it is not read while the app adds
                // to it; here each toast's length is compared as well.
                lock (Android.Emulator.Toasts)
                {
                    var message = "La nueva contraseña no cumple los requisitos";
                    Assert.Equal(new[] { (message, ToastLength.Short), (message, ToastLength.Long) }, Android.Emulator.Toasts);
                }
            });
        }

        [Fact]
        public void ARequestThatCannotBeMadeShowsAnErrorAndLaterTapsStillWork()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");
                // The working address is kept so it can be put back later in the run.
                var service = user.LoseTheService();
                user.Search("ventures");
                user.CloseErrorDialog();

                var browser = user.Page;
                user.OpenMenu();
                user.Tap("Perfil");
                // The failed profile request must end, with the master no longer busy, before the
                // address is restored. Otherwise the next tap could fall inside the failing
                // request.
                user.Until(() => !((MasterDetailPage)user.Application.MainPage).Master.IsBusy, "the failed request");
                // The address is restored, so the same Perfil tap must now open the profile,
                // showing the menu still works after the failure.
                System.Environment.SetEnvironmentVariable("IXTANIA_BASE_URL", service);
                user.Tap("Perfil");
                user.Until(() => user.Page != browser && user.Page is Ixtania.XForms.Pages.UserProfile.UserPage, "the profile");

                // The service is lost again only after the profile has opened, so the save is the
                // request that fails.
                user.LoseTheService();
                user.Tap("BtnSave");
                user.CloseErrorDialog();
            });
        }
    }
}
