// Stand-in for the ImageCircle plug-in (Xam.Plugins.Forms.ImageCircle), which NuGet does not serve:
// an Image that carries the circle's fill and border for the platform to draw.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
        public Color FillColor { get; set; }
        public Color BorderColor { get; set; }
        public int BorderThickness { get; set; }
    }
}
