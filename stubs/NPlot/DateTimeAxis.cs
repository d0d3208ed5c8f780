// Stand-in for the NPlot charting library, written for this project; not the real NPlot source.
using System;
using System.Collections;
using System.Drawing;

namespace NPlot
{
    /// <summary>
    /// Axis whose world values are DateTime tick counts stored as double.
    /// </summary>
    public class DateTimeAxis : Axis
    {
        /// <summary>
        /// How LargeTickLabel formats a date; None gives the general date and time.
        /// </summary>
        protected enum LargeTickLabelType
        {
            None,
            MinSecMs
        }

        protected LargeTickLabelType LargeTickLabelType_;

        public DateTimeAxis()
        {
        }

        public DateTimeAxis(DateTime worldMin, DateTime worldMax)
        {
            WorldMin = worldMin.Ticks;
            WorldMax = worldMax.Ticks;
        }

        public override object Clone()
        {
            DateTimeAxis ret = new DateTimeAxis();
            if (GetType() != ret.GetType())
            {
                throw new NPlotException("Clone not defined in derived type. Help!");
            }
            DoClone(this, ret);
            return ret;
        }

        protected virtual string LargeTickLabel(DateTime tickDate)
        {
            if (LargeTickLabelType_ == LargeTickLabelType.MinSecMs)
            {
                return tickDate.ToString("mm:ss.fff");
            }
            return tickDate.ToString("G");
        }

        /// <summary>
        /// Same as the base ticks, but large tick labels come from LargeTickLabel.
        /// </summary>
        protected override void DrawTicks(Graphics g, Point physicalMin, Point physicalMax, out object labelOffset, out object boundingBox)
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
                string text = LargeTickLabel(new DateTime((long)w));
                DrawTick(g, w, LargeTickSize, text, new Point(0, 0), physicalMin, physicalMax, out tickOffset, out tickBox);
                UpdateOffsetAndBounds(ref labelOffset, ref boundingBox, tickOffset, tickBox);
            }
            foreach (double w in smallTicks)
            {
                DrawTick(g, w, SmallTickSize, "", new Point(0, 0), physicalMin, physicalMax, out tickOffset, out tickBox);
            }
        }
    }
}
