/*
 * Declares two contracts: one reports the current culture, the other turns string keys into
 * strings.
 */
using System.Globalization;

namespace Ixtania.XForms.Localization
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo ();
    }

    public interface ILocalizationService
    {
        string TryTranslate(string key);

        string Translate(string key);
    }
}
