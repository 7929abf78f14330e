/*
 * Turns a bound value into localized text. The value, or the output of an optional nested
 * converter, becomes a string key. That key is looked up through an ILocalizationService, which
 * DependencyService supplies once for the whole type.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Ixtania.XForms.Localization
{
	public class TranslateConverter : IValueConverter
	{
		private static readonly ILocalizationService sLocalizationService;

		private IValueConverter mNestedConverter;

		static TranslateConverter()
		{
			sLocalizationService = DependencyService.Get<ILocalizationService>();
		}
		public TranslateConverter()
		{
		}

		public TranslateConverter(IValueConverter nestedConverter) : this()
		{
			mNestedConverter = nestedConverter;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string translationKey = null;

			if (mNestedConverter != null)
				translationKey = mNestedConverter.Convert(value, targetType, parameter, culture)?.ToString();
			else if (value != null)
				translationKey = value.ToString();
			else
				translationKey = null;

			// A null key gives an empty string without any lookup, whether it comes from a null
			// value or from a nested converter that returns null.
			return (translationKey != null) ? sLocalizationService.Translate(translationKey) : "";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
