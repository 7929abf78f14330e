/*
 * Company card response whose report info finds the available company report among the purchase
 * entries and reads its price; Report_Info is rebuilt from Facturacion on each read.
 */
using System.Collections.Generic;
using System.Linq;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;

namespace Ixtania.XForms.Data.Interfaces.Company.Model
{
	public class CompanyCardResult : BaseServiceModel
	{
		public List<BuyData> Facturacion { get; set; }
		public CompanyTagData Etiqueta { get; set; }
		public CompanyReportInfo Report_Info {
			get {
				return new CompanyReportInfo (Facturacion);
			}
		}
	}
	public class CompanyReportInfo
	{
		/// <summary>
		/// Compared against the lowered product name, so it must stay lowercase to match anything.
		/// </summary>
		public const string REPORT_FIX_NAME = "informe";
		/// <summary>
		/// Picks the first entry whose product is "informe" in any letter case and whose Disponible
		/// is "1"; a null buydata gives no report.
		/// </summary>
		public CompanyReportInfo(List<BuyData> buydata)
		{
			ReportBlock = buydata?.Where (x => x.Producto.ToLower() == REPORT_FIX_NAME && x.Disponible == "1").FirstOrDefault ();
		}
		public BuyData ReportBlock { get; set; }

		public bool HasReport
		{
			get { return ReportBlock != null; }
		}

		/// <summary>
		/// Precio is converted with the current culture; no report or a failed conversion yields 0,
		/// so a 0 can't tell free from unparseable.
		/// </summary>
		public double Report_Price {
			get {
				try {
					if (HasReport)
						return System.Convert.ToDouble (ReportBlock.Precio);
				} catch {
				}
				return 0;
			}
		}
	}
	public class BuyData
	{
		public string Nombre { get; set; }
		public string Producto { get; set; }
		public string Disponible { get; set; }
		public string Precio { get; set; }
	}
	public class CompanyTagData
	{
		public IList<ValueGroup> Agrupacion { get; set; }
	}
}
