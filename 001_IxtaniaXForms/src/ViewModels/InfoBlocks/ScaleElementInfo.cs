/*
 * One integer step of a scale control: it copies Text and Name from a text block and, when given
 * the group, colors its icon from the Escala entry whose Valor_Sector equals Text.
 */
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class ScaleElementInfo : InfoBlock
    {
        public ScaleElementInfo(TextInfo info)
        {
            Text = info.Text;
            Name = info.Name;
        }

        public ScaleElementInfo(TextInfo info, ValueGroup group)
        {
            Text = info.Text;
            Name = info.Name;
            SetIcon(group.Escala);
        }

        public virtual string Text { get; set; }

        public Color IconColor { get; set; }

        public string IconText { get; set; }

        /// <summary>
        /// Exactly one entry should have Valor_Sector equal to Text. If none matches, the icon is
        /// gray and has no text.
        /// </summary>
        public void SetIcon(IList<ScaleValue> Escala)
        {
            // The comparison is exact and case-sensitive, and the first matching entry wins; a
            // null Escala makes Where throw ArgumentNullException.
            var scaleValue = Escala.Where(x => x.Valor_Sector == this.Text).FirstOrDefault();
            IconColor = GetScaleColor(scaleValue?.Rango);
            IconText = scaleValue?.Valor;
        }

        /// <summary>
        /// Only Rango "1" to "4" map to fixed colors; any other value, null included, gives Gray.
        /// </summary>
        public static Color GetScaleColor(string rango)
        {
            switch (rango)
            {
                case "1":
                    return Color.FromHex("#e34732");
                case "2":
                    return Color.FromHex("#e38e32");
                case "3":
                    return Color.FromHex("#dacb1e");
                case "4":
                    return Color.FromHex("#7eb611");
                default:
                    return Color.Gray;
            }
        }
    }
}
