/*
 * Response model carrying provinces, each with a code, a display literal and a normalised literal.
 */
using System.Collections.Generic;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.Data.Interfaces.Provinces.Model
{
	public class Province
	{
		public string Codigo { get; set; }
		public string Literal { get; set; }
		public string Literal_Normalizado { get; set; }
	}
	public class ProvinceResult : BaseServiceModel
	{
		public IList<Province> Provincias { get; set; }
	}
}
