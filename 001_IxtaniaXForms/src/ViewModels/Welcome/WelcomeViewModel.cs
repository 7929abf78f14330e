using Ixtania.XForms.ViewModels.Base;

namespace Ixtania.XForms.ViewModels.Welcome
{
    /// <summary>
    /// View model of the welcome slides; the slides hold their own actions.
    /// </summary>
    public class WelcomeViewModel : BaseViewModel
    {
    }
}
