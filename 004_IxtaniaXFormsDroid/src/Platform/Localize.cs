using System.Globalization;
using Ixtania.XForms.Localization;

[assembly: Xamarin.Forms.Dependency(typeof(Ixtania.XForms.Droid.Platform.Localize))]
namespace Ixtania.XForms.Droid.Platform
{
    /// <summary>
    /// The device's culture, from its default locale; Spanish when .NET does not know it.
    /// </summary>
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            try
            {
                return new CultureInfo(Java.Util.Locale.Default.ToString().Replace("_", "-"));
            }
            catch (CultureNotFoundException)
            {
                return new CultureInfo("es-ES");
            }
        }
    }
}
