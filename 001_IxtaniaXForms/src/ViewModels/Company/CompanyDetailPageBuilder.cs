/*
 * Builds the company master page from redirect data: the redirect key and name become the company
 * item, the card info is fetched by that key, and a view model is built only when the service
 * reports success. Both entry points return null when no model could be built, and they differ
 * only in the flag passed to the page.
 */
using System;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Company;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Ixtania.XForms.Pages.Company;
using Ixtania.XForms.Data.Interfaces.Company.Model;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Xamarin.Forms;

namespace Ixtania.XForms.ViewModels.Company
{
    public class CompanyDetailPageBuilder
    {
        public static async Task<CompanyMasterPage> Build(ICompanyDetailService companyDetailService, RedirectData redir)
        {
            // LINT_KEY is used as the NIF, which is also the lookup key, while LINT_NAME only
            // supplies the display name.
            CompanyListItem companyItem = new CompanyListItem() { NIF = redir.LINT_KEY, Nombre = redir.LINT_NAME };

            CompanyViewModel companyViewModel = await BuildModel(companyDetailService, companyItem);
            if (companyViewModel != null)
            {
                return new CompanyMasterPage(companyViewModel, false);
            }

            return null;
        }

        public static async Task<CompanyMasterPage> BuildToReport(ICompanyDetailService companyDetailService, RedirectData redir)
        {
            CompanyListItem companyItem = new CompanyListItem() { NIF = redir.LINT_KEY, Nombre = redir.LINT_NAME };

            CompanyViewModel companyViewModel = await BuildModel(companyDetailService, companyItem);
            if (companyViewModel != null)
            {
                // Passing true here is the only difference from Build.
                return new CompanyMasterPage(companyViewModel, true);
            }

            return null;
        }

        private static async Task<CompanyViewModel> BuildModel(ICompanyDetailService companyDetailService, CompanyListItem companyItem)
        {
            var companyCardResult = await companyDetailService.GetCardInfo(companyItem.NIF);
            // A null result or a Control that is not IsOk gives null, which both callers pass on
            // as a null page.
            if (companyCardResult != null && companyCardResult.Control.IsOk)
            {
                return CompanyViewModelBuilder.BuildModel(companyItem, companyCardResult);
            }

            return null;
        }
    }
}
