/*
 * Builds one row of a stepped trapezoid block: a colored band on the left carrying the upper-cased
 * name, and a light panel on the right showing the value text, an icon and an optional dark
 * subtitle badge. The row index does three things. It picks the band color through
 * GetTrapezoidColor and ColorSwitch. It sets an outer indent, and together with maxRow it sets
 * inner paddings. Because of this, stacking rows 0..maxRow yields progressively narrower shapes
 * whose texts still line up. All layout is done once in the constructor, after the platform sizes
 * are settled.
 */
namespace Ixtania.XForms.Controls.InfoBlocks
{
    using System;

    using Xamarin.Forms;

    using Ixtania.XForms.ViewModels.InfoBlocks;    
    using Ixtania.XForms.Statics;

    public class IconTrapezoidControl : ContentView
    {


        /// <summary>
        /// Width of each slanted edge column in layout units; it is also the indentation step per
        /// row, so one row deeper moves the content in by this amount on each side.
        /// </summary>
        private const int TriangleWidth = 4;

        /// <summary>
        /// Defaults used outside iOS; the constructor overwrites these three on iOS before any view
        /// is built, so every width and font size below sees the platform-specific value.
        /// </summary>
        private int ColorTrapezoidWidth = 124;
        private int MainText_Size = 15;
        private int SubText_Size = 12;
        
        private int CurrentRowCount;
        public IconTrapezoidInfo Info { get; private set; }

