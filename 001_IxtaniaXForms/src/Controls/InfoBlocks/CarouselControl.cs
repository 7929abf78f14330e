/*
 * Shows a slide group as a horizontal carousel under the group's title, with each element of the
 * group turned by InfoElementFactory into one page.
 */
using System.Linq;
using CarouselView.FormsPlugin.Abstractions;
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    /// <summary>
    /// A "slide" group: its title, then one slide per element of the group.
    /// </summary>
    public class CarouselControl : TitledInfoGroupControl
    {
        public CarouselControl(CarouselSlideInfoGroup block) : base()
        {
            AddTitle(block);
            Padding = new Thickness(5, 0, 5, 5);
            // ToList builds every slide control here, once, so the carousel holds that fixed list
            // of controls rather than the group's elements.
            Children.Add(new CarouselViewControl
            {
                ItemsSource = block.InfoElements.Select(x => InfoElementFactory.GetInfoBlockControl(x, 0, 0)).ToList(),
                InterPageSpacing = 10,
                Orientation = CarouselViewOrientation.Horizontal
            });
        }
    }
}
