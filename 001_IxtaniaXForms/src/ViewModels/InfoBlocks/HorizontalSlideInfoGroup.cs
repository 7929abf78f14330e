/*
 * A titled group that the factory draws as a horizontal scroll.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class HorizontalSlideInfoGroup : TitledInfoGroup
	{
		public HorizontalSlideInfoGroup ()
		{
		}
	}
}
