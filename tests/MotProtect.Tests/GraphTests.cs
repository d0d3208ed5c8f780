/*
 * Writes five samples to a CSV file with the model's converter, has the graph window load that
 * file through its private showgraph method, and then inspects the plots on the window's private
 * NPlot surface. The samples have a 2000 ms gap after the third, which here splits them into two
 * segments, and the second and third samples carry trigger marks. Tests in the assembly run one
 * after another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using MotProtect.Model;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MotProtect.Tests
{
    public class GraphTests
    {
        [Fact]
        public void SavedCsvIsPlottedInSegmentsWithTriggerMarks()
        {
            var start = new DateTime(2026, 12, 13, 10, 0, 0, 0);
            // Index i sets the current to 10 + i and picks the mark: "T" on the second sample, "H"
            // on the third. Warning 20 and shutoff 30 are the same for every sample.
            var points = new[] { 0, 100, 200, 2200, 2300 }.Select((ms, i) => new GraphPoint(start.AddMilliseconds(ms),
                new GraphValue('A', 10 + i, 0.8, 400, i == 1 ? "T" : i == 2 ? "H" : null), 20, 30)).ToList();
            string file = Path.GetTempFileName();
            File.WriteAllText(file, CSVConverter.ConvertToCSV(points));

            using (var form = new MotProtectGraph.MainForm())
            {
                typeof(MotProtectGraph.MainForm).GetMethod("showgraph", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { file });
                var nplot = (NPlot.Windows.PlotSurface2D)typeof(MotProtectGraph.MainForm).GetField("nplot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                var plots = nplot.Plots.Select(p => p.Plot).ToList();

                // Per segment: current, cos phi, warning, shutoff; the first also has its two marks.
                Assert.Equal(10, plots.Count);
                // The samples at 0, 100 and 200 ms form the first current curve, and the two after
                // the gap form plots[6].
                Assert.Equal(new double[] { 10, 11, 12 }, plots[0].OrdinateData.Cast<double>());
                Assert.Equal(new double[] { 13, 14 }, plots[6].OrdinateData.Cast<double>());
                Assert.Equal(NPlot.PlotSurface2D.YAxisPosition.Right, nplot.Plots[1].YPosition);
                Assert.Equal(new double[] { 0.8, 0.8, 0.8 }, plots[1].OrdinateData.Cast<double>());
                Assert.Equal(new double[] { 30, 30, 30 }, plots[3].OrdinateData.Cast<double>());
                Assert.Equal(new[] { Color.Black, Color.Red }, new[] { plots[4].Color, plots[5].Color });
                // The black mark stands on the "T" sample, and its time is plotted in ticks.
                Assert.Equal((double)start.AddMilliseconds(100).Ticks, plots[4].AbscissaData[0]);
            }
        }
    }
}
