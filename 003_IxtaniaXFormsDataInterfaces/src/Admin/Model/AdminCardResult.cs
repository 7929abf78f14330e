/*
 * Carries an admin card response: base control and redirect data, a tag block and purchase
 * entries; Report_Info builds a fresh AdminReportInfo from those entries on every read.
 */
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.Company.Model;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;

namespace Ixtania.XForms.Data.Interfaces.Admin.Model
{
	public class AdminCardResult : BaseServiceModel
	{
		public AdminTagData Etiqueta { get; set; }
		public List<BuyData> Facturacion { get; set; }
		public AdminReportInfo Report_Info {
			get {
				return new AdminReportInfo (Facturacion);
			}
		}
	}
}
