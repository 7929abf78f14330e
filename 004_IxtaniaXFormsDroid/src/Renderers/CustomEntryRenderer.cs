/*
 * Styles the custom entry with vertical centering, a transparent background and fixed padding. The
 * keyboard's action key is chosen from the entry's return-button setting. When that action fires,
 * the soft keyboard is hidden first and then the entry's KeyButtonPressed handler runs with the
 * native sender and arguments.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views.InputMethods;
using Ixtania.XForms.Controls;
using Ixtania.XForms.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomEntry), typeof(CustomEntryRenderer))]
namespace Ixtania.XForms.Droid.Renderers
{
    public class CustomEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            // Nothing to set up while the element is being detached.
            if (Control == null || e.NewElement == null) return;

            Control.Gravity = Android.Views.GravityFlags.CenterVertical;

            CustomEntry entry = (CustomEntry)e.NewElement;
            // The return-button value picks the IME action through GetKeyboard.
            Control.ImeOptions = GetKeyboard(entry.returnButton);
            // Each attached element adds a new handler, which closes over that element.
            Control.EditorAction += (sender, args) =>
            {
                HideKeyboard();
                entry.KeyButtonPressed.Invoke(sender, args);
            };

            Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
            // The padding values are raw pixels, not scaled by density.
            Control.SetPadding(15, 5, 15, 5);
        }

        public void HideKeyboard()
        {
            // The as-cast yields null if the service is not an InputMethodManager; the check below
            // then skips hiding.
            InputMethodManager inputMethodManager = Forms.Context.GetSystemService(Android.Content.Context.InputMethodService) as InputMethodManager;

            // Hiding needs an Activity to find the focused view.
            if (inputMethodManager != null && Forms.Context is Activity)
            {
                Activity activity = Forms.Context as Activity;
                // When nothing has focus the token is null.
                Android.OS.IBinder token = activity.CurrentFocus == null ? null : activity.CurrentFocus.WindowToken;
                inputMethodManager.HideSoftInputFromWindow(token, HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// Maps the four named return buttons to matching IME actions; any other value gives
        /// Unspecified.
        /// </summary>
        private Android.Views.InputMethods.ImeAction GetKeyboard(Ixtania.XForms.Controls.CustomReturnButtonEnum returnButton)
        {
            switch (returnButton)
            {
                case CustomReturnButtonEnum.SEARCH:
                    return Android.Views.InputMethods.ImeAction.Search;
                case CustomReturnButtonEnum.GO:
                    return Android.Views.InputMethods.ImeAction.Go;
                case CustomReturnButtonEnum.NEXT:
                    return Android.Views.InputMethods.ImeAction.Next;
                case CustomReturnButtonEnum.SEND:
                    return Android.Views.InputMethods.ImeAction.Send;
                default:
                    return Android.Views.InputMethods.ImeAction.Unspecified;
            }
        }
    }
}
