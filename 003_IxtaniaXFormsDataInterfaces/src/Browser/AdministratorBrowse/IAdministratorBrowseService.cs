/*
 * Declares an async search for administrators by search term, with a position argument that
 * defaults to 0 when omitted.
 */
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse.Model;

namespace Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse
{
    public interface IAdministratorBrowseService
    {
        Task<AdministratorBrowseResult> SearchAsync(string searchTerm, int position = 0);
    }
}
