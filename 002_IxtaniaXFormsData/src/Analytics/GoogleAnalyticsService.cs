/*
 * Forwards analytics calls to a platform analytics service resolved through the Xamarin.Forms
 * DependencyService, and every method shares that one instance. Screen tracking turns each known
 * screen value into a fixed path. API calls and API errors are sent as events whose action is a
 * small JSON document built by private serializer classes. Session start and end, the user id and
 * free-form screen events are passed straight through.
 */
using System;
using System.Net;
using Xamarin.Forms;
using Ixtania.XForms.Data.Interfaces.Analytics;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Newtonsoft.Json;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Analytics.GoogleAnalyticsService))]
namespace Ixtania.XForms.Data.Analytics {
  public class GoogleAnalyticsService : IGoogleAnalyticsService {

    /// <summary>
    /// Event category names for successful and failed API calls; the details travel in the JSON
    /// action text.
    /// </summary>
    private static string API_CALL = "API_CALL";
    private static string API_ERROR = "API_ERROR";

    /// <summary>
    /// Holds the fields of an API error event and is built only through Create, which serializes it
    /// with Json.NET. With a null control, Code and Message stay null and, under Json.NET's default
    /// settings, still appear in the JSON as null; HttpCode is written as its number, so NotFound
    /// becomes 404.
    /// </summary>
    private class ApiCallHttpErrorJson {
      private ApiCallHttpErrorJson(string url, HttpStatusCode status, ControlData control) {
        Url = url;
        HttpCode = status;

        Code = control?.Cod_Resultado;
        Message = control?.Des_Resultado;
      }

      public string Url { get; private set; }
      public HttpStatusCode HttpCode { get; private set; }
      public int? Code { get; private set; }
      public string Message { get; private set; }
      public string UserType { get; private set; }

      public static string Create(string url, HttpStatusCode status, ControlData control) {
        var apiCall = new ApiCallHttpErrorJson(url, status, control);
        return JsonConvert.SerializeObject(apiCall);
      }
    }

    /// <summary>
    /// Serializes just the URL, giving a document such as {"Url":"buscador/admin"}.
    /// </summary>
    private class ApiCallJson {
      private ApiCallJson(string url) {
        Url = url;
      }

      public string Url { get; private set; }

      public static string Create(string url) {
        var apiCall = new ApiCallJson(url);
        return JsonConvert.SerializeObject(apiCall);
      }
    }

    private IGoogleAnalyticsNativeService mAnalyticsService;

    public GoogleAnalyticsService() {
      // Resolved once here; each public method below calls through this instance.
      mAnalyticsService = DependencyService.Get<IGoogleAnalyticsNativeService>();
    }

    public void SetUserId(string userId) {
      mAnalyticsService.SetUserId(userId);
    }

    public void StartSession() {
      mAnalyticsService.TrackSessionStart();
    }

    public void TrackScreen(EAnalyticsScreenTrack screen) {
      // Passes a null URL, which the private overload reads only for the Web case.
      TrackScreen(screen, url: null);
    }

    public void TrackScreen(string url) {
      TrackScreen(EAnalyticsScreenTrack.Web, url);
    }

    /// <summary>
    /// Web sends the given URL, each listed screen has its own fixed path, and any other member is
    /// sent as its name from ToString.
    /// </summary>
    private void TrackScreen(EAnalyticsScreenTrack screen, string url) {
      switch (screen) {
        case EAnalyticsScreenTrack.Web:
          mAnalyticsService.TrackScreenView(url);
          break;
        case EAnalyticsScreenTrack.AdministratorCard:
          mAnalyticsService.TrackScreenView("administrador/ficha");
          break;
        case EAnalyticsScreenTrack.AdministratorReport:
          mAnalyticsService.TrackScreenView("administrador/informe");
          break;
        case EAnalyticsScreenTrack.AdministratorSearch:
          mAnalyticsService.TrackScreenView("administrador/busqueda");
          break;
        case EAnalyticsScreenTrack.ChangePassword:
          mAnalyticsService.TrackScreenView("usuario/cambioClave");
          break;
        case EAnalyticsScreenTrack.CompanyCard:
          mAnalyticsService.TrackScreenView("empresa/ficha");
          break;
        case EAnalyticsScreenTrack.CompanyReport:
          mAnalyticsService.TrackScreenView("empresa/informe");
          break;
        case EAnalyticsScreenTrack.CompanySearch:
          mAnalyticsService.TrackScreenView("empresa/busqueda");
          break;
        case EAnalyticsScreenTrack.Login:
          mAnalyticsService.TrackScreenView("usuario/login");
          break;
        case EAnalyticsScreenTrack.Research:
          mAnalyticsService.TrackScreenView("empresa/investigar");
          break;
        case EAnalyticsScreenTrack.UserData:
          mAnalyticsService.TrackScreenView("usuario/datos");
          break;
        case EAnalyticsScreenTrack.Wallet:
          mAnalyticsService.TrackScreenView("usuario/cartera");
          break;
        case EAnalyticsScreenTrack.Welcome:
          mAnalyticsService.TrackScreenView("usuario/welcome");
          break;
        default:
          mAnalyticsService.TrackScreenView(screen.ToString());
          break;
      }
    }

    public void RaiseApiCallEvent(string url) {
      // The label argument is null; the whole payload goes in the action text.
      mAnalyticsService.TrackEvent(API_CALL, ApiCallJson.Create(url), null);
    }

    public void RaiseApiCallErrorEvent(string url, HttpStatusCode status, ControlData control) {
      mAnalyticsService.TrackEvent(API_ERROR, ApiCallHttpErrorJson.Create(url, status, control), null);
    }

    public void RaiseScreenEvent(AnalyticsScreenEvent evt) {
      // A null event is ignored without error.
      if (evt != null) {
        mAnalyticsService.TrackEvent(evt.Category, evt.Action, evt.Label);
      }
    }

    public void EndSession() {
      mAnalyticsService.TrackSessionEnd();
    }
  }
}
