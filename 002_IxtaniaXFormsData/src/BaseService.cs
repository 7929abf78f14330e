/*
 * Shared HTTP layer for the app's webservice clients: subclasses call GetAsync, PostAsync,
 * PutAsync or DeleteAsync with a path relative to BASE_URL and a parameter dictionary, and get the
 * JSON body back deserialized into the requested type. Each call builds its URL through
 * PrepareUrl, sends it on the client from the injected factory, and passes the response to the
 * injected exception factory, which throws typed webservice exceptions. Only GetAsync recovers
 * from an invalid session by reconnecting through the session service and retrying once. It also
 * turns other server errors into toasts or the static events, and shows any toast text the server
 * sends.
 */
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Collections.Generic;
using Ixtania.XForms.Data.Factory;
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Data.Interfaces.Platform;
using Ixtania.XForms.Data.Interfaces.Session;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.User.Model;

namespace Ixtania.XForms.Data
{
		/// <summary>
		/// 
		/// Base service.
		/// 
		/// Used for every service that makes connection to the webservice.
		/// 
		/// </summary>
		public abstract class BaseService
		{
				/// <summary>
				/// Carries the redirect data taken from a RedirectException to RedirectEvent
				/// subscribers.
				/// </summary>
				public class RedirectEventArgs : EventArgs
				{
						public RedirectEventArgs (RedirectData redirect)
						{
								Redirect = redirect;
						}

						public RedirectData Redirect { get; set; }
				}

				/// <summary>
				/// Base URL of the webservice.
				/// 
				/// Equivalent to: "https://services.example/app-movil/"
				/// 
				/// </summary>
				protected static string BASE_URL => Environment.GetEnvironmentVariable ("IXTANIA_BASE_URL") ?? "https://services.example/app-movil/";

				/// <summary>
				/// Code page that GetEncodedInUnicodeString assumes for raw response bytes before
				/// converting them to UTF-16.
				/// </summary>
				private const string WEBSERVICE_RESPONSE_ENCODING = "windows-1252";
				/// <summary>
				/// Query key that carries the session ID; after a reconnect, GetAsync replaces it
				/// with the fresh session so the retried URL holds only the new value.
				/// </summary>
				private const string SESSION_PARAMETER_NAME = "s";
				private const string INTERNAL_SERVER_ERROR_MSG = "Error en la conexion con el servidor.";
				private const string ERROR_NIF_MSG = "El NIF no existe en la fuente de datos.";
				private const string RELOG_MSG = "Credenciales de acceso no activas. Por favor, vuelva a loguearse.";

				/// <summary>
				/// Set once in the static constructor and shared by every derived service for all
				/// later requests.
				/// </summary>
				protected static readonly IHttpClientFactory sHttpClientFactory;
				protected static readonly IWebServiceExceptionFactory sWSExceptionFactory;
				protected static readonly ISessionService sSessionService;

				public delegate void RedirectEventHandler (object sender, RedirectEventArgs e);

				/// <summary>
				/// Static, so one subscriber hears errors from any service; it is raised when a
				/// reconnect fails or the server reports an expired session, with
				/// typeof(BaseService) as sender.
				/// </summary>
				public static event EventHandler SessionErrorEvent;

				/// <summary>
				/// Raised instead of a toast when a GET response maps to RedirectException.
				/// </summary>
				public static event RedirectEventHandler RedirectEvent;

				/// <summary>
				/// 
				/// Static constructor.
				/// 
				/// </summary>
				static BaseService ()
				{
						// These run once, before the first use of any derived service, and the
						// same instances serve every later request.
						sHttpClientFactory = DependencyService.Get<IHttpClientFactory> ();
						sWSExceptionFactory = DependencyService.Get<IWebServiceExceptionFactory> ();
						sSessionService = DependencyService.Get<ISessionService> ();
				}

