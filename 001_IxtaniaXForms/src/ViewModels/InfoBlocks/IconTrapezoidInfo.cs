/*
 * An icon block with a subtitle, drawn by IconTrapezoidControl with its row position.
 */
using Ixtania.XForms.Data.Interfaces;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class IconTrapezoidInfo : IconInfo
	{
		public string Subtitle { get; set; }

	}
}
