/*
 * Starts Forms on Android. On creation it stores the screen density and the screen size in
 * density-independent units in App's statics, then loads App. Permission replies are filtered to
 * the granted ones and sent through MessagingCenter. Activity results are re-raised as an event
 * that handlers such as MainActivityResultAwaitHandler subscribe to.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Ixtania.XForms.Droid
{
    /// <summary>
    /// The app's only activity: it starts Forms with the screen's figures, publishes the granted
    /// permissions as "PERMISSIONS" and reports the results of the activities it starts.
    /// </summary>
    [Activity(Label = "Ixtania", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        public event EventHandler<ActivityResultEventArgs> ActivityResult;

        protected override void OnCreate(Bundle bundle)
        {
            // Set before base.OnCreate, because FormsAppCompatActivity applies the toolbar layout
            // while it is being created.
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            Forms.Init(this, bundle);
            CrossCurrentActivity.Current.Init(this, bundle);

            var metrics = Resources.DisplayMetrics;
            App.Density = metrics.Density;
            App.DPIs = metrics.DensityDpi;
            // Pixels divided by density gives Forms units, e.g. 1080 px at density 2.625 gives
            // 411.4, which is truncated to 411.
            App.ScreenWidth = (int)(metrics.WidthPixels / metrics.Density);
            App.ScreenHeight = (int)(metrics.HeightPixels / metrics.Density);
            App.iOSVersion = string.Empty;

            // The screen figures are stored before App is constructed.
            LoadApplication(new App());
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // The two arrays are parallel, so index i pairs each permission with its result; e.g.
            // [A, B] with [Granted, Denied] yields [A].
            var granted = permissions.Where((permission, i) => grantResults[i] == Permission.Granted).ToArray();
            MessagingCenter.Send(this, "PERMISSIONS", granted);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            ActivityResult?.Invoke(this, new ActivityResultEventArgs(requestCode, resultCode, data));
        }
    }
}
