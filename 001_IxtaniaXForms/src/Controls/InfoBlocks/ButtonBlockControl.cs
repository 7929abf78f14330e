/*
 * Shows an action block as a shadowless, full-width frame holding one bold, size-20 button titled
 * with the block's name. The frame and its inner stack each pad 15 horizontally and 3 vertically.
 * That puts the button 30 units in from the frame's sides and 6 from its top and bottom.
 */
using System;
using Ixtania.XForms.Statics;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public class ButtonBlockControl : CustomFrame
    {
        private StackLayout Layout = new StackLayout();

        public ButtonBlockControl(ActionBlock actionBlock)
        {
            IsClippedToBounds = true;

            Padding = new Thickness(15, 3);
            HasShadow = false;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Layout.Padding = new Thickness(15, 3);
            Layout.Spacing = 0;

            // Task name
            Button taskName = new Button
            {
                TextColor = Palette.GroupTitlesTextColor,
                Text = actionBlock.Name,
                FontSize = 20,
                FontAttributes = FontAttributes.Bold,
            };
            Layout.Children.Add(taskName);
            EventHandler buttonEvent = (sender, args) =>
            {
            };
            taskName.Clicked += buttonEvent;


            // Name task container
            Content = Layout;
        }
    }
}
