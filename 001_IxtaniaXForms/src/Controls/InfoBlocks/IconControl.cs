/*
 * Builds a card 200 units wide from a ScrollIconInfo: a bold header label, then a row holding the
 * icon image and the text. Only buy icons get a tap recognizer. On a tap it walks up the parent
 * chain to the nearest CompanyMasterPage and passes Info.Parametro to that page's
 * BuyButtonClicked. When no such page is found, the tap does nothing.
 */
using Ixtania.XForms.Pages.Company;
using Ixtania.XForms.Statics;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    /// <summary>
    /// A scroll icon without a subtitle: its name over the icon and the text. A buy icon hands its
    /// parameter to the company page it is shown on, which asks to buy that report.
    /// </summary>
    public class IconControl : StackLayout
    {
        /// <summary>
        /// Kept so the tap command can read Parametro at tap time.
        /// </summary>
        public ScrollIconInfo Info { get; private set; }

        public IconControl(ScrollIconInfo info)
        {
            Info = info;
            Spacing = 0;
            Padding = new Thickness(0, 0, 20, 5);
            WidthRequest = 200;
            Children.Add(new Label
            {
                Text = info.Name,
                FontSize = 12,
                FontAttributes = FontAttributes.Bold,
                TextColor = Palette.NavigationBarTextColor,
                BackgroundColor = Palette.ButtonBlue,
                Padding = new Thickness(10, 5)
            });
            Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Palette.GroupTitlesBackgroundColor,
                Padding = new Thickness(10),
                Children =
                {
                    new Image { WidthRequest = 16, HeightRequest = 16, Source = IconImageRecognizer.GetImageResource(info.Icono) },
                    new Label { Text = info.Texto, FontSize = 14, TextColor = Color.Black }
                }
            });

            if (info.IsBuyButton)
            {
                // The page is looked up when the tap happens, not here, because the control has no
                // Parent until it is added to a layout after construction.
                GestureRecognizers.Add(new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1,
                    Command = new Command(() => GetPage()?.BuyButtonClicked(Info.Parametro))
                });
            }
        }

        /// <summary>
        /// Climbs Parent links until it reaches a CompanyMasterPage or runs out. For example, a
        /// control inside a StackLayout that is the page's content finds the page two steps up.
        /// Reaching the root gives null, and casting null returns null.
        /// </summary>
        private CompanyMasterPage GetPage()
        {
            Element element = this;
            while (element != null && !(element is CompanyMasterPage))
            {
                element = element.Parent;
            }
            return (CompanyMasterPage)element;
        }
    }
}
