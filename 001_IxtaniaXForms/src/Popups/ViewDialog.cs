using Ixtania.XForms.Localization;
using Xamarin.Forms;

namespace Ixtania.XForms.Popups
{
    /// <summary>
    /// A popup that shows a view under a title, with a line of additional information below it and
    /// an OK button that closes it.
    /// </summary>
    public class ViewDialog : xf.popups.PopupBase
    {
        public ViewDialog(View view, string aditionalInfo, string title)
        {
            var okButton = new Button { Text = TextResources.PopUp_Ok_Btn };
            okButton.Clicked += (s, e) => Close();

            Content = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(15),
                Children =
                {
                    new Label { Text = title, FontAttributes = FontAttributes.Bold, FontSize = 16, IsVisible = !string.IsNullOrEmpty(title) },
                    view,
                    new Label { Text = aditionalInfo, FontSize = 13, IsVisible = !string.IsNullOrEmpty(aditionalInfo) },
                    okButton
                }
            };
        }
    }
}
