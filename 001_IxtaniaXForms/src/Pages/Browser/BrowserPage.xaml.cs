/*
 * Hosts browser tabs at the bottom, defined in XAML, plus an administrator tab that is rebuilt on
 * each binding context change when the user may see it. The window title combines the browser
 * title with the current tab's title. Back navigation without a session also sends the app to the
 * welcome screen.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixtania.XForms.Controls;
using Ixtania.XForms.ViewModels.Browser;
using Ixtania.XForms.Statics;
using Ixtania.XForms.ViewModels.Company;
using Ixtania.XForms.Pages.Base;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Utils;

namespace Ixtania.XForms.Pages.Browser
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrowserPage : BrowserPageXaml
    {
        private bool busyATM;
        private bool firstLoad;
        /// <summary>
        /// Administrator tab currently in Children, kept so that the next binding context change
        /// can remove it before adding a replacement.
        /// </summary>
        private AdministratorBrowsePage adminPage;

        public BrowserPage()
        {
            InitializeComponent();

            this.CurrentPageChanged += BrowserPage_CurrentPageChanged;
        }

        private void BrowserPage_CurrentPageChanged(object sender, EventArgs e)
        {
        }

        protected override void OnBindingContextChanged()
        {
            // The administrator tab is added only when the user is allowed to see it. A new binding
            // context replaces the tab with one bound to its nested administrator view model.
            if (this.adminPage != null)
            {
                this.Children.Remove(this.adminPage);
            }
            if (UserInfo.ShowAdmin)
            {
                this.adminPage = new AdministratorBrowsePage()
                {
                    BindingContext = ViewModel.AdministratorBrowseViewModel,
                };
                this.Children.Add(this.adminPage);
            }
            base.OnBindingContextChanged();
        }

        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();
            // For example, a browser title "Browse" and a current tab "Administrators" produce
            // "Browse Administrators".
            this.Title = string.Format("{0} {1}", TextResources.BrowserPage_Title, this.CurrentPage.Title);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
        }

		protected override bool OnBackButtonPressed()
		{
            // With no session the app goes to the welcome screen, and the press is still passed to
            // the base handler.
            if (!UserInfo.HasSession)
            {
                App.Current.GoToWelcome();
            }

			return base.OnBackButtonPressed();

		}
	}

	/// <summary>
	/// Non-generic base that closes ModelBoundBottomTabbedPage over BrowserViewModel for the
	/// partial class to derive from.
	/// </summary>
	public abstract class BrowserPageXaml : ModelBoundBottomTabbedPage<BrowserViewModel> { }
}
