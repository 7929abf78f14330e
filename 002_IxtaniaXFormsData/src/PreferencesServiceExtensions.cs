using Newtonsoft.Json;
using Ixtania.XForms.Data.Interfaces.Platform;

namespace Ixtania.XForms.Data
{
		/// <summary>
		/// Preferences service extensions.
		/// </summary>
		public static class PreferencesServiceExtensions
		{
				/// <summary>
				/// Gets the key (using Json deserializer).
				/// </summary>
				/// <returns>The key.</returns>
				/// <param name="preferences">Preferences.</param>
				/// <param name="key">Key.</param>
				/// <typeparam name="T">The 1st type parameter.</typeparam>
				public static T GetKey<T> (this IPreferencesService preferences, string key)
				{
						// Unlike GenericPreferencesService.GetKey, malformed JSON is not caught
						// here. The exception reaches the caller, and the stored value stays.
						string valueInJson = preferences.GetRawKey (key, "");
						if (string.IsNullOrWhiteSpace (valueInJson)) {
								return default(T);
						}
						// A stored "null" deserializes to default(T).
						return JsonConvert.DeserializeObject<T> (valueInJson);
				}

				/// <summary>
				/// Sets the key (as Json string).
				/// </summary>
				/// <param name="preferences">Preferences.</param>
				/// <param name="key">Key.</param>
				/// <param name="value">Value.</param>
				public static void SetKey (this IPreferencesService preferences, string key, object value)
				{
						// A null value is written as "null", which GetKey returns as default.
						string valueInJson = JsonConvert.SerializeObject (value);
						preferences.SetRawKey (key, valueInJson);
				}
		}
}
