/*
 * An icon block with a subtitle, drawn by IconFinancialControl in the factory.
 */
using Ixtania.XForms.Data.Interfaces;
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class IconFinancialInfo : IconInfo
	{
		public string Subtitle { get; set; }

	}
}
