/*
 * Defines the app's shared colours as static readonly values. FromHex takes six-digit RGB strings
 * and gives fully opaque colours. FromRgb takes components from 0 to 255. Several entries share a
 * value. Gray and GroupTitlesBackgroundColor are both ededed. MenuDataColor and
 * GroupTitlesTextColor are both 51,51,51, the same as hex 333333. NavigationBarTextColor and
 * StatusBarTextColor are both white, so recolouring one role leaves its twin unchanged.
 */
using Xamarin.Forms;

namespace Ixtania.XForms.Statics
{
    public static class Palette
    {
        public static readonly Color NavigationBarColor = Color.FromHex("20457c");
        public static readonly Color StatusBarTextColor = Color.White;
        public static readonly Color MenuColor = Color.FromHex("e5ebf4");
        public static readonly Color TextMenuColor = Color.FromHex("3e75d0");
        public static readonly Color MenuDataColor = Color.FromRgb(51, 51, 51);
        public static readonly Color _002 = Color.FromHex("42947D");
        public static readonly Color NavigationBarTextColor = Color.White;
        public static readonly Color AccentColor = Color.FromHex("8DE2D5");
        public static readonly Color Facebook = Color.FromHex("2B78E4");
        public static readonly Color LinkedIn = Color.FromHex("073763");
        public static readonly Color TextColor = Color.Black;
        public static readonly Color Google = Color.FromHex("CC0000");
        public static readonly Color Mustard = Color.FromHex("FFD966");
        public static readonly Color LinkColor = Color.Blue;
        public static readonly Color GroupTitlesBackgroundColor = Color.FromHex("ededed");
        public static readonly Color GroupTitlesTextColor = Color.FromRgb(51, 51, 51);
        public static readonly Color BackgroundColor = Color.White;
        public static readonly Color ButtonBlue = Color.FromHex("4A7AB4");
        public static readonly Color ButtonGreen = Color.FromHex("93C62D");
        public static readonly Color Gray = Color.FromHex("ededed");
        public static readonly Color DarkGray = Color.FromHex("959595");
        public static readonly Color FrameColor = Color.White;
    }
}
