/*
 * Checks an Android runtime permission and, if it is denied, requests it and waits for the answer
 * that MainActivity relays through MessagingCenter under "PERMISSIONS". Below API 23 every
 * permission counts as granted.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.App;
using Android.Content.PM;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Data.Exceptions;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Threading;

namespace Ixtania.XForms.Droid.Platform
{
    public class PermissionHelper
    {
        /// <summary>
        /// The single shared instance; the private constructor keeps others from being made.
        /// </summary>
        public static PermissionHelper Instance { get; private set; } = new PermissionHelper();

        private PermissionHelper()
        {

        }

        public async Task<bool> CheckPermission(string permission)
        {
            if ((int)Build.VERSION.SdkInt < 23) // Marshmallow or greater - Api 23
            {
                //not necessary to request permissions
                return true;
            }
            if (Xamarin.Forms.Forms.Context.CheckCallingOrSelfPermission(permission) == Permission.Denied)
            {
                bool result = false;
                var evt = new ManualResetEventSlim(false);

                // request permission by system
                var activity = (Activity)Xamarin.Forms.Forms.Context;
                // The subscription is made before the request so the reply is not missed. The
                // permission counts as granted only if the message's array contains it, and the
                // handler unsubscribes itself before signalling.
                MessagingCenter.Subscribe<MainActivity, string[]>(this, "PERMISSIONS", (s,perm) =>
                {
                    if (perm.Contains(permission))
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }

                    MessagingCenter.Unsubscribe<MainActivity>(this, "PERMISSIONS");
                    evt.Set();
                });
                ActivityCompat.RequestPermissions(activity, new string[] { permission }, 0);
                // The wait runs on a pool thread so the calling thread stays free while the answer
                // arrives.
                return await Task.Run(() => 
                {
                    evt.Wait();
                    return result;
                });
            }
            return true;
        }
    }
}
