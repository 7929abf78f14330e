/*
 * Declares two one-property interfaces, in separate namespaces, each exposing a read-only data
 * item.
 */
namespace Ixtania.XForms.ViewModels.Company
{
    public interface ICompanyResultViewModel
    {
        Ixtania.XForms.Data.Interfaces.Company.CompanyListItem CompanyItem { get; }
    }
}

namespace Ixtania.XForms.ViewModels.Admin
{
    public interface IAdminResultViewModel
    {
        Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse.Model.AdministratorListItem Source { get; }
    }
}
