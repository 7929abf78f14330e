/*
 * After every layout pass, swaps the toolbar's navigation icon for the app's back-arrow drawable.
 * The swap is skipped while the current page is the welcome, login or browser page.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Widget;
using Ixtania.XForms.Droid.Renderers;
using Ixtania.XForms.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Ixtania.XForms.Pages.CustomNavigationPage), typeof(Ixtania.XForms.Droid.Renderers.CustomNavigationPageRenderer))]
namespace Ixtania.XForms.Droid.Renderers
{
    public class CustomNavigationPageRenderer : NavigationPageRenderer
    {
        private void SetupToolbar()
        {
            Android.Support.V7.Widget.Toolbar toolbar = GetToolbar();

            // The icon is replaced only when one is already shown, so pages with no back button
            // stay without one.
            if (toolbar != null && ShouldRenewNavigationIcon(Element.CurrentPage) && toolbar.NavigationIcon != null)
            {
                toolbar.SetNavigationIcon(Resource.Drawable.ic_arrow_back);
            }
        }

        /// <summary>
        /// Returns true for every page except the three types checked below.
        /// </summary>
        private bool ShouldRenewNavigationIcon(Xamarin.Forms.Page page)
        {
            if (page is Pages.Welcome.WelcomePage)
            {
                return false;
            }

            if (page is Pages.Login.LoginPage)
            {
                return false;
            }

            if (page is Pages.Browser.BrowserPage)
            {
                return false;
            }

            return true;
        }

        private Android.Support.V7.Widget.Toolbar GetToolbar()
        {
            // The cast yields null when no view has this id or it isn't a Toolbar.
            return FindViewById(Resource.Id.toolbar) as Android.Support.V7.Widget.Toolbar;
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Runs after the base layout, so the base has already set up the toolbar and its icon
            // before it is replaced.
            base.OnLayout(changed, l, t, r, b);
            SetupToolbar();
        }

    }
}
