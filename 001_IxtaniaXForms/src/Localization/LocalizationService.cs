using System.Reflection;
using System.Resources;
using System.Globalization;
using Xamarin.Forms;

// We want to use DependencyService to provide an ILocalizationService,
// which in turn provides localized strings. Since all our pages use it (namely, the
// translation binding extension or the translation markup extension),
// the DependencyService has to search through all assemblies.
//
// To save some time, we let the Forms compiler know that we use it via the assembly attribute.
[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Localization.LocalizationService))]

namespace Ixtania.XForms.Localization
{
	/// <summary>
	/// Implementation of ILocalizationService
	/// Here, for the concrete implementation of the ILocalizationService interface, 
	/// we provide an implementation, which simply uses a C# resource file. 
	/// Depending on the desired platform-specific locale, we can deliver each string
	/// in a different language using the RESX file system.
	/// </summary>
	public class LocalizationService : ILocalizationService
	{
		/// <summary>
		/// ResourceManager, which holds all localized strings
		/// </summary>
		private static readonly ResourceManager sResourceManager;

		/// <summary>
		/// Current Culture, in which we want to display our strings.
		/// </summary>
		private static readonly CultureInfo sCultureInfo;

		/// <summary>
		/// Identifies which project module holds our generated resources.
		/// 
		/// Make sure to match the default namespace of your Forms project!
		/// Localization files are added to the Forms project, and not to
		/// the platform projects.
		/// </summary>
		private const string RESOURCE_ID = "Ixtania.XForms.Localization.TextResources";

		/// <summary>
		/// Initializes the <see cref="T:Ixtania.XForms.Localization.LocalizationService"/> class.
		/// </summary>
		static LocalizationService()
		{
			// Create ResourceManager instance to
			// provide localized strings.
			sResourceManager = new ResourceManager(
				RESOURCE_ID,
				typeof(LocalizationService).GetTypeInfo().Assembly);

			// We provide a platform-specific object 
			// of type ILocalize to get our current culture on the device.
			sCultureInfo = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
		}

		/// <summary>
		/// Translate the specified resource from the ResourceManager.
		/// </summary>
		/// <param name="key">Resource key.</param>
		public string Translate(string key)
		{
			// The lookup uses the culture captured once in the static constructor, so a change of
			// device culture after first use is not picked up. Missing entries fall back through
			// parent cultures to the neutral resources.
			var result = sResourceManager.GetString(key, sCultureInfo);
			// A key with no resource in any culture is shown as the raw key rather than null, so
			// untranslated text stays visible.
			return result ?? key;
		}

    /// <summary>
    /// Translates the specified key, returning the key itself if the lookup fails.
    /// </summary>
    /// <param name="key">The translation key</param>
    public string TryTranslate(string key)
    {
      // GetString throws on a null key, and it also throws when no resources exist under
      // RESOURCE_ID.
      try
      {
        return this.Translate(key);
      }
      catch
      {
        // Any lookup failure degrades to showing the key itself.
        return key;
      }
    }
  }
}