				/// <summary>
				/// Make a GET request to a webservice.
				/// </summary>
				/// <returns>The async.</returns>
				/// <param name="urlPattern">URL pattern.</param>
				/// <param name="parameters">Parameters.</param>
				/// <typeparam name="TResult">The 1st type parameter.</typeparam>
				protected async Task<TResult> GetAsync<TResult> (string urlPattern, Dictionary<string, string> parameters = null)
				{
						string url = PrepareUrl (urlPattern, parameters);

						HttpClient httpClient = sHttpClientFactory.Default ();

						// The response is kept, not disposed, because it is read again below for
						// the result and for the toast.
						HttpResponseMessage response = await httpClient.GetAsync (url);

						try {
								// Throws a typed exception for a failed response; the catches
								// below decide whether it is recovered, reported or passed on.
								await sWSExceptionFactory.CheckExceptionAndThrow (response);
						} catch (InvalidSessionException) {
								// An invalid session triggers a reconnect and one retry; an
								// exception thrown by the retry's check is not handled by the
								// sibling catches and reaches the caller.
								await sSessionService.LoginSessionAsync ();

								// Creates the dictionary when the caller passed none, so the
								// session can be added; a dictionary passed in by the caller is
								// modified in place.
								parameters = parameters ?? new Dictionary<string, string> ();
								// Remove comes before Add because Dictionary.Add throws on a key
								// that already exists, and the first request may already have
								// carried one.
								parameters.Remove (SESSION_PARAMETER_NAME);
								parameters.Add (SESSION_PARAMETER_NAME, sSessionService.Session.ToString ());
								url = PrepareUrl (urlPattern, parameters);
								response = await httpClient.GetAsync (url);

								await sWSExceptionFactory.CheckExceptionAndThrow (response);
						} catch (BaseWebServiceException bex) {
								CustomExceptionControl (bex);
						} catch (Exception) {
								// Any other failure shows a generic short toast and also falls
								// through to result parsing.
								ExceptionController ("Error en la Aplicación");
						}

						// Get result
						TResult result = await GetResult<TResult> (response);
						// Parses the body a second time as CaptureControlData so that a server
						// toast is shown even for a successful response.
						showToast (JsonConvert.DeserializeObject<CaptureControlData> (await response.Content.ReadAsStringAsync ()));

						return result;
				}

				/// <summary>
				/// Decides how a GET error reaches the user: a redirect goes only to RedirectEvent,
				/// ListEmptyException propagates out of GetAsync, and anything else becomes a short
				/// toast. The exact message "Sesion expirada" also raises SessionErrorEvent after
				/// the toast.
				/// </summary>
				void CustomExceptionControl (BaseWebServiceException ex)
				{
						if (ex is RedirectException) {
								RaiseRedirectEvent (ex.Redireccion);
								return;
						}
						if (ex is ListEmptyException) {
								throw ex;
						}

						ExceptionController (GetExceptionText (ex));

						if (ex.Message.Equals ("Sesion expirada")) {
								RaiseSessionErrorEvent ();
						}
				}

				/// <summary>
				/// Reconnect request used by the session service: like GetAsync, but with no retry
				/// and no toasts. A failed check raises SessionErrorEvent, and the body is still
				/// parsed; GetResult falls back to the default value when parsing fails.
				/// </summary>
				protected async Task<LoginResult> RelogSession (string urlPattern, Dictionary<string, string> parameters = null)
				{
						string url = PrepareUrl (urlPattern, parameters);

						HttpClient httpClient = sHttpClientFactory.Default ();

						HttpResponseMessage response = await httpClient.GetAsync (url);

						try {
								await sWSExceptionFactory.CheckExceptionAndThrow (response);
						} catch (Exception) {
								RaiseSessionErrorEvent ();
						}

						return await GetResult<LoginResult> (response);
				}


				/// <summary>
				/// Make a DELETE request to a webservice.
				/// </summary>
				/// <returns>The async.</returns>
				/// <param name="urlPattern">URL pattern.</param>
				/// <param name="parameters">Parameters.</param>
				/// <typeparam name="TResult">The 1st type parameter.</typeparam>
				protected async Task<TResult> DeleteAsync<TResult> (string urlPattern, Dictionary<string, string> parameters)
				{
						string url = PrepareUrl (urlPattern, parameters);

						HttpClient httpClient = sHttpClientFactory.Default ();

						HttpResponseMessage response = await httpClient.DeleteAsync (url);
						// DELETE, POST and PUT have no session retry and no toast handling, so an
						// exception from this check goes straight to the caller.
						await sWSExceptionFactory.CheckExceptionAndThrow (response);

						// Get result
						return await GetResult<TResult> (response);
				}

				/// <summary>
				/// Make a POST request to a webservice.
				/// </summary>
				/// <returns>The async.</returns>
				/// <param name="urlPattern">URL pattern.</param>
				/// <param name="parameters">Parameters.</param>
				/// <typeparam name="TResult">The 1st type parameter.</typeparam>
				protected async Task<TResult> PostAsync<TResult> (string urlPattern, Dictionary<string, string> parameters)
				{
						string url = PrepareUrl (urlPattern, parameters);

						HttpClient httpClient = sHttpClientFactory.Default ();
						// The same parameters are sent both in the query string built above and as
						// the form-encoded body.
						FormUrlEncodedContent paramContent = new FormUrlEncodedContent (parameters);
						HttpResponseMessage response = await httpClient.PostAsync (url, paramContent);
						await sWSExceptionFactory.CheckExceptionAndThrow (response);

						// Get result
						return await GetResult<TResult> (response);
				}

				/// <summary>
				/// Same as PostAsync but with the PUT verb; the parameters again go both in the
				/// query and in the form body.
				/// </summary>
				protected async Task<TResult> PutAsync<TResult> (string urlPattern, Dictionary<string, string> parameters)
				{
						string url = PrepareUrl (urlPattern, parameters);

						HttpClient httpClient = sHttpClientFactory.Default ();
						FormUrlEncodedContent paramContent = new FormUrlEncodedContent (parameters);
						HttpResponseMessage response = await httpClient.PutAsync (url, paramContent);
						await sWSExceptionFactory.CheckExceptionAndThrow (response);

						// Get result
						return await GetResult<TResult> (response);
				}

