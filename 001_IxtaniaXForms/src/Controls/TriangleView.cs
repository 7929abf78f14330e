/*
 * A drawn view that fills one triangle or strip shape inside its bounds, chosen by the side given
 * to the constructor. Shapes are filled with brushes built from palette colors. The Internal_Open
 * shape uses a gray brush, and the others use the background brush.
 */
using Ixtania.XForms.Statics;
using NControl.Abstractions;
using NGraphics;
using Xamarin.Forms;

namespace Ixtania.XForms.Controls
{
    public class TriangleView : NControlView
    {
        private NGraphics.Color BrushColor;
        /// <summary>
        /// Built from palette colors when the view is created; only the R, G and B channels are
        /// used, so alpha is dropped.
        /// </summary>
        private readonly SolidBrush GrayBrush = new SolidBrush(new NGraphics.Color(Palette.GroupTitlesBackgroundColor.R, Palette.GroupTitlesBackgroundColor.G, Palette.GroupTitlesBackgroundColor.B));
        private readonly SolidBrush BackgroundBrush = new SolidBrush(new NGraphics.Color(Palette.BackgroundColor.R, Palette.BackgroundColor.G, Palette.BackgroundColor.B));

        private TriangleSide Side { get; set; }
        private double TriangleWidth { get; set; }

        public TriangleView(TriangleSide side)
        {
            Side = side;
            // The drawing callback reads Side, so the shape stays fixed for the life of the view.
            DrawingFunction = DrawInternal;
        }

        public TriangleView(Xamarin.Forms.Color color, TriangleSide side) : this(side)
        {
            // Stores the color given here as NGraphics R, G and B values.
            BrushColor = new NGraphics.Color(color.R, color.G, color.B);
        }
        private void DrawInternal(ICanvas canvas, NGraphics.Rect rect)
        {
            double x = rect.X;
            double y = rect.Y;

            switch (Side)
            {
                case TriangleSide.Left:
                    {
                        // Bottom-left triangle: from the top-left corner down the left edge,
                        // across the bottom, and closed back along the diagonal.
                        canvas.FillPath(new PathOp[] {
                            new MoveTo(x, y),
                            new LineTo(x, rect.Height),
                            new LineTo(rect.Width, rect.Height),
                            new ClosePath()
                        },
                        BackgroundBrush);
                        break;
                    }

                case TriangleSide.Right:
                    {
                        // Bottom-right triangle: down the right edge, across the bottom to the
                        // left, and closed along the diagonal.
                        canvas.FillPath(new PathOp[] {
                            new MoveTo(rect.Width, y),
                            new LineTo(rect.Width, rect.Height),
                            new LineTo(x, rect.Height),
                            new ClosePath()
                        },
                        BackgroundBrush);
                        break;
                    }
                case TriangleSide.Internal_Close:
                    {
                        // Top-right triangle: across the top, down the right edge, and closed back
                        // to the top-left corner.
                        canvas.FillPath(new PathOp[] {
                            new MoveTo(x, y),
                            new LineTo(rect.Width, y),
                            new LineTo(rect.Width, rect.Height),
                            new ClosePath()
                        },
                        BackgroundBrush);
                        break;
                    }

                case TriangleSide.Internal_Open:
                    {
                        // A quadrilateral that reaches to twice the width: the top runs from x to
                        // 2×Width, and the bottom runs back from 2×Width to Width. With width 20,
                        // the top spans 0 to 40 and the bottom spans 40 to 20.
                        canvas.FillPath(new PathOp[] {
                            new MoveTo(x, y),
                            new LineTo(rect.Width*2, y),
                            new LineTo(rect.Width*2, rect.Height),
                            new LineTo(rect.Width, rect.Height),
                            new ClosePath()
                        },
                        GrayBrush);
                        break;
                    }

                // Any other value draws nothing.
                default:
                    break;
            }
        }
        public enum TriangleSide
        {
            Left,
            Right,
            Internal_Open,
            Internal_Close
        };
    }
}
