/*
 * Info block holding one text value, which subclasses may redirect to another property.
 */
using Ixtania.XForms.Data.Interfaces.GenericValueStructure;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class TextInfo : InfoBlock
    {
        public virtual string Text { get; set; }
    }
}
