/*
 * A text block whose Text reads and writes PhoneNumber, so code that shows any TextInfo's Text
 * shows the number.
 */
namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class PhoneInfo : TextInfo
    {
        public string PhoneNumber { get; set; }

        public override string Text
        {
            get
            {
                return PhoneNumber;
            }
            set
            {
                PhoneNumber = value;
            }
        }
    }
}
