/*
 * Header block pairing a literal with its nested values.
 */
namespace Ixtania.XForms.Data.Interfaces.GenericValueStructure
{
	public class Cabecera
	{
		public string literal { get; set; }
		public Values Valores{ get; set; }
	}
}
