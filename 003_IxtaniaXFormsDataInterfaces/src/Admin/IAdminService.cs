/*
 * Declares async lookups of an administrator's card and report, each fetched by name.
 */
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Admin.Model;

namespace Ixtania.XForms.Data.Interfaces.Admin
{
	public interface IAdminService
	{        
		Task<AdminCardResult> GetCardInfo(string name);
        Task<AdminReportResult> GetReportInfo(string name);
	}
}
