/*
 * Requests a company's card and its report from the web service; both calls add user and session
 * identifiers only when a session exists and pass the request to GetAsync.
 */
using System;
using Ixtania.XForms.Data.Interfaces.Company;
using Ixtania.XForms.Data.Interfaces.Company.Model;
using System.Net.Http;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Company.CompanyDetailService))]
namespace Ixtania.XForms.Data.Company {
  public class CompanyDetailService : BaseService, ICompanyDetailService {

    public async Task<CompanyCardResult> GetCardInfo(string cif) {
      var parameters = new UrlParameters();
      if (sSessionService.Session != null) {
        parameters.Add("u", $"{sSessionService.SessionData.COD_USUARIO}");
        parameters.Add("s", $"{sSessionService.Session}");
      }
      // The CIF is sent unchanged; unlike the administrator name lookup, no commas are removed.
      parameters.Add("q", cif);

      return await GetAsync<CompanyCardResult>("ficha/empresa", parameters);
    }

    /// <summary>
    /// Copies the CIF and the rai, ebe, icired and rij values from the request into the query; a
    /// null request throws before any call is made.
    /// </summary>
    public async Task<CompanyReportResult> GetReportInfo(CompanyReportRequestModel request) {
      var parameters = new UrlParameters();

      if (sSessionService.Session != null) {
        parameters.Add("u", $"{sSessionService.SessionData.COD_USUARIO}");
        parameters.Add("s", $"{sSessionService.Session}");
      }
      parameters.Add("q", request.CIF);
      parameters.Add("rai", request.rai);
      parameters.Add("ebe", request.ebe);
      parameters.Add("icired", request.icired);
      parameters.Add("rij", request.rij);

      return await GetAsync<CompanyReportResult>("informe/empresa", parameters);
    }
  }
}
