/*
 * Works the browser's side menu after one log-in. Help opens as a modal web page, searching again
 * builds a new browser page, and logging out goes back to the welcome slides and removes the
 * stored session. A second run on the same Phone confirms the removal lasts into the next start.
 */
using System.IO;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.User.Model;
using Ixtania.XForms.Pages.Browser;
using Ixtania.XForms.Pages.Utils;
using Ixtania.XForms.Pages.Welcome;
using Xamarin.Forms;
using Xunit;

namespace Ixtania.Tests.Jobs
{
    public class MenuTests
    {
        [Fact]
        public void TheMenuShowsHelpSearchesAgainAndLogsOut()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.LogIn("ana@example.com");

                user.OpenMenu();
                user.Tap("Ayuda");
                var web = user.Find<WebView>("webView");
                Assert.Equal("the web address of the help pages", user.OnMain(() => ((UrlWebViewSource)web.Source).Url));
                // Help sits over the browser as the only modal page, and Atrás then closes it.
                Assert.Equal(1, user.OnMain(() => user.Application.MainPage.Navigation.ModalStack.Count));
                user.Tap("Atrás");
                user.Until(() => user.Page is CompanyBrowsePage, "the browser after help");

                var browser = user.Page;
                user.OpenMenu();
                user.Tap("Buscar");
                // Both pages are CompanyBrowsePage, so the wait compares with the page kept
                // before; only a new instance ends it.
                user.Until(() => user.Page is CompanyBrowsePage && user.Page != browser, "a new browser");

                user.OpenMenu();
                user.Tap("Salir");
                user.Until(() => user.Page is WelcomePage, "the welcome page");
                Assert.Null(user.OnMain(() => DependencyService.Get<IPreferencesService>().GetKey<SessionDataModel>("Login.preferences")));
            });
            phone.Run(async user =>
            {
                user.Start();
                user.Until(() => user.Page is WelcomePage, "the welcome page on the next start");
            });
        }
    }
}
