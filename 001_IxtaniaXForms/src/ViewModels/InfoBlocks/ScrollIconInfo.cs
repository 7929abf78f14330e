/*
 * An icon block that does not derive from IconInfo, with an icon, text, subtitle, parameter and
 * buy flag. The factory chooses its control by whether Subtitulo is empty.
 */
using Ixtania.XForms.Data.Interfaces;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Localization;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
	public class ScrollIconInfo : InfoBlock
	{
       public bool IsBuyButton { get; set; }
       public IconImage Icono { get; set; }  
        public string Texto { get; set; }
        public string Subtitulo { get; set; }
        public string Parametro { get; set; }
       
	}
}
