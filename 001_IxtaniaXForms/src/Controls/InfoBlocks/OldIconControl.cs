/*
 * Shows an IconInfo as a shadowed frame holding a vertical stack of two rows: a bold title bar on
 * a blue background, then a row with the icon image beside its text. The constructor sets the
 * frame's styling, stores the info and calls the two row builders in order. Both builders append
 * to the shared Layout field, which becomes the frame's Content only after both rows are in it.
 */
using Xamarin.Forms;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Ixtania.XForms.Statics;
using CarouselView.FormsPlugin.Abstractions;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public class OldIconControl : CustomFrame
    {
        /// <summary>
        /// Both row builders add to this stack, so it has to exist before either builder runs.
        /// </summary>
        StackLayout Layout;
        public IconInfo Info { get; private set; }
        public OldIconControl(IconInfo iconInfo)
        {
            // Created first because AddTitleRow and AddImageAndLabelRow both add their rows to it.
            Layout = new StackLayout();
            Padding = new Thickness(10);
            HasShadow = true;
            IsClippedToBounds = false;
            WidthRequest = 30;
            HeightRequest = 30;
            Info = iconInfo;
            Layout.Spacing = 0;
            Layout.Orientation = StackOrientation.Vertical;
            HorizontalOptions = LayoutOptions.Start;
            // The title row is added before the image row, so it appears on top.
            AddTitleRow(iconInfo.Name);
            AddImageAndLabelRow(iconInfo.Text, iconInfo.Icon);
            Content = Layout;
        }

        private void AddTitleRow(string title)
        {
            var titleRow = new StackLayout
            {
                HeightRequest = 40,
                BackgroundColor = Statics.Palette.ButtonBlue,
                Padding = new Thickness(10, 15, 10, 15)
            };
            titleRow.Children.Add(new Label
            {
                Text = title,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Statics.Palette.NavigationBarTextColor,
            });
            Layout.Children.Add(titleRow);
        }

        private void AddImageAndLabelRow(string text, IconImage icon)
        {
            var row = new StackLayout
            {
                BackgroundColor = Statics.Palette.GroupTitlesBackgroundColor,
                Orientation = StackOrientation.Horizontal,
                Spacing = 3,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0)
            };
            // IconImageRecognizer supplies the view for the given icon, and it is placed first, on
            // the left of the horizontal row.
            var iconRow = IconImageRecognizer.GetImageForIcon(icon);
            row.Children.Add(iconRow);
            // An inner vertical stack with no spacing holds the text label and sits to the right
            // of the image.
            var layout = new StackLayout
            {
                Spacing = 0
            };
            layout.Children.Add(new Label
            {
                Text = text,
                FontSize = 12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
             });
            row.Children.Add(layout);
            Layout.Children.Add(row);
        }
    }
}
