using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.User.Model;

namespace Ixtania.XForms.Data.Interfaces.Session
{
    public interface ISessionService
    {
        /// <summary>
        /// Returns the unique device ID (per app install)
        /// </summary>
        /// <returns>The device UID.</returns>
        Task<string> GetDeviceUid();

        /// <summary>
        /// Gets the session.
        /// </summary>
        string Session { get; }

        /// <summary>
        /// Gets a session data object with the login/password/PIN
        /// </summary>
        SessionDataModel SessionData { get; }

        /// <summary>
        /// Login and start new session.
        /// </summary>
        /// <returns></returns>
        Task<ISessionService> LoginSessionAsync();

        /// <summary>
        /// Sets the session info after successful login
        /// </summary>
        /// <param name="session"></param>
        void SetSession(LoginResult session);

        /// <summary>
        /// Sets the session information in session using the Register Result from RegisterService
        /// </summary>
        /// <param name="session"></param>
        void SetSession(Register.Model.RegisterResult session);

        /// <summary>
        /// Sets the last stored session values. Username, Password, Session, etc.
        /// </summary>
        /// <param name="sesion"></param>
        UserType SetLastSession(SessionDataModel sesion);

        /// <summary>
        /// Clears the current session.
        /// </summary>
        void LogOut();
    }
}
