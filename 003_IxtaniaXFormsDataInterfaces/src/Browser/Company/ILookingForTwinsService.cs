/*
 * Declares an async search by a single term that returns the same result type as company browsing.
 */
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Browser.CompanyBrowse.Model;

namespace Ixtania.XForms.Data.Interfaces.Browser.Company
{
    public interface ILookingForTwinsService
    {
        Task<CompanyBrowseResult> SearchAsync(string searchTerm);
    }
}
