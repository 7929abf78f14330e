/*
 * An icon block with a subtitle and chart data, drawn by IconFinancialSubtitleControl in the
 * factory.
 */
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using Ixtania.XForms.Localization;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class IconFinancialSubtitleInfo : IconInfo
	{
		public string Subtitle { get; set; }
        public DatoGrafico dato_grafico { get; set; }
	}
}
