/*
 * Login screen that sends the credentials bound to its LoginViewModel through ViewModel.Login and
 * opens the browser page once UserInfo holds session data. Login starts from the button, or from
 * completing the password entry while both fields are filled; completing the user name entry only
 * moves focus to the password. One static semaphore, shared by every instance, drops login
 * attempts made while another is still running. Errors appear in an OK dialog, and the
 * forgotten-password link opens a WebPage that pops itself when done.
 */
using System;
using System.Threading;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Pages.Utils;
using Ixtania.XForms.Statics;
using Ixtania.XForms.UserProfile;
using Ixtania.XForms.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xf.popups;
using Ixtania.XForms.Popups;

namespace Ixtania.XForms.Pages.Login
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoginPage : LoginPageXaml
	{
		/// <summary>
		/// Count of one, tried with Wait(0), which never blocks, so taps during a running login are
		/// ignored rather than queued.
		/// </summary>
		static SemaphoreSlim SemaforIn = new SemaphoreSlim(1);

		public LoginPage()
		{
			NavigationPage.SetHasNavigationBar (this, false);

			InitializeComponent();

			LoginButton.Clicked += (s, e) => LoginEventHandler();


			RecoverCredentialsLabel.GestureRecognizers.Add(new TapGestureRecognizer()
			{
				Command = new Command(() => RecoverCredentialsEventHandler())
			});

			userNameEntry.Completed += userNameEntryCompletedHandler;
			passwordEntry.Completed += passwordEntryCompletedHandler;

			NavigationPage.SetHasNavigationBar (this, true);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		void userNameEntryCompletedHandler (object s, EventArgs e) 
		{
			passwordEntry.SetEntryFocus ();
		}

		void passwordEntryCompletedHandler (object s, EventArgs e) 
		{
			if (!string.IsNullOrEmpty(userNameEntry.Text) && !string.IsNullOrEmpty(passwordEntry.Text)) {
				LoginEventHandler();
			}
			else {
				passwordEntry.SetEntryUnfocus ();
			}
		}

		async void LoginEventHandler()
		{
			try
			{
				userNameEntry.SetEntryUnfocus ();
				passwordEntry.SetEntryUnfocus ();
				
				if (SemaforIn.Wait(0))
				{
					try
					{
						await ViewModel.Login ();
						// The browser opens only when the login left session data behind;
						// otherwise the user stays on this page.
						if (UserInfo.Session != null && UserInfo.Session.SessionData != null)
						{
							App.Current.GoToBrowser ();
						}
					}
					finally
					{
						SemaforIn.Release();
					}
				}
			}
			catch (Exception e)
			{
				ProcessException (e);
			}
		}

		void RecoverCredentialsEventHandler ()
		{
			Navigation.PushAsync (new WebPage (TextResources.Forgotten_Password_URL, delegate { Navigation.PopAsync (); }));
		}

		/// <summary>
		/// Returning true marks the back press as handled after popping this page.
		/// </summary>
		protected override bool OnBackButtonPressed ()
		{
			Navigation.PopAsync ();
			return true;
		}


		void ProcessException (Exception exception) 
		{
			this.DisplayOkDialog (TextResources.Global_Error, exception.Message);
		}

		void backBtnTapped(object sender, EventArgs args)
		{
			Navigation.PopAsync ();
		}
	}

	public abstract class LoginPageXaml : ModelBoundContentPage<LoginViewModel>
	{

	}
}
