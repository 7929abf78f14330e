// Stand-in for OxyPlot.Xamarin.Forms, which NuGet does not serve: a Forms view over the real
// OxyPlot.Core model. It updates the model (axes, series, ranges) when it is set; drawing it is the
// platform's.
using OxyPlot;
using Xamarin.Forms;

namespace OxyPlot.Xamarin.Forms
{
    public class PlotView : View
    {
        private PlotModel model;

        public PlotModel Model
        {
            get { return model; }
            set
            {
                model = value;
                ((IPlotModel)model)?.Update(true);
            }
        }

        public IPlotController Controller { get; set; }
    }
}
