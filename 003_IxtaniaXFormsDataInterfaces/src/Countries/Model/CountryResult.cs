/*
 * Response model carrying the list of countries, each a code with its display literal.
 */
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Interfaces.Countries.Model
{
	public class Country{
		public string Codigo { get; set; }
		public string Literal { get; set; }
	}
	public class CountryResult : BaseServiceModel
	{
		public IList<Country> Paises { get; set; }
	}
}
