/*
 * Registered for every Xamarin.Forms Button, so button text keeps its own letter case instead of
 * being shown in capitals.
 */
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Ixtania.XForms.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Button), typeof(GenericButtonRenderer))]
namespace Ixtania.XForms.Droid.Renderers
{
    public class GenericButtonRenderer : ButtonRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            Control.SetAllCaps(false);
        }
    }
}
