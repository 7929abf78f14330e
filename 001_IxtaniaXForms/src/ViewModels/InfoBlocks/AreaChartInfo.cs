/*
 * Holds one chart block's data: raw points in Valores, the plotted Points, a chart type, and a
 * title and date flag per axis. The constructor makes both lists and both axis configs non-null,
 * even when they are never set.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class AreaChartInfo : InfoBlock
    {
        public AreaChartInfo()
        {
            this.YAxisConfig = new AxisConfig();
            this.XAxisConfig = new AxisConfig();
            this.Points = new List<Point>();
            this.Valores = new List<Data.Interfaces.GenericValueStructure.ChartValuePoint>();
        }

        public IList<Point> Points { get; set; }

        public IList<Data.Interfaces.GenericValueStructure.ChartValuePoint> Valores { get; set; }

        public ChartType Type { get; set; }

        public AxisConfig XAxisConfig { get; set; }

        public AxisConfig YAxisConfig { get; set; }

        /// <summary>
        /// Alias for the inherited Name, so the chart title and the block label are one value.
        /// </summary>
        public string ChartTitle { get { return this.Name; } set { this.Name = value; } }
    }

    public class AxisConfig
    {
        public bool IsDate { get; set; }

        public string Title { get; set; }
    }
}
