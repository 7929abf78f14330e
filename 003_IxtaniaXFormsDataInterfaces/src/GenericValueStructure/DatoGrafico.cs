/*
 * Chart data entry holding a type, position and value as strings.
 */
namespace Ixtania.XForms.Data.Interfaces.GenericValueStructure
{
	public class DatoGrafico
	{
		public string tipo { get; set; }
		public string posicion { get; set; }
		public string valor { get; set; }
	}
}
