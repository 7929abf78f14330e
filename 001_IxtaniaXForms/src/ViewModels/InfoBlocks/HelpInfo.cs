/*
 * An info block with a title and text, drawn by a HelpDisplay.
 */
namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class HelpInfo : InfoBlock
	{
		public string Title { get; set; }
		public string Text { get; set; }
	}
}
