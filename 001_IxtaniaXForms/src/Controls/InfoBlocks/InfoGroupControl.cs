/*
 * Builds the visual content of this StackLayout from an InfoGroup, creating one control per
 * element through InfoElementFactory.GetInfoBlockControl and arranging the results in layouts.
 * AddViews is the entry point: it casts the group to TitledInfoGroup and, when Escala is set, adds
 * a framed grid of scale elements with a color legend; otherwise BuildNormal chooses between a
 * vertical list with separators (GetViews) and a two-column icon grid (GetViewsWithIcon). When
 * that grid holds IconFinancialSubtitleControl views, GetGraph adds a proportional ACTIVO/PASIVO
 * bar chart above it, sized from each element's dato_grafico values. Every path appends to
 * Children, so each AddViews call adds a new block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Ixtania.XForms.Statics;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    /// <summary>
    /// Info group control.
    /// </summary>
    public class InfoGroupControl : StackLayout
    {
        public bool isTrapezoidControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="Ixtania.XForms.Controls.InfoBlocks.InfoGroupControl"/> class.
        /// </summary>
        public InfoGroupControl()
        {
          
        }

        /// <summary>
        /// Gets the views.
        /// </summary>
        /// <returns>The views.</returns>
        /// <param name="block">Block.</param>
        protected IList<View> GetViews(InfoGroup block)
        {
            var views = new List<View>();
            int i = 0;
            foreach (var infoElement in block.InfoElements)
            {
                // A separator frame goes before each element after the first, unless the element
                // is an IconTrapezoidInfo. For three text elements the result is element,
                // separator, element, separator, element.
                if (!(infoElement is IconTrapezoidInfo) && i > 0 && i < block.InfoElements.Count)
                {
                    // The frame is 1 unit high with 20 units of horizontal padding, so the
                    // 0.5-high line from GetSeparator is inset from both edges.
                    views.Add(new CustomFrame
                    {
                        HeightRequest = 1,
                        Content = GetSeparator(),
                        BackgroundColor = Palette.FrameColor,
                        IsClippedToBounds = true,
                        HasShadow = false,
                        Padding = new Thickness(20, 0)
                    });
                  
                }
                // The factory receives the element's index and the total count, so each control
                // can tell where it sits in the list.
                views.Add(InfoElementFactory.GetInfoBlockControl(infoElement, i, block.InfoElements.Count));

                i++;
            }

            return views;
        }

        protected IList<View> GetViewsWithIcon(InfoGroup block)
        {
            var views = new List<View>();
            var outerViews = new List<View>();
            bool graph = false;

            // Only IconInfo elements count toward the layout, and the row count uses integer
            // division. For 5 icons, 5 / 2 gives 2 auto-height rows.
            var numberOfIcons = block.InfoElements.Where(x => x is IconInfo).Count();
            int currentColumn = 0;
            int currentRow = 0;

            var rows = new RowDefinitionCollection();
            for (int i = 0; i < numberOfIcons / 2; i++)
                rows.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

            var grid = new Grid
            {
                RowDefinitions = rows,
                ColumnDefinitions = new ColumnDefinitionCollection
                     {
                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                      },
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(20, 10, 20, 5),
            };

            foreach (var infoElement in block.InfoElements)
            {
                var view = InfoElementFactory.GetInfoBlockControl(infoElement, 0, 0);

                // Every control is added to views. Nothing is placed while views holds fewer than
                // numberOfIcons - 1 controls; once that count is reached, the else branch places
                // all collected controls in the grid.
                if (views.Count < numberOfIcons - 1)
                {
                    views.Add(view);
                }

                else
                {
                    views.Add(view);

                    foreach (var childView in views)
                    {
                        Grid.SetRow(childView, currentRow);
                        Grid.SetColumn(childView, currentColumn);
                        grid.Children.Add(childView);


                        // The placement rule depends on the type of view, the control that
                        // triggered the layout, not on each childView. Financial controls fill the
                        // grid column by column. With 6 icons (3 rows), the cells run (0,0),
                        // (1,0), (2,0), then the column advances at row 2 and the row wraps to 0,
                        // giving (0,1), (1,1), (2,1).
                        if (view is IconFinancialSubtitleControl) //incremento las filas segun X cantidad de financiales en X forma
                        {
                            graph = true;
                            currentColumn = currentRow == 2 ? currentColumn + 1 : currentColumn;


                            currentRow = (currentRow >= (numberOfIcons / 2) - 1) ? 0 : currentRow + 1;


                        }
                        else if (!(view is IconControl))
                        {
                            currentRow = currentColumn != 0 ? currentRow + 1 : currentRow;
                            currentColumn = currentColumn == 1 ? 0 : 1;
                        }
                    }
                }
            }

            // A financial layout gets equal top and bottom padding, and the chart is placed before
            // the grid so it appears above the icons.
            if (graph)
            {
                grid.Padding = new Thickness(20, 10, 20, 10);
                // GetGraph casts every collected view to IconFinancialSubtitleControl, so any
                // other control type in views throws InvalidCastException.
                outerViews.Add(GetGraph(views));
            }

            outerViews.Add(grid);

            return outerViews;

        }


		private View GetGraph(List<View> iconViews)
		{
            bool middleIsNegative = false;
			List<IconFinancialSubtitleControl> activoElements = new List<IconFinancialSubtitleControl>();
			List<IconFinancialSubtitleControl> pasivoElements = new List<IconFinancialSubtitleControl>();

			// Elements are sorted by dato_grafico.tipo. A single FONDO_MAN entry supplies the
			// middle bar, ACTIVO entries supply the top bars and PASIVO entries supply the bottom
			// bars.
			IconFinancialSubtitleControl middleBottomGraph = iconViews.FirstOrDefault(x => ((IconFinancialSubtitleControl)x).Info.dato_grafico.tipo == "FONDO_MAN") as IconFinancialSubtitleControl;

			foreach (var elem in iconViews.Where(x => ((IconFinancialSubtitleControl)x).Info.dato_grafico.tipo == "ACTIVO"))
			{
				activoElements.Add((IconFinancialSubtitleControl)elem);
			}
			foreach (var elem in iconViews.Where(x => ((IconFinancialSubtitleControl)x).Info.dato_grafico.tipo == "PASIVO"))
			{
				pasivoElements.Add((IconFinancialSubtitleControl)elem);
			}

				// Each value keeps only its first five characters before it is parsed; a shorter
				// one is padded with blanks, which the parse skips. A matching entry
				// must also exist for each posicion (ACTIVO 0 and 1, PASIVO 0 to 2, one
				// FONDO_MAN), or the lookup dereferences null.
				var leftTopGraph = activoElements.FirstOrDefault(x => x.Info.dato_grafico.posicion == "0").Info.dato_grafico.valor.PadRight(6).Remove(5);

				var rightTopGraph = activoElements.FirstOrDefault(x => x.Info.dato_grafico.posicion == "1").Info.dato_grafico.valor.PadRight(6).Remove(5);

				var middleBottomGraphText = middleBottomGraph.Info.dato_grafico.valor.PadRight(6).Remove(5);

				var leftBottomGraph = pasivoElements.FirstOrDefault(x => x.Info.dato_grafico.posicion == "0").Info.dato_grafico.valor.PadRight(6).Remove(5);

				var rightBottomGraph = pasivoElements.FirstOrDefault(x => x.Info.dato_grafico.posicion == "1").Info.dato_grafico.valor.PadRight(6).Remove(5);

				var farRightBottomGraph = pasivoElements.FirstOrDefault(x => x.Info.dato_grafico.posicion == "2").Info.dato_grafico.valor.PadRight(6).Remove(5);

				// Parsing uses the current culture. For example, "1234.567" is cut to "1234." and
				// parses as 1234. The values serve only as star weights, so only their ratios
				// affect the widths.
				double lt = Double.Parse(leftTopGraph);
				double rt = Convert.ToDouble(rightTopGraph);
				double mb = Convert.ToDouble(middleBottomGraphText);
				double lb = Convert.ToDouble(leftBottomGraph);
				double rb = Convert.ToDouble(rightBottomGraph);
				double frb = Convert.ToDouble(farRightBottomGraph); 

            // The middle value is made positive so it can serve as a star width. Its original sign
            // is kept in middleIsNegative, which decides where the middle bar sits.
            if (mb < 0)
            {
                mb = -mb;
                middleIsNegative = true;
            }

				// The outer grid stacks the ACTIVO block in row 0, a 15-unit gap in row 1 and the
				// PASIVO block in row 2. middleGrid spans all three rows and is added first, so
				// the later blocks draw over it.
				var outerRows = new RowDefinitionCollection
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = new GridLength (15) },
					new RowDefinition { Height = GridLength.Auto}
				};
				var outerGrid = new Grid
				{
					ColumnSpacing = 0,
					IsClippedToBounds = true,
					RowSpacing = 0,
					Padding = new Thickness(20, 0, 20, 5),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					RowDefinitions = outerRows
				};
				// The PASIVO bars use these columns, weighted lb : rb : frb, so each bar's width
				// is its share of the sum.
				var barColumns = new ColumnDefinitionCollection
				{
					new ColumnDefinition { Width = new GridLength(lb, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(rb, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(frb, GridUnitType.Star) },
				};
				var middleGraph = new BoxView { VerticalOptions = LayoutOptions.Fill, BackgroundColor = middleBottomGraph.GetColorForFinancial() };


            ColumnDefinitionCollection middleColumns;

            // The middle bar sits in column 1, so the first column's weight sets where it starts.
            // With lb = 30, mb = 20 and rt = 50 in the positive case, the bar covers 20% of the
            // width starting 30% from the left. When the value is negative, the bar starts after
            // the lt share and the trailing column takes rb + frb.
            if (middleIsNegative)
            {
                middleColumns = new ColumnDefinitionCollection
                      {
                        new ColumnDefinition { Width = new GridLength (lt, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength (mb, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength (rb + frb, GridUnitType.Star) }
                      };
            }   
            else
            {
                middleColumns = new ColumnDefinitionCollection
                      {
                        new ColumnDefinition { Width = new GridLength (lb, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength (mb, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength (rt, GridUnitType.Star) },
                      };
            }
           
                // The 15-unit top padding lowers the middle bar so it starts below the ACTIVO
                // legend row.
                var middleGrid = new Grid
				{
					Padding = new Thickness(0, 15, 0, 0),
					ColumnSpacing = 0,
					RowSpacing = 0,
					ColumnDefinitions = middleColumns
				};
				Grid.SetColumn(middleGraph, 1);

				middleGrid.Children.Add(middleGraph);

				var activoRows = new RowDefinitionCollection
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = new GridLength(14) }
				};
				var activoGrid = new Grid { RowDefinitions = activoRows, ColumnDefinitions = barColumns, ColumnSpacing = 0, RowSpacing = 0, Padding = new Thickness(0, 5, 0, 0) };

				var activoLegend = new Label { FontSize = 14, Text = "ACTIVO", VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand };
            // Colors come from the element with the matching posicion. Here posicion is parsed
            // with Convert.ToInt32, so it must be numeric text, while the value lookups above
            // compare it as the string "0", "1" or "2".
            var leftTopBG = new BoxView { VerticalOptions = LayoutOptions.Fill, BackgroundColor = activoElements.Where(x => Convert.ToInt32(x.Info.dato_grafico.posicion) == 0).FirstOrDefault().GetColorForFinancial() };
            var rightTopBG = new BoxView { VerticalOptions = LayoutOptions.Fill, BackgroundColor = activoElements.Where(x => Convert.ToInt32(x.Info.dato_grafico.posicion) == 1).FirstOrDefault().GetColorForFinancial() };

				var pasivoRows = new RowDefinitionCollection
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = new GridLength(14) }
				};
				var pasivoGrid = new Grid { RowDefinitions = pasivoRows, ColumnDefinitions = barColumns, ColumnSpacing = 0, RowSpacing = 0, Padding = new Thickness(0, 0, 0, 10) };
				var pasivoLegend = new Label { FontSize = 14, Text = "PASIVO", VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand };
				var leftBottomBG = new BoxView { VerticalOptions = LayoutOptions.Fill, BackgroundColor = pasivoElements.Where(x => Convert.ToInt32(x.Info.dato_grafico.posicion) == 0).FirstOrDefault().GetColorForFinancial() };
				var rightBottomBG = new BoxView { VerticalOptions = LayoutOptions.Fill, BackgroundColor = pasivoElements.Where(x => Convert.ToInt32(x.Info.dato_grafico.posicion) == 1).FirstOrDefault().GetColorForFinancial() };
				var farRightBottomBG = new BoxView { VerticalOptions = LayoutOptions.Fill, BackgroundColor = pasivoElements.Where(x => Convert.ToInt32(x.Info.dato_grafico.posicion) == 2).FirstOrDefault().GetColorForFinancial() };
				// middleGrid spans every row and column of outerGrid, so the middle bar lies
				// behind the whole chart.
				Grid.SetRowSpan(middleGrid, 3);
				Grid.SetColumnSpan(middleGrid, 3);
				outerGrid.Children.Add(middleGrid);
				Grid.SetRow(activoLegend, 0);
				Grid.SetColumnSpan(activoLegend, 3);
				activoGrid.Children.Add(activoLegend);
			// The two ACTIVO bars sit in their own grid, weighted lt : rt. It spans all three
			// columns of row 1, the 14-unit-high row under the legend.
			var activoBarsGrid = new Grid()
			{
				RowSpacing = 0,
				ColumnSpacing = 0,
				ColumnDefinitions = new ColumnDefinitionCollection {
						new ColumnDefinition {Width = new GridLength(lt, GridUnitType.Star)},
						new ColumnDefinition {Width = new GridLength(rt, GridUnitType.Star)},
				}
			};
			Grid.SetColumn(leftTopBG, 0);
				activoBarsGrid.Children.Add(leftTopBG);
				Grid.SetColumn(rightTopBG, 1);
				activoBarsGrid.Children.Add(rightTopBG);

				Grid.SetColumnSpan(activoBarsGrid, 3);
				Grid.SetRow(activoBarsGrid, 1);
				activoGrid.Children.Add(activoBarsGrid);
				Grid.SetRow(pasivoLegend, 0);
				Grid.SetColumnSpan(pasivoLegend, 3);
				pasivoGrid.Children.Add(pasivoLegend);
				Grid.SetRow(leftBottomBG, 1);
				Grid.SetColumn(leftBottomBG, 0);
				pasivoGrid.Children.Add(leftBottomBG);
				Grid.SetRow(rightBottomBG, 1);
				Grid.SetColumn(rightBottomBG, 1);
				pasivoGrid.Children.Add(rightBottomBG);
				Grid.SetRow(farRightBottomBG, 1);
				Grid.SetColumn(farRightBottomBG, 2);
				pasivoGrid.Children.Add(farRightBottomBG);
				// The ACTIVO block goes in row 0 and the PASIVO block in row 2, which leaves row 1
				// as the 15-unit gap.
				Grid.SetRow(activoGrid, 0);
				Grid.SetColumnSpan(activoGrid, 3);
				outerGrid.Children.Add(activoGrid);
				Grid.SetRow(pasivoGrid, 2);
				Grid.SetColumnSpan(pasivoGrid, 3);
             outerGrid.Children.Add(pasivoGrid);
            return outerGrid;
          
		}

        /// <summary>
        /// Adds the views.
        /// </summary>
        /// <param name="group">Group.</param>
        protected void AddViews(InfoGroup group)
        {
            // The group must be a TitledInfoGroup; any other InfoGroup type throws
            // InvalidCastException here.
            if (((TitledInfoGroup) group).Escala != null)
            {
                BuildScaleControl(group);
            }
            else
            {
                BuildNormal(group);
            }
           
        }

        protected void BuildScaleControl(InfoGroup group)
        {
            // The scale layout is added as one framed view, and the normal building path is
            // skipped.
            Children.Add(GetScaleViews(group));
        }

        protected View GetScaleViews(InfoGroup block)
        {
            RowDefinitionCollection rows = new RowDefinitionCollection();
            rows.Add( new RowDefinition() { Height = GridLength.Auto });
            rows.Add(new RowDefinition() { Height = GridLength.Auto });


            // Row 0 holds the non-scale elements. Scale elements go two per row starting at row 1,
            // and the legend goes after them.
            var numberOfChildren = block.InfoElements.Where(x => x is ScaleElementInfo).Count();

            for (int i = 0; i < numberOfChildren / 2; i++)
                rows.Add(new RowDefinition { Height = GridLength.Auto });

            var givenGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
               RowDefinitions = rows,
            Padding = new Thickness(15, 10),
            HorizontalOptions = LayoutOptions.FillAndExpand
        };

        var elementsWrap = new StackLayout
        {
            Orientation= StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            Padding = new Thickness(0)

        };
        var currentRow = 1;
        int currentColumn = 0;
        // With 3 scale elements, they land at (1,0), (1,1) and (2,0). currentRow ends at 2, so the
        // legend below goes to row 3.
        foreach (var infoElement in block.InfoElements)
        {
            View view = InfoElementFactory.GetInfoBlockControl(infoElement, 0, 0);
            if (infoElement is ScaleElementInfo)
            {
                Grid.SetRow(view, currentRow);
                Grid.SetColumn(view, currentColumn);

                currentRow = (currentColumn != 0 ? currentRow + 1 : currentRow);

                currentColumn = currentColumn == 1 ? 0 : 1;

                givenGrid.Children.Add(view);
            }
            else
            {
                // Each non-scale element's control must be a TextInfoControl. It is rebuilt from
                // its Info with fixed arguments and placed in the horizontal wrap in row 0.
                view = new TextInfoControl(((TextInfoControl)view).Info, false, false, 16, 12, false);
                ((TextInfoControl)view).IsClippedToBounds = true;
                elementsWrap.Children.Add(view);
            }
        }
        Grid.SetRow(elementsWrap, 0);
        Grid.SetColumnSpan(elementsWrap, 2);
        givenGrid.Children.Add(elementsWrap);
        var scaleLegend = GetScaleLegend(((TitledInfoGroup)block).Escala);

            // The legend spans both columns, one row below the last currentRow value.
            Grid.SetRow(scaleLegend, currentRow + 1);
            Grid.SetColumnSpan(scaleLegend, 2);

            givenGrid.Children.Add(scaleLegend);
            return new CustomFrame
            {
                Content = givenGrid,
                BackgroundColor = Palette.FrameColor,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasShadow = true,
                IsClippedToBounds = false
            };
    
        }

        /// <summary>
        /// Each scale value gets one equal-width column in the legend. The circle's color comes
        /// from ScaleElementInfo.GetScaleColor for the value's Rango, and its text is the value's
        /// Valor.
        /// </summary>
        public View GetScaleLegend(IList<ScaleValue> escala)
        {

            var columns = new ColumnDefinitionCollection();
    
            for (int i = 0; i < escala.Count(); i++)
            {
                columns.Add(new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)});
            }

            var grid = new Grid
            {
                Padding = new Thickness(0),
                ColumnDefinitions = columns,
                ColumnSpacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var colId = 0;
            foreach (var scaleValue in escala)
            {
                var scaleControl = new ColorCircleWithText(ScaleElementInfo.GetScaleColor(scaleValue.Rango),scaleValue.Valor, 24, 24, 13);

                Grid.SetColumn(scaleControl,colId);
                grid.Children.Add(scaleControl);
                colId++;
            }
                return grid;
             }

             /// <summary>
             /// Builds it.
             /// </summary>
             /// <param name="group">Group.</param>
             protected void BuildNormal(InfoGroup group)
             {
                 // All returns true for an empty InfoElements list, so an empty group counts as
                 // having areas.
                 var trapezoids = group.InfoElements.Any(x => x is IconTrapezoidInfo);
                 var icons = group.InfoElements.Any(x => x is IconInfo);
                 var hasAreas = group.InfoElements.All(x => x is AreaChartInfo);


                 var stacklayout = new StackLayout { IsClippedToBounds = false, Padding = new Thickness(0,10), VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

                 // The icon grid is used only when the group has icons and no trapezoids; every
                 // other group gets the separated list.
                 foreach (var child in icons && !trapezoids ? GetViewsWithIcon(group) : GetViews(group))
                 {
                     stacklayout.Children.Add(child);
                 }
                 // Trapezoid groups get 3 units between children, and they never receive the
                 // shadowed frame below.
                 if (trapezoids)
                 {
                    stacklayout.Spacing = 3;
                 }


                // With no HorizontalScrollControl child, content that is icons, trapezoids, areas,
                // several titled groups or a link not from admin is wrapped in a transparent
                // ContentView. Other content gets a shadowed CustomFrame unless it has trapezoids,
                // so a trapezoid group that contains a HorizontalScrollControl adds nothing.
                if (stacklayout.Children.Where(x => x is HorizontalScrollControl).Count() < 1)
                {
                    if (stacklayout.Children.Where(x => x is TitledInfoGroupControl).Count() > 1 ||
                             stacklayout.Children.Where(x => x is LinkDisplayElement && (!(((LinkDisplayElement)x).fromAdmin))).Count() > 0
                             || hasAreas || trapezoids || icons)
                    {
                        Children.Add(new ContentView { Padding = new Thickness(0), BackgroundColor = Color.Transparent, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Content = stacklayout });
               
                        return;
                    }
                }

                if(!trapezoids)
                { 

                Children.Add(new CustomFrame { HasShadow = true, Padding = new Thickness(0), VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, IsClippedToBounds = false, Content = stacklayout });
                }
                  }

        private View GetSeparator()
        {
            var separator = new BoxView
            {
                 Color = Palette.Gray, HeightRequest = 0.5, Opacity = 0.7
            };

               return separator;
       }


    }
}
