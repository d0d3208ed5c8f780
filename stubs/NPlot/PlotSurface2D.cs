// Stand-in for the NPlot charting library, written for this project; not the real NPlot source.
namespace NPlot
{
    /// <summary>
    /// Holds only the axis position enums used when adding plots to
    /// NPlot.Windows.PlotSurface2D.
    /// </summary>
    public static class PlotSurface2D
    {
        public enum XAxisPosition
        {
            Top,
            Bottom
        }

        public enum YAxisPosition
        {
            Left,
            Right
        }
    }
}
