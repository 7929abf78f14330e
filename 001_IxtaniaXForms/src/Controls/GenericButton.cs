/*
 * Button subclass that adds no members, so it behaves exactly like a Button.
 */
using Xamarin.Forms;
using Ixtania.XForms.Statics;

namespace Ixtania.XForms.Controls
{
    public class GenericButton : Button
    {
        public GenericButton () : base()
        {
        }

    }
}
