/*
 * Builds a Binding whose converter is a TranslateConverter, so a bound key reaches the target as
 * translated text. A Converter set in markup runs first to produce that key.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ixtania.XForms.Localization
{
	[ContentProperty("Path")]
	public class TranslateBindingExtension : IMarkupExtension, IMarkupExtension<BindingBase>
	{
		private const string SelfPath = ".";

		public TranslateBindingExtension()
		{
			Mode = BindingMode.Default;
			// The path "." binds to the binding context itself, so when no path is given, the
			// context object's string form is the key.
			Path = SelfPath;
		}

		public string Path { get; set; }
		public BindingMode Mode { get; set; }

		public IValueConverter Converter { get; set; }
		public object ConverterParameter { get; set; }
		public string StringFormat { get; set; }
		public object Source { get; set; }

		BindingBase IMarkupExtension<BindingBase>.ProvideValue(IServiceProvider serviceProvider)
		{
			return new Binding(Path, Mode, new TranslateConverter(Converter), ConverterParameter, StringFormat, Source);
		}

		object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
		{
			return ((IMarkupExtension<BindingBase>)this).ProvideValue(serviceProvider);
		}
	}
}
