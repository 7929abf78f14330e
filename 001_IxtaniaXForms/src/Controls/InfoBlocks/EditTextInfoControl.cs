/*
 * Renders a text block as a frame with a size-15 caption above a bold, size-20 entry that starts
 * with the block's text. The entry is disabled unless the block is Editable. Edits are written
 * straight back into the block, so callers read the result from it.
 */
using Ixtania.XForms.Statics;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public class EditTextInfoControl : CustomFrame
    {
        private StackLayout Layout = new StackLayout();

        public EditTextInfoControl(EditTextInfo editTextBlock)
        {
            IsClippedToBounds = true;

            Padding = new Thickness(15, 3);
            HasShadow = false;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Layout.Padding = new Thickness(15, 3);
            // name task
            Layout.Children.Add(new Label
            {
                Text = editTextBlock.Name,
                TextColor = Palette.GroupTitlesTextColor,
                FontSize = 15,
            });

            Layout.Spacing = 0;

            // The TextChanged handler is attached after Text is set here, so the starting text
            // does not write back into the block.
            var entry = new CustomEntry
            {
                TextColor = Palette.GroupTitlesTextColor,
                Text = editTextBlock.Text,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                IsEnabled = editTextBlock.Editable,
            };
            // What the user types is kept in the block.
            entry.TextChanged += (sender, e) => editTextBlock.Text = e.NewTextValue;
            Layout.Children.Add(entry);

            // Name task container
            Content = Layout;
        }
    }
}
