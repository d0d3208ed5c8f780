// Stand-in for the NPlot charting library, written for this project; not the real NPlot source.
using System;
using System.Collections;
using System.Drawing;

namespace NPlot
{
    /// <summary>
    /// Axis state and a plain tick computation. The stand-in surface does not draw axes; Draw,
    /// DrawTicks and DrawTick only draw a line, short tick marks and their text when called.
    /// </summary>
    public class Axis : ICloneable
    {
        protected Axis()
        {
            WorldMin = 0.0;
            WorldMax = 1.0;
            Label = "";
            Color = Color.Black;
            TickTextFont = new Font(FontFamily.GenericSansSerif, 10);
            LargeTickSize = 6;
            SmallTickSize = 2;
            NumberFormat = "{0}";
            Scale = 1.0;
            Offset = 0.0;
        }

        public double WorldMin { get; set; }

        public double WorldMax { get; set; }

        public double WorldLength
        {
            get { return Math.Abs(WorldMax - WorldMin); }
        }

        public string Label { get; set; }

        public Color Color { get; set; }

        public bool Hidden { get; set; }

        public Font TickTextFont { get; set; }

        public bool TickTextNextToAxis { get; set; }

        public bool TicksCrossAxis { get; set; }

        /// <summary>
        /// World distance between large ticks; 0 or less means no large ticks.
        /// </summary>
        public double LargeTickStep { get; set; }

        public int LargeTickSize { get; set; }

        public int SmallTickSize { get; set; }

        public float LabelOffset { get; set; }

        /// <summary>
        /// Composite format for large tick labels, for example "{0:F01}".
        /// </summary>
        public string NumberFormat { get; set; }

        public double Scale { get; set; }

        public double Offset { get; set; }

        public virtual object Clone()
        {
            Axis ret = new Axis();
            if (GetType() != ret.GetType())
            {
                throw new NPlotException("Clone not defined in derived type. Help!");
            }
            DoClone(this, ret);
            return ret;
        }

        /// <summary>
        /// Copies every axis setting from b to a.
        /// </summary>
        protected static void DoClone(Axis b, Axis a)
        {
            a.WorldMin = b.WorldMin;
            a.WorldMax = b.WorldMax;
            a.Label = b.Label;
            a.Color = b.Color;
            a.Hidden = b.Hidden;
            a.TickTextFont = b.TickTextFont;
            a.TickTextNextToAxis = b.TickTextNextToAxis;
            a.TicksCrossAxis = b.TicksCrossAxis;
            a.LargeTickStep = b.LargeTickStep;
            a.LargeTickSize = b.LargeTickSize;
            a.SmallTickSize = b.SmallTickSize;
            a.LabelOffset = b.LabelOffset;
            a.NumberFormat = b.NumberFormat;
            a.Scale = b.Scale;
            a.Offset = b.Offset;
        }

        /// <summary>
        /// Draws the axis line and its ticks unless the axis is hidden; the bounding box covers
        /// the line and the tick boxes.
        /// </summary>
        public virtual void Draw(Graphics g, Point physicalMin, Point physicalMax, out Rectangle boundingBox)
        {
            boundingBox = Rectangle.FromLTRB(
                Math.Min(physicalMin.X, physicalMax.X), Math.Min(physicalMin.Y, physicalMax.Y),
                Math.Max(physicalMin.X, physicalMax.X), Math.Max(physicalMin.Y, physicalMax.Y));
            if (Hidden)
            {
                return;
            }
            using (Pen pen = new Pen(Color))
            {
                g.DrawLine(pen, physicalMin, physicalMax);
            }
            object labelOffset;
            object ticksBox;
            DrawTicks(g, physicalMin, physicalMax, out labelOffset, out ticksBox);
            if (ticksBox is Rectangle)
            {
                boundingBox = Rectangle.Union(boundingBox, (Rectangle)ticksBox);
            }
        }

        /// <summary>
        /// Draws the large ticks with labels formatted by NumberFormat and the small ticks
        /// without labels.
        /// </summary>
        protected virtual void DrawTicks(Graphics g, Point physicalMin, Point physicalMax, out object labelOffset, out object boundingBox)
        {
            labelOffset = getDefaultLabelOffset(physicalMin, physicalMax);
            boundingBox = null;
            ArrayList largeTicks;
            ArrayList smallTicks;
            WorldTickPositions(physicalMin, physicalMax, out largeTicks, out smallTicks);
            Point tickOffset;
            Rectangle tickBox;
            foreach (double w in largeTicks)
            {
                string text = TickText(w);
                DrawTick(g, w, LargeTickSize, text, new Point(0, 0), physicalMin, physicalMax, out tickOffset, out tickBox);
                UpdateOffsetAndBounds(ref labelOffset, ref boundingBox, tickOffset, tickBox);
            }
            foreach (double w in smallTicks)
            {
                DrawTick(g, w, SmallTickSize, "", new Point(0, 0), physicalMin, physicalMax, out tickOffset, out tickBox);
            }
        }

