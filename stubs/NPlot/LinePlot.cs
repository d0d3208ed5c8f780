// Stand-in for the NPlot charting library, written for this project; not the real NPlot source.
using System.Collections;
using System.Drawing;

namespace NPlot
{
    /// <summary>
    /// A line through (abscissa[i], ordinate[i]). The lists are kept by reference, not copied.
    /// Abscissa items may be DateTime (plotted by Ticks) or numbers; ordinate items are numbers.
    /// </summary>
    public class LinePlot
    {
        public LinePlot(IList ordinateData, IList abscissaData)
        {
            OrdinateData = ordinateData;
            AbscissaData = abscissaData;
            Pen = new Pen(Color.Black);
        }

        public IList OrdinateData { get; private set; }

        public IList AbscissaData { get; private set; }

        /// <summary>
        /// Pen the line is drawn with; its DashStyle may be changed.
        /// </summary>
        public Pen Pen { get; private set; }

        /// <summary>
        /// The colour of Pen.
        /// </summary>
        public Color Color
        {
            get { return Pen.Color; }
            set { Pen.Color = value; }
        }
    }
}
