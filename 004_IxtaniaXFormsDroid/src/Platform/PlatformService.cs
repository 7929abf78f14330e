/*
 * Supplies device facts to shared code: the app version, the Android SDK number, a device id and
 * the screen orientation. The static constructor caches the telephony manager and content resolver
 * from the Forms context once. GetDeviceUid uses them after a phone-state permission check and
 * falls back to a time-based id when the permission is refused.
 */
using Android.Telephony;
using Ixtania.XForms.Data.Interfaces.Platform;
using Java.Interop;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Droid.Platform.PlatformService))]
namespace Ixtania.XForms.Droid.Platform
{
    public class PlatformService : IPlatformService
    {
        private static readonly TelephonyManager sTelephonyManager;
        private static readonly Android.Content.ContentResolver sContentResolver;
        static PlatformService()
        {
            sTelephonyManager = ((TelephonyManager)Xamarin.Forms.Forms.Context.GetSystemService(global::Android.Content.Context.TelephonyService));
            sContentResolver = Xamarin.Forms.Forms.Context.ContentResolver;
        }

        public PlatformService()
        {
            var context = Android.App.Application.Context;

            // Joins the version name and code with a dot, so name "1.2" with code 37 gives
            // "1.2.37".
            AppVersion = string.Format("{0}.{1}", context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName, context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode);
        }

        public string AppVersion { get; private set; }

        private string GetUUID()
        {
            var telephonyDeviceId = string.Empty;
            var telephonySimSerialNumber = string.Empty;
            if (sTelephonyManager != null)
            {
                // From API 29 on, the device id and SIM serial are not read, so both stay empty
                // and only the Android id varies the result.
                if ((int)Android.OS.Build.VERSION.SdkInt < 29)
                {
                    if (!string.IsNullOrEmpty(sTelephonyManager.DeviceId))
                    {
                        telephonyDeviceId = sTelephonyManager.DeviceId;
                    }
                    if (!string.IsNullOrEmpty(sTelephonyManager.SimSerialNumber))
                    {
                        telephonySimSerialNumber = sTelephonyManager.SimSerialNumber;
                    }
                }
            }

            var androidId = Android.Provider.Settings.Secure.GetString(sContentResolver, Android.Provider.Settings.Secure.AndroidId);
            // The high half of the UUID is the hash of the Android id. The low half is the device
            // id hash shifted up 32 bits, ORed with the SIM serial hash.
            var deviceUuid = new Java.Util.UUID(androidId.GetHashCode(), ((long)telephonyDeviceId.GetHashCode() << 32) | telephonySimSerialNumber.GetHashCode());

            return deviceUuid.ToString();
        }

        private string GetDefaultUUID()
        {
            // Uses the current ticks, so each call returns a different id.
            return "anonymous_device_" + DateTime.Now.Ticks.ToString();
        }

        public async Task<string> GetDeviceUid()
        {
            if (await PermissionHelper.Instance.CheckPermission(Android.Manifest.Permission.ReadPhoneState))
            {
                return GetUUID();
            }
            else
            {
                return GetDefaultUUID();
            }
        }

        public int AndroidSDKVersion 
        {
            get
            {
                return (int)Android.OS.Build.VERSION.SdkInt;
            }
        }

        public DeviceOrientation GetOrientation()
        {
            var rotation = Android.App.Application.Context.GetSystemService(Android.Content.Context.WindowService).JavaCast<Android.Views.IWindowManager>().DefaultDisplay.Rotation;
            // On phones, rotation 90 or 270 counts as landscape; for tablets and desktops that
            // reading is inverted.
            var landscape = rotation == Android.Views.SurfaceOrientation.Rotation90 || rotation == Android.Views.SurfaceOrientation.Rotation270;
            if(Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop)
            {
                landscape = !landscape;
            }

            if (!landscape)
            {
                return DeviceOrientation.Portrait;
            }
            else
            {
                return DeviceOrientation.Landscape;
            }
        }
    }
}
