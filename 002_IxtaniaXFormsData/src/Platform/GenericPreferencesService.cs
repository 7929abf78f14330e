/*
 * Stores typed preference values as JSON on top of raw string storage that each platform
 * implements. GetKey and SetKey convert between objects and that JSON.
 */
using Newtonsoft.Json;
using Ixtania.XForms.Data.Interfaces.Platform;

namespace Ixtania.XForms.Data.Platform
{
	/// <summary>
	/// Generic preferences service.
	/// </summary>
	public abstract class GenericPreferencesService : IPreferencesService
	{
		public abstract string GetRawKey(string key, string defaultValue);

		public abstract void SetRawKey(string key, string value);

		public abstract bool ContainsKey(string key);


		public T GetKey<T>(string key)
		{
			try
			{
				string valueInJson = GetRawKey(key, "");

				// An empty or whitespace value means "not set" and yields default(T).
				if (string.IsNullOrWhiteSpace(valueInJson))
				{
					return default(T);
				}

				return JsonConvert.DeserializeObject<T>(valueInJson);
			}
			catch (JsonReaderException)
			{
				// Unreadable JSON is cleared, so later reads return default without failing again.
				SetRawKey(key, "");
				return default (T);
			}
		}
	
		public void SetKey(string key, object value)
		{
			string valueInJson = JsonConvert.SerializeObject(value);
			SetRawKey(key, valueInJson);
		}
	}
}
