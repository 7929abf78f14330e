/*
 * A welcome view with two constructors that build the same layout and differ only in the login
 * button. The parameterless one pushes a login page itself, while the other hands the click to the
 * caller's action. Both re-set the background image on resize, open the make-client web page, and
 * tune padding, font size and button height from App.iOSVersion.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Pages.Utils;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Pages.Login;
using Ixtania.XForms.ViewModels.Login;
namespace Ixtania.XForms.Pages.Welcome
{
    public partial class WelcomePage01 : ContentView
    {
        public WelcomePage01 ()
        {
            InitializeComponent ();

            // Clearing and restoring Source raises a change on the image's source property, so the
            // same image is drawn again at the new size.
            this.SizeChanged += delegate {
                var source = backgroundImage.Source;
                backgroundImage.Source = null;
                backgroundImage.Source = source;
            };

            LoginFBButton.Clicked += delegate {
                Navigation.PushAsync (new LoginPage () { BindingContext = new LoginViewModel () }, true);
            };

            MakeClientButton.Clicked += delegate {
                // The second argument is a callback that pops this navigation stack.
                Navigation.PushAsync (new WebPage (TextResources.Make_Client_URL, () => Navigation.PopAsync ()));	
            };

            // These are substring tests taken in order. A version string containing "5" takes the
            // first branch even if it also holds "4", and one with neither keeps the XAML values.
            if (App.iOSVersion.Contains ("5")) {
                Container.Padding = new Thickness (25, 20, 25, 80);
                textLabel.FontSize = 16;
            } else if (App.iOSVersion.Contains ("4")) {

                textLabel.FontSize = 14;
                Container.Padding = new Thickness (25, 20, 25, 65);

                LoginFBButton.HeightRequest = 60;
                MakeClientButton.HeightRequest = 60;

            }
        }

        public WelcomePage01 (Action action)
        {
            InitializeComponent ();

            this.SizeChanged += delegate {
                var source = backgroundImage.Source;
                backgroundImage.Source = null;
                backgroundImage.Source = source;
            };

            LoginFBButton.Clicked += delegate {
                // A null action leaves the button with no effect.
                if (action != null)
                    action ();
            };

            MakeClientButton.Clicked += delegate {
                Navigation.PushAsync (new WebPage (TextResources.Make_Client_URL, () => Navigation.PopAsync ()));	
            };

            if (App.iOSVersion.Contains ("5")) {
                Container.Padding = new Thickness (25, 20, 25, 80);
                textLabel.FontSize = 16;
            } else if (App.iOSVersion.Contains ("4")) {

                textLabel.FontSize = 14;
                Container.Padding = new Thickness (25, 20, 25, 65);

                LoginFBButton.HeightRequest = 60;
                MakeClientButton.HeightRequest = 60;

            }
        }
    }
}
