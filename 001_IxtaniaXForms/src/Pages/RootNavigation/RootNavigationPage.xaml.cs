/*
 * Master-detail shell with MenuPage as the master and the given page wrapped in a
 * CustomNavigationPage as the detail. The detail's navigation becomes App.Current.Navigation, so
 * app-wide pushes land inside the detail stack.
 */
using Ixtania.XForms.Data.Interfaces.User;
using Ixtania.XForms.Pages.Menu;
using Ixtania.XForms.UserProfile;
using Ixtania.XForms.Utils;
using Ixtania.XForms.ViewModels.Login;
using Ixtania.XForms.ViewModels.Menu;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ixtania.XForms.Pages.RootNavigation
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RootNavigationPage: RootNavigationPageXaml
	{

		public RootNavigationPage(Page detailPage)
		{
			InitializeComponent();

			Master = new MenuPage(this);

				Detail = new CustomNavigationPage (detailPage);

			App.Current.Navigation = Detail.Navigation;

			this.PropertyChanged += (s, e) => {
				if (e.PropertyName == "IsPresented") {
				} 
			};
		}
	}

	public abstract class RootNavigationPageXaml : MasterDetailPage
	{

	}
}
