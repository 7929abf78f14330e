/*
 * Whenever a native control exists after an element change, the underlined label is drawn with
 * underlined text by adding the underline flag to the native text view's paint.
 */
using Android.Content;
using Android.Graphics;
using Ixtania.XForms.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Ixtania.XForms.Controls.UnderlinedLabel), typeof(Ixtania.XForms.Droid.Renderers.UnderlinedLabelRenderer))]
namespace Ixtania.XForms.Droid.Renderers
{
    public class UnderlinedLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // The underline is added to the paint flags already set, such as anti-aliasing.
                Control.PaintFlags |= PaintFlags.UnderlineText;
            }
        }
    }
}
