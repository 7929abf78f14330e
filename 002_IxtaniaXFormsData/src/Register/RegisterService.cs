/*
 * Registers a new user with the webservice and, on success, makes that user the current session.
 * SignInAsync sends name, surname, email, password and device ID as a PUT. It then hands the reply
 * to the session service and saves the user under the same preferences key that the login and
 * session services read.
 */
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Session;
using Ixtania.XForms.Data.Interfaces.Session;
using Ixtania.XForms.Data.Interfaces.Register;
using Ixtania.XForms.Data.Interfaces.User.Model;
using Ixtania.XForms.Data.Interfaces.Register.Model;
using Xamarin.Forms;
using Ixtania.XForms.Data.Interfaces.Platform;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Register.RegisterService))]
namespace Ixtania.XForms.Data.Register
{
		/// <summary>
		/// Register service.
		/// </summary>
		public class RegisterService : BaseService, IRegisterService
		{
				#region Private constants

				private const string Register_URI = "usuario/registro";



				#endregion
				#region Private static fields

				private static readonly IPreferencesService sPreferencesService;

				#endregion

				#region Static constructor

				/// <summary>
				/// Initializes the static fields of the <see cref="Ixtania.XForms.Data.Register.RegisterService"/> class.
				/// </summary>
				static RegisterService ()
				{
						sPreferencesService = DependencyService.Get<IPreferencesService> ();
				}

				#endregion

				/// <summary>
				/// Signs in asynchronous.
				/// </summary>
				/// <returns>The in asynchronous.</returns>
				/// <param name="model">Model.</param>
				public async Task<bool> SignInAsync (RegisterModel model)
				{
					// UrlParameters is a Dictionary, so Add throws on a repeated key; each key is
					// used once here.
					UrlParameters parameters = new UrlParameters ();
					parameters.Add ("n", model.Nombre);
					parameters.Add ("a", model.Apellido);
					parameters.Add ("e", model.Email);
					parameters.Add ("p", model.Password);
					parameters.Add ("uid", await sSessionService.GetDeviceUid());

					// PutAsync throws when the check fails, so server errors reach the caller as
					// exceptions rather than as false.
					RegisterResult item = await this.PutAsync<RegisterResult> (Register_URI, parameters);

						// The result is false when the server reports no success, and nothing is
						// stored in that case.
						if (item.RegisterSucess) {
								sSessionService.SetSession (item);
								sPreferencesService.SetKey (LOGIN_PREFERENCES, item.User);
								return true;

						} else {
								return false;
						}

				}
				/// <summary>
				/// Same key as in UserService and SessionService, so the stored user is what
				/// UserService.GetSessionDataFromPreferences reads back.
				/// </summary>
				private const string LOGIN_PREFERENCES = "Login.preferences";
		}
}
