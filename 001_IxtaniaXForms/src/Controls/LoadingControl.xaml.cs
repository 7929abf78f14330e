/*
 * Code-behind for a content view defined in markup; the constructor only loads that markup.
 */
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    public partial class LoadingControl : ContentView
    {
        public LoadingControl()
        {
            InitializeComponent();
        }
    }
}
