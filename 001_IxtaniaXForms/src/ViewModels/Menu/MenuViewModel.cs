using Ixtania.XForms.ViewModels.Base;

namespace Ixtania.XForms.ViewModels.Menu
{
    /// <summary>
    /// View model of the side menu: its icon, with the navigation inherited from the base.
    /// </summary>
    public class MenuViewModel : BaseViewModel
    {
        private string icon;

        public string Icon
        {
            get { return icon; }
            set { SetProperty(ref icon, value); }
        }
    }
}
