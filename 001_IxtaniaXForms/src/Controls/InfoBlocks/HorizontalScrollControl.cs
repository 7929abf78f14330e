/*
 * Builds a titled block: the block's title comes first, then a header only when Cabecera is set,
 * and then a ScrollViewCustomBar made from the same block.
 */
using Ixtania.XForms.ViewModels.InfoBlocks;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    public class HorizontalScrollControl : TitledInfoGroupControl
    {
        public HorizontalScrollControl(HorizontalSlideInfoGroup block) : base()
        {
            AddTitle(block);
            // Without a Cabecera no header is added, so the scroll bar sits directly below the
            // title.
            if (block.Cabecera != null) 
            {
                Children.Add(AddHeader(block));
            }
            Padding = new Thickness(5, 0, 5, 5);
            ScrollViewCustomBar scrollViewCustomBar = new ScrollViewCustomBar(block);
            Children.Add(scrollViewCustomBar);
        }
    }
}
