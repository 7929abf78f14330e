/*
 * Declares user account operations. These are login, which returns a session service, logout, and
 * reading stored session data. It also covers loading and editing user data, saving it, and
 * changing the password.
 */
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using Ixtania.XForms.Data.Interfaces.Session;
using Ixtania.XForms.Data.Interfaces.User.Model;

namespace Ixtania.XForms.Data.Interfaces.User
{
	public interface IUserService
	{
		Task<ISessionService> LoginAsync(string username, string password);
		bool LogOutAsync();
        SessionDataModel GetSessionDataFromPreferences();

        Task<bool> EditUserData(ActionData action);

        Task<UserDataResult> GetUserData();
        UserType SetLastSession();

        /// <summary>
        /// Saving and password change report their outcome as ControlData, while EditUserData
        /// returns only a bool.
        /// </summary>
        Task<ControlData> SaveAsync(UserData model);
        Task<ControlData> PasswordChange(PasswordUserModel model);
    }
}
