/*
 * Fetches an administrator's card and report from the web service through GetAsync, adding user
 * and session identifiers only when a session exists. A card reply whose result text is the
 * not-found message is turned into a ListEmptyException instead of being returned.
 */
using System;
using Ixtania.XForms.Data.Interfaces.Admin;
using Ixtania.XForms.Data.Interfaces.Admin.Model;
using System.Net.Http;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Admin.AdminService))]
namespace Ixtania.XForms.Data.Admin {
    public class AdminService : BaseService, IAdminService {

    public async Task<AdminCardResult> GetCardInfo(string name) {
      var parameters = new UrlParameters();
      if (sSessionService.Session != null) {
        parameters.Add("u", $"{sSessionService.SessionData.COD_USUARIO}");
      }
      // Commas are stripped from the name, so "X, Y" is sent as "X Y"; a null name throws here.
      parameters.Add("q", name.Replace(",", ""));
      if (sSessionService.Session != null) {
        parameters.Add("s", $"{sSessionService.Session}");
      }

      var result = await GetAsync<AdminCardResult>("ficha/admin", parameters);
      // The comparison ignores case, so any capitalisation of the not-found message raises the
      // exception rather than returning an empty card.
      if (result != null && result.Control != null && result.Control.Des_Resultado.ToLower() == "administrador no encontrado") {
        throw new Exceptions.ListEmptyException(result.Control);
      }
      return result;
    }

    public async Task<AdminReportResult> GetReportInfo(string name) {
      var parameters = new UrlParameters();
      if (sSessionService.Session != null) {
        parameters.Add("u", $"{sSessionService.SessionData.COD_USUARIO}");
        parameters.Add("s", $"{sSessionService.Session}");
      }

      parameters.Add("n", name.Replace(",", ""));

      return await GetAsync<AdminReportResult>("informe/admin", parameters);
    }
  }
}
