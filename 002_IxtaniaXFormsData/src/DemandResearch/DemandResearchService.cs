/*
 * Sends a research request for a company to informe/solicita-investigado, with the user, session,
 * company CIF, the model's Request and Company_Phone as query values.
 */
using System;
using Ixtania.XForms.Data.Interfaces.DemandResearch;
using System.Net.Http;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.DemandResearch.DemandResearchService))]
namespace Ixtania.XForms.Data.DemandResearch {
  public class DemandResearchService : BaseService, IDemandResearchService {

    private const string DEMAND_RESEARCH_URI = "informe/solicita-investigado";

    public async Task<DemandResearchResult> DemandResearchAsync(DemandResearchRequestModel model) {

      var parameters = new UrlParameters();

      // There is no session check here: SessionData must be non-null, or this line throws before
      // any request is sent.
      parameters.Add("u", sSessionService.SessionData.COD_USUARIO);
      parameters.Add("s", sSessionService.SessionData.ID_SESION);
      parameters.Add("cif", model.Company_CIF);
      parameters.Add("p", model.Request);
      parameters.Add("t", model.Company_Phone);

      return await GetAsync<DemandResearchResult>(DEMAND_RESEARCH_URI, parameters);
    }
  }
}
