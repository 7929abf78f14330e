/*
 * A text block whose Text reads and writes Email, so code that shows any TextInfo's Text shows the
 * address.
 */
namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class EmailInfo : TextInfo
    {
        public string Email { get; set; }

        public override string Text
        {
            get
            {
                return Email;
            }
            set
            {
                Email = value;
            }
        }
    }
}
