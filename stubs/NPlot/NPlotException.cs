// Stand-in for the NPlot charting library, written for this project; not the real NPlot source.
using System;

namespace NPlot
{
    /// <summary>
    /// Error raised by the plotting classes, for example by an axis Clone that is not overridden.
    /// </summary>
    public class NPlotException : Exception
    {
        public NPlotException(string message)
            : base(message)
        {
        }
    }
}
