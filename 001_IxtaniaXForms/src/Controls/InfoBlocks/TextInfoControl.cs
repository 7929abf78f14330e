/*
 * Builds a vertical block for one TextInfo: an optional caption from its Name, then its Text shown
 * as a plain label, an editor, or an icon-plus-label row. Both constructors pass their arguments
 * to Build. Build sets the layout, adjusts font sizes per platform, adds the caption and then
 * picks the body by TEXT_CONTROL_TYPE. Build runs only from the constructors, so all children are
 * created once; later changes to the public fields do not rebuild them.
 */
using Xamarin.Forms;
using Ixtania.XForms.Statics;

using Ixtania.XForms.ViewModels.InfoBlocks;
using System.Linq.Expressions;
using Ixtania.XForms.Utils;
using Ixtania.XForms.Pages.Utils;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    /// <summary>
    /// Chooses the body that Build places under the caption: a label, an editor, or an icon row.
    /// </summary>
    public enum TEXT_CONTROL_TYPE
    {
        DEFAULT, SELECTABLE, LINK
    }

    public class TextInfoControl : StackLayout
    {
        /// <summary>
        /// Colors the caption, the plain label and the editor; it is read only while the
        /// constructor runs, so changing it afterwards leaves built children unchanged.
        /// </summary>
        public Color LabelTextColor = Palette.GroupTitlesTextColor;
        /// <summary>
        /// Build reads Name and Text from this TextInfo, so the block passed in must not be null.
        /// </summary>
        public TextInfo Info;

        /// <summary>
        /// Selectable true gives the editor body and false the plain label; this overload never
        /// builds the link row.
        /// </summary>
        public TextInfoControl(TextInfo textBlock, bool Selectable, bool HasDefaultPadding = true, int TextSize = 18, int SubTextSize = 15, bool Bold = true)
        {
            TEXT_CONTROL_TYPE type = TEXT_CONTROL_TYPE.DEFAULT;

            if (Selectable)
            {
                type = TEXT_CONTROL_TYPE.SELECTABLE;
            }

            Build(textBlock, HasDefaultPadding, TextSize, SubTextSize, Bold, type);
        }

        /// <summary>
        /// Always builds the link layout, even with the default empty url; a call with only a
        /// TextInfo resolves here, because the other overload requires Selectable.
        /// </summary>
        public TextInfoControl(TextInfo textBlock, string url = "", bool HasDefaultPadding = true, int TextSize = 18, int SubTextSize = 15, bool Bold = true)
        {
            Build(textBlock, HasDefaultPadding, TextSize, SubTextSize, Bold, TEXT_CONTROL_TYPE.LINK, url);
        }

        private void Build(TextInfo textBlock, bool HasDefaultPadding, int TextSize, int SubTextSize, bool Bold, TEXT_CONTROL_TYPE type = TEXT_CONTROL_TYPE.DEFAULT, string url = "")
        {
            Info = textBlock;

            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            IsClippedToBounds = true;

            // Device.OnPlatform's first argument is the iOS action, so only iOS shrinks both sizes
            // by 3: the defaults 18 and 15 become 15 and 12.
            Device.OnPlatform(() =>
            {
                TextSize -= 3;
                SubTextSize -= 3;
            });

            // Default padding is 20 left and right and 5 top and bottom; otherwise it is 5 on
            // every side.
            this.Padding = HasDefaultPadding ? new Thickness(20, 5) : new Thickness(5, 5);
            this.Spacing = 0;

            // A blank or whitespace-only name adds no caption, so the body is then the only child.
            if (!string.IsNullOrWhiteSpace(Info.Name))
            {
                this.Children.Add(new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = Info.Name,
                    TextColor = LabelTextColor,
                    FontSize = SubTextSize,
                    BackgroundColor = Palette.BackgroundColor
                });
            }
      
            switch(type)
            {
                case TEXT_CONTROL_TYPE.SELECTABLE:
                    this.Children.Add(new ExtendedEditor()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        TextColor = LabelTextColor,
                        Text = Info.Text,
                        FontSize = TextSize,
                        FontAttributes = (Bold ? FontAttributes.Bold : FontAttributes.None),
                        BackgroundColor = Palette.BackgroundColor
                    });
                    break;
                case TEXT_CONTROL_TYPE.LINK:
                    var linkGrid = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection()
                        {
                            new ColumnDefinition() { Width = GridLength.Auto },
                            new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) }
                        },
                        ColumnSpacing = 5,
                        Padding = new Thickness(0),
                        HorizontalOptions = LayoutOptions.FillAndExpand, 
                        VerticalOptions = LayoutOptions.FillAndExpand, 
                        BackgroundColor = Palette.BackgroundColor
                    };

                    // The icon loads from url at a fixed 22 by 22 in the Auto-width first column,
                    // so the label gets the rest of the row.
                    var iconView = new ContentView()
                    {
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(0,3,5,0),
                        Content = new Image()
                        {
                            Source = url,
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Start,
                            HeightRequest = 22,
                            WidthRequest = 22
                        },
                        BackgroundColor = Palette.BackgroundColor
                    };

                    // Link text takes the palette's group title color directly, not
                    // LabelTextColor.
                    var linkLabel = new Label
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        TextColor = Palette.GroupTitlesTextColor,
                        Text = Info.Text,
                        FontSize = TextSize,
                        FontAttributes = (Bold ? FontAttributes.Bold : FontAttributes.None),
                        BackgroundColor = Palette.BackgroundColor
                    };

                    // Without these SetColumn calls, both children would default to column 0 and
                    // overlap.
                    Grid.SetColumn(iconView, 0);
                    linkGrid.Children.Add(iconView);
                    Grid.SetColumn(linkLabel, 1);
                    linkGrid.Children.Add(linkLabel);

                    this.Children.Add(linkGrid);
                   break;
                default:
                    this.Children.Add(new Label
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        TextColor = LabelTextColor,
                        Text = Info.Text,
                        FontSize = TextSize,
                        FontAttributes = (Bold ? FontAttributes.Bold : FontAttributes.None),
                        BackgroundColor = Palette.BackgroundColor
                    });
                    break;
            }
        }
    }
}
