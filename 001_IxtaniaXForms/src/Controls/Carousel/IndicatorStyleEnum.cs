/*
 * Enumerates three indicator styles, with None as the default zero value.
 */
namespace Ixtania.XForms.Controls.Carousel
{
    public enum IndicatorStyleEnum
    {
        None,
        Dots,
        Tabs
    }
}
