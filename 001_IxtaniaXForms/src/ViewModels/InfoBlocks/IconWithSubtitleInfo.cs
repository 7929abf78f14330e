/*
 * An icon block with a subtitle, drawn by IconWithSubtitleControl in the factory.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class IconWithSubtitleInfo : IconInfo
	{
		public string Subtitle { get; set; }
	}
}
