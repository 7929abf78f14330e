/*
 * Hides the scroll bars of a Forms ScrollView on Android by turning them off on the native view's
 * first child each time a property of the element changes. The handler is attached on element
 * change and detached when the element is replaced or the renderer is disposed.
 */
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Ixtania.XForms.Droid.Renderers
{
    public class ScrollViewWithoutBarsRenderer : ScrollViewRenderer
    {
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            // A replaced element is unhooked; a cleared one returns here, before any handler is
            // added.
            if (e.OldElement != null)
            {
                e.OldElement.PropertyChanged -= OnElementPropertyChanged;
            }

            if (Element == null)
            {
                return;
            }

            e.NewElement.PropertyChanged += OnElementPropertyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Element.PropertyChanged -= OnElementPropertyChanged;
            }

            base.Dispose(disposing);
        }

        protected void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Bars are turned off only once a child exists; until a property changes they keep
            // their default.
            if (Element != null && ChildCount > 0)
            {
                GetChildAt(0).HorizontalScrollBarEnabled = false;
                GetChildAt(0).VerticalScrollBarEnabled = false;
            }
        }
    }
}
