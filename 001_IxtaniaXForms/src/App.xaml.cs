/*
 * App class for the application: the constructor makes es-ES the default culture and hooks
 * handlers onto the static BaseService events. Session errors log the user out, reset the main
 * page to the welcome screen and show a message. Redirects mark the top page's view model busy
 * while Linker follows the recognized link. The GoTo methods replace MainPage with a new
 * navigation tree each time, so earlier pages are dropped. Dialogs go through the xf.popups
 * extensions, which resolve against the Navigation stack and need Navigation assigned.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Ixtania.XForms.Data;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Pages;
using Ixtania.XForms.Pages.Browser;
using Ixtania.XForms.Pages.Login;
using Ixtania.XForms.Pages.RootNavigation;
using Ixtania.XForms.Pages.UserProfile;
using Ixtania.XForms.Pages.Welcome;
using Ixtania.XForms.Statics;
using Ixtania.XForms.UserProfile;
using Ixtania.XForms.Utils;
using Ixtania.XForms.Utils.Enum;
using Ixtania.XForms.ViewModels.Browser;
using Ixtania.XForms.ViewModels.Login;
using Ixtania.XForms.ViewModels.Welcome;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xf.popups;

namespace Ixtania.XForms
{
    public partial class App
    {
        private static string _Token;

        public static int DPIs;
        public static int iOSSizeProportion;
        public static string iOSVersion;
        public static int ScreenWidth;
        public static int ScreenHeight;
        public static float Density;

        public INavigation Navigation { get; set; }

        public static bool AvoidDissapearingIfNativeWindowIsShown { get; set; } = false;
        public static uint AnimationSpeed = 250;
        public static uint AnimationRate = 16;

        public App()
        {
            InitializeComponent();

            // The Default* setters apply es-ES to formatting and resource lookup on any thread
            // that has no culture set explicitly.
            var culture = new CultureInfo("es-ES");
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;

            // The handlers go on static events, so every App instance constructed adds another
            // pair of subscriptions.
            SubscribeEvents();

            UserInfo.SetUserType();
        }

        public async void ShowChangePasswordPopUp(RedirectData redir)
        {
            await Current.GetCurrentPage().DisplayPasswordPopUp(redir);
        }

        private void SubscribeEvents()
        {
            BaseService.SessionErrorEvent += (s, e) => { SubscribeToSessionErrors(); };
            BaseService.RedirectEvent += (s, e) => { SubscribeToRedirectEvents(e); };
            PopupPresenter.Register(this);
        }

        public async void SubscribeToRedirectEvents(BaseService.RedirectEventArgs e)
        {
            // Taking the top page's BindingContext through null-conditionals means that with no
            // Navigation, or a context that is not a BaseViewModel, the busy flag is skipped and
            // the link is still followed.
            Ixtania.XForms.ViewModels.Base.BaseViewModel viewModel = this.Navigation?.NavigationStack?.Last()?.BindingContext as Ixtania.XForms.ViewModels.Base.BaseViewModel;
            if (viewModel != null)
                viewModel.IsBusy = true;
            // The finally clears IsBusy even when FollowLink throws, so the page is not left stuck
            // in a busy state.
            try
            {
                await Linker.FollowLink(LinkRecognizer.Recognize(e.Redirect.LINT), e.Redirect);
            }
            finally
            {
                if (viewModel != null)
                    viewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Logout runs first, so the welcome page and the re-login message appear only after the
        /// session is cleared.
        /// </summary>
        public async void SubscribeToSessionErrors()
        {
            await UserInfo.LogOutAsync();
            Current.GoToWelcome();
            DisplayPopUp(TextResources.ReLogIn_Exception, TextResources.ReLogIn_Exception_Tittle);
        }
        public void DisplayPopUp(string text, string title = "")
        {
            // An empty title falls back to Global_Error. The title goes first and the text second,
            // matching DisplayOkDialog's (titleKey, messageKey) order.
            Navigation.NavigationStack.LastOrDefault().DisplayOkDialog(string.IsNullOrEmpty(title) ? TextResources.Global_Error : title, text);
        }

        /// <summary>
        /// True only when _Token holds at least one non-whitespace character. Null, empty and blank
        /// tokens count as logged out.
        /// </summary>
        public static bool IsLoggedIn => !string.IsNullOrWhiteSpace(_Token);

        public static string Token => _Token;

        public async void ClosePopUp()
        {
            await Current.MainPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Hides Application.Current with a typed version, which is null if the running application
        /// is not an App.
        /// </summary>
        public new static App Current
        {
            get { return Xamarin.Forms.Application.Current as App; }
        }

        public Page GetCurrentPage()
        {
            // Falls back to MainPage when Navigation or its stack is null.
            return Navigation?.NavigationStack != null
                 ? Navigation.NavigationStack.Last()
                 : Current.MainPage;
        }


        public void GoToWelcome()
        {
            MainPage = new CustomNavigationPage(new WelcomePage(false) { BindingContext = new WelcomeViewModel() });
        }

        public async void GoToLogin()
        {
            // Welcome is the root and login is pushed on top before MainPage is set, so going back
            // from login reaches the welcome page.
            var landing = new WelcomePage(false) { BindingContext = new WelcomeViewModel() };
            var login = new LoginPage() { BindingContext = new LoginViewModel() };
            var navPage = new CustomNavigationPage(landing);
            navPage.Navigation.PushAsync(login);
            MainPage = navPage;
        }

        public void GoToBrowser()
        {
            MainPage = new RootNavigationPage((new BrowserPage() { BindingContext = new BrowserViewModel() }));
        }

        public async Task GoToUserProfile(UserViewModel model)
        {
            var browser = new BrowserPage() { BindingContext = new BrowserViewModel() };
            // The profile page is pushed onto the Detail navigation above a fresh browser page, so
            // going back lands on the browser.
            var login = new UserPage() { BindingContext = model };
            var rootNav = new RootNavigationPage(browser);
            rootNav.Detail.Navigation.PushAsync(login);
            MainPage = rootNav;
        }
    }
}