				/// <summary>
				/// Shows the server's toast text for a long duration; nothing is shown when the
				/// body has no control block or the text is empty.
				/// </summary>
				private void showToast (CaptureControlData response)
				{

						if (response != null && response.Control != null && !string.IsNullOrEmpty (response.Control.Toast)) {

								DependencyService.Get<IToast> ().ToastForTextLongDuration (response.Control.Toast);
						}

				}

				private static void RaiseSessionErrorEvent ()
				{
						// With no subscribers this does nothing.
						SessionErrorEvent?.Invoke (typeof(BaseService), EventArgs.Empty);
				}

				private static void RaiseRedirectEvent (RedirectData redirect)
				{
						RedirectEvent?.Invoke (typeof(BaseService), new RedirectEventArgs (redirect));
				}

				/// <summary>
				/// Shows the text as a short toast; this is how GET errors reach the user.
				/// </summary>
				private static void ExceptionController (string exception)
				{
						DependencyService.Get<IToast> ().ToastForTextShortDuration (exception);
				}

				/// <summary>
				/// Picks the user-facing text in priority order: the server's own toast, then fixed
				/// texts for connection and response errors, then the NIF text, then a generic text
				/// when the message contains ':', 'NULL', '_' or 'SGA'. Only in the remaining cases
				/// is the raw message shown; for example "Timeout: 30" becomes the generic text.
				/// </summary>
				private string GetExceptionText (BaseWebServiceException ex)
				{
						if (ex.Control != null && !string.IsNullOrEmpty (ex.Control.Toast)) {
								return ex.Control.Toast;
						} else if (ex is InternalServerErrorException) {
								return "No se ha podido establecer conexión con el servidor";
						} else if (ex is ResponseErrorException) {
								return "Error en la Respuesta del servidor";
						} else if (ex.Message.Contains ("NIF NO")) {
								return ERROR_NIF_MSG;
						} else if (ex.Message.Contains (":") || ex.Message.Contains ("NULL") || ex.Message.Contains ("_") || ex.Message.Contains ("SGA")) {
								return "Error desconocido del servidor";
						} else {
								return ex.Message;
						}

				}


				/// <summary>
				/// Prepare the URL: add url pattern and add parameters.
				/// </summary>
				/// <returns>The URL.</returns>
				/// <param name="urlPattern">URL pattern.</param>
				/// <param name="parameters">Parameters.</param>
				private string PrepareUrl (string urlPattern, Dictionary<string, string> parameters)
				{
						// A null or empty dictionary yields the bare URL with no '?'.
						bool existsParameters = parameters != null && parameters.Count > 0;

						string url = BASE_URL + urlPattern;

						if (existsParameters) {
								// Only values are escaped and keys are used as given; with pattern
								// "decoder/provincias" and {s: "a b"} the result is BASE_URL +
								// "decoder/provincias?s=a%20b".
								return url + "?" + string.Join ("&", parameters.Select (x => x.Key + "=" + Uri.EscapeDataString (x.Value)));
						}

						return url;
				}

				/// <summary>
				/// 
				/// Gets the encoded in unicode string.
				/// 
				///  Codificación a Unicode para devolver string.
				///  
				///  Necesario porque los Web service están codificados en ANSI Windows-1252 
				///  y se ha de convertir a UNICODE Little Endian
				///  
				/// </summary>
				/// <returns>The encoded in unicode string.</returns>
				/// <param name="responseBytes">Response bytes.</param>
				private string GetEncodedInUnicodeString (byte[] responseBytes)
				{
						// Converts from the webservice code page to UTF-16 little-endian bytes,
						// then decodes them with the same Encoding.Unicode.
						byte[] bytes = Encoding.Convert (Encoding.GetEncoding (WEBSERVICE_RESPONSE_ENCODING), Encoding.Unicode, responseBytes);

						return Encoding.Unicode.GetString (bytes, 0, bytes.Length);
				}

				/// <summary>
				/// Convert HttpResponseMessage to a strong-typed class.
				/// </summary>
				/// <returns>Strong-typed result</returns>
				/// <param name="response">Response message to get the result from.</param>
				/// <typeparam name="TResult">The 1st type parameter.</typeparam>
				protected async Task<TResult> GetResult<TResult> (HttpResponseMessage response)
				{

						// Any read or JSON error yields default(TResult), which is null for
						// reference types, so callers get null instead of an exception.
						try {
								return JsonConvert.DeserializeObject<TResult> (await response.Content.ReadAsStringAsync ());
						} catch {
								return default (TResult);
						}
				}
		}

}
