/*
 * Renders one scale element as a single grid row: a colored circle with short text in an
 * auto-width column, and the element's name in a star column that fills the rest. Example: in a
 * 300-unit-wide grid with a 40-unit circle, the name column gets 300 - 40 - 5 spacing = 255 units.
 * The 10-unit top and bottom padding makes the grid ask for 70 units of height.
 */
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public class ScaleElementControl : Grid
    {
        public ScaleElementControl(ScaleElementInfo elementBlock)
        {
            this.Padding = new Thickness(0, 10);
            this.ColumnSpacing = 5;
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            ColumnDefinitionCollection columns = new ColumnDefinitionCollection();
            columns.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            columns.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            this.ColumnDefinitions = columns;
            RowDefinitionCollection rows = new RowDefinitionCollection();
            // The row is a fixed 50 units rather than Auto, so a long name does not make the row
            // taller.
            rows.Add(new RowDefinition { Height = new GridLength(50) });
            this.RowDefinitions = rows;
            this.Children.Add(
                new ColorCircleWithText(elementBlock.IconColor,elementBlock.IconText)
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                },0,0);
            this.Children.Add(new StackLayout
            {
                Spacing =0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Orientation = StackOrientation.Vertical,
                Children= {
                    new Label {
                        FontSize=14,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                         VerticalOptions = LayoutOptions.CenterAndExpand,
                        Text=elementBlock.Name,
                    }
                }
            },1,0);
        }
    }
}
