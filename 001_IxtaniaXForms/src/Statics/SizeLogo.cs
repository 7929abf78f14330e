/*
 * Enumerates three logo sizes; BIG is first and so the default.
 */
namespace Ixtania.XForms.Statics
{
    public enum SizeLogo
    {
        BIG,
        SMALL,
        MENU
    }
}
