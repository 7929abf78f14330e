/*
 * Displays a label block as a shadowless, full-width frame holding one bold, size-20 label with
 * the block's name. The frame and its inner stack each add 15 horizontal and 3 vertical padding.
 * Spacing 0 leaves no gap between stacked children.
 */
using Ixtania.XForms.Statics;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public class LabelInfoControl : CustomFrame
    {
        private StackLayout Layout = new StackLayout();

        public LabelInfoControl(LabelBlock labelBlock)
        {
            IsClippedToBounds = true;

            Padding = new Thickness(15, 3);
            HasShadow = false;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Layout.Padding = new Thickness(15, 3);
            Layout.Spacing = 0;

            // LabelBlock text
            Layout.Children.Add(new Label
            {
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = Palette.GroupTitlesTextColor,
                Text = labelBlock.Name,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
            });


            // Name task container
            Content = Layout;
        }
    }
}
