/*
 * Maps icon codes from data to IconImage values and those to what is drawn. Recognize turns a code
 * string into an IconImage, GetImageResource picks an image name for it, and GetImageForIcon
 * builds the Xamarin.Forms view: a named image when the name is non-empty, otherwise a circle
 * filled by GetColor. Codes, resource names and colors must stay in step across the three
 * switches.
 */
using Ixtania.XForms.Statics;
using System;
using Xamarin.Forms;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class IconImageRecognizer
    {
        /// <summary>
        /// Code strings as they arrive in a value's Id_Icono; matching is exact and case-sensitive.
        /// </summary>
        public const string ICON_UP = "ICO_UP";
        public const string ICON_SAME = "ICO_SAME";
        public const string ICON_DOWN = "ICO_DOWN";
        public const string ICON_STATUS = "ICO_SITUACION";
        public const string ICON_RED = "ICO_PELOTA_ROJA";
        public const string ICON_YELLOW = "ICO_PELOTA_AMARILLA";
        public const string ICON_GREEN = "ICO_PELOTA_VERDE";
        public const string ICON_UP_GREEN = "sube_verde";
        public const string ICON_DOWN_GREEN = "baja_verde";
        public const string ICON_UP_RED = "sube_rojo";
        public const string ICON_DOWN_RED = "baja_rojo";

        /// <summary>
        /// Any code not listed gives NONE, null included, because a null string falls to the switch
        /// default; for example "ico_up" in lower case gives NONE.
        /// </summary>
        public static IconImage Recognize(string iconName)
        {
            switch (iconName)
            {
                case ICON_UP_RED:
                    return IconImage.UP_RED;
                case ICON_DOWN_RED:
                    return IconImage.DOWN_RED;
                case ICON_UP_GREEN:
                    return IconImage.UP_GREEN;
                case ICON_DOWN_GREEN:
                    return IconImage.DOWN_GREEN;
                case ICON_UP:
                    return IconImage.UP;
                case ICON_SAME:
                    return IconImage.SAME;
                case ICON_DOWN:
                    return IconImage.DOWN;
                case ICON_RED:
                    return IconImage.RED;
                case ICON_YELLOW:
                    return IconImage.YELLOW;
                case ICON_GREEN:
                    return IconImage.GREEN;
                case ICON_STATUS:
                    return IconImage.STATUS;
                default:
                    return IconImage.NONE;
            }
        }

        /// <summary>
        /// An empty string means there is no image file and a colored circle is drawn instead, as
        /// for GREEN, RED, YELLOW and NONE. An enum value with no case, such as a cast integer,
        /// throws ArgumentException.
        /// </summary>
        public static String GetImageResource(IconImage icon)
        {
            switch (icon)
            {
                case IconImage.UP:
                    return ImageNames.SORT_ASC;
                case IconImage.DOWN:
                    return ImageNames.SORT_DESC;
                case IconImage.UP_GREEN:
                    return ImageNames.UP_GREEN;
                case IconImage.DOWN_GREEN:
                    return ImageNames.DOWN_GREEN;
                case IconImage.UP_RED:
                    return ImageNames.UP_RED;
                case IconImage.DOWN_RED:
                    return ImageNames.DOWN_RED;
                case IconImage.SAME:
                    return "Same";
                case IconImage.GREEN:
                    return "";
                case IconImage.RED:
                    return "";
                case IconImage.YELLOW:
                    return "";
                case IconImage.STATUS:
                    return "Status";
                case IconImage.NONE:
                    return "";
                default:
                    throw new ArgumentException("IconImage is invalid");
            }
        }

        /// <summary>
        /// Example: GREEN has an empty resource name, so it yields a circle 25 wide filled with
        /// GetColor(GREEN); UP maps to SORT_ASC, so it yields an Image with that source. NONE also
        /// takes the circle path, with a transparent fill.
        /// </summary>
        public static Image GetImageForIcon(IconImage icon)
        {
            string imageName = GetImageResource(icon);
            if (string.IsNullOrEmpty(imageName))
            {
                return new ImageCircle.Forms.Plugin.Abstractions.CircleImage
                {
                    WidthRequest = 25,
                    FillColor = GetColor(icon),
                    HorizontalOptions = LayoutOptions.Start,
                    BorderColor = Color.Black,
                    BorderThickness = 0
                };
            }
            return new Image
            {
                Source = imageName,
                HorizontalOptions = LayoutOptions.Start
            };
        }

        /// <summary>
        /// Only the three ball icons get a fill color; every other icon, NONE included, gets
        /// Transparent, and its circle also has zero border thickness.
        /// </summary>
        private static Color GetColor(IconImage icon)
        {
            switch (icon)
            {
                case IconImage.GREEN:
                    return Color.FromRgb(128, 165, 27);
                case IconImage.RED:
                    return Color.FromRgb(226, 73, 26);
                case IconImage.YELLOW:
                    return Color.FromRgb(218, 203, 30);
                default:
                    return Color.Transparent;
            }
        }
    }
}
