/*
 * Defines three enums; IconImage numbers its members 0 to 11 and keeps an image file name for each
 * in its Description attribute.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public enum IconImage
    {
        [Description("none.png")]
        NONE = 0,

        [Description("updArrow.png")]
        UP = 1,

        [Description("downArrow.png")]
        DOWN = 2,

        [Description("rightArrow.png")]
        SAME = 3,

        [Description("greenCircle.png")]
        GREEN = 4,

        [Description("redCircle.png")]
        RED = 5,

        [Description("yellowCircle.png")]
        YELLOW = 6,

        [Description("ixtaniaClient.png")]
        STATUS = 7,

        [Description("lowerInvertedRedArrow.png.png")]
        DOWN_RED = 8,

        [Description("lowerGreenArrow.png")]
        DOWN_GREEN = 9,

        [Description("higherRedArrow.png")]
        UP_RED = 10,

        [Description("higherGreenArrow.png")]
        UP_GREEN = 11

    }

    /// <summary>
    /// AREA is the only member, so default(ChartType) is AREA.
    /// </summary>
    public enum ChartType
    {
        AREA
    }

    /// <summary>
    /// HORIZONTAL_SCROLL is first, so an unset LayoutType value equals it.
    /// </summary>
    public enum LayoutType
    {
        HORIZONTAL_SCROLL,
        CAROUSEL,
        POSICIONAMIENTO_ACTIVO_PASIVO,
        POSICIONAMIENTO_VENTAS_RESULTADOS,
        POSICIONAMIENTO_RATIOS
    }
}
