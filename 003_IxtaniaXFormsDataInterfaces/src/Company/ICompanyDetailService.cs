/*
 * Declares async lookups of a company card by cif and of a company report built from a request
 * model.
 */
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Company.Model;

namespace Ixtania.XForms.Data.Interfaces.Company
{
	public interface ICompanyDetailService
	{
		Task<CompanyCardResult> GetCardInfo(string cif);
        Task<CompanyReportResult> GetReportInfo(CompanyReportRequestModel request);
	}
}
