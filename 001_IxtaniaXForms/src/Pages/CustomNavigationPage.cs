/*
 * Navigation page that colors its bar from Palette, but only when it is built with a root page.
 */
using Ixtania.XForms.Statics;
using Xamarin.Forms;

namespace Ixtania.XForms.Pages
{
	public class CustomNavigationPage : NavigationPage
	{
		public CustomNavigationPage()
		{
		}

		public CustomNavigationPage(Page root) : base(root)
		{
			BarTextColor = Palette.StatusBarTextColor;
			BarBackgroundColor = Palette.NavigationBarColor;
		}
	}
}
