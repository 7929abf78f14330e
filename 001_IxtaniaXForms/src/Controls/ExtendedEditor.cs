/*
 * Editor subclass that adds no members, so it behaves exactly like an Editor.
 */
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    public class ExtendedEditor : Editor
    {

        public ExtendedEditor() : base()
        {
        }

    }
}
