/*
 * Side menu of the root master-detail page, bound to a new MenuViewModel that is given this page's
 * Navigation. Its tap handlers open the browser, the user profile or help, or log out and return
 * to the welcome screen. The profile and help handlers share one static semaphore, so a second tap
 * made while either is running is dropped. The profile handler also sets IsBusy while it fetches
 * the user data.
 */
using System;
using System.Threading;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Pages.Login;
using Ixtania.XForms.Pages.RootNavigation;
using Ixtania.XForms.Pages.Utils;
using Ixtania.XForms.Statics;
using Ixtania.XForms.UserProfile;
using Ixtania.XForms.Utils;
using Ixtania.XForms.ViewModels.Login;
using Ixtania.XForms.ViewModels.Menu;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixtania.XForms.Data.Interfaces.User;

namespace Ixtania.XForms.Pages.Menu
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuPage: MenuRootPageXaml
	{
		/// <summary>
		/// Count of one, tried with Wait(0) so that taps made while it is held are skipped instead
		/// of waiting.
		/// </summary>
		static SemaphoreSlim SemaforIn = new SemaphoreSlim(1);


		public MenuPage(RootNavigationPage root)
		{
			this.InitializeComponent();
			BindingContext = new MenuViewModel()
			{
				Navigation = Navigation,
				Icon = ImageNames.MENU_VERTICAL_LINES_WHITE,
			};

			Padding = DeviceExtensions.GetPaddingForOS ();
		}

		void BuscadorTapped(object sender, EventArgs args)
		{
			App.Current.GoToBrowser();
		}


		async void UserProfileTapped(object sender, EventArgs args)
		{
			
				IsBusy = true;
			try
			{
				if (SemaforIn.Wait(0))
				{
					try
					{
						Ixtania.XForms.Data.Interfaces.User.Model.UserDataResult userData = await DependencyService.Get<IUserService>().GetUserData();
						await App.Current.GoToUserProfile(new UserViewModel(userData));
					}
					finally
					{
						// Released even when fetching or opening the profile fails, so later taps
						// still work.
						SemaforIn.Release();
					}
				}
			}
			finally
			{
				IsBusy = false;
			}

		}

		async void SalirTapped(object sender, EventArgs args)
		{
			await Statics.UserInfo.LogOutAsync ();
			App.Current.GoToWelcome();
		}

		async void HelpTapped(object sender, EventArgs args)
		{
			if (SemaforIn.Wait(0))
			{
				(this.Parent as MasterDetailPage).IsPresented = false;
				WebPage window = new WebPage(TextResources.Help_URL, delegate { Navigation.PopModalAsync(); });
				await App.Current.Navigation.PushModalAsync(window);
				// Release follows the awaited modal push, so a help tap made during the push is
				// ignored.
				SemaforIn.Release();
			}

		}

	}

	public class MenuRootPageXaml : ModelBoundContentPage<MenuViewModel>
	{

	}
}
