/*
 * Keeps scroll bar settings on the scroll view's first child. Every property change of the element
 * reapplies them: a horizontal bar that never fades, drawn over the content outside the padding,
 * and no vertical bar.
 */
using System.ComponentModel;
using Android.Views;
using Ixtania.XForms.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Ixtania.XForms.Controls.ScrollViewCustomBar), typeof(Ixtania.XForms.Droid.Renderers.ScrollViewCustomBarRenderer))]
namespace Ixtania.XForms.Droid.Renderers
{
    public class ScrollViewCustomBarRenderer : ScrollViewRenderer
    {
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            // A swapped element hands its subscription on to the new one.
            if (e.OldElement != null)
                e.OldElement.PropertyChanged -= OnElementPropertyChanged;

            // Element is null when the renderer is being detached, so no new subscription is made.
            if (Element == null)
                return;

            e.NewElement.PropertyChanged += OnElementPropertyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is unhooked on dispose, while the element is still reachable.
            if (disposing)
                Element.PropertyChanged -= OnElementPropertyChanged;

            base.Dispose(disposing);
        }

        protected void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // There is nothing to configure until the element and a first child exist.
            if (Element != null && ChildCount > 0)
            {
                GetChildAt(0).HorizontalScrollBarEnabled = true;
                GetChildAt(0).VerticalScrollBarEnabled = false;
                GetChildAt(0).ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
                GetChildAt(0).ScrollbarFadingEnabled = false;
            }
        }

    }
}
