/*
 * Root of every leaf block; the builder sets Name from a value's Literal.
 */
namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public abstract class InfoBlock : IInfoElement
    {
        public string Name { get; set; }
    }
}
