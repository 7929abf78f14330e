/*
 * Declares one async call that fetches the full list of countries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixtania.XForms.Data.Interfaces.Countries.Model;

namespace Ixtania.XForms.Data.Interfaces.Countries
{
    public interface ICountriesService
    {
        Task<IList<Country>> GetAllAsync();
    }
}
