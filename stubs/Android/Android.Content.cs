// Stand-in of Android.Content, Android.Content.PM, Android.Content.Res, Android.Util and
// Android.Telephony: contexts over the emulated device, intents that the device records,
// preferences and app folders kept in its data folder, the package as the manifest declares it,
// the screen metrics and runtime permissions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using Android.OS;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string TelephonyService = "phone";
        public const string WindowService = "window";

        private static readonly ContentResolver resolver = new ContentResolver();

        public ContentResolver ContentResolver => resolver;

        public PM.PackageManager PackageManager => PM.PackageManager.Instance;

        public string PackageName => PM.PackageManager.Instance.Package;

        public Res.Resources Resources => new Res.Resources();

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                // Only these three names give a service here; any other name, including ones
                // Android serves such as location, gives null.
                case InputMethodService: return new Views.InputMethods.InputMethodManager();
                case TelephonyService: return new Telephony.TelephonyManager(this);
                case WindowService: return new Views.WindowManager();
                default: return null;
            }
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            // The mode is ignored and the values are kept as a JSON file, where Android keeps an
            // XML file of that name under shared_prefs.
            return SharedPreferences.Open(Path.Combine(Emulator.DataDirectory, "shared_prefs", name + ".json"));
        }

        /// <summary>
        /// The app's private folder app_NAME, made when missing.
        /// </summary>
        public Java.IO.File GetDir(string name, FileCreationMode mode)
        {
            var path = Path.Combine(Emulator.DataDirectory, "app_" + name);
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        public PM.Permission CheckCallingOrSelfPermission(string permission)
        {
            return PM.Permissions.IsGranted(permission) ? PM.Permission.Granted : PM.Permission.Denied;
        }

        public void StartActivity(Intent intent)
        {
            // The intent is only recorded: nothing is resolved or started, and no
            // ActivityNotFoundException is thrown as Android does when nothing handles the intent.
            Emulator.StartedIntents.Add(intent);
        }
    }

    public class ContextWrapper : Context
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionInsert = "android.intent.action.INSERT";
        public const string ActionEdit = "android.intent.action.EDIT";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        /// <summary>
        /// An explicit intent for the activity class given.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; }
        public Type Component { get; }
        public string Type { get; private set; }
        public Net.Uri Data { get; private set; }
        public IDictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public Intent SetType(string type)
        {
            // Android's SetType also clears any data URI set before; this one keeps Data.
            Type = type;
            return this;
        }

        public Intent SetDataAndType(Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value)
        {
            Extras[name] = value;
            return this;
        }
    }

    public sealed class ContentValues : Java.Lang.Object, IParcelable
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public void Put(string key, string value)
        {
            values[key] = value;
        }

        public string GetAsString(string key)
        {
            return values.TryGetValue(key, out var value) ? value : null;
        }
    }

    public static class ContentUris
    {
        public static Net.Uri WithAppendedId(Net.Uri contentUri, long id)
        {
            return Net.Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id);
        }
    }

    public class ContentResolver : Java.Lang.Object
    {
        public Database.ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // The sort order is ignored, so rows come in the order they were added.
            return Emulator.Contacts.Query(uri, projection, selection, selectionArgs);
        }
    }

    public interface ISharedPreferences
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }

    /// <summary>
    /// A preferences file: string values kept as JSON, one shared instance per file.
    /// </summary>
    internal sealed class SharedPreferences : ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        private readonly string path;
        private readonly Dictionary<string, string> values;

        private SharedPreferences(string path)
        {
            this.path = path;
            values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        public static SharedPreferences Open(string path)
        {
            lock (open)
            {
                if (!open.TryGetValue(path, out var preferences))
                {
                    open[path] = preferences = new SharedPreferences(path);
                }
                return preferences;
            }
        }

        public bool Contains(string key)
        {
            lock (values)
            {
                return values.ContainsKey(key);
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (values)
            {
                return values.TryGetValue(key, out var value) ? value : defValue;
            }
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        private sealed class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences preferences;
            private readonly Dictionary<string, string> changes = new Dictionary<string, string>();

            public Editor(SharedPreferences preferences)
            {
                this.preferences = preferences;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                // A null value is stored as null, whereas Android's editor treats null as a
                // removal of the key.
                changes[key] = value;
                return this;
            }

            public void Apply()
            {
                // The file is written before Apply returns; Android's Apply updates memory at once
                // and writes to disk in the background.
                lock (preferences.values)
                {
                    foreach (var change in changes)
                    {
                        preferences.values[change.Key] = change.Value;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(preferences.path));
                    File.WriteAllText(preferences.path, JsonSerializer.Serialize(preferences.values));
                }
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
        Denied = -1
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    /// <summary>
    /// Knows the app's package as its AndroidManifest.xml, beside the app, declares it.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private readonly XElement manifest;

        private PackageManager()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            manifest = File.Exists(path) ? XDocument.Load(path).Root : new XElement("manifest");
        }

        internal string Package => (string)manifest.Attribute("package");

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Package)
            {
                // Android throws PackageManager.NameNotFoundException; here a plain
                // Java.Lang.Exception carries that name in its message. The flags are ignored.
                throw new Java.Lang.Exception("NameNotFoundException: " + packageName);
            }
            return new PackageInfo
            {
                VersionName = (string)manifest.Attribute(AndroidNs + "versionName"),
                VersionCode = (int?)manifest.Attribute(AndroidNs + "versionCode") ?? 0
            };
        }
    }

    /// <summary>
    /// The runtime permissions that the user granted, kept in the data folder.
    /// </summary>
    internal static class Permissions
    {
        private static string FilePath => Path.Combine(Emulator.DataDirectory, "permissions");

        public static bool IsGranted(string permission)
        {
            // Below API 23 every permission counts as granted, even one the manifest leaves out,
            // whereas Android grants only the declared ones at install.
            return (int)Build.VERSION.SdkInt < 23 || (File.Exists(FilePath) && File.ReadAllLines(FilePath).Contains(permission));
        }

        public static void Grant(string permission)
        {
            if (!IsGranted(permission))
            {
                File.AppendAllLines(FilePath, new[] { permission });
            }
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Util.DisplayMetrics DisplayMetrics => new Util.DisplayMetrics();
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels => Emulator.WidthPixels;
        public int HeightPixels => Emulator.HeightPixels;
        public int DensityDpi => Emulator.DensityDpi;
        public float Density => Emulator.DensityDpi / 160f;
    }
}

namespace Android.Telephony
{
    /// <summary>
    /// The device's identifiers, which need the phone-state permission.
    /// </summary>
    public class TelephonyManager : Java.Lang.Object
    {
        private readonly Content.Context context;

        internal TelephonyManager(Content.Context context)
        {
            this.context = context;
        }

        public string DeviceId => Checked(Emulator.DeviceId);
        public string SimSerialNumber => Checked(Emulator.SimSerialNumber);

        private string Checked(string value)
        {
            if (context.CheckCallingOrSelfPermission(Manifest.Permission.ReadPhoneState) != Content.PM.Permission.Granted)
            {
                throw new Java.Lang.SecurityException("READ_PHONE_STATE is not granted");
            }
            return value;
        }
    }
}

namespace Android
{
    public sealed class Manifest
    {
        public static class Permission
        {
            public const string ReadContacts = "android.permission.READ_CONTACTS";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
        }
    }
}
