// Stand-in for NControl with NGraphics, which NuGet does not serve: a Forms view that hands its
// drawing function a canvas whenever it gets a size. The canvas keeps the filled paths, which the
// platform would paint.
using System;
using System.Collections.Generic;
using NGraphics;

namespace NGraphics
{
    public struct Color
    {
        public Color(double r, double g, double b, double a = 1)
        {
            R = r; G = g; B = b; A = a;
        }

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height)
        {
            X = x; Y = y; Width = width; Height = height;
        }

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
    }

    public abstract class Brush { }

    public class SolidBrush : Brush
    {
        public SolidBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public abstract class PathOp { }

    public class MoveTo : PathOp
    {
        public MoveTo(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
    }

    public class LineTo : PathOp
    {
        public LineTo(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
    }

    public class ClosePath : PathOp { }

    public interface ICanvas
    {
        void FillPath(IEnumerable<PathOp> ops, Brush brush);
    }
}

namespace NControl.Abstractions
{
    public class NControlView : Xamarin.Forms.ContentView
    {
        private class PathCanvas : ICanvas
        {
            public readonly List<KeyValuePair<List<PathOp>, Brush>> Paths = new List<KeyValuePair<List<PathOp>, Brush>>();

            public void FillPath(IEnumerable<PathOp> ops, Brush brush)
            {
                Paths.Add(new KeyValuePair<List<PathOp>, Brush>(new List<PathOp>(ops), brush));
            }
        }

        public Action<ICanvas, Rect> DrawingFunction { get; set; }

        /// <summary>
        /// The paths filled by the last drawing, each with its brush.
        /// </summary>
        public IList<KeyValuePair<List<PathOp>, Brush>> Paths { get; private set; } = new List<KeyValuePair<List<PathOp>, Brush>>();

        /// <summary>
        /// In this stub the drawing function runs here, each time a size is allocated, on a canvas
        /// that only records the filled paths; in NControl, the platform renderer calls the drawing
        /// when the view is painted.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            var canvas = new PathCanvas();
            DrawingFunction?.Invoke(canvas, new Rect(0, 0, width, height));
            Paths = canvas.Paths;
        }
    }
}
