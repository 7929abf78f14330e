/*
 * Page extension methods that build a dialog popup and return its result as a Task<bool>. Each one
 * passes the dialog to DisplayPopup, which rejects null and forwards it to XfPopups.ShowPopup.
 * That call sends the popup over MessagingCenter, so the task completes only when a subscriber
 * sets the result.
 */
using System.Threading.Tasks;
using Ixtania.XForms;
using Ixtania.XForms.Data.Interfaces.Common.Model;
using Ixtania.XForms.Popups;
using Xamarin.Forms;

namespace xf.popups
{
    public static class PageExtension
    {
        private static Task<bool> DisplayPopup(Page page, PopupBase popup)
        {
            if (popup == null)
            {
                // Checked here so a null popup fails fast instead of being sent as a message.
                throw new System.ArgumentNullException("popup");
            }

            return XfPopups.ShowPopup(page, popup);
        }

        public static async Task<bool> DisplayPasswordViewDialog(this Page page, View view, string aditionalInfo, string title = "")
        {
            // Builds the same ViewDialog as DisplayViewPopUp.
            ViewDialog dialog = new ViewDialog(view, aditionalInfo, title);
            return await DisplayPopup(page, dialog);
        }

        public static async Task<bool> DisplayPasswordPopUp(this Page page, RedirectData redir)
        {
            PasswordDialog dialog = new PasswordDialog(redir);
            return await DisplayPopup(page, dialog);
        }

        public static async Task<bool> DisplayViewPopUp(this Page page, View view, string aditionalInfo, string title = "")
        {
            ViewDialog dialog = new ViewDialog(view, aditionalInfo, title);
            return await DisplayPopup(page, dialog);
        }
        public static async Task<bool> DisplayCustomButtonDialog(this Page page, string titleKey, string messageKey, string buttonKey)
        {
            OkDialog dialog = new OkDialog(titleKey, messageKey, buttonKey);
            return await DisplayPopup(page, dialog);
        }
        public static async Task<bool> DisplayOkDialog(this Page page, string titleKey, string messageKey)
        {
            OkDialog dialog = new OkDialog(titleKey, messageKey);
            return await DisplayPopup(page, dialog);
        }
        public static async Task<bool> DisplayOkCancelDialog(this Page page, string titleKey, string messageKey, string okKey, string cancelKey)
        {
            OkCancelDialog dialog = new OkCancelDialog(titleKey, messageKey, okKey, cancelKey);

            // A false result from the popup task is returned as is. A true result is replaced by
            // the dialog's own Result, which says which button was chosen.
            bool retval = await DisplayPopup(page, dialog);

            if (retval)
                return dialog.Result;

            return retval;
        }
    }
}
