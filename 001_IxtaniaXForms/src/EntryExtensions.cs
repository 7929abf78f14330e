using Xamarin.Forms;

namespace Ixtania.XForms
{
    /// <summary>
    /// Moves the keyboard focus to an entry, or takes it away.
    /// </summary>
    public static class EntryExtensions
    {
        public static void SetEntryFocus(this Entry entry)
        {
            entry.Focus();
        }

        public static void SetEntryUnfocus(this Entry entry)
        {
            entry.Unfocus();
        }
    }
}
