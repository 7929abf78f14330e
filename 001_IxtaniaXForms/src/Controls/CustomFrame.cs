using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    /// <summary>
    /// The frame that the info blocks are drawn in.
    /// </summary>
    public class CustomFrame : Frame
    {
    }
}
