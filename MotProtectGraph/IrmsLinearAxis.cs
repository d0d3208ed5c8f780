/*
 * Draws an NPlot linear axis whose range is clamped to 0..10000 whenever its ticks are drawn.
 * DrawTicks takes the large tick positions from the base WorldTickPositions and derives
 * LargeTickStep from the visible range. It then adds nine small ticks after every large tick and
 * draws labelled large ticks before unlabelled small ones.
 */
namespace MotProtectGraph
{    
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Text;
    using NPlot;

    /// <summary>
    /// This is a linear axis for NPlot.
    /// </summary>
    public class IrmsLinearAxis : LinearAxis
    {

        #region constructors

        /// <summary>
        /// Constructs a default axis.
        /// </summary>
        public IrmsLinearAxis() : base()
        {
        }

        /// <summary>
        /// Constructs a LinearAxis that ranges between the values specified.
        /// </summary>
        /// <param name="worldMin">Lower limit for axis.</param>
        /// <param name="worldMax">Upper limit of axis.</param>
        public IrmsLinearAxis(double worldMin, double worldMax) : base(worldMin, worldMax)
        {
        }

        #endregion

        /// <summary>
        /// This function returns a clone of the object.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            IrmsLinearAxis ret = new IrmsLinearAxis();

            // A subclass that does not override Clone reaches this point with a different runtime
            // type, so it throws instead of returning a plain IrmsLinearAxis.
            if (this.GetType() != ret.GetType())
            {
                throw new NPlotException("Clone not defined in derived type. Help!");
            }

            DoClone(this, ret);

            return ret;
        }

        protected override void DrawTicks(Graphics g, Point physicalMin, Point physicalMax, out object labelOffset, out object boundingBox)
        {
            // The clamp writes back to WorldMin and WorldMax, so the axis keeps the narrowed range
            // after drawing.
            if (WorldMin < 0) WorldMin = 0;
            if (WorldMax > 10000) WorldMax = 10000;
            labelOffset = getDefaultLabelOffset(physicalMin, physicalMax);
            boundingBox = null;

            Point ticksOffset;
            Rectangle ticksBox;
            ArrayList wtps;
            ArrayList wts;

            WorldTickPositions(physicalMin, physicalMax, out wtps, out wts);

                // This runs after WorldTickPositions, so within this call it only spaces the added
                // small ticks. A range of 0..2000 gives round(20)*10 = 200, and a range of 0..300
                // gives 30.
                LargeTickStep = (Math.Round((WorldMax - WorldMin) / 10 / 10) * 10);                
            // Small ranges round to 0 (0..40 gives round(0.4) = 0), so the step is floored at 5.
            if (LargeTickStep < 5) LargeTickStep = 5;
            
            // Each large tick gets nine small ticks at tenths of LargeTickStep after it, appended
            // to the base small ticks in wts. With a step of 200, a tick at 400 gets ticks at 420
            // through 580.
            for (int i = 0; i < wtps.Count; i++)
            {

                wts.Add(((double)wtps[i] + LargeTickStep / 10));
                wts.Add(((double)wtps[i] + LargeTickStep / 10 * 2));
                wts.Add(((double)wtps[i] + LargeTickStep / 10 * 3));
                wts.Add(((double)wtps[i] + LargeTickStep / 10 * 4));
                wts.Add(((double)wtps[i] + LargeTickStep / 10 * 5));
                wts.Add(((double)wtps[i] + LargeTickStep / 10 * 6));
                wts.Add(((double)wtps[i] + LargeTickStep / 10 * 7));
                wts.Add(((double)wtps[i] + LargeTickStep / 10 * 8));
                wts.Add(((double)wtps[i] + LargeTickStep / 10 * 9));                
            }

            labelOffset = new Point(0,0);
            boundingBox = null;

            if (wtps.Count > 0)
            {                
                for (int i = 0; i < wtps.Count; i ++ )
                {
                    double wt = (double)wtps[i];
                    // Values within 1e-15 of zero are labelled as 0, so a rounding remainder does
                    // not print as a tiny exponent. The tick position still uses the raw value.
                    if (System.Math.Abs(wt) < 1e-15)                    
                    {                        
                        wt = 0;
                    }
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.AppendFormat(NumberFormat, wt);
                    DrawTick(g, (double)wtps[i] / Scale - Offset, LargeTickSize,
                        sb.ToString(), new Point(0, 0),
                        physicalMin, physicalMax, out ticksOffset, out ticksBox);
                    UpdateOffsetAndBounds(ref labelOffset, ref boundingBox, ticksOffset, ticksBox);
                }
            }

            // Small ticks carry no label and their boxes are not merged, so they leave labelOffset
            // and boundingBox unchanged.
            for (int i = 0; i < wts.Count; i ++)
            {
                DrawTick(g, (double)wts[i] / Scale - Offset, SmallTickSize,
                        "", new Point(0, 0),
                        physicalMin, physicalMax, out ticksOffset, out ticksBox);
            }
        }
    }
}
