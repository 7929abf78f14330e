/*
 * Enumerates five button options; DEFAULT is first, so an unset value equals DEFAULT.
 */
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    public enum CustomReturnButtonEnum
    {
        DEFAULT,
        SEARCH,
        GO,
        NEXT,
        SEND
    }
}
