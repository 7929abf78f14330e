/*
 * Performs the user account calls against the webservice: login, logout, password change, and
 * reading, editing and saving the profile. It keeps the shared session service and the login entry
 * in preferences in step with these calls. Login stores the returned user in both places,
 * SetLastSession reads that entry back to restore the session, and logout clears both. Calls made
 * for a user send the user code and session ID taken from the session service, all through the
 * inherited GetAsync.
 */
using System;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Ixtania.XForms.Data;
using Ixtania.XForms.Data.Platform;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.User.Model;
using Ixtania.XForms.Data.Interfaces.Session;
using Ixtania.XForms.Data.Interfaces.User;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using Ixtania.XForms.Data.Interfaces.Common.Model;


[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.User.UserService))]
namespace Ixtania.XForms.Data.User
{
	/// <summary>
	/// User service.
	/// </summary>
	public class UserService : BaseService, IUserService
	{
		/// <summary>
		/// Restores the stored login into the session service; the result is GUEST when nothing is
		/// stored.
		/// </summary>
		public UserType SetLastSession(){
			return sSessionService.SetLastSession (GetSessionDataFromPreferences ());
		}

		public async Task<ControlData> PasswordChange (PasswordUserModel model)
		{
			// With a live session, its user code and session ID overwrite whatever the model held;
			// without one, the model's own values are sent.
			if (sSessionService.SessionData != null) {
				
				model.UserId = sSessionService.SessionData.COD_USUARIO;
				model.UserSession = sSessionService.SessionData.ID_SESION;
			}


			UrlParameters parameters = new UrlParameters ();
			parameters.Add ("u", model.UserId);
			parameters.Add ("s", model.UserSession);
			parameters.Add ("p", model.CurrentPassword);
			parameters.Add ("n", model.NewPassword);

			CaptureControlData r = await GetAsync<CaptureControlData> (PASSWORD_CHANGE, parameters);

			return r.Control;
		}


		public async Task<ISessionService> LoginAsync (string username, string password)
		{

			UrlParameters parameters = new UrlParameters ();
			// Null credentials are sent as empty strings, so no query value is null when
			// PrepareUrl escapes it.
			parameters.Add ("u", username != null ? username : string.Empty);
			parameters.Add ("p", password != null ? password : string.Empty);

			LoginResult user = await GetAsync<LoginResult> (LOGIN_URI, parameters);

			// The session is set only when the reply carries a user; the session service is
			// returned either way, so callers check its Session to see whether login worked.
			if (user.User != null) {	
				
				sSessionService.SetSession (user);

				sPreferencesService.SetKey (LOGIN_PREFERENCES, user.User);

			}

			return sSessionService;

		}

		public bool LogOutAsync ()
		{
			// Stores JSON null, which GetKey reads back as no stored session.
			sPreferencesService.SetKey (LOGIN_PREFERENCES, null);

			sSessionService.LogOut ();

			return true;
		}

		public async Task<bool> EditUserData (ActionData action)
		{

			UrlParameters parameters = new UrlParameters ();
			parameters.Add ("s", sSessionService.Session);
			// The action's parameters travel as a single JSON string in the query.
			parameters.Add ("ar", JsonConvert.SerializeObject (action.Params));
			parameters.Add ("ta", action.Action);
			parameters.Add ("uid", await sSessionService.GetDeviceUid ());

			UserDataResult r = await GetAsync<UserDataResult> (DATA_URI, parameters);

			// True only when the server's Resultado is 1.
			return r.Control.Resultado == 1;
		}

		public SessionDataModel GetSessionDataFromPreferences(){
			
			return sPreferencesService.GetKey<SessionDataModel>(LOGIN_PREFERENCES);
		}

		public async Task<UserDataResult> GetUserData ()
		{

			UrlParameters parameters = new UrlParameters ();
			// Reads SessionData directly, so this requires a logged-in session.
			parameters.Add ("u", sSessionService.SessionData.COD_USUARIO);
			parameters.Add ("s", sSessionService.SessionData.ID_SESION);


			return await GetAsync<UserDataResult> (DATA_URI, parameters);
		}

		public async Task<ControlData> SaveAsync (UserData userData)
		{
			UrlParameters parameters = new UrlParameters ();

			// Without a session no parameters are added, and the request goes out with no query
			// string.
			if (sSessionService.Session != null) {

				parameters.Add ("u", sSessionService.SessionData.COD_USUARIO.ToString ());
				parameters.Add ("s", sSessionService.Session);
				parameters.Add ("n", (userData.Nombre == null) ? string.Empty : userData.Nombre);
				parameters.Add ("t", (userData.Telefono == null) ? string.Empty : userData.Telefono);
				parameters.Add ("e", (userData.Email == null) ? string.Empty : userData.Email);
				parameters.Add ("a", (userData.Publicidad == null) ? string.Empty : userData.Publicidad);

			}

			UserSaveDataResult profileSavedResult = await GetAsync<UserSaveDataResult> (USER_MODIFY_URI, parameters);


			// Only the control block of the reply is returned to the caller.
			return profileSavedResult.Control;
		}

		#region Private constants

		private const string LOGIN_URI = "usuario/login";

		private const string LOGOUT_URI = "usuario/logout";

		private const string DATA_URI = "usuario/consulta";

		private const string USER_MODIFY_URI = "usuario/modifica";

		private const string PASSWORD_CHANGE = "usuario/cambio-pass";

		#endregion


		#region Private static fields

		private static readonly IPreferencesService sPreferencesService;

		#endregion

		#region Static constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Ixtania.XForms.Data.User.UserService"/> class.
		/// </summary>
		static UserService ()
		{
			sPreferencesService = DependencyService.Get<IPreferencesService> ();
		}

		#endregion

		private const string LOGIN_PREFERENCES = "Login.preferences";
	}
}
