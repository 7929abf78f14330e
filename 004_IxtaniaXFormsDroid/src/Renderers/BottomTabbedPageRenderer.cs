/*
 * Moves the tab strip of a Xamarin.Forms tabbed page to the bottom and gives each tab its own
 * inflated view. On element change it clears the base renderer's private "useAnimations" field
 * while base setup runs, sets it back to true, then builds one custom view per tab from the tab's
 * icon and text. On each layout pass it flips the view group vertically and flips the tab layout
 * and view pager back. The tabs therefore appear at the bottom with upright content.
 */
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Droid.Renderers;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Color = Android.Graphics.Color;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Ixtania.XForms.Pages.Base.BottomTabbedPage), typeof(Ixtania.XForms.Droid.Renderers.BottomTabbedPageRenderer))]
namespace Ixtania.XForms.Droid.Renderers
{
    public class BottomTabbedPageRenderer : TabbedPageRenderer
    {
        public BottomTabbedPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.TabbedPage> e)
        {
            // The field is looked up by name through reflection; if it isn't found, GetField
            // returns null and the null-conditional calls skip both sets.
            FieldInfo fieldInfoUseAnimations = typeof(TabbedPageRenderer).GetField("useAnimations", BindingFlags.Instance | BindingFlags.NonPublic);
            fieldInfoUseAnimations?.SetValue(this, false);

            base.OnElementChanged(e);

            // The field is set to true after setup, whatever value it had before.
            fieldInfoUseAnimations?.SetValue(this, true);

            // The base setup is expected to have added a TabLayout child by this point.
            TabLayout tabs = GetTabLayout();
            // The hosting context must be a FormsAppCompatActivity, or this cast throws.
            LayoutInflater inflater = ((FormsAppCompatActivity)Context).LayoutInflater;
            for (int i = 0; i < tabs.TabCount; ++i)
            {
                TabLayout.Tab tab = tabs.GetTabAt(i);
                // Inflating with a null root means the layout's own root layout parameters are not
                // applied.
                LinearLayout customTab = (LinearLayout)inflater.Inflate(Resource.Layout.BottomNavigationTab, null);
                // The single-tab padding is 50 units scaled by the density, so 2.75 gives 137 px
                // on each side.
                var pixels = (int)(50 * App.Density);

                // Only a lone tab gets side padding; with two or more tabs none is added.
                if (tabs.TabCount == 1)
                {
                    customTab.SetPadding(pixels, 0, pixels, 0);
                }

                customTab.SetGravity(GravityFlags.CenterHorizontal);
                customTab.FindViewById<ImageView>(Resource.Id.bottomNavigationTab_Icon).SetImageDrawable(tab.Icon);
                customTab.FindViewById<TextView>(Resource.Id.bottomNavigationTab_Title).Text = tab.Text;
                tab.SetCustomView(null);
                tab.SetCustomView(customTab);
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // The flip is applied before the base lays out the children, so the first pass already
            // uses it.
            InvertLayoutThroughScale();
            base.OnLayout(changed, l, t, r, b);
        }

        private void InvertLayoutThroughScale()
        {
            // A scale of -1 on the parent mirrors it top to bottom; the children below are flipped
            // again so their content reads normally.
            ViewGroup.ScaleY = -1;

            GetTabLayoutAndViewPager(out TabLayout tabLayout, out ViewPager viewPager);

            tabLayout.ScaleY = viewPager.ScaleY = -1;
            // The pager is shifted by the strip's measured height, which is known because
            // measuring precedes layout; a 56 px strip gives a top padding of -56.
            viewPager.SetPadding(0, -tabLayout.MeasuredHeight, 0, 0);
        }

        /// <summary>
        /// Scans the direct children and stops once both a TabLayout and a ViewPager are found;
        /// either out value stays null if no child of that type exists.
        /// </summary>
        private void GetTabLayoutAndViewPager(out TabLayout tabLayout, out ViewPager viewPager)
        {
            tabLayout = null;
            viewPager = null;

            for (int i = 0; i < ChildCount; i++)
            {
                View view = GetChildAt(i);

                if (view is TabLayout)
                {
                    tabLayout = (TabLayout)view;
                }
                else if (view is ViewPager)
                {
                    viewPager = (ViewPager)view;
                }

                if (tabLayout != null && viewPager != null)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the first direct TabLayout child, or null when there is none.
        /// </summary>
        private TabLayout GetTabLayout()
        {
            for (int i = 0; i < ChildCount; i++)
            {
                View view = GetChildAt(i);

                if (view is TabLayout)
                {
                    return (TabLayout)view;
                }
            }

            return null;
        }
    }
}
