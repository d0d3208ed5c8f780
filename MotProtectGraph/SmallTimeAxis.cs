/*
 * Draws an NPlot date-time axis for short time windows, with world values held as DateTime ticks
 * in doubles. Large tick labels read minutes:seconds.milliseconds. When the visible span is under
 * two seconds, DrawTicks replaces the base large tick positions with its own grid of 100, 200 or
 * 500 ms steps. It then adds four small ticks per large-tick gap, or falls back to the base small
 * ticks when there are fewer than two large ticks. Draw shifts the whole axis three pixels down
 * before the base class draws it.
 */
namespace MotProtectGraph
{    
    using System;
    using System.Collections;
    using System.Drawing;
    using NPlot;

    public class SmallTimeAxis : DateTimeAxis
    {    
        public SmallTimeAxis() : base()
        {
        }

        public SmallTimeAxis(DateTime worldMin, DateTime worldMax) : base(worldMin, worldMax)
        {        
        }
         
        public override object Clone()
        {
            SmallTimeAxis ret = new SmallTimeAxis();
            if (this.GetType() != ret.GetType())
            {
                throw new NPlotException("Clone not defined in derived type. Help!");
            }
            NPlot.DateTimeAxis.DoClone(this, ret);
            return ret;
        }

        /// <summary>
        /// Milliseconds are rounded to the nearest hundred, so 04:07 and 567 ms gives
        /// round(5.67)*100 = 600 and the label "04:07.600".
        /// </summary>
        protected override string LargeTickLabel(DateTime tickDate)
        {
            int millisecond = (int)(Math.Round(tickDate.Millisecond / 100.0) * 100.0);
            return String.Format(@"{0:D2}:{1:D2}.{2:D3}", tickDate.Minute, tickDate.Second, millisecond);
        }

        protected override void DrawTicks(Graphics g, Point physicalMin, Point physicalMax, out object labelOffset, out object boundingBox)
        {
            Point ticksOffset;
            Rectangle ticksBox;
            ArrayList wtps;
            ArrayList wts;

            // Labels start 12 pixels below the axis; UpdateOffsetAndBounds grows this offset and
            // the box from each large tick.
            labelOffset = new Point(0,12);
            boundingBox = null;

            WorldTickPositions(physicalMin, physicalMax, out wtps, out wts);
                                    
            TimeSpan span = new TimeSpan(((long)WorldMax) - ((long)WorldMin));
            DateTime dtMin = new DateTime((long)WorldMin);
            DateTime dtMax = new DateTime((long)WorldMax);
            // Under two seconds the base positions are dropped. The step is 500 ms by default, 200
            // ms under one second and 100 ms under half a second, so a 0.8 s span uses 200 ms.
            if (span<new TimeSpan(0,0,0,2,0))
            {
                double timeStep = 500;
                wtps.Clear();
                if (span < new TimeSpan(0, 0, 0, 0, 500))
                {
                    timeStep = 100;
                }
                else if (span < new TimeSpan(0, 0, 0, 1, 0))
                {
                    timeStep = 200;
                }

                LargeTickLabelType_ = LargeTickLabelType.MinSecMs;
                int second = dtMin.Second;
                // The grid starts at the whole second containing dtMin, so ticks land on multiples
                // of timeStep within that second. Only ticks inside the world range are kept. For
                // WorldMin at 05.730 s with a 200 ms step, the first kept tick is 05.800.
                DateTime datetime = new DateTime(dtMin.Year, dtMin.Month, dtMin.Day, dtMin.Hour, dtMin.Minute, second, 0);
                while (datetime < dtMax)
                {
                    double wt = datetime.Ticks;
                    if (wt >= WorldMin && wt <= WorldMax)
                    {
                        wtps.Add(wt);
                    }
                    datetime = datetime.AddMilliseconds(timeStep);
                }                
            }            

            ArrayList stps;
            // The small step is a fifth of the first large gap, so 200 ms gives 40 ms. Up to four
            // small ticks go before the first large tick (only those above WorldMin), four follow
            // each inner large tick, and up to four follow the last one (only those below
            // WorldMax).
            if (wtps.Count>=2)
            {
                stps = new ArrayList();
                double step = ((double)wtps[1] - (double)wtps[0]) * 0.2;
                if (((double)wtps[0] - step) > WorldMin)
                {
                    stps.Add(((double)wtps[0] - step));
                }
                if (((double)wtps[0] - step * 2) > WorldMin)
                {
                    stps.Add(((double)wtps[0] - step * 2));
                }
                if (((double)wtps[0] - step * 3) > WorldMin)
                {
                    stps.Add(((double)wtps[0] - step * 3));
                }
                if (((double)wtps[0] - step * 4) > WorldMin)
                {
                    stps.Add(((double)wtps[0] - step * 4));
                }

                for (int i = 0; i < wtps.Count - 1; i++)
                {
                    stps.Add(((double)wtps[i] + step));
                    stps.Add(((double)wtps[i] + step * 2));
                    stps.Add(((double)wtps[i] + step * 3));
                    stps.Add(((double)wtps[i] + step * 4));
                }
                if (((double)wtps[wtps.Count - 1] + step) < WorldMax)
                {
                    stps.Add(((double)wtps[wtps.Count - 1] + step));
                }
                if (((double)wtps[wtps.Count - 1] + step * 2) < WorldMax)
                {
                    stps.Add(((double)wtps[wtps.Count - 1] + step * 2));
                }
                if (((double)wtps[wtps.Count - 1] + step * 3) < WorldMax)
                {
                    stps.Add(((double)wtps[wtps.Count - 1] + step * 3));
                }
                if (((double)wtps[wtps.Count - 1] + step * 4) < WorldMax)
                {
                    stps.Add(((double)wtps[wtps.Count - 1] + step * 4));
                }
            
            }
            else
            {
                // With fewer than two large ticks there is no gap to divide, so the base small
                // ticks are used.
                stps = wts;
            }
            
            for (int i = 0; i < stps.Count; i++)
            {

                // Small ticks are drawn first, at their raw world positions and without labels,
                // and their boxes are not merged.
                DrawTick(g, (double)stps[i], SmallTickSize,
                    "", new Point(0, 0),
                    physicalMin, physicalMax, out ticksOffset, out ticksBox);
            }

            for (int i = 0; i < wtps.Count; i++)
            {
                // The double position is turned back into DateTime ticks so LargeTickLabel can
                // format it.
                DateTime dt = new DateTime((long)(double)wtps[i]);
                string txt = LargeTickLabel(dt);

                DrawTick(g, (double)wtps[i], LargeTickSize,
                    txt, new Point(0, 0),
                    physicalMin, physicalMax, out ticksOffset, out ticksBox);
                UpdateOffsetAndBounds(ref labelOffset, ref boundingBox, ticksOffset, ticksBox);
            }
        }

        public override void Draw(Graphics g, Point physicalMin, Point physicalMax, out Rectangle boundingBox)
        {
            // Both endpoints move three pixels down before the base draw. Point is a struct, so
            // the caller's values are unaffected.
            physicalMin.Y = physicalMin.Y + 3;            
            physicalMax.Y = physicalMax.Y + 3;
            base.Draw(g, physicalMin, physicalMax, out boundingBox);

        }

    }
}
