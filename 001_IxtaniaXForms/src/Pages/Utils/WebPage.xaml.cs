/*
 * Shows a web page with the navigation bar hidden, loaded from a URL or a ready WebViewSource, and
 * reports navigation to callers through two events. Every constructor hides the bar, stores the
 * source and calls Initialize. Initialize subscribes to Navigating before assigning the source, so
 * the first load is reported too. Back, from the hardware button or a tap, shows the bar again and
 * raises OnNavigateBack; the page never pops itself, so leaving is up to that subscriber.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ixtania.XForms.Pages.Utils{
    public partial class WebPage : WebPageXaml
    {
        WebViewSource WebURL;
        public event NavigateBackDelegate OnNavigateBack;
        public event UrlChangingDelegate OnUrlChanging;

        public WebPage(string url, NavigateBackDelegate onNavigateBack)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            WebURL = new UrlWebViewSource { Url = url, };
            OnNavigateBack += onNavigateBack;

            Initialize();
        }

        public WebPage(string url)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            WebURL = new UrlWebViewSource { Url = url, };

            Initialize();
        }

        public WebPage(WebViewSource source, NavigateBackDelegate onNavigateBack)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            WebURL = source;
            OnNavigateBack += onNavigateBack;

            Initialize();
        }

        public WebPage(WebViewSource source)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            WebURL = source;

            Initialize();
        }

        void Initialize()
        {            
            webView.Navigating += (s, e) =>
            {
                // Passes the target URL of each navigation to subscribers; with none, nothing
                // happens.
                OnUrlChanging?.Invoke(e.Url);
            };

            webView.Source = WebURL;
        }

        void BackTapped(object sender, EventArgs args)
        {
            GoBack();
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            GoBack();

            // Returning true marks the back press as handled, so the default navigation doesn't
            // run and GoBack alone decides what happens.
            return true;
        }

        public void GoBack()
        {
            NavigationPage.SetHasNavigationBar(this, true);
            OnNavigateBack?.Invoke();
        }
    }


    public class WebPageXaml : Xamarin.Forms.ContentPage {}
}
