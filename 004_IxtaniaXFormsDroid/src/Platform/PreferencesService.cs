/*
 * Stores string settings for the shared GenericPreferencesService in the private SharedPreferences
 * file "Ixtania.Settings". The file is opened once, in the static constructor, from the Forms
 * context.
 */
using Ixtania.XForms.Data.Platform;
using Ixtania.XForms.Localization;
using Android.Content;
using Android.OS;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Droid.Platform.PreferencesService))]
namespace Ixtania.XForms.Droid.Platform
{
    public class PreferencesService : GenericPreferencesService
    {
        const string SHARED_PREFERENCES_FILENAME = "Ixtania.Settings";
        private static readonly ISharedPreferences sSharedPreferences;

        static PreferencesService()
        {
            sSharedPreferences = Xamarin.Forms.Forms.Context.GetSharedPreferences(SHARED_PREFERENCES_FILENAME, FileCreationMode.Private);
        }

        public override bool ContainsKey(string key)
        {
            return sSharedPreferences.Contains(key);
        }

        public override string GetRawKey(string key, string defaultValue)
        {
            return sSharedPreferences.GetString(key, defaultValue);
        }

        public override void SetRawKey(string key, string value)
        {
            var editor = sSharedPreferences.Edit();
            editor.PutString(key, value);
            // Apply updates the in-memory preferences at once and writes to disk in the
            // background, so a following GetRawKey already sees the value.
            editor.Apply();
        }
    }
}
