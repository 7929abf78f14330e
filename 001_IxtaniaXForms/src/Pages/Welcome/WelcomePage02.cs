/*
 * A welcome view with two constructors that build one layout and differ only in what the login
 * button does. Without arguments it pushes a login page with a new view model. With an action it
 * runs that action instead. Both constructors refresh the background image on resize, open the
 * make-client URL in a web page, and size title, text, padding and buttons from App.iOSVersion.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Pages.Utils;
using Ixtania.XForms.Pages.Login;
using Ixtania.XForms.ViewModels.Login;
using Ixtania.XForms.Localization;
namespace Ixtania.XForms.Pages.Welcome
{
    public partial class WelcomePage02 : ContentView
    {
        public WelcomePage02 ()
        {
            InitializeComponent ();

            // Setting Source to null and back registers as a property change, so the image is
            // drawn again after each resize.
            this.SizeChanged += delegate {
                var source = backgroundImage.Source;
                backgroundImage.Source = null;
                backgroundImage.Source = source;
            };

            LoginFBButton.Clicked += delegate {
                Navigation.PushAsync (new LoginPage () { BindingContext = new LoginViewModel () }, true);
            };

            MakeClientButton.Clicked += delegate {
                Navigation.PushAsync (new WebPage (TextResources.Make_Client_URL, () => Navigation.PopAsync ()));	
            };

            // The tests check substrings in order. For a string holding "5" the title gets 20 and
            // the text 16 with an 80 bottom padding. For one holding only "4" they get 18 and 14
            // with 65, and both buttons get 60. Other strings keep the XAML values.
            if (App.iOSVersion.Contains ("5")) {
                Container.Padding = new Thickness (25, 20, 25, 80);
                titleLabel.FontSize = 20;
                textLabel.FontSize = 16;
            } else if (App.iOSVersion.Contains ("4")) {

                titleLabel.FontSize = 18;
                textLabel.FontSize = 14;
                Container.Padding = new Thickness (25, 20, 25, 65);

                LoginFBButton.HeightRequest = 60;
                MakeClientButton.HeightRequest = 60;

            }
        }

        public WelcomePage02 (Action action)
        {
            InitializeComponent ();

            this.SizeChanged += delegate {
                var source = backgroundImage.Source;
                backgroundImage.Source = null;
                backgroundImage.Source = source;
            };

            LoginFBButton.Clicked += delegate {
                // When action is null, tapping the button does nothing.
                if (action != null)
                    action ();
            };

            MakeClientButton.Clicked += delegate {
                // The lambda given to the web page pops this navigation stack.
                Navigation.PushAsync (new WebPage (TextResources.Make_Client_URL, () => Navigation.PopAsync ()));	
            };

            if (App.iOSVersion.Contains ("5")) {
                Container.Padding = new Thickness (25, 20, 25, 80);
                titleLabel.FontSize = 20;
                textLabel.FontSize = 16;
            } else if (App.iOSVersion.Contains ("4")) {

                titleLabel.FontSize = 18;
                textLabel.FontSize = 14;
                Container.Padding = new Thickness (25, 20, 25, 65);

                LoginFBButton.HeightRequest = 60;
                MakeClientButton.HeightRequest = 60;

            }
        }
    }
}
