/*
 * View model for one administrator card: it carries the source list item, the info groups to show
 * and the report pricing, and it fetches the administrator report on demand through a statically
 * resolved admin service.
 */
using System;
using System.Collections.Generic;
using Ixtania.XForms.ViewModels.Base;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;
using Ixtania.XForms.Data.Interfaces.Browser.AdministratorBrowse.Model;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Admin;
using Ixtania.XForms.Data.Interfaces.Admin.Model;

namespace Ixtania.XForms.ViewModels.Admin
{
    public class AdminViewModel : BaseViewModel
	{
		/// <summary>
		/// Resolved once per type through DependencyService and shared by all instances.
		/// </summary>
		static readonly IAdminService sAdminService = DependencyService.Get<IAdminService>();

		bool mReportPaid;

		public AdministratorListItem AdministratorItem { get; private set;}

		public AdminViewModel() : base()
		{
			Blocks = new List<InfoGroup>();
		}

		public AdminViewModel (AdministratorListItem source) : base()
		{
			Blocks = new List<InfoGroup> ();
			AdministratorItem = source;
		}


		public string Name { get { return AdministratorItem?.Nombre;} }

		public IList<InfoGroup> Blocks { get; set;}

		public bool HasReport
		{
			get { return Report_Info != null && Report_Info.HasReport; }
		}

		public bool Report_Is_Paid
		{
			get {				
				// A report priced 0 counts as paid without any assignment; with no report the
				// result is always false.
				return HasReport && (mReportPaid || Report_Info.Report_Price == 0);
			}
			set { 
				// Assignments made while HasReport is false are stored as false and are not
				// restored once Report_Info arrives.
				if (HasReport) {
					mReportPaid = value;
				} else {
					mReportPaid = false;
				}
			}
		}

		public AdminReportInfo Report_Info { get; set;}

		public async Task<AdminReportViewModel> GetAdminReportAsync()
		{
			AdminReportViewModel report = null;

			IsBusy = true;

			// Any failure is swallowed and null is returned; IsBusy is cleared in finally either
			// way.
			try {
				// Uses Name as the key, so a view model built without an item sends a null name.
				var adminReportResult = await sAdminService.GetReportInfo (Name);
				report = AdminViewModelBuilder.BuildReportModel (adminReportResult);
			} catch (Exception) {
			} finally {
				IsBusy = false;
			}

			return report;
		}
    }
}
