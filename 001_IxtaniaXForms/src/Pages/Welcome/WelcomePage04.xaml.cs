/*
 * Last welcome slide with two buttons: one leads to login, and the other opens a WebPage for
 * becoming a client that pops itself when closed. The parameterless constructor pushes a LoginPage
 * with a fresh LoginViewModel. The other constructor runs a caller-supplied action instead. Apart
 * from that, both constructors set up the same handlers and sizes, with padding, font sizes and
 * button heights tuned by App.iOSVersion.
 */
using System;

using Xamarin.Forms;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Pages.Login;
using Ixtania.XForms.Pages.Utils;
using Xamarin.Forms.Internals;
using Ixtania.XForms.Utils;
using Xamarin.Forms.Xaml;

namespace Ixtania.XForms.Pages.Welcome
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WelcomePage04 : ContentView
	{
		public WelcomePage04()
		{
			InitializeComponent();

			// Setting Source to null and back assigns the same image again after each size change,
			// so the background image is applied anew for the new size.
			this.SizeChanged += (s, e) => {
				var source = backgroundImage.Source;
				backgroundImage.Source = null;
				backgroundImage.Source = source;
			};


			LoginFBButton.Clicked += (s, e) => { Navigation.PushAsync(new LoginPage() { BindingContext = new ViewModels.Login.LoginViewModel() }); };
			MakeClientButton.Clicked += (s, e) => { Navigation.PushAsync(new WebPage(TextResources.Make_Client_URL, delegate { Navigation.PopAsync(); })); };


			//dimensions fixes for different screen heights
			if (App.iOSVersion.Contains("5"))
			{
				// The checks run in order, so a version string containing both "5" and "4" gets
				// only this branch.
				Container.Padding = new Thickness(25, 20, 25, 80);
				titleLabel.FontSize = 20;
				textLabel.FontSize = 16;
			}

			else if (App.iOSVersion.Contains("4"))
			{
				titleLabel.FontSize = 18;
				textLabel.FontSize = 14;

				Container.Padding = new Thickness(25, 20, 25, 65);
				LoginFBButton.HeightRequest = 60;
				MakeClientButton.HeightRequest = 60;
			}


		}

		public WelcomePage04(Action action)
		{
			InitializeComponent();

			this.SizeChanged += (s, e) => {
				var source = backgroundImage.Source;
				backgroundImage.Source = null;
				backgroundImage.Source = source;
			};


			// A null action leaves this button doing nothing.
			LoginFBButton.Clicked += (s, e) => { action?.Invoke(); };
			MakeClientButton.Clicked += (s, e) => { Navigation.PushAsync(new WebPage(TextResources.Make_Client_URL, delegate { Navigation.PopAsync(); })); };


			//dimensions fixes for different screen heights
			if (App.iOSVersion.Contains("5"))
			{
				Container.Padding = new Thickness(25, 20, 25, 80);
				titleLabel.FontSize = 20;
				textLabel.FontSize = 16;
			}

			else if (App.iOSVersion.Contains("4"))
			{
				titleLabel.FontSize = 18;
				textLabel.FontSize = 14;

				Container.Padding = new Thickness(25, 20, 25, 65);
				LoginFBButton.HeightRequest = 60;
				MakeClientButton.HeightRequest = 60;
			}
		}
	}
}
