/*
 * Holds the current session in memory: the session ID string and the full SessionDataModel. They
 * are set from a login or registration result or from stored data, and cleared on logout.
 * LoginSessionAsync reconnects an existing session with its reconnection ID through the inherited
 * RelogSession and saves the refreshed user to preferences; BaseService.GetAsync calls it when the
 * server reports an invalid session.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Net.Http;
using Ixtania.XForms.Data;
using Ixtania.XForms.Data.Platform;
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.Session;
using Ixtania.XForms.Data.Interfaces.User.Model;
using Ixtania.XForms.Data.Interfaces.Register.Model;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Session.SessionService))]
namespace Ixtania.XForms.Data.Session
{
		/// <summary>
		/// Session service.
		/// </summary>
		public class SessionService : BaseService, ISessionService
		{
				/// <summary>
				/// Gets the session identity.
				/// </summary>
				/// <value>The session identity.</value>
				public string Session { get; private set; }

				/// <summary>
				/// Set together with Session in every method here, so both describe the same login.
				/// </summary>
				public SessionDataModel SessionData { get; private set; }

				/// <summary>
				/// Static constructor.
				/// </summary>
				static SessionService ()
				{
						sPreferencesService = DependencyService.Get<IPreferencesService> ();
				}

				/// <summary>
				/// Gets the device unique I.
				/// 
				/// Wrapper of the platform service.
				/// 
				/// </summary>
				/// <returns>The device unique I.</returns>
				public Task<string> GetDeviceUid ()
				{
						return DependencyService.Get<IPlatformService> ().GetDeviceUid ();
				}

				/// <summary>
				/// Returns REGISTERED after adopting stored session data, and GUEST when there is
				/// none; a null argument leaves any current session untouched.
				/// </summary>
				public UserType SetLastSession (SessionDataModel sesion)
				{
						if (sesion != null) {
								SessionData = sesion;
								Session = SessionData.ID_SESION;
								return UserType.REGISTERED;
						} else {
								return UserType.GUEST;
						}
				}

				/// <summary>
				/// Sets the session.
				/// </summary>
				/// <param name="user">User.</param>
				public void SetSession (LoginResult user)
				{
						// Only a Resultado of 1 replaces the session; any other value keeps the
						// previous one.
						if (user.Control.Resultado == 1) {
								SessionData = user.User;
								Session = SessionData.ID_SESION;
						}
				}

				public void SetSession (RegisterResult user)
				{

						if (user.Control.Resultado == 1) {
								SessionData = user.User;
								Session = SessionData.ID_SESION;
						}

				}

				/// <summary>
				/// Log out.
				/// </summary>
				public void LogOut ()
				{
						Session = null;
						SessionData = null;
				}

				public async Task<ISessionService> LoginSessionAsync ()
				{


						// Without a current session nothing is sent, and the service is returned
						// unchanged.
						if (!string.IsNullOrEmpty (Session)) {

								UrlParameters parameters = new UrlParameters ();
								parameters.Add ("r", SessionData.ID_RECONEXION);

								// A failed reconnect raises SessionErrorEvent inside RelogSession,
								// and the returned result is still applied below.
								var retorno = await RelogSession (LOGINSESSION_URI, parameters);

								SetSession (retorno);

								// Persists the refreshed user under the shared login key, so a
								// later SetLastSession restores it.
								sPreferencesService.SetKey (LOGIN_PREFERENCES, retorno.User);


						}
						return this;
				}

				private const string LOGINSESSION_URI = "usuario/reconexion";

				private static readonly IPreferencesService sPreferencesService;
				private const string LOGIN_PREFERENCES = "Login.preferences";
		}
}
