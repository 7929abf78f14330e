/*
 * Renders a ShapeView with a native Shape built from the screen density and context and linked
 * back to the element. A Shape is created only on the first attach; a replacing or cleared element
 * creates none.
 */
using Android.Content;
using Android.Graphics;
using Ixtania.XForms.Controls;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Ixtania.XForms.Controls.ShapeView), typeof(Ixtania.XForms.Droid.Renderers.ShapeRenderer))]
namespace Ixtania.XForms.Droid.Renderers
{
    public class ShapeRenderer : ViewRenderer<ShapeView, Shape>
    {
        public ShapeRenderer() { }

        protected override void OnElementChanged(ElementChangedEventArgs<ShapeView> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null || Element == null)
            {
                return;
            }
            SetNativeControl(new Shape(this.Resources.DisplayMetrics.Density, this.Context) { ShapeView = Element });
        }
    }
}
