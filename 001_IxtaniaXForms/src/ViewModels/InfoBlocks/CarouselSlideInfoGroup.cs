/*
 * A titled group that the factory draws as a carousel control.
 */
using Ixtania.XForms.Data.Interfaces;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class CarouselSlideInfoGroup : TitledInfoGroup
	{
		public CarouselSlideInfoGroup ()
		{
		}
	}
}
