/*
 * Scale entry holding a value, its sector value and a range.
 */
namespace Ixtania.XForms.Data.Interfaces.GenericValueStructure
{
	public class ScaleValue
	{
		public string Valor { get; set; }
		public string Valor_Sector { get; set; }
		public string Rango { get; set; }
	}
}
