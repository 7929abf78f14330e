/*
 * Registered as the IToast dependency service. It shows text as an Android toast with the
 * application context, for either the long or the short duration.
 */
using Android.Widget;
using Ixtania.XForms.Data.Interfaces.Platform;
using Xamarin.Forms;
using Android.Runtime;
using Android.App;

[assembly: Dependency(typeof(Ixtania.XForms.Droid.Renderers.ToastRenderer))]
[assembly: UsesPermission(Android.Manifest.Permission.ReadPhoneState)]
namespace Ixtania.XForms.Droid.Renderers
{
    public class ToastRenderer : IToast
    {
        public void ToastForTextLongDuration(string text)
        {
            Toast.MakeText(Android.App.Application.Context, text, ToastLength.Long).Show();
        }

        public void ToastForTextShortDuration(string text)
        {
            Toast.MakeText(Android.App.Application.Context, text, ToastLength.Short).Show();
        }
    }
}
