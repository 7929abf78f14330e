/*
 * ContentView tagged with a TabId so a tab cell can be found by its identifier.
 */
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    public class SegmentedCell : ContentView
    {
        public string TabId { get; set; }
    }
}
