// Stand-in for the NPlot charting library, written for this project; not the real NPlot source.
using System;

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
        /// Large tick labels come from LargeTickLabel.
        /// </summary>
        protected override string TickText(double world)
        {
            return LargeTickLabel(new DateTime((long)world));
        }
    }
}
