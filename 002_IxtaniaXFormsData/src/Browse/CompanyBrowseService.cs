/*
 * Runs a paged company search, building the query from the term, a company type filter, an
 * optional province code, a positive paging position and, when a session exists, user and session
 * identifiers.
 */
using Ixtania.XForms.Data.Interfaces.Browser.CompanyBrowse;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Browser.CompanyBrowse.Model;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Data.Browse.CompanyBrowseService))]
namespace Ixtania.XForms.Data.Browse
{
    public class CompanyBrowseService : BaseService, ICompanyBrowseService
    {
        private const string SEARCH_URI = "buscador/empresa";

        public async Task<CompanyBrowseResult> SearchAsync(string searchTerm, string provinceCode, int companyTypeFilter, int position) {
            var parameters = new UrlParameters();
            if (sSessionService.Session != null)
            {
                parameters.Add("u", $"{sSessionService.SessionData.COD_USUARIO}");
                parameters.Add("s", $"{sSessionService.Session}");
            }
            parameters.Add("q", (searchTerm ?? string.Empty));
            // The type filter is always sent as its decimal text, even when it is 0.
            parameters.Add("m", companyTypeFilter.ToString());
            // Null, empty or whitespace-only province codes add no p parameter.
            if (!string.IsNullOrWhiteSpace(provinceCode)) {
                parameters.Add("p", provinceCode);
            }
            if (position > 0) {
                parameters.Add("f", position.ToString());
            }

            return await GetAsync<CompanyBrowseResult>(SEARCH_URI, parameters);
        }
    }
}
