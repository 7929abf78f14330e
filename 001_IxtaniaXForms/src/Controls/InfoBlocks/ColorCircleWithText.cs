using Xamarin.Forms;

namespace Ixtania.XForms.Controls.InfoBlocks
{
    /// <summary>
    /// A coloured circle with a short text centred on it, as the scale values are shown.
    /// </summary>
    public class ColorCircleWithText : Grid
    {
        public ColorCircleWithText(Color color, string text) : this(color, text, 36, 36, 14)
        {
        }

        public ColorCircleWithText(Color color, string text, int width, int height, int fontSize)
        {
            WidthRequest = width;
            HeightRequest = height;
            HorizontalOptions = LayoutOptions.Center;
            Children.Add(new ShapeView { ShapeType = ShapeType.Circle, Color = color });
            Children.Add(new Label
            {
                Text = text,
                FontSize = fontSize,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
        }
    }
}
