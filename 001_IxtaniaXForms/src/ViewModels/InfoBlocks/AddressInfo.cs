/*
 * Address block whose Text is its Descripcion, so setting either one changes both; Url is kept
 * alongside.
 */
namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class AddressInfo : TextInfo
    {
        public string Url { get; set; }

        public string Descripcion { get; set; }

        public override string Text
        {
            get { return Descripcion; }
            set
            {
                Descripcion = value;
            }
        }

    }
}
