/*
 * Makes the editor behave as read-only text. It selects all text on focus, keeps the soft keyboard
 * from opening on focus and turns off suggestions. A text-change handler writes back the text
 * saved when the element was attached.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidColor = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(ExtendedEditor), typeof(ExtendedEditorRenderer))]
namespace Ixtania.XForms.Droid.Renderers
{
    /// <summary>
    /// Every change is undone by putting back the text the editor had when it was attached.
    /// </summary>
    public class ExtendedEditorRenderer : EditorRenderer
    {
        private string _initialText;

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (Control == null) return;

            EditText nativeEditText = this.Control;
            // Each element attached brings its own text to keep.
            _initialText = e.NewElement?.Text;

            // The one-time setup runs only for the first element, so a swapped element does not
            // add the handler twice.
            if (e.OldElement == null)
            {
                nativeEditText.SetSelectAllOnFocus(true);
                nativeEditText.ShowSoftInputOnFocus = false;
                nativeEditText.TextChanged += TextChangedEventHandler;
                // OR keeps the existing input-type flags and adds the no-suggestions flag.
                nativeEditText.InputType = nativeEditText.InputType | InputTypes.TextFlagNoSuggestions;
            }

            nativeEditText.SetBackgroundColor(Android.Graphics.Color.Transparent);
            nativeEditText.SetPadding(15, 5, 15, 5);
        }

        private void TextChangedEventHandler(object sender, TextChangedEventArgs eventArgs)
        {
            // When the saved text is null, edits are kept.
            if(_initialText != null)
            {
                var editText = (EditText)sender;

                // The handler is detached while the text is written back, so the reset doesn't
                // trigger it again recursively.
                editText.TextChanged -= TextChangedEventHandler;

                editText.Text = _initialText;

                editText.TextChanged += TextChangedEventHandler;
            }

        }
    }
}
