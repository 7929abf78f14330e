/*
 * Translates Text once, when the markup is loaded, and returns the result, optionally placed into
 * StringFormat.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ixtania.XForms.Localization
{
	[ContentProperty("Text")]
	public class TranslateExtension : IMarkupExtension
	{
		private static readonly ILocalizationService sLocalizationService;

		static TranslateExtension()
		{
			sLocalizationService = DependencyService.Get<ILocalizationService>();
		}

		public TranslateExtension() : base() { }

		public TranslateExtension(string text) : this()
		{
			this.Text = text;
		}

		public string Text { get; set; }
		public string StringFormat { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			// Missing Text yields an empty string without a lookup.
			if (Text == null)
				return "";

			var localizedValue = sLocalizationService.Translate(Text);

			// A null or empty StringFormat returns the translation as is. Otherwise, for example,
			// "Total: {0}" with the translation "Price" gives "Total: Price".
			if ((StringFormat != null) && (StringFormat != ""))
				return string.Format(StringFormat, localizedValue);
			else
				return localizedValue;
		}
	}
}
