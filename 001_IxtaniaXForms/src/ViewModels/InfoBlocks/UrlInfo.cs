/*
 * A text block whose Text reads and writes Url; the builder makes one for each semicolon-separated
 * entry.
 */
namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class UrlInfo : TextInfo
    {
        public string Url { get; set; }

        public override string Text
        {
            get
            {
                return Url;
            }
            set
            {
                Url = value;
            }
        }
    }
}
