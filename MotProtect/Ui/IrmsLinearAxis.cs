/*
 * Provides an NPlot linear axis that draws its ticks as the base axis does, then moves the tick
 * labels to a fixed vertical offset. Clone builds the same type and copies the state through
 * NPlot's DoClone.
 */
using System.Drawing;

using NPlot;

namespace MotProtect.Ui
{
    public class IrmsLinearAxis : NPlot.LinearAxis
    {
        public IrmsLinearAxis()
            : base()
        {
        }

        public IrmsLinearAxis(double worldMin, double worldMax)
            : base(worldMin, worldMax)
        {
        }

        public override object Clone()
        {
            IrmsLinearAxis linAxis = new IrmsLinearAxis();
            if (GetType() != linAxis.GetType())
            {
                throw new NPlotException("Clone not defined in derived type. Help!");
            }

            DoClone(this, linAxis);

            return linAxis;
        }

        protected override void DrawTicks(Graphics g, Point physicalMin, Point physicalMax, out object labelOffset, out object boundingBox)
        {
            base.DrawTicks(g, physicalMin, physicalMax, out labelOffset, out boundingBox);
            // Keeps the base horizontal label offset but replaces the vertical one with -80.
            labelOffset = new Point(((Point)labelOffset).X, -80);
        }
    }
}
