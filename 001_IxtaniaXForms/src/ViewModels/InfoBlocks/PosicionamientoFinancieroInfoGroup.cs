/*
 * A titled group that also carries a LayoutType; the factory draws it as a plain titled group.
 */
namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class PosicionamientoFinancieroInfoGroup : TitledInfoGroup
	{
		public LayoutType Layout { get; set; }
	}
}
