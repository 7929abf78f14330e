/*
 * Lays out a financial block as a three-row grid inside a padded vertical stack. Row 0 holds a
 * bold black title across both columns; row 1 holds the text beside a 16-unit icon; row 2 holds a
 * subtitle across both columns. The subtitle is shown as a formatted amount when the text ends
 * with the currency resource, and as given otherwise.
 */
using System;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Utils;
using Ixtania.XForms.ViewModels.Base;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public class IconFinancialControl : StackLayout
    {
        public IconFinancialInfo Info { get; private set; }
        public Grid textMultilineStack;
        /// <summary>
        /// Font sizes for the title, text and subtitle labels. They are read only while the
        /// constructor builds the labels, so changing them later leaves an existing control
        /// unchanged.
        /// </summary>
        private int TitleSize = 13;
        private int TextSize = 14;
        private int SubTitleSize = 12;
        public IconFinancialControl(IconFinancialInfo info)
        {
            this.Info = info;
            // A single positional action runs only on iOS; it assigns the same 13, 14 and 12 as
            // the initializers above.
            Device.OnPlatform(() =>
            {
                TitleSize = 13;
                TextSize = 14;
                SubTitleSize = 12;
            });

            this.Padding = new Thickness(5,5,5,5);
            this.Spacing = 0;
            this.Orientation = StackOrientation.Vertical;
            this.HorizontalOptions = LayoutOptions.StartAndExpand;

            // Auto rows make each row as tall as its content, with 5 units between rows. Row 1
            // splits into a star column for the text and an auto column that takes the icon's
            // 16-unit width.
            textMultilineStack = new Grid{ VerticalOptions = LayoutOptions.CenterAndExpand, Padding= new Thickness(5,0, 0, 0), RowSpacing=5};
                textMultilineStack.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Auto},
                };
                textMultilineStack.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition {Width = GridLength.Auto},
                };

            // The four-index Add takes left, right, top and bottom, so (0, 2, 0, 1) spans columns
            // 0 and 1 of row 0.
            textMultilineStack.Children.Add(
                    new StackLayout{ 
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(0),
                        Children = { new Label
                            {
                                FontSize = TitleSize,
                                Text = info.Name,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalTextAlignment = TextAlignment.Center,
                                TextColor = Color.Black,
                                FontAttributes = FontAttributes.Bold
                            }}
                    }, 0, 2,0,1);
            // The two-index Add takes column then row: the text goes to column 0 of row 1, and the
            // icon below goes to column 1 of the same row.
            textMultilineStack.Children.Add(new Label
            {
                Text = info.Text,
                FontSize = TextSize,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand
            }, 0, 1);
            textMultilineStack.Children.Add(new Image { WidthRequest = 16, HeightRequest = 16 , Source = IconImageRecognizer.GetImageResource(info.Icon) , HorizontalOptions = LayoutOptions.Start }, 1, 1);
            textMultilineStack.Children.Add(new StackLayout
            {
                Spacing=0,
                Padding = new Thickness(0,0,5,0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new Label {
                        // The test is made on Text, which must be non-null, but the value
                        // converted is Subtitle. When the test passes, Subtitle must parse as a
                        // decimal under the current culture, or Convert throws. Example, in an
                        // en-US culture: Subtitle "1234.5" becomes "1,234.50", then a space and
                        // the currency text.
                        FontSize = SubTitleSize,
                        Text =  info.Text.EndsWith(TextResources.App_Currency) ? string.Format("{0} {1}", Convert.ToDecimal(info.Subtitle).ToString("N"), TextResources.App_Currency) : info.Subtitle,
                        HorizontalTextAlignment= TextAlignment.Start,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                    }
                }
            }, 0, 2,2,3);

                this.Children.Add(textMultilineStack);
        }
    }
}
