using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    /// <summary>
    /// A plain shape filled with Color, drawn by the platform's shape renderer.
    /// </summary>
    public class ShapeView : View
    {
        public ShapeType ShapeType { get; set; }
        public Color Color { get; set; }
    }
}
