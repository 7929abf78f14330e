/*
 * Popup with a title, a message and one closing button, all given as localization keys that
 * Builder translates through ILocalizationService. The two-key constructor uses
 * TextResources.PopUp_Ok_Btn as the button key.
 */
using Ixtania.XForms.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ixtania.XForms.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OkDialog : xf.popups.PopupBase
	{
		string titleKey { get; set; }
		string messageKey { get; set; }
		string buttonKey { get; set; }

		public OkDialog ( string titleKey, string messageKey, string buttonKey )
		{
			InitializeComponent ();

			// Runs only on iOS, and only in this three-key constructor; the two-key constructor
			// leaves the button width alone.
			Device.OnPlatform( () => {
				OkButton.WidthRequest = OkButton.Width*1.4;
			});

			this.titleKey = titleKey;
			this.messageKey = messageKey;
			this.buttonKey = buttonKey;

			Builder();
		}

		public OkDialog( string titleKey, string messageKey )
		{
			InitializeComponent();
			this.titleKey = titleKey;
			this.messageKey = messageKey;
			this.buttonKey = TextResources.PopUp_Ok_Btn;

			Builder();
		}

		void Builder()
		{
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

			// Unlike the title and message keys, the button key gets no empty check before it is
			// translated.
			OkButton.Text = localization.TryTranslate(buttonKey);

			OkButton.Clicked += (s, e) => {
				Close();
			};
		}
	}
}
