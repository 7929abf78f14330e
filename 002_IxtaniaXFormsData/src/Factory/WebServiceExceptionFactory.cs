/*
 * Turns an HTTP response into the matching BaseWebServiceException subtype by status code, reading
 * the JSON body for the control block or, for a redirect, the full capture block. GetException
 * only builds the exception and returns null for 200; CheckExceptionAndThrow calls it and throws
 * whatever comes back. The body is read once per call, and a status that is not listed falls
 * through to UnknownException.
 */
using System.Runtime.ExceptionServices;
using Ixtania.XForms.Data.Exceptions;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Factory.WebServiceExceptionFactory))]
namespace Ixtania.XForms.Data.Factory {
  public class WebServiceExceptionFactory : IWebServiceExceptionFactory {

    private const HttpStatusCode OK_STATUS_CODE = HttpStatusCode.OK; //200;
    private const HttpStatusCode LIST_EMPTY_STATUS_CODE = HttpStatusCode.PartialContent; //206;
    private const HttpStatusCode REDIRECT_CODE = HttpStatusCode.MovedPermanently; //301;
    private const HttpStatusCode RESPONSE_ERROR_STATUS_CODE = HttpStatusCode.BadRequest; //400;
    private const HttpStatusCode PASSWORD_ERROR_STATUS_CODE = HttpStatusCode.Unauthorized; //401;
    private const HttpStatusCode INVALID_SESSION_STATUS_CODE = HttpStatusCode.NotAcceptable; //406;
    private const HttpStatusCode INTERNAL_SERVER_ERROR_STATUS_CODE = HttpStatusCode.InternalServerError; //500;
    private const HttpStatusCode TIMEOUT_STATUS_CODE = HttpStatusCode.GatewayTimeout; //504;

    public async Task CheckExceptionAndThrow(HttpResponseMessage responseMessage) {
      // A null result means status 200, so nothing is thrown.
      BaseWebServiceException e = await GetException(responseMessage);
      if (e != null) {
        // Throws the built exception itself, not wrapped, so a caller awaiting this task receives
        // that subtype.
        ExceptionDispatchInfo.Capture(e).Throw();
      }
    }

    public async Task<BaseWebServiceException> GetException(HttpResponseMessage responseMessage) {
      // Only 200 counts as success; other 2xx codes such as 201 or 204 reach the default branch
      // and become UnknownException. Every status other than 200 reads the body, so a body that is
      // not valid JSON makes Json.NET throw its own exception out of this method.
      switch (responseMessage.StatusCode) {
        case OK_STATUS_CODE:
          return null;

        case REDIRECT_CODE:
          // Redirects deserialize the full capture block, so RedirectException keeps Redireccion
          // as well as Control.
          return new RedirectException(await GetRedirectData(responseMessage));

        case LIST_EMPTY_STATUS_CODE:
          return new ListEmptyException(await GetControlData(responseMessage));

        case RESPONSE_ERROR_STATUS_CODE:
          return new ResponseErrorException(await GetControlData(responseMessage));

        case PASSWORD_ERROR_STATUS_CODE:
          return new PasswordErrorException(await GetControlData(responseMessage));

        case INVALID_SESSION_STATUS_CODE:
          return new InvalidSessionException(await GetControlData(responseMessage));

        case INTERNAL_SERVER_ERROR_STATUS_CODE:
          return new InternalServerErrorException(await GetControlData(responseMessage));

        case TIMEOUT_STATUS_CODE:
          return new TimeoutException(await GetControlData(responseMessage));

        default:
          return new UnknownException(await GetControlData(responseMessage));
      }
    }

    /// <summary>
    /// Error bodies come in two shapes: the control block wrapped in a "Control" field, or at the
    /// top level. The wrapped form is tried first; if it has no Control, the same text is read
    /// again as a bare ControlData. An empty body gives an empty control block.
    /// </summary>
    private async Task<ControlData> GetControlData(HttpResponseMessage responseMessage) {
      string content = await responseMessage.Content.ReadAsStringAsync();
      CaptureControlData captureControlData = JsonConvert.DeserializeObject<CaptureControlData>(content);
      if (captureControlData?.Control != null) {
        return captureControlData.Control;
      }

      ControlData controlData = JsonConvert.DeserializeObject<ControlData>(content);
      return controlData ?? new ControlData();
    }

    /// <summary>
    /// There is no fallback to the bare control form here: the body is read only as a
    /// CaptureControlData.
    /// </summary>
    private async Task<CaptureControlData> GetRedirectData(HttpResponseMessage responseMessage) {
      string content = await responseMessage.Content.ReadAsStringAsync();

      return JsonConvert.DeserializeObject<CaptureControlData>(content);
    }
  }
}
