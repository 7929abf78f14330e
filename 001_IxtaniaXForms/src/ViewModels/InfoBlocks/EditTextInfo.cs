/*
 * View-model blocks for a text field with an Editable flag and a password field with an Enabled
 * flag.
 */
namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class EditTextInfo : InfoBlock
    {
        public virtual string Text { get; set; }

        public bool Editable { get; set; }
    }

    public class PasswordInfo : InfoBlock
    {
        public bool Enabled { get; set; }
    }
}
