// Stand-in of the Android host: the emulated device that the stand-in classes share, its settings
// (data folder, screen, the user's answers) and what it records (toasts, dialogs, intents,
// analytics). Tests and the device launcher read and set it.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;

namespace Android
{
    public static class Emulator
    {
        /// <summary>
        /// The folder of the app's private data (preferences, files): ANDROID_DATA, else a folder
        /// under the temporary folder.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("ANDROID_DATA") ?? Path.Combine(Path.GetTempPath(), "ixtania-android-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int WidthPixels { get; set; } = 1080;
        public static int HeightPixels { get; set; } = 1920;
        public static int DensityDpi { get; set; } = 420;
        public static Views.SurfaceOrientation Rotation { get; set; } = Views.SurfaceOrientation.Rotation0;
        public static OS.BuildVersionCodes SdkInt { get; set; } = OS.BuildVersionCodes.P;
        public static string DeviceId { get; set; } = "358240051111110";
        public static string SimSerialNumber { get; set; } = "89340000000000000001";

        /// <summary>
        /// The user's answer to the permission dialogs.
        /// </summary>
        public static bool GrantPermissions { get; set; } = true;

        /// <summary>
        /// The device's contacts, which the contacts provider serves.
        /// </summary>
        public static Provider.ContactsProvider Contacts { get; } = new Provider.ContactsProvider();

        /// <summary>
        /// The contact that the user picks when an app asks for one, by its id; none cancels.
        /// </summary>
        public static long? ContactToPick { get; set; }

        public static List<(string Text, Widget.ToastLength Length)> Toasts { get; } = new List<(string, Widget.ToastLength)>();
        public static List<AlertDialog> Dialogs { get; } = new List<AlertDialog>();
        public static List<Intent> StartedIntents { get; } = new List<Intent>();
        public static List<string> InputMethodEvents { get; } = new List<string>();
        public static List<string> Analytics { get; } = new List<string>();
    }
}
