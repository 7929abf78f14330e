/*
 * View model for one company card. Each section (report, RAI, EBE, ICIRED, RIJ) follows the same
 * rule: HasX needs its info object and that object's own flag, and X_Is_Paid is true only when the
 * section exists and was either marked paid or costs 0. The Demand flags choose which sections
 * GetCompanyReportAsync requests, while Contact, filled by CompanyViewModelBuilder, feeds the
 * address book call.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using Ixtania.XForms.ViewModels.Base;
using Ixtania.XForms.Data.Interfaces.Company;

using Ixtania.XForms.ViewModels.InfoBlocks;

using System.Threading.Tasks;

using Ixtania.XForms.Data.Interfaces.Company.Model;
using Ixtania.XForms.ViewModels.Common;
using Ixtania.XForms.Data.Interfaces.Platform;


namespace Ixtania.XForms.ViewModels.Company
{
	public class CompanyViewModel : BaseViewModel, ICompanyResultViewModel
	{
		/// <summary>
		/// Resolved once through DependencyService and shared by all instances.
		/// </summary>
		static readonly ICompanyDetailService sCompanyDetailService = DependencyService.Get<ICompanyDetailService>();

		/// <summary>
		/// Backing flags for the paid setters; each is read only together with its HasX check.
		/// </summary>
		bool mReportPaid;
		bool mRAIPaid;
		bool mEBEPaid;
		bool mICIREDPaid;
		bool mRIJPaid;

		bool isInFavourites;


		/// <summary>
		/// A public delegate field rather than an event, invoked on every IsInFavourites
		/// assignment.
		/// </summary>
		public EventHandler<bool> IsInFavouritesChanged;

		public CompanyViewModel(CompanyListItem companyItem) : base()
		{
 		    InfoElements = new List<IInfoElement>();
            CompanyItem = companyItem;
		}

		/// <summary>
		/// NIF and Name read straight from CompanyItem, so both need a non-null item.
		/// </summary>
		public string NIF
		{
			get { return CompanyItem.NIF; }
		}

		public string Name {
			get { return CompanyItem.Nombre; }
		}

        public Contact Contact { get; set; }

		public IList<IInfoElement> InfoElements { get; set; }

		public bool HasReport
		{
			get { return Report_Info != null && Report_Info.HasReport; }
		}

		/// Info Report

		public bool Report_Is_Paid
		{
			get {				
				// Example: with HasReport true and Report_Price 0 this gives true, even though
				// mReportPaid was never set.
				return HasReport && (mReportPaid || Report_Info.Report_Price == 0);
			}
			set { 
				// Setting this before Report_Info is assigned stores false, and a later
				// Report_Info does not bring the value back; the same holds for the four sections
				// below.
				if (HasReport) {
					mReportPaid = value;
				} else {
					mReportPaid = false;
				}
			}
		}

		public CompanyReportInfo Report_Info { get; set;}

		public string Title_Name { get; set;}

		/// /Info Report

		/// Info RAI

		public RaiInfo RAI_Info { get; set;}

		public bool HasRAI
		{
			get { return RAI_Info != null && RAI_Info.HasRAI; }
		}

		public bool RAI_Is_Paid
		{
			get {				
				return HasRAI && (mRAIPaid || RAI_Info.RAI_Price == 0);
			}
			set { 
				if (HasRAI) {
					mRAIPaid = value;
				} else {
					mRAIPaid = false;
				}
			}
		}

		/// /Info RAI

		/// Info EBE

		public EbeInfo EBE_Info { get; set;}

		public bool HasEBE
		{
			get { return EBE_Info != null && EBE_Info.HasEBE; }
		}

		public bool EBE_Is_Paid
		{
			get {
				return HasEBE && (mEBEPaid || EBE_Info.EBE_Price == 0);
			}
			set { 
				if (HasEBE) {
					mEBEPaid = value;
				} else {
					mEBEPaid = false;
				}
			}
		}

		/// /Info EBE

		/// Info ICIRED

		public IciredInfo ICIRED_Info { get;set; }

		public bool HasICIRED
		{
			get { return ICIRED_Info != null && ICIRED_Info.HasICIRED; }
		}

		public bool ICIRED_Is_Paid
		{
			get {
				return HasICIRED && (mICIREDPaid || ICIRED_Info.ICIRED_Price == 0);
			}
			set { 
				if (HasICIRED) {
					mICIREDPaid = value;
				} else {
					mICIREDPaid = false;
				}
			}
		}

		/// /Info ICIRED

		/// RIJ Info

		public RijInfo RIJ_Info { get; set;}

		public bool HasRIJ
		{
			get { return RIJ_Info != null && RIJ_Info.HasRIJ; }
		}

		public bool RIJ_Is_Paid
		{
			get {
				return HasRIJ && (mRIJPaid || RIJ_Info.RIJ_Price == 0);
			}
			set { 
				if (HasRIJ) {
					mRIJPaid = value;
				} else {
					mRIJPaid = false;
				}
			}
		}

		/// /RIJ Info

        public CompanyListItem CompanyItem { get; private set; }

		public bool RAI_Demand { get; set; }

		public bool EBE_Demand { get; set; }

		public bool ICIRED_Demand { get; set; }

		public bool RIJ_Demand { get; set; }

		public async Task<CompanyReportViewModel> GetCompanyReportAsync ()
		{
			CompanyReportViewModel report = null;

			IsBusy = true;

			try {
				// The four Demand flags are passed positionally, in RAI, EBE, ICIRED, RIJ order.
				var requestModel = new CompanyReportRequestModel (NIF, RAI_Demand, EBE_Demand, ICIRED_Demand, RIJ_Demand);

				// Any failure is swallowed and null is returned; IsBusy is cleared in finally
				// either way.
				var companyReportResult = await sCompanyDetailService.GetReportInfo(requestModel);
				report = CompanyViewModelBuilder.BuildReportModel (companyReportResult);
			} catch (Exception) {
			} finally {
				IsBusy = false;
			}

			return report;
		}

		public void Share()
		{

		}

		public void AddToAddressBook()
		{
            var contactService = DependencyService.Get<IContactService>();
            // Contact is set only when the builder found Control and Etiqueta data, so it can be
            // null here.
            contactService.PutContactInAddressBook(Contact);
		}

		public bool IsInFavourites {
			get{
				return isInFavourites;
			}
			// The handler runs on every assignment, even when the value does not change.
			set{
				isInFavourites = value;

				IsInFavouritesChanged?.Invoke(this,value);
			}
		}

		void RemoveFromFavourites ()
		{
			IsInFavourites = false;
		}

		public void DemandResearch()
		{

		}
	}
}
