/*
 * Builds a grouped information block that can start with a titled bar and a two-column header of
 * labelled items, ahead of the views that AddViews supplies. The constructor adds the title first,
 * then the header grid, then calls AddViews, and that fixes their order among the children. The
 * title and header builders also reset Spacing and Padding on the control itself. Tapping the help
 * link or a header item opens an alert or a popup on the last page in the navigation stack.
 */
using System;

using Xamarin.Forms;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using System.Linq;
using Ixtania.XForms.Statics;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Ixtania.XForms.Localization;

using xf.popups;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public class TitledInfoGroupControl : InfoGroupControl
    {
        /// <summary>
        /// Compared with the lowercased Literal of a tapped header item to decide whether it opens
        /// the icon popup instead of a text alert.
        /// </summary>
        private const string LEYENDA_NAME = "leyenda";

        /// <summary>
        /// Only a TitledInfoGroup gets a title and header; the header grid follows the title.
        /// </summary>
        public TitledInfoGroupControl(InfoGroup block)
        {
            if (block is TitledInfoGroup)
            {
                var titledBlock = block as TitledInfoGroup;
                AddTitle(titledBlock);
                if (titledBlock.Cabecera != null)
                {
                    Children.Add(AddHeader(titledBlock));
                }
            }

            Padding = new Thickness(0);


            AddViews(block);
        }

        /// <summary>
        /// Builds no title, header or views.
        /// </summary>
        public TitledInfoGroupControl() { }

        /// <summary>
        /// Puts the group text in a star-width column. A help link goes in an auto-width column on
        /// the right only when Help has text. Setting Spacing on the control here removes the gap
        /// between the title and the next child.
        /// </summary>
        View BuildTitleFrame(TitledInfoGroup block)
        {
            #region elements building

            Spacing = 0;

            var contentLabel = new Label { Text = block.GroupText, FontAttributes = FontAttributes.Bold, FontSize = 15, HorizontalTextAlignment = TextAlignment.Start, TextColor = Palette.GroupTitlesTextColor };

            Grid titleAndHelp = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 11),
                IsClippedToBounds = false,
                ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        },
                        new ColumnDefinition
                        {
                            Width = GridLength.Auto
                        }
                    }
            };

            titleAndHelp.Children.Add(contentLabel, 0, 0);
            
            #endregion

            if (!string.IsNullOrEmpty(block.Help))
            {
                var helpButton = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    IsClippedToBounds = false
                };

                var textLabel = new Label
                {
                    Text = TextResources.Help_Text,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Palette.GroupTitlesTextColor
                };

                var imageIcon = new Image { WidthRequest = 18, HeightRequest = 18, Source = ImageNames.QUESTION_BLUE, HorizontalOptions = LayoutOptions.Start };


                helpButton.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1,
                    Command = new Command(() =>
                    {
                        // Looks up the last page in the navigation stack at tap time and shows the
                        // group's Help text as the alert message.
                        App.Current.Navigation.NavigationStack.LastOrDefault().DisplayAlert(TextResources.Help_Text, block.Help, TextResources.Global_Ok);
                    })
                });

                helpButton.Children.Add(imageIcon);
                helpButton.Children.Add(textLabel);
                titleAndHelp.Children.Add(helpButton, 1, 0);
            }

            // Only groups at Level 2 or lower get the title background colour. Deeper levels keep
            // the grid's default background.
            if (block.Level <= 2)
            {
                titleAndHelp.BackgroundColor = Palette.GroupTitlesBackgroundColor;
            }

            return titleAndHelp;

        }

        /// <summary>
        /// No title bar is added when GroupText is null, empty or whitespace. The help link lives
        /// inside that bar, so Help alone shows nothing.
        /// </summary>
        protected void AddTitle(TitledInfoGroup block)
        {
            if (!string.IsNullOrWhiteSpace(block.GroupText))
            {
                Children.Add(BuildTitleFrame(block));
            }
        }
        
        protected View AddHeader(TitledInfoGroup block)
        {
            return BuildHeaderFrame(block);
        }


        /// <summary>
        /// Creates one cell per parsed header item and places the cells in a two-column grid.
        /// Clearing Spacing and Padding on the control lets the header sit flush under the title.
        /// </summary>
        View BuildHeaderFrame(TitledInfoGroup block)
        {
            Spacing = 0;
            Padding = 0;

            // Items fill two columns left to right, wrapping to a new row after every second one.
            // rowCount uses integer division, so with an odd count the last item's row has no
            // definition of its own; e.g. 5 items give 2 defined rows but use rows 0 to 2.
            var itemCount = (block.Cabecera.Valores.ParsedData.Count());
            var colCount = 2;
            var rowCount = itemCount / colCount;

            ColumnDefinitionCollection cols = new ColumnDefinitionCollection();
            RowDefinitionCollection rows = new RowDefinitionCollection();
            for (int i = 0; i < colCount; i++)
            {
                cols.Add(new ColumnDefinition
                {
                    Width = new GridLength(1, GridUnitType.Star)
                });
            }

            for (int i = 0; i < rowCount; i++)
            {
                rows.Add(new RowDefinition
                {
                    Height = GridLength.Auto
                });
            }

            Grid multigrid = new Grid()
            {
                Padding = new Thickness(0, 20, 0, 0),
                RowSpacing = 6,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                ColumnDefinitions = cols,
                RowDefinitions = rows
            };


            int colIndex = 0;
            int rowIndex = 0;

                foreach (var Elemento in block.Cabecera.Valores.ParsedData)
                {
                    // With no Valor2, the value follows the literal inline, the icon is the
                    // exclamation mark, and the cell has no tap action. With Valor2, only the
                    // literal shows, the icon is the question mark, and the details appear on tap.
                    var showsValueInline = string.IsNullOrEmpty(Elemento.Valor2);
                    var contentGrid = new Grid()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(10, 0, 10, 5),
                        ColumnSpacing = 2,
                        IsClippedToBounds = false,
                        ColumnDefinitions = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition
                            {
                                Width = GridLength.Auto
                            },
                            new ColumnDefinition
                            {
                                Width = new GridLength(1, GridUnitType.Star)
                            }
                        }
                    };

                    var imageIcon = new Image
                    {
                        Source = showsValueInline ? ImageNames.EXCLAMATION_BLUE : ImageNames.QUESTION_BLUE,
                        WidthRequest = 17,
                        HeightRequest = 17,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.EndAndExpand
                    };
                    
                    var firstLabel = new Label
                    {
                        Text = showsValueInline ? $"{Elemento.Literal} {Elemento.Valor}" : Elemento.Literal,
                        FontSize = 12,
                        FontAttributes = FontAttributes.Bold,                                              
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalTextAlignment = TextAlignment.Start,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        TextColor = Palette.GroupTitlesTextColor
                    };

                    if (!showsValueInline)
                    {
                        // The lambda captures Elemento. A foreach variable is new for each
                        // iteration, so each cell's tap reports its own item.
                        contentGrid.GestureRecognizers.Add(new TapGestureRecognizer
                        {
                            NumberOfTapsRequired = 1,
                            Command = new Command(() =>
                            {


                                // A legend item opens an IconFinancialControl popup with Valor as
                                // text, Valor2 as subtitle and the icon resolved from Id_Icono.
                                // The popup's duration line joins DuracionLeyenda, Duracion and
                                // MesesLeyenda, unless Duracion is exactly "12", which gives an
                                // empty line. The return stops the plain alert from showing as
                                // well.
                                if (Elemento.Literal.ToLower() == LEYENDA_NAME)
                                {
                                    var display = App.Current.Navigation.NavigationStack.LastOrDefault();
                                    var popupControl = new IconFinancialControl(new IconFinancialInfo { Text = Elemento.Valor, Subtitle = Elemento.Valor2, Icon = IconImageRecognizer.Recognize(Elemento.Id_Icono) });
                                    display.DisplayViewPopUp(popupControl, Elemento.Duracion != "12" ? $"{TextResources.DuracionLeyenda} {Elemento.Duracion} {TextResources.MesesLeyenda}" : "", Elemento.Literal);
                                    return;
                                }
                                
                                // Any other item shows both values as dash-prefixed lines in an
                                // alert titled with its literal.
                                App.Current.Navigation.NavigationStack.LastOrDefault().DisplayAlert(Elemento.Literal, $"- {Elemento.Valor} \n \n- {Elemento.Valor2}", TextResources.Global_Ok);
                            })
                        });
                    }
                    
                    // The icon takes the auto-width column and the label the star column, so the
                    // label gets all the remaining width.
                    Grid.SetColumn(imageIcon, 0);
                    contentGrid.Children.Add(imageIcon);

                    Grid.SetColumn(firstLabel, 1);
                    contentGrid.Children.Add(firstLabel);

                    Grid.SetRow(contentGrid, rowIndex);
                    Grid.SetColumn(contentGrid, colIndex);
                    multigrid.Children.Add(contentGrid);

                    // Cells fill left to right and wrap after the second column: items 0, 1 and 2
                    // land at row 0 column 0, row 0 column 1, then row 1 column 0.
                    colIndex++;

                    if (colIndex >= colCount)
                    {
                        colIndex = 0;
                        rowIndex++;
                    }
                }
            return multigrid;
        }
    }
}
