/*
 * NPlot date-time axis that labels times as minutes:seconds and draws four minor ticks between
 * each pair of major ticks. It also adds up to four minor ticks beyond the first and last major
 * tick, within the axis range. DrawTicks gets the major positions from WorldTickPositions and
 * builds its own minor list. It draws minor ticks without labels and major ticks with labels, and
 * it grows the label offset and bounds from the major labels. Draw moves the whole axis 3 pixels
 * down before the base drawing.
 */
using System;
using NPlot;
using System.Drawing;
using System.Collections;

namespace MotProtect.Ui
{
    public class SmallTimeAxis : NPlot.DateTimeAxis
    {
        public SmallTimeAxis() { }

        public SmallTimeAxis(DateTime worldMin, DateTime worldMax) : base(worldMin, worldMax) { }

        /// <summary>
        /// Builds a new SmallTimeAxis and copies the base axis state into it with DoClone. The type
        /// check throws when a subclass inherits this Clone without overriding it.
        /// </summary>
        public override object Clone()
        {
            SmallTimeAxis newAxis = new SmallTimeAxis();

            if (this.GetType() != newAxis.GetType())
                throw new NPlotException("Clone not defined in derived type. Help!");

            DateTimeAxis.DoClone(this, newAxis);

            return newAxis;
        }

        /// <summary>
        /// Hours and dates are dropped: 14:05:09 is labelled 05:09.
        /// </summary>
        protected override string LargeTickLabel(DateTime tickDate)
        {
            return string.Format("{0:D2}:{1:D2}", tickDate.Minute, tickDate.Second);
        }


        protected override void DrawTicks(
                Graphics g,
                Point physicalMin,
                Point physicalMax,
            out object labelOffset,
            out object boundingBox
            )
        {
            Point labelSize;
            Rectangle bounds;

            // return value of the offset function describes where the label should be placed.
            Point tickLabelOffset = getDefaultLabelOffset(physicalMin, physicalMax);
            // The default offset is replaced by the fixed values 180 and 20, which labelOffset
            // starts from.
            tickLabelOffset.X = 180;
            tickLabelOffset.Y = 20;

            // in order to be able to centre the label as appropriate we must keep the global
            // bounds of the labels.
            labelOffset = tickLabelOffset;
            boundingBox = null;

            ArrayList wticks = null;
            ArrayList lwticks = null;
            // wticks holds the major positions as DateTime tick counts stored as doubles.
            WorldTickPositions(physicalMin, physicalMax, out wticks, out lwticks);

            if (wticks.Count >= 2)
            {
                lwticks = new ArrayList();
                // One fifth of the major spacing: majors 60 s apart give a minor tick every 12 s.
                double smallTicksInterval = 0.2 * ((double)wticks[1] - (double)wticks[0]);

                // Minor ticks are added before the first major, each kept only if it lies strictly
                // above WorldMin.
                if ((double)wticks[0] - smallTicksInterval > WorldMin)
                    lwticks.Add((double)wticks[0] - smallTicksInterval);
                if ((double)wticks[0] - smallTicksInterval * 2 > WorldMin)
                    lwticks.Add((double)wticks[0] - smallTicksInterval * 2);
                if ((double)wticks[0] - smallTicksInterval * 3 > WorldMin)
                    lwticks.Add((double)wticks[0] - smallTicksInterval * 3);
                if ((double)wticks[0] - smallTicksInterval * 4 > WorldMin)
                    lwticks.Add((double)wticks[0] - smallTicksInterval * 4);

                // Four minor ticks follow each major except the last, filling every gap.
                for (int i = 0; i < wticks.Count - 1; i++)
                {
                    lwticks.Add((double)wticks[i] + smallTicksInterval);
                    lwticks.Add((double)wticks[i] + smallTicksInterval * 2);
                    lwticks.Add((double)wticks[i] + smallTicksInterval * 3);
                    lwticks.Add((double)wticks[i] + smallTicksInterval * 4);
                }

                // After the last major, each minor tick is kept only if it lies strictly below
                // WorldMax.
                if ((double)wticks[wticks.Count - 1] + smallTicksInterval < WorldMax)
                    lwticks.Add((double)wticks[wticks.Count - 1] + smallTicksInterval);

                if ((double)wticks[wticks.Count - 1] + smallTicksInterval * 2 < WorldMax)
                    lwticks.Add((double)wticks[wticks.Count - 1] + smallTicksInterval * 2);
                if ((double)wticks[wticks.Count - 1] + smallTicksInterval * 3 < WorldMax)
                    lwticks.Add((double)wticks[wticks.Count - 1] + smallTicksInterval * 3);
                if ((double)wticks[wticks.Count - 1] + smallTicksInterval * 4 < WorldMax)
                    lwticks.Add((double)wticks[wticks.Count - 1] + smallTicksInterval * 4);
            }

            // With fewer than two majors, the minor list from WorldTickPositions is used
            // unchanged.
            for (int i = 0; i < lwticks.Count; i++)
            {
                DrawTick(g, (double)lwticks[i], SmallTickSize, "", new Point(0, 0),
                    physicalMin, physicalMax, out labelSize, out bounds);
            }

            for (int i = 0; i < wticks.Count; i++)
            {
                // The double position is cast back to long ticks to rebuild the date used for the
                // label.
                DateTime tickDate = new DateTime((long)(double)wticks[i]);
                string ticklabel = LargeTickLabel(tickDate);

                DrawTick(g, (double)wticks[i], LargeTickSize, ticklabel, new Point(0, 0),
                    physicalMin, physicalMax, out labelSize, out bounds);
                // Only major labels widen the offset and the bounding box, since minor ticks pass
                // an empty label.
                Axis.UpdateOffsetAndBounds(ref labelOffset, ref boundingBox, labelSize, bounds);
            }
        }

        public override void Draw(Graphics g, Point physicalMin, Point physicalMax,
            out Rectangle boundingBox)
        {
            // Both ends move by the same 3 pixels, so the axis keeps its slope and length.
            physicalMin.Y += 3;
            physicalMax.Y += 3;
            base.Draw(g, physicalMin, physicalMax, out boundingBox);
        }
    }
}
