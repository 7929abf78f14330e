/*
 * Holds a company report: the four section info objects copied from the service result, and the
 * info elements built from its value groups. The element list starts empty, so a missing result
 * still gives zero elements.
 */
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.Company.Model;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using Ixtania.XForms.ViewModels.Base;
using Ixtania.XForms.Data.Interfaces.Company;
using Ixtania.XForms.Data.Interfaces.Platform;
using Xamarin.Forms;

namespace Ixtania.XForms.ViewModels.Company
{
    public class CompanyReportViewModel : BaseViewModel
    {
        public RaiInfo RAI_Info { get; set; }
        public EbeInfo EBE_Info { get; set; }
        public IciredInfo ICIRED_Info { get; set; }
        public RijInfo RIJ_Info { get; set; }

		public IList<IInfoElement> InfoElements { get; set; } = new List<IInfoElement> ();
    }
}
