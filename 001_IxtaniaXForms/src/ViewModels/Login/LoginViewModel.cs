using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.User;
using Ixtania.XForms.Statics;
using Ixtania.XForms.ViewModels.Base;
using Xamarin.Forms;

namespace Ixtania.XForms.ViewModels.Login
{
    public class LoginViewModel : BaseViewModel
    {
        private static readonly IUserService sUserService = DependencyService.Get<IUserService>();

        private string userName;
        private string password;

        public string UserName
        {
            get { return userName; }
            set { SetProperty(ref userName, value); }
        }

        public string Password
        {
            get { return password; }
            set { SetProperty(ref password, value); }
        }

        /// <summary>
        /// Logs in with the credentials typed. Only a reply that carries a session and its data
        /// registers the user; otherwise UserInfo is left as it was, and the service has already
        /// shown the server's message.
        /// </summary>
        public async Task Login()
        {
            IsBusy = true;
            try
            {
                var session = await sUserService.LoginAsync(UserName, Password);
                if (session.Session != null && session.SessionData != null)
                {
                    await UserInfo.LoginAsRegistered(session);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
