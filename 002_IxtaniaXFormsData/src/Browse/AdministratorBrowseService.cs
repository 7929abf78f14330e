/*
 * Runs a paged administrator search against buscador/admin, sending the term, the paging position
 * when it is positive, and user and session identifiers when a session exists.
 */
using Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse.Model;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Browse.AdministratorBrowseService))]
namespace Ixtania.XForms.Data.Browse
{
  public class AdministratorBrowseService : BaseService, IAdministratorBrowseService
  {
    private const string SEARCH_URI = "buscador/admin";

    public async Task<AdministratorBrowseResult> SearchAsync(string searchTerm, int position) {
      var parameters = new UrlParameters();
      if (sSessionService.Session != null) {
        parameters.Add("u", $"{sSessionService.SessionData.COD_USUARIO}");
      }
      // A null term is sent as an empty string rather than being left out.
      parameters.Add("q", (searchTerm ?? string.Empty));
      if (sSessionService.Session != null) {
        parameters.Add("s", $"{sSessionService.Session}");
      }
      // Position 0 or below adds no f parameter; position 20 adds f with the value "20".
      if (position > 0) {
        parameters.Add("f", position.ToString());
      }

            return await GetAsync<AdministratorBrowseResult>(SEARCH_URI, parameters);
    }
  }
}
