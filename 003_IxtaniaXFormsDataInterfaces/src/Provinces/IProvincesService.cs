/*
 * Declares one async call that fetches the full list of provinces, the counterpart of
 * ICountriesService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Provinces.Model;

namespace Ixtania.XForms.Data.Interfaces.Provinces
{
	public interface IProvincesService
	{
		Task<IList<Province>> GetAllAsync();
	}
}
