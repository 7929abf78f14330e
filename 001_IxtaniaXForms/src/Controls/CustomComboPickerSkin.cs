/*
 * Draws a box that looks like a picker. A label on the left shows the current value, and a
 * fixed-width right column holds a thin separator and a sort icon. The box holds no list of its
 * own. Taps on the icon column or on the whole grid go out through the Tapped callback, so an
 * owner can open a real picker. The owner sends the chosen text back through CurrentValue, which
 * updates the label at once.
 */
using System;
using Xamarin.Forms;
using Ixtania.XForms.Statics;

namespace Ixtania.XForms.Controls
{
    internal class CustomComboPickerSkin : Grid
    {
        /// <summary>
        /// Starting text for the label until an owner sets CurrentValue.
        /// </summary>
        private string mCurrentValue = "Provincia";
        /// <summary>
        /// The setter writes to the label every time, so the shown text always follows the last
        /// value assigned. The getter reads the field, not the label.
        /// </summary>
        public string CurrentValue { get { return mCurrentValue; } set { mCurrentValue = value; textLabel.Text = value; } }

        private ContentView labelContainer;
        private Label textLabel;

        private BoxView separator;
        private StackLayout buttonContainer;
        private Image imagen;

        /// <summary>
        /// Invoked once per single tap; while it is null, taps do nothing.
        /// </summary>
        public System.Action Tapped { get; set; }

        public CustomComboPickerSkin()
        {
            // The label column takes all remaining width, and the second column is fixed at 95
            // units for the separator and icon.
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                new ColumnDefinition {Width = new GridLength(95)}
            };
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
            };
            // A 0.7-wide vertical line placed at the start of column 1, so it marks the left edge
            // of the icon column.
            separator = new BoxView
            {
                WidthRequest = 0.7,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Palette.GroupTitlesBackgroundColor
            };
            buttonContainer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            imagen = new Image {
                Source = ImageNames.SORT_DESC,
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            labelContainer = new ContentView()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(15, 0)
            };
            textLabel = new Label()
            {
                Text = mCurrentValue,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 14
            };
            // Safe to call here because it only uses buttonContainer and the grid's own recognizer
            // list, both of which already exist.
            SubscribeTaps();
            labelContainer.Content = textLabel;
            SetRow(buttonContainer, 0);
            SetColumn(labelContainer, 0);
            Children.Add(labelContainer);

            SetRow(separator, 0);
            SetColumn(separator, 1);
            Children.Add(separator);


            // The separator and buttonContainer share column 1. buttonContainer is added after the
            // separator, so it sits on top of it, with the icon centered.
            buttonContainer.Children.Add(imagen);
            SetRow(buttonContainer, 0);
            SetColumn(buttonContainer, 1);
            Children.Add(buttonContainer);
        }

        private void SubscribeTaps()
        {
            buttonContainer.GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command(() =>
                {
                    elementTapped();
                }
                )
            });

            // A second recognizer on the grid itself makes the label area tappable as well, not
            // only the icon column.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1,
                Command = new Command(() =>
                {
                    elementTapped();
                }
                )
            });
        }

        private void elementTapped()
        {
            Tapped?.Invoke();
        }

    }
}
