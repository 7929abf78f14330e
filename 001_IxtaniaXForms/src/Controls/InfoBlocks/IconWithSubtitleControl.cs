/*
 * Shows an info card as a vertical stack: a blue header strip with the bold name, then a panel
 * tinted by the icon. The panel holds the text with the icon on its right and a subtitle line
 * underneath. Both constructors first fill the info property, then call Build, which reads it and
 * creates all child views once.
 */
namespace Ixtania.XForms.Controls.InfoBlocks
{
    using Xamarin.Forms;

    using Ixtania.XForms.ViewModels.InfoBlocks;
    using Ixtania.XForms.Statics;

    public class IconWithSubtitleControl : StackLayout
    {
        public IconWithSubtitleInfo info { get; private set; }
        private int TextSize = 16;
        private int TitleSize = 14;
        private int SubTitleSize = 13;

        /// <summary>
        /// Both constructors assign info before Build, because Build reads it throughout and has no
        /// other source.
        /// </summary>
        public IconWithSubtitleControl(IconWithSubtitleInfo info)
        {
            this.info = info;
            this.Build();
        }
        /// <summary>
        /// Copies the ScrollIconInfo fields into a new IconWithSubtitleInfo, so Build handles a
        /// single type.
        /// </summary>
        public IconWithSubtitleControl(ScrollIconInfo info)
        {
            this.info = new IconWithSubtitleInfo { Icon = info.Icono, Name = info.Name, Subtitle = info.Subtitulo, Text = info.Texto };
            this.Build();
        }

        private void Build() {
            Padding = new Thickness(0,0,20,5);

            Spacing = 0;

            
            this.Orientation = StackOrientation.Vertical;

            // Names under 30 characters get a width of 200, longer ones 250; a null Name would
            // throw here.
            this.WidthRequest = info.Name.Length < 30 ? 200 : 250;

            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            
            this.VerticalOptions = LayoutOptions.FillAndExpand;


            // The single action is the iOS argument of Device.OnPlatform; it has to run before the
            // labels below are created, because they read the size fields when built.
            Device.OnPlatform(() => {

                this.TextSize = 13;
                this.TitleSize = 11;
                this.SubTitleSize = 10;
            });
            


            // The header strip uses a fixed 12-point bold label rather than the platform-dependent
            // sizes.
            StackLayout ColorInfo = new StackLayout { Spacing = 15, HeightRequest = 35, BackgroundColor = Palette.ButtonBlue, HorizontalOptions = LayoutOptions.Fill, Padding = new Thickness(10, 5),
            Children = {
                new Label {
                    Text = info.Name,
                    FontSize =12,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.FillAndExpand,HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Palette.NavigationBarTextColor,
                    FontAttributes = FontAttributes.Bold
                }
            } };


            
            // Column 0 stretches for the text, column 1 is a 5-unit gap and column 2 sizes to the
            // icon. Row 0 takes the remaining height, and row 1 fits the subtitle.
            Grid DefaultContent = new Grid { BackgroundColor=GetBackGroundColorForIcon(info.Icon), RowSpacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(10), RowDefinitions = {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = 5 },
                    new ColumnDefinition { Width = GridLength.Auto }
                }};

            

            Label label = new Label { Text = info.Text,
                TextColor = Color.Black,FontSize= this.TextSize,
                VerticalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Start };

            Image img = new Image { WidthRequest=16, HeightRequest=16,VerticalOptions = LayoutOptions.Center,
                Source = IconImageRecognizer.GetImageResource(info.Icon), HorizontalOptions = LayoutOptions.Start };
            DefaultContent.Children.Add(img);

            StackLayout subtitleStackLayout = new StackLayout {Padding=new Thickness(0),Spacing = 0, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = {
                new Label {

                    FontSize= this.SubTitleSize,
                    Text = info.Subtitle,
                    VerticalTextAlignment = TextAlignment.End,
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                }
                }
            };

            DefaultContent.Children.Add(label, 0, 0);
            // The icon goes in column 2, to the right of the gap column.
            DefaultContent.Children.Add(img, 2, 0);
            DefaultContent.Children.Add(subtitleStackLayout, 0, 1);
            // Spanning all three columns lets the subtitle run beneath the icon as well.
            Grid.SetColumnSpan(subtitleStackLayout, 3);
            
            

            this.Children.Add(ColorInfo);
            this.Children.Add(DefaultContent);
            
        }

        /// <summary>
        /// Returns a light tint for GREEN, RED and YELLOW icons, and
        /// Palette.GroupTitlesBackgroundColor for any other value.
        /// </summary>
        public Color GetBackGroundColorForIcon(IconImage icono)
        {
            switch (icono)
            {
                case IconImage.GREEN:
                    return Color.FromRgb(242, 246, 233);
                case IconImage.RED:
                    return Color.FromRgb(252, 236, 232);
                case IconImage.YELLOW:
                    return Color.FromRgb(255, 245, 210);
                default:
                    return Palette.GroupTitlesBackgroundColor;
            }
        }
    }

    
}
