namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    /// <summary>
    /// Anything a card or report shows: a single block or a group of them.
    /// </summary>
    public interface IInfoElement
    {
    }
}
