/*
 * Switch subclass that adds no members, so it behaves exactly like a Switch.
 */
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    public class CheckBox : Switch
    {

        public CheckBox()
        {
        }
    }


}
