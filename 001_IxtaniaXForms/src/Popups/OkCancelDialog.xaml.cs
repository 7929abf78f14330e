/*
 * Popup that asks the user to confirm or cancel, with texts given as localization keys and
 * translated through ILocalizationService. Result stays false until OK is clicked; either button
 * sets Result and closes the popup.
 */
using Ixtania.XForms.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ixtania.XForms.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OkCancelDialog : xf.popups.PopupBase
	{
		public bool Result { get; private set; }

		public OkCancelDialog ( string titleKey, string messageKey, string okKey, string cancelKey )
		{
			InitializeComponent ();

			// The single action is the iOS argument of Device.OnPlatform, so both buttons are
			// widened to 1.4 times their current Width only on iOS.
			Device.OnPlatform( () => {
				OkButton.WidthRequest = OkButton.Width*1.4;
				CancelButton.WidthRequest = CancelButton.Width*1.4;
			});

			ILocalizationService localization = DependencyService.Get<ILocalizationService>();

			if (string.IsNullOrEmpty(titleKey))
			{
				Title.Text = "";
			}
			else
			{
				Title.Text = localization.TryTranslate(titleKey);
			}
			if (string.IsNullOrEmpty(messageKey))
			{
				Message.IsVisible = false;
			}
			else
			{
				Message.Text = localization.TryTranslate(messageKey);
			}
			if (string.IsNullOrEmpty(okKey))
			{
				OkButton.IsVisible = false;
			}
			else
			{
				OkButton.Text = localization.TryTranslate(okKey);
			}
			// An empty okKey hides OK, but an empty cancelKey keeps the Cancel button, with a
			// fixed label that is not translated.
			if (string.IsNullOrEmpty(cancelKey))
			{
				CancelButton.Text = "Cancel";
			}
			else
			{
				CancelButton.Text = localization.TryTranslate(cancelKey);
			}	

			OkButton.Clicked += (s, e) => {
				Result = true;
				Close();
			};

			CancelButton.Clicked += (s, e) => {
				Result = false;
				Close();
			};
		}
	}
}
