// Stand-in for the phone's Silverlight ink: strokes, their points and pen, and hit-testing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Input
{
    public struct StylusPoint
    {
        public StylusPoint(double x, double y)
        {
            X = x;
            Y = y;
            PressureFactor = 0.5f;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public float PressureFactor { get; set; }
    }

    public class StylusPointCollection : Collection<StylusPoint>
    {
        public void Add(StylusPointCollection stylusPoints)
        {
            foreach (var point in stylusPoints)
                Add(point);
        }
    }
}

namespace System.Windows.Ink
{
    public class DrawingAttributes
    {
        public Color Color { get; set; } = Colors.Black;
        public double Width { get; set; } = 3;
        public double Height { get; set; } = 3;

        internal double Radius => Math.Max(Width, Height) / 2;
    }

    public class Stroke
    {
        public Stroke() { }

        public Stroke(StylusPointCollection stylusPoints)
        {
            StylusPoints = stylusPoints;
        }

        public StylusPointCollection StylusPoints { get; set; } = new StylusPointCollection();
        public DrawingAttributes DrawingAttributes { get; set; } = new DrawingAttributes();

        /// <summary>True when the points, joined in order, come within half the pen size of this stroke.</summary>
        public bool HitTest(StylusPointCollection stylusPoints)
        {
            var path = Segments(stylusPoints).ToList();
            return Segments(StylusPoints).Any(s => path.Any(t => Distance(s, t) <= DrawingAttributes.Radius));
        }

        /// <summary>The points joined in order; a lone point is a segment of no length.</summary>
        internal static IEnumerable<(StylusPoint A, StylusPoint B)> Segments(StylusPointCollection points)
        {
            for (int i = 0; i < points.Count; i++)
                if (i + 1 < points.Count || points.Count == 1)
                    yield return (points[i], points[Math.Min(i + 1, points.Count - 1)]);
        }

        internal static double Distance(StylusPoint p, (StylusPoint A, StylusPoint B) s)
        {
            double dx = s.B.X - s.A.X, dy = s.B.Y - s.A.Y, length = dx * dx + dy * dy;
            double t = length == 0 ? 0 : Math.Clamp(((p.X - s.A.X) * dx + (p.Y - s.A.Y) * dy) / length, 0, 1);
            return Math.Sqrt(Math.Pow(p.X - s.A.X - t * dx, 2) + Math.Pow(p.Y - s.A.Y - t * dy, 2));
        }

        static double Distance((StylusPoint A, StylusPoint B) s, (StylusPoint A, StylusPoint B) t)
        {
            if (Side(s, t.A) * Side(s, t.B) < 0 && Side(t, s.A) * Side(t, s.B) < 0)
                return 0;
            return new[] { Distance(s.A, t), Distance(s.B, t), Distance(t.A, s), Distance(t.B, s) }.Min();
        }

        static double Side((StylusPoint A, StylusPoint B) s, StylusPoint p) =>
            (s.B.X - s.A.X) * (p.Y - s.A.Y) - (s.B.Y - s.A.Y) * (p.X - s.A.X);
    }

    public class StrokeCollection : Collection<Stroke>
    {
        public StrokeCollection HitTest(StylusPointCollection stylusPoints)
        {
            var hit = new StrokeCollection();
            foreach (var stroke in this.Where(s => s.HitTest(stylusPoints)))
                hit.Add(stroke);
            return hit;
        }
    }
}
