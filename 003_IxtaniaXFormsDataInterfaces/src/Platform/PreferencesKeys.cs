/*
 * Holds the preference key names under which provinces, countries and the separate search
 * histories are stored. Changing any of these values leaves data saved under the old key unread.
 */
namespace Ixtania.XForms.Data.Interfaces.Platform
{
	public static class PreferencesKeys
	{
		#region Constants

		public const string PROVINCES_KEY = "Provinces";
		public const string COUNTRIES_KEY = "Countrie";
        public const string COMPANY_SEARCH_HISTORY = "Location.SearchHistory";
        public const string LOCATION_SEARCH_HISTORY = "Company.SearchHistory";
        public const string ADMINISTRATOR_SEARCH_HISTORY = "Administrator.SearchHistory";
		#endregion
	}
}
