// Stand-in for the NPlot charting library, written for this project; not the real NPlot source.
namespace NPlot
{
    /// <summary>
    /// Axis with plain double world values.
    /// </summary>
    public class LinearAxis : Axis
    {
        public LinearAxis()
        {
        }

        public LinearAxis(double worldMin, double worldMax)
        {
            WorldMin = worldMin;
            WorldMax = worldMax;
        }

        /// <summary>
        /// Copies the settings, world range included, of any axis; later changes to either axis
        /// do not reach the other.
        /// </summary>
        public LinearAxis(Axis a)
        {
            DoClone(a, this);
        }

        public override object Clone()
        {
            LinearAxis ret = new LinearAxis();
            if (GetType() != ret.GetType())
            {
                throw new NPlotException("Clone not defined in derived type. Help!");
            }
            DoClone(this, ret);
            return ret;
        }
    }
}
