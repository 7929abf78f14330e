/*
 * Sets a 10-unit horizontal padding on the popup and sends it, with the page as sender, as a
 * DisplayPopupMessage. The returned task stays pending until a subscriber sets the result on the
 * arguments.
 */
using System.Threading.Tasks;

using Xamarin.Forms;

namespace xf.popups
{
    public static class XfPopups
    {
        public static Task<bool> ShowPopup(Page page, PopupBase popup)
        {
            popup.Padding = new Thickness(10.0, 0);
            var args = new PopupArguments(popup);
            MessagingCenter.Send(page, Messages.DisplayPopupMessage, args);
            return args.Result.Task;
        }
    }
}