        public IconTrapezoidControl(IconTrapezoidInfo info, int row, int maxRow)
        {
            this.IsClippedToBounds = true;

            this.CurrentRowCount = row;

            this.Info = info;

            // The single action is Device.OnPlatform's iOS argument, so only iOS gets the narrower
            // band and smaller fonts; it must run before the grids are created because their
            // column widths read ColorTrapezoidWidth.
            Device.OnPlatform(() => {

                this.ColorTrapezoidWidth = 95;
                this.MainText_Size = 12;
                this.SubText_Size = 10;

            });

            this.Padding = new Thickness(20, 0);

            this.HorizontalOptions = LayoutOptions.StartAndExpand;

            // Column 0 is exactly as wide as backTrapezoid's three columns (4 + 124 + 4 = 132, or
            // 103 on iOS). The outer padding grows by 4 per row while the inner paddings shrink by
            // (maxRow - row) * 4, so their sum stays 4 * maxRow + 5: with maxRow 3, row 1 gives 4
            // + 13 = 17 and row 3 gives 12 + 5 = 17, keeping text aligned across rows.
            Grid mainGrid = new Grid { Padding = new Thickness(TriangleWidth * row, 0, TriangleWidth * row, 0), HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand
                , ColumnSpacing = 3, RowSpacing = 0, RowDefinitions =
                {
                    new RowDefinition{Height = GridLength.Auto}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width =  TriangleWidth * 2 + ColorTrapezoidWidth},
                    new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)}
                }};

            // Name must be non-null, since ToUpper is called on it.
            Label titleLabel = new Label { Text = info.Name.ToUpper(), TextColor = Color.White, FontSize = 13, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.FillAndExpand };

            StackLayout colorTrapezoid = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand, Orientation = StackOrientation.Horizontal, HeightRequest = 60
                , Padding = new Thickness((maxRow - row) *TriangleWidth + 5,0,0,0), Children = { titleLabel }  };

           

            



            // The colored band is a left edge, the title strip and an Internal_Close edge, all on
            // the single background picked for this row.
            Grid backTrapezoid = new Grid { ColumnSpacing = 0, RowSpacing = 0, Padding = new Thickness(0), HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = GetTrapezoidColor(row), RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = TriangleWidth },
                    new ColumnDefinition () {Width = ColorTrapezoidWidth },
                    new ColumnDefinition { Width = TriangleWidth },
                } };

            backTrapezoid.Children.Add(new TriangleView(TriangleView.TriangleSide.Left), 0, 0);

            backTrapezoid.Children.Add(colorTrapezoid, 1, 0);

            backTrapezoid.Children.Add(new TriangleView(TriangleView.TriangleSide.Internal_Close), 2, 0);



            Grid container = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand
                , ColumnSpacing = 0, RowSpacing = 0, RowDefinitions =
                { 
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Star)}
                },
                ColumnDefinitions =
                { 
                    new ColumnDefinition{ Width = TriangleWidth},
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition{ Width = TriangleWidth}
                }};

            StackLayout generalInfo = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 5, Padding = new Thickness(0), VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.EndAndExpand };

            // The right padding mirrors colorTrapezoid's left padding, so the value text ends at
            // the same position in every row; the bottom 10 leaves room under the subtitle badge.
            Grid infoLabels = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, ColumnSpacing = 0, RowSpacing = 0
                , Padding = new Thickness(5,0,(maxRow - row) * TriangleWidth + 5, 10)
                , BackgroundColor = Statics.Palette.GroupTitlesBackgroundColor,
            RowDefinitions =
                { 
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition{ Height =  GridLength.Auto}
                },
                ColumnDefinitions =
                { 
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},                    
                }};

            // Text must be non-null, since Replace is called on it; the euro sign is removed from
            // the displayed value and from the subtitle, which may be null.
            Label subtitleLabel = new Label { Text = info.Text.Replace("€", ""), FontSize = MainText_Size, TextColor = Color.Black, VerticalOptions = LayoutOptions.CenterAndExpand, VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.End };


            // The icon is 8 by 8 and is placed after the value text inside generalInfo.
            Image iconImage = new Image { Source = IconImageRecognizer.GetImageResource(info.Icon), HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, WidthRequest = 8, HeightRequest = 8
                };

            generalInfo.Children.Add(subtitleLabel);
            generalInfo.Children.Add(iconImage);

            Label infoLabel = new Label { Text = info.Subtitle?.Replace("€", ""), TextColor = Color.White, FontSize = SubText_Size, VerticalOptions = LayoutOptions.CenterAndExpand,VerticalTextAlignment = TextAlignment.Center       
                , HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.End };

            // The subtitle is wrapped twice: the inner view gives it a dark gray badge with 5
            // units of side padding, and the outer view adds a 10-unit gap on its right.
            ContentView infoCV = new ContentView { Content = infoLabel, Padding = new Thickness(5, 0), BackgroundColor = Palette.DarkGray
                , VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.EndAndExpand };

            ContentView infoCV1 = new ContentView { Content = infoCV, Padding = new Thickness(0, 0, 10, 0)
                , VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.EndAndExpand };

            infoLabels.Children.Add(generalInfo, 0, 0);

            // Row 1 has Auto height and collapses when nothing is added to it; spanning
            // generalInfo over both rows then centers the value in the full panel height instead
            // of only the upper row.
            if (!String.IsNullOrEmpty(info.Subtitle))
            {
                infoLabels.Children.Add(infoCV1, 0, 1);
            }
            else
            {
                
                Grid.SetRowSpan(generalInfo, 2);
            }
            

            container.Children.Add(new TriangleView(TriangleView.TriangleSide.Internal_Open), 0, 0);
            container.Children.Add(infoLabels, 1, 0);
            // The right edge takes the same background as infoLabels, so the light panel carries
            // on into the slanted end.
            container.Children.Add(new TriangleView(TriangleView.TriangleSide.Right) { BackgroundColor = Palette.GroupTitlesBackgroundColor}, 2, 0);
            

            mainGrid.Children.Add(backTrapezoid, 0, 0);
            mainGrid.Children.Add(container, 1, 0);
            


            Content = mainGrid;
        }

        protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint)
        {
            return base.OnSizeRequest(widthConstraint, heightConstraint);
        }

        /// <summary>
        /// Row is zero-based, so the increment maps the first row to color 1. Values 1 to 6 map
        /// directly, and higher ones take the largest divisor from 6 down to 2, else color 1. For
        /// example, row 11 becomes 12 and gets 6, row 9 becomes 10 and gets 5, and row 6 becomes 7
        /// and gets 1. A negative row stays below 7 and reaches ColorSwitch's default.
        /// </summary>
        public Color GetTrapezoidColor(int row)
        {
            row++;
            if (row < 7)
            {
                return ColorSwitch(row);
            }

            else if (row % 6 == 0)
            {
                return ColorSwitch(6);
            }
            else if (row % 5 == 0)
            {
                return ColorSwitch(5);
            }
            else if (row % 4 == 0)
            {
                return ColorSwitch(4);
            }
            else if (row % 3 == 0)
            {
                return ColorSwitch(3);
            }
            else if (row % 2 == 0)
            {
                return ColorSwitch(2);
            }
            else if (row % 1 == 0)
            {
                return ColorSwitch(1);
            }
            else
            {
                return ColorSwitch(0);
            }
        }

        /// <summary>
        /// Values 1 to 6 give fixed hex colors; any other value returns Palette.BackgroundColor.
        /// </summary>
        public Color ColorSwitch(int row)
        {
            switch (row)
            {                
                case 1:
                    return Color.FromHex("2a95fb");
                case 2:
                    return Color.FromHex("3abefc");
                case 3:
                    return Color.FromHex("73d6fa");
                case 4:
                    return Color.FromHex("63cba6");
                case 5:
                    return Color.FromHex("44a765");
                case 6:
                    return Color.FromHex("0f8636");
                default:
                    return Palette.BackgroundColor;

            }
        }
    }
}
