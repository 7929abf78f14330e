/*
 * Builds a static area chart card: a bold title above an OxyPlot view with a bottom X axis, a
 * right Y axis and one filled area series, all taken from the same AreaChartInfo. The constructor
 * first rewrites dated values into fractional-year X text and only then builds the plot. Checks on
 * the platform and on App.DPIs in the constructor and the series builder adjust font and marker
 * sizes. The finished view takes no touch input.
 */
using System;
using System.Linq;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Forms;
using Xamarin.Forms;

using Ixtania.XForms.Data.Interfaces.GenericValueStructure;
using Ixtania.XForms.Localization;
using Ixtania.XForms.Statics;
using Ixtania.XForms.ViewModels.InfoBlocks;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public class AreaChartControl : ContentView
    {
        /// <summary>
        /// Used as the Y axis minimum and in place of zero Y values, so zero points sit on the axis
        /// floor. It also pads both ends of the X range.
        /// </summary>
        const double MINIMUM_FIX = 0.001;
        const string YEARS_NAME = "año";
        public AreaChartInfo Info { get; private set; }
        
        /// <summary>
        /// These are fields, not constants, because the constructor changes them per platform
        /// before any axis reads them.
        /// </summary>
        double CONST_FONT_SIZE = 10;
        double CONST_FONT_SIZE_SMALL = 7;

        double fontWeight = 300;
        private OxyColor TransparentOxyColor = OxyColor.FromArgb(0, 255, 255, 255);
        private OxyColor TEXT_COLOR = OxyColor.FromArgb(180, 0x33, 0x33, 0x33);

        public AreaChartControl(AreaChartInfo chartBlock, bool IsCarousel = false)
        {
            BackgroundColor = Palette.FrameColor;
            IsClippedToBounds = true;

			// On Android the size 14 applies only when App.DPIs is below 360, but the small size
			// becomes 9 on every Android device. This must run before GetPlot, which copies these
			// sizes into the axes.
			Device.OnPlatform(
				iOS: () => { CONST_FONT_SIZE = 10; },
				Android: () =>
				{
					if(App.DPIs<360)
                        CONST_FONT_SIZE = 14;                    
                    CONST_FONT_SIZE_SMALL = 9;
				});

            var content = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0)
            };

			Info = chartBlock;
            Padding = new Thickness(5, 0, 5, 5);

            var titleAndBody = new StackLayout()
            {
                
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15, 10)
            };

            titleAndBody.Children.Add(new Label { Text = chartBlock.ChartTitle, FontAttributes = FontAttributes.Bold });

            content.Children.Add(titleAndBody);

            // Dated items are changed in place, so the caller's objects keep the new X text. The
            // fraction divides the day of year by 365: day 73 of year Y gives Y + 0.2.
            var HasDateprops = chartBlock.Valores.Any(x => x.DateX.HasValue);
			if (HasDateprops)
			{
				foreach (var item in chartBlock.Valores.Where(x => x.DateX.HasValue))
				{
					var date = item.DateX.Value;
					var year = date.Year;
					var dFraction = ((double)date.DayOfYear / 365);
					item.X = (year + dFraction).ToString();
				}
			}
            
            var plotView = GetPlot(chartBlock);

            content.Children.Add(plotView);

			Content = content;
        }

        /// <summary>
        /// Shortens Y labels by magnitude: 950 stays 950, 1500 gives 1.5K, 2500000 gives 2.5M, and
        /// values from 1000000000000 up are divided by that and suffixed B. Negative values print
        /// in full through the first branch. NaN matches no branch and reaches the last return.
        /// </summary>
        static string FormatAxisLabel(double d)
        {
            if (d < 1000)
                return string.Format("{0}", d);
            if (d >= 1000 && d < 1000000)
                return string.Format("{0}K", d / 1000);
            if (d >= 1000000 && d < 1000000000000)
                return string.Format("{0}M", d / 1000000);
            if (d >= 1000000000000)
                return string.Format("{0}B", d / 1000000000000);



            return string.Format("{0}", d);
        }

        private PlotView GetPlot(AreaChartInfo chartBlock)
        {
			var model = GeneratePlotModel(chartBlock);
            model.PlotAreaBorderColor = TransparentOxyColor;

			var plotView = new PlotView()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
				Model = model,
				IsVisible = true,
				Controller = new PlotController(),
                WidthRequest = 200,
				HeightRequest = 200,				
			};
            // Unbinding every controller gesture and making the view input transparent turns off
            // panning, zooming and tracker popups, so the chart stays static.
            plotView.Controller.UnbindAll();
            plotView.InputTransparent = true;
			return plotView;
        }

		protected override void OnChildRemoved(Xamarin.Forms.Element child)
		{
            base.OnChildRemoved(child);
		}

		PlotModel GeneratePlotModel(AreaChartInfo chartBlock)
        {
            var plotModel = new PlotModel() { Title = "" };
            plotModel.Axes.Add(BuildXDateAxis(chartBlock));
            plotModel.Axes.Add(BuildYAxis(chartBlock));
            plotModel.Series.Add(BuildSeriesData(chartBlock));
            plotModel.Padding = new OxyThickness(20, 0, 20, 0);
			return plotModel;
        }

        AreaSeries BuildSeriesData(AreaChartInfo chartBlock)
        {
            // The default marker size is 6. iOS uses 5, and Android uses 4 when App.DPIs is below
            // 360.
            var series = new AreaSeries() { MarkerType = MarkerType.Circle, MarkerSize = 6, CanTrackerInterpolatePoints = false, Fill = OxyColor.FromArgb(255, 35, 209, 156), MarkerFill = OxyColor.FromRgb(24, 163, 121) };

			Device.OnPlatform(
                iOS: () => { series.MarkerSize = 5; },
                Android: () => { if (App.DPIs < 360) series.MarkerSize = 4; });
			
            foreach (var valor in chartBlock.Valores)
            {
                series.Points.Add(new DataPoint(
                    chartBlock.XAxisConfig.IsDate ? Axis.ToDouble(valor.DateX) : valor.ParsedX,
                    chartBlock.YAxisConfig.IsDate ? Axis.ToDouble(valor.DateY) : (valor.ParsedY == 0 ? MINIMUM_FIX : valor.ParsedY)));
            }

            return series;
        }

        LinearAxis BuildYAxis(AreaChartInfo chartBlock)
        {
            var points = chartBlock.Points;
            var axisConfig = chartBlock.YAxisConfig;
            
            // Axis top is the data maximum plus 20%, split into four steps: under 25 the step is
            // 5, under 50 it is 10, otherwise a quarter of the top rounded up by RoundNumberTo10.
            // E.g. max 100 gives top 120, step 30, and the axis ends at 30 * 4 * 1.05 = 126, 5%
            // above the fourth gridline. Points must not be empty, or Max throws.
            var maxValue = Math.Round(points.Select(x => x.Y).Max() * 1.2);
            var cantiStep = (maxValue < 50 ? (maxValue < 25 ? 5d : 10d) : RoundNumberTo10(maxValue / 4));
            var maxExtglobal = cantiStep * 4 * 1.05;            

            // Major and minor steps are equal and minor gridlines are transparent, so exactly one
            // gray gridline is drawn per step.
            var axis = new LinearAxis()
            {
                AxisTitleDistance = 15,
                TextColor = TEXT_COLOR,
                FontSize = CONST_FONT_SIZE,
                LabelFormatter = FormatAxisLabel,
                FontWeight = fontWeight,
                Position = AxisPosition.Right,
                MajorStep = cantiStep,
                MinorStep = cantiStep,
                MinimumPadding = 1,
                MaximumPadding = 1,
                Minimum = MINIMUM_FIX,
                Maximum = maxExtglobal,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineThickness = 1,
                MajorGridlineColor = OxyColor.FromArgb(255, 192, 192, 192),
                TicklineColor = OxyColor.FromArgb(255, 192, 192, 192),
                MinorGridlineColor = TransparentOxyColor
            };

            if (!string.IsNullOrWhiteSpace(axisConfig.Title))
                axis.Title = axisConfig.Title;

            return axis;
        }

        /// <summary>
        /// counttot counts the distinct integer parts of ParsedX, so 1.2, 1.7 and 2.4 count as 2.
        /// Six or fewer give a step of 1, and more give 2. The small font is used only with at most
        /// six distinct parts and more than seven values. Valores must not be empty, or Min throws.
        /// </summary>
        LinearAxis BuildXDateAxis(AreaChartInfo chartBlock)
        {
            var valores = chartBlock.Valores;
            var axisConfig = chartBlock.XAxisConfig;

            var counttot = valores.Select(y => (int)y.ParsedX).Distinct().Count();

            // For a positive minimum the value is truncated before the pad: 3.4 gives 2.999, so
            // the whole-number tick 3 stays visible.
            var minValue = (int)valores.Select(y => y.ParsedX).Min() - MINIMUM_FIX;
            var maxValue = valores.Select(y => y.ParsedX).Max() + MINIMUM_FIX;
            var axis = new LinearAxis()
            {
                TextColor = TEXT_COLOR,
                FontSize = (counttot <= 6 && valores.Count() > 7) ? CONST_FONT_SIZE_SMALL : CONST_FONT_SIZE,
                FontWeight = fontWeight,
                Position = AxisPosition.Bottom,
                MinorStep = (counttot <= 6 ? 1 : 2),
                MajorStep = (counttot <= 6 ? 1 : 2),
                Minimum = minValue,
                Maximum = maxValue,
                MajorGridlineStyle = LineStyle.Solid,
                MajorGridlineThickness = 1,
                TicklineColor = TransparentOxyColor,
                MajorGridlineColor = TransparentOxyColor,
                MinorGridlineColor = TransparentOxyColor,
                AxislineColor = TransparentOxyColor
            };

            if (!string.IsNullOrWhiteSpace(axisConfig.Title))
                axis.Title = axisConfig.Title;

            return axis;
        }

        /// <summary>
        /// Increments a two-digit number given as digit characters, carrying into the first digit:
        /// '2','3' gives "24", '4','9' gives "50", and '9','9' wraps the first digit to '0' and
        /// returns "100".
        /// </summary>
        private string GetMyNumber(char first, char second)
        {
            char sec = GetNext(second);
            char fir = first;
            if (sec == '0')
            {
                fir = GetNext(first);
            }
            if (fir == '0')
            {
                return "100";
            }
            return string.Format("{0}{1}", fir, sec);
        }

        /// <summary>
        /// Maps each digit to the next one, with '9' wrapping to '0'. Any other character gives a
        /// space.
        /// </summary>
        private char GetNext(char v)
        {
            switch (v)
            {
                case '0': return '1';
                case '1': return '2';
                case '2': return '3';
                case '3': return '4';
                case '4': return '5';
                case '5': return '6';
                case '6': return '7';
                case '7': return '8';
                case '8': return '9';
                case '9': return '0';
            }
            return ' ';
        }

        /// <summary>
        /// Rounds up to the leading decimal place of the integer part, so the result is never
        /// below the number: e.g. 30 gives 30, 31 gives 40, and 141 gives 2 * 100 = 200.
        /// </summary>
        public long RoundNumberTo10(double number)
        {
            // expand is the power of ten with one digit fewer than the integer part: 141 has three
            // digits, so expand is 100. Below 10 it is 1, so 0.5 becomes 1.
            var asInt64 = (long)number;
            var str = asInt64.ToString();
            var length = str.Length;

            var builder = "1";
            for (int i = 1; i < length; i++)
                builder += "0";
            var expand = Convert.ToInt64(builder);
            var rounded = (long)Math.Ceiling(number / expand) * expand;

            return rounded;
        }
    }
}