        /// <summary>
        /// The label of a large tick at a world position.
        /// </summary>
        protected virtual string TickText(double world)
        {
            return string.Format(NumberFormat, world);
        }

        /// <summary>
        /// Large ticks at every multiple of LargeTickStep inside the world range (none when the
        /// step is 0 or less, or would give more than 1000 ticks); small ticks are always empty.
        /// Both lists hold boxed doubles.
        /// </summary>
        public void WorldTickPositions(Point physicalMin, Point physicalMax, out ArrayList largeTickPositions, out ArrayList smallTickPositions)
        {
            largeTickPositions = new ArrayList();
            smallTickPositions = new ArrayList();
            double min = Math.Min(WorldMin, WorldMax);
            double max = Math.Max(WorldMin, WorldMax);
            if (!(LargeTickStep > 0) || (max - min) / LargeTickStep > 1000)
            {
                return;
            }
            // The 1e-9 step slack keeps ticks at the range ends despite rounding, e.g. 1.0 for 0.1.
            double slack = LargeTickStep * 1e-9;
            for (double i = Math.Ceiling((min - slack) / LargeTickStep); i * LargeTickStep <= max + slack; i++)
            {
                largeTickPositions.Add(i * LargeTickStep);
            }
        }

        /// <summary>
        /// Draws one tick of the given length at world position w, with its text beside it. The
        /// returned offset is the tick length across the axis; the box covers the tick mark.
        /// </summary>
        protected void DrawTick(Graphics g, double w, float size, string text, Point textOffset, Point axisPhysMin, Point axisPhysMax, out Point labelOffset, out Rectangle boundingBox)
        {
            double t = WorldMax == WorldMin ? 0.0 : (w - WorldMin) / (WorldMax - WorldMin);
            int x = (int)Math.Round(axisPhysMin.X + t * (axisPhysMax.X - axisPhysMin.X));
            int y = (int)Math.Round(axisPhysMin.Y + t * (axisPhysMax.Y - axisPhysMin.Y));
            bool horizontal = Math.Abs(axisPhysMax.X - axisPhysMin.X) >= Math.Abs(axisPhysMax.Y - axisPhysMin.Y);
            int length = (int)Math.Round(size);
            Point end = horizontal ? new Point(x, y + length) : new Point(x - length, y);
            labelOffset = horizontal ? new Point(0, length) : new Point(-length, 0);
            boundingBox = Rectangle.FromLTRB(Math.Min(x, end.X), Math.Min(y, end.Y), Math.Max(x, end.X), Math.Max(y, end.Y));
            if (g == null || Hidden)
            {
                return;
            }
            using (Pen pen = new Pen(Color))
            using (Brush brush = new SolidBrush(Color))
            {
                g.DrawLine(pen, new Point(x, y), end);
                if (!string.IsNullOrEmpty(text))
                {
                    g.DrawString(text, TickTextFont, brush, end.X + textOffset.X, end.Y + textOffset.Y);
                }
            }
        }

        /// <summary>
        /// Offset from the axis to its label: below a horizontal axis, left of a vertical one.
        /// </summary>
        protected Point getDefaultLabelOffset(Point physicalMin, Point physicalMax)
        {
            bool horizontal = Math.Abs(physicalMax.X - physicalMin.X) >= Math.Abs(physicalMax.Y - physicalMin.Y);
            return horizontal ? new Point(0, LargeTickSize) : new Point(-LargeTickSize, 0);
        }

        /// <summary>
        /// Widens the running label offset (a Point) to the larger of itself and the tick's
        /// offset on each coordinate, and grows the running bounding box (a Rectangle, or null
        /// before the first tick) to include the tick's box.
        /// </summary>
        protected static void UpdateOffsetAndBounds(ref object labelOffset, ref object boundingBox, Point tickLabelOffset, Rectangle tickBoundingBox)
        {
            if (labelOffset is Point)
            {
                Point current = (Point)labelOffset;
                labelOffset = new Point(
                    Math.Abs(tickLabelOffset.X) > Math.Abs(current.X) ? tickLabelOffset.X : current.X,
                    Math.Abs(tickLabelOffset.Y) > Math.Abs(current.Y) ? tickLabelOffset.Y : current.Y);
            }
            else
            {
                labelOffset = tickLabelOffset;
            }
            boundingBox = boundingBox is Rectangle ? Rectangle.Union((Rectangle)boundingBox, tickBoundingBox) : tickBoundingBox;
        }
    }
}
