/*
 * Builds a frame for changing a password. It holds a title label, an entry for the current
 * password that takes its enabled state from PasswordInfo.Enabled, an entry for the new password,
 * and a row with a label and a switch that reveals both entries. The switch's Toggled handler sets
 * the masking of both entries together, and tapping the label flips the switch, which goes through
 * that same handler. The views are kept in fields and stacked vertically as the frame's Content.
 */
using Xamarin.Forms;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Ixtania.XForms.Statics;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public class PasswordInfoControl : CustomFrame
    {
        private StackLayout stack;
        private Label title;
        private CustomEntry currentPassword;
        private CustomEntry newPassword;
        private StackLayout showPasswordLayout;
        private Switch showPasswordSwitch; 
        public PasswordInfoControl(PasswordInfo passwordInfo)
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            IsClippedToBounds = true;
            Padding = new Thickness(15,3);
            HasShadow = false;
            title = new Label
            {
                Text = passwordInfo.Name,
                TextColor = Palette.GroupTitlesTextColor,
                FontSize = 15
            };
            currentPassword = new CustomEntry
            {
                TextColor = Palette.GroupTitlesTextColor,
                Placeholder = "Contraseña actual",
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                IsPassword = true,
                IsEnabled = passwordInfo.Enabled
            };
            newPassword = new CustomEntry
            {
                TextColor = Palette.GroupTitlesTextColor,
                Placeholder = "Nueva contraseña (mínimo 8 caracteres)",
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
                IsPassword = true
            }; 
            showPasswordSwitch = new Switch();
            // IsPassword is set to the opposite of the switch value, so on (true) shows plain text
            // and off (false) masks both entries.
            showPasswordSwitch.Toggled += (sender, e) =>
            {
                // Both fields start masked, matching the switch's initial off state.
                currentPassword.IsPassword = newPassword.IsPassword = !e.Value;
            };
            var switchLayoutLabel = new Label
            {
                TextColor = Palette.GroupTitlesTextColor,
                Text = "Mostrar contraseñas"
            };
            switchLayoutLabel.GestureRecognizers.Add(new TapGestureRecognizer((view) =>
            {
                // Changing IsToggled raises Toggled, so a tap on the label reaches the same
                // masking handler as flipping the switch directly.
                showPasswordSwitch.IsToggled = !showPasswordSwitch.IsToggled;
            }));
            showPasswordLayout = new StackLayout { Orientation = StackOrientation.Horizontal,
                Children =
                {
                    switchLayoutLabel,
                    showPasswordSwitch
                }
            };

            // The order of Children sets the order on screen from top to bottom: title, current
            // password, new password, then the show-passwords row.
            stack = new StackLayout
            {
                Padding = new Thickness(15, 3),
                Spacing = 0,
                Children =
                {
                    title,
                    currentPassword,
                    newPassword,
                    showPasswordLayout
                }
            }; 
            Content = stack;
        }
    }
}
