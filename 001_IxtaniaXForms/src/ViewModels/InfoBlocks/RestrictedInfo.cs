/*
 * A text block that also carries the Link to redirect to.
 */
using Ixtania.XForms.Utils.Enum;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class RestrictedInfo : TextInfo
    {
        public Link RedirectTo { get; set; }
    }
}
