/*
 * The base icon block with an image and text; a plain instance is drawn by OldIconControl.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Localization;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class IconInfo : InfoBlock
	{
		public IconImage Icon { get; set; }
		public string Text { get; set; }
	}
    
}
