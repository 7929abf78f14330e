/*
 * A welcome page whose constructor hides the navigation bar unless asked to keep it and configures
 * a carousel control. A private handler pushes the login page with a fresh login view model.
 */
using Xamarin.Forms;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Pages.Login;
using Ixtania.XForms.Pages.Menu;
using Ixtania.XForms.ViewModels;
using Ixtania.XForms.ViewModels.Login;
using Ixtania.XForms.ViewModels.Welcome;
using CarouselView.FormsPlugin.Abstractions;
using System.Collections.ObjectModel;
using Xamarin.Forms.Xaml;

namespace Ixtania.XForms.Pages.Welcome
{
    public abstract class WelcomePageXaml : ModelBoundContentPage<WelcomeViewModel> 
    {
    }

    public partial class WelcomePage : WelcomePageXaml
    {
        public WelcomePage (bool hasNavigation = false)
        {
            InitializeComponent ();
            // With the default false the bar is hidden; passing true keeps it.
            NavigationPage.SetHasNavigationBar (this, hasNavigation);

            var carouselView = new CarouselViewControl ();
            // The carousel holds five items, 1 to 5, starts at position 0, and is swiped
            // horizontally with 10 units between pages.
            carouselView.ItemsSource = new ObservableCollection<int> {
                1,2,3,4,5
            };
            carouselView.Position = 0;
            carouselView.InterPageSpacing = 10;
            carouselView.Orientation = CarouselViewOrientation.Horizontal;
        }

        private void LoginHandler ()
        {
            // The true argument animates the push.
            Navigation.PushAsync (new LoginPage () { BindingContext = new LoginViewModel () }, true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing ();
        }


        void Handle_PositionSelected (object sender, PositionSelectedEventArgs e)
        {
            
        }

        void Handle_Scrolled (object sender, CarouselView.FormsPlugin.Abstractions.ScrolledEventArgs e)
        {
            
        }
    }
}
