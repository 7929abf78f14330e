/*
 * Declares an async company search by term, province code and an integer company type filter, with
 * position defaulting to 0.
 */
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Browser.CompanyBrowse.Model;

namespace Ixtania.XForms.Data.Interfaces.Browser.CompanyBrowse
{
    public interface ICompanyBrowseService
    {
        Task<CompanyBrowseResult> SearchAsync(string searchTerm, string provinceCode, int companyTypeFilter, int position = 0);
    }
}
