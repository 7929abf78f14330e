/*
 * Paints a ShapeView on an Android canvas. The Forms colour, whose channels run from 0 to 1,
 * becomes an ARGB int, and the view's size in Forms units is scaled by the density to pixels.
 */
using Android.Content;
using Android.Graphics;
using Ixtania.XForms.Controls;

namespace Ixtania.XForms.Droid.Renderers
{
    /// <summary>
    /// Draws a ShapeView: a circle or a box filling the view, in the view's colour.
    /// </summary>
    public class Shape : Android.Views.View
    {
        private readonly float density;

        public Shape(float density, Context context) : base(context)
        {
            this.density = density;
        }

        public ShapeView ShapeView { get; set; }

        protected override void OnDraw(Canvas canvas)
        {
            var color = ShapeView.Color;
            // Each channel is multiplied by 255 and truncated, e.g. 0.5 gives 127.
            var paint = new Paint
            {
                AntiAlias = true,
                Color = Color.Argb((int)(color.A * 255), (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255))
            };
            // At density 2, a 36 by 36 view is drawn as 72 by 72 pixels.
            float width = (float)ShapeView.Width * density, height = (float)ShapeView.Height * density;
            if (ShapeView.ShapeType == ShapeType.Box)
            {
                canvas.DrawRect(0, 0, width, height, paint);
            }
            else
            {
                // The radius is half the shorter side, so the circle stays inside a non-square
                // view.
                canvas.DrawCircle(width / 2, height / 2, System.Math.Min(width, height) / 2, paint);
            }
        }
    }
}
