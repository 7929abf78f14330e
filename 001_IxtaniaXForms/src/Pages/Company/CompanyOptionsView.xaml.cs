/*
 * Builds a full-screen options panel for a company that slides from the top and sits over a
 * translucent gray backdrop. Its buttons report taps through public events instead of acting on
 * their own. The demand research and add-to-wallet buttons are shown only when UserInfo allows
 * them. Tapping either one raises OnCloseRequested first and then its own event, so the panel is
 * dismissed before the action handler runs.
 */
using SlideOverKit;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixtania.XForms.ViewModels.Company;
using Ixtania.XForms.Statics;

namespace Ixtania.XForms.Pages.Company
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class CompanyOptionsView : CompanyOptionsViewXaml
	{
		/// <summary>
		/// On iOS this value is applied as top padding and also added to the height, so the content
		/// keeps its 125 units.
		/// </summary>
		const int TOP_MARGIN = 40;
		private CompanyViewModel ViewModel;

		public event EventHandler<EventArgs> OnCloseRequested;
		public event EventHandler<EventArgs> OnDemandResearchClicked;
		public event EventHandler<EventArgs> OnAddToWalletClicked;
		public event EventHandler<EventArgs> OnEmailClicked;
		public event EventHandler<EventArgs> OnDownloadClicked;

		public CompanyOptionsView (CompanyViewModel viewModel)
		{
			InitializeComponent ();


			this.ViewModel = viewModel;

			// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so
			// only iOS gets the 40-unit top padding.
			this.Padding = Device.OnPlatform(
				new Thickness(0, TOP_MARGIN, 0, 0),
				new Thickness(0, 0, 0, 0),
				new Thickness(0, 0, 0, 0)
			);

			// The height is 125 on most platforms and 165 on iOS, which matches the padding above.
			this.HeightRequest = 125;
			if (Device.OS == TargetPlatform.iOS) {
				this.HeightRequest += TOP_MARGIN;
			}
			this.IsFullScreen = true;

			this.MenuOrientations = MenuOrientation.TopToBottom;
			this.BackgroundColor = Palette.NavigationBarColor;
			// A gray backdrop at 40% opacity that dims the page behind the menu.
			this.BackgroundViewColor = Color.FromRgba(Color.Gray.R, Color.Gray.G, Color.Gray.B, 0.4);

			this.demandResearchButton.IsVisible = UserInfo.ShowDemandResearch;
			this.addToWalletButton.IsVisible = UserInfo.ShowAddToWallet;

			SubscribeEvents();
		}

		void SubscribeEvents() {
			// The panel itself gets a single-tap recognizer with a command that does nothing.
			this.GestureRecognizers.Add(new TapGestureRecognizer {
				NumberOfTapsRequired = 1,
				Command = new Command(() => { })
			});
			SubscribeAddToWalletClick();
			SubscribeDemandResearchClick();
			SubscribeCloseClick();
		}

		void SubscribeCloseClick()
		{
			this.closeButton.GestureRecognizers.Add(new TapGestureRecognizer {
				NumberOfTapsRequired = 1,
				Command = new Command(() => {
					// The event is raised only when it has a subscriber.
					if (OnCloseRequested != null)
					{
						OnCloseRequested(this, new EventArgs());
					}
				})
			});
		}

		void SubscribeDemandResearchClick()
		{
			this.demandResearchButton.GestureRecognizers.Add(new TapGestureRecognizer {
				NumberOfTapsRequired = 1,
				Command = new Command(() => {
					// Checks only for subscribers to OnDemandResearchClicked, then raises
					// OnCloseRequested before the action event.
					if (OnDemandResearchClicked != null)
					{
						OnCloseRequested(this, new EventArgs());
						OnDemandResearchClicked(this, new EventArgs());
					}
				})
			});
		}

		void SubscribeAddToWalletClick()
		{
			this.addToWalletButton.GestureRecognizers.Add(new TapGestureRecognizer {
				NumberOfTapsRequired = 1,
				Command = new Command(() => {
					// Uses the same order as the demand research button: close first, then
					// OnAddToWalletClicked.
					if (OnAddToWalletClicked != null)
					{
						OnCloseRequested(this, new EventArgs());
						OnAddToWalletClicked(this, new EventArgs());
					}
				})
			});
		}
	}

	/// <summary>
	/// Non-generic base that links the XAML partial class to the slide-menu base from SlideOverKit.
	/// </summary>
	public abstract class CompanyOptionsViewXaml : SlideMenuView {}
}
