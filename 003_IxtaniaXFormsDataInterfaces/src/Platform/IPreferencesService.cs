/*
 * Declares key-value preference storage with raw string get and set, a key existence check, and
 * generic typed get and set.
 */
namespace Ixtania.XForms.Data.Interfaces.Platform
{
	public interface IPreferencesService
	{
		// Get
		string GetRawKey(string key, string defaultValue);

		// Set
		void SetRawKey(string key, string value);

		bool ContainsKey(string key);

		// Generic
		T GetKey<T>(string key);
		void SetKey(string key, object value);
	}
}
