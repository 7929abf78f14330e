/*
 * Starts the app with an empty data folder and checks it opens on the welcome slides. The test
 * follows the make-client button to its web page, returns with Atrás and then reaches the login
 * page through LoginFBButton.
 */
using Ixtania.XForms.Pages.Login;
using Ixtania.XForms.Pages.Utils;
using Ixtania.XForms.Pages.Welcome;
using Xamarin.Forms;
using Xunit;

namespace Ixtania.Tests.Jobs
{
    public class StartTests
    {
        [Fact]
        public void WithNothingStoredTheWelcomeSlidesLeadToTheClientPageAndToLogin()
        {
            using var phone = new Phone();
            phone.Run(async user =>
            {
                user.Start();
                user.Until(() => user.Page is WelcomePage, "the welcome page");
                Assert.Contains("Bienvenido a la nueva aplicación", user.Screen);

                user.Tap("MakeClientButton");
                var web = user.Find<WebView>("webView");
                // The web view's source is cast to UrlWebViewSource and read on the main thread,
                // so its address can be compared.
                Assert.Equal("the web address of the contract conditions", user.OnMain(() => ((UrlWebViewSource)web.Source).Url));
                user.Tap("Atrás");
                user.Until(() => user.Page is WelcomePage, "the welcome page again");

                user.Tap("LoginFBButton");
                user.Until(() => user.Page is LoginPage, "the login page");
            });
        }
    }
}
