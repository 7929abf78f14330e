/*
 * Holds the info elements of an administrator report, filled by
 * AdminViewModelBuilder.BuildReportModel. The list starts empty, so a report built from a missing
 * result has zero elements rather than null.
 */
using System.Collections.Generic;
using Ixtania.XForms.ViewModels.Base;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;
using Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse.Model;
using Ixtania.XForms.Data.Interfaces.Admin;
using Ixtania.XForms.Data.Interfaces.Admin.Model;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using Ixtania.XForms.Data.Interfaces.Company.Model;

namespace Ixtania.XForms.ViewModels.Admin
{
	public class AdminReportViewModel : BaseViewModel
	{
		public IList<IInfoElement> InfoElements { get; set; } = new List<IInfoElement>();
	}
}
