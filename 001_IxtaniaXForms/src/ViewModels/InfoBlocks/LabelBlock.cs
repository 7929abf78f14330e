/*
 * An info block that adds no members, drawn by LabelInfoControl.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Localization;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class LabelBlock : InfoBlock
	{
	}
}
