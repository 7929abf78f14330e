/*
 * Horizontal scroller that lays out one control per element of a HorizontalSlideInfoGroup in a row
 * with zero spacing. Each control comes from InfoElementFactory.GetInfoBlockControl, called with 0
 * and 0 as its last two arguments.
 */
using Xamarin.Forms;
using Ixtania.XForms.ViewModels.InfoBlocks;

namespace Ixtania.XForms.Controls
{
    public class ScrollViewCustomBar : ScrollView
    {
        private double scrollSize;

        double ScrollSize
        {
            get { return scrollSize; }
            set
            {
                // Only grows: a smaller value is ignored, so setting 300 and then 200 keeps 300.
                if (value > scrollSize)
                {
                    scrollSize = value;
                }
            }
        }

        public ScrollViewCustomBar(HorizontalSlideInfoGroup group)
        {
            Orientation = ScrollOrientation.Horizontal;
            Padding = new Thickness(0,5,0,5);
            var stckLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 5, 0, 10)
            };

            stckLayout.Spacing = 0;

            foreach(IInfoElement item in group.InfoElements)
            {
                stckLayout.Children.Add(InfoElementFactory.GetInfoBlockControl(item, 0, 0));
            }

            Content = stckLayout;
        }
    }
}
