/*
 * Action button with its label text and action type.
 */
namespace Ixtania.XForms.Data.Interfaces.GenericValueStructure
{
	public class WSAction
	{
		public string Texto_Boton { get; set; }
		public string Tipo { get; set; }
	}
}
