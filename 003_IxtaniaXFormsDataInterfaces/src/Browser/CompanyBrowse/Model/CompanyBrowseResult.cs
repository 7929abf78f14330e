/*
 * Response model for a company search: base control and redirect data plus a paginated company
 * list.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Data.Interfaces.Company.Model;

namespace Ixtania.XForms.Data.Interfaces.Browser.CompanyBrowse.Model
{
	public class CompanyBrowseResult : BaseServiceModel
	{
		public CompanyListData Dato_Listado { get; set; }
	}
}
