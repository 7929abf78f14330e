/*
 * Request carrying a company NIF, phone and request text, and a result that adds nothing to the
 * base control and redirect blocks.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Interfaces.DemandResearch
{
	public class DemandResearchRequestModel
	{
		public DemandResearchRequestModel()
		{
		}
		public DemandResearchRequestModel (string nif, string phone, string request)
		{
			Company_CIF = nif;
			Company_Phone = phone;
			Request = request;
		}
		public string Request { get; set; }
		public string Company_CIF { get;set; }
		public string Company_Phone { get;set;}
	}
	public class DemandResearchResult : BaseServiceModel
	{
	}
}
