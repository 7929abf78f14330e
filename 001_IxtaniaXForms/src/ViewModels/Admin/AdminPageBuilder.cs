/*
 * Builds an administrator page from redirect data. The redirect name becomes the administrator
 * item, its card info is fetched from the admin service and turned into a view model, and the page
 * is created with a flag that differs between the two entry points.
 */
using System;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Ixtania.XForms.Pages.Admin;
using Ixtania.XForms.Data.Interfaces.Admin;
using Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse.Model;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using System.Threading;
using Ixtania.XForms.Data.Interfaces.Admin.Model;

namespace Ixtania.XForms.ViewModels.Admin
{
	public class AdminPageBuilder
	{
		static CancellationTokenSource cts;

		public static async Task<AdminPage> Build (IAdminService adminService, RedirectData redir)
		{
            AdministratorListItem adminItem = new AdministratorListItem() { Nombre = redir.LINT_NAME };            

            return new AdminPage(await BuildModel (adminService, adminItem), false);
		}

        public static async Task<AdminPage> BuildToReport(IAdminService adminService, RedirectData redir)
        {
            AdministratorListItem adminItem = new AdministratorListItem() { Nombre = redir.LINT_NAME };

            // Identical to Build except that the page receives true as its second argument.
            return new AdminPage(await BuildModel(adminService, adminItem), true);
        }

        static async Task<AdminViewModel> BuildModel (IAdminService adminService, AdministratorListItem adminItem)
		{            
			// The name is the only lookup key, and the result goes to
			// AdminViewModelBuilder.BuildModel without a null check.
			var adminCardResult = await adminService.GetCardInfo (adminItem.Nombre);

            return AdminViewModelBuilder.BuildModel(adminItem, adminCardResult);
		}        
	}
}
