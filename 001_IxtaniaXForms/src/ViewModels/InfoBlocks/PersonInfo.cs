/*
 * Block with a label, a title and redirect data; the builder also uses it for list items that have
 * no redirect.
 */
using Ixtania.XForms.Data.Interfaces.Common.Model;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class PersonInfo : InfoBlock
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public RedirectData Redireccion { get; set; }

        public bool fromAdmin { get; set; }
    }
}
