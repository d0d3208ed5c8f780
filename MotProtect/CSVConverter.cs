/*
 * Turns a list of samples into CSV text: a header naming the seven columns, then one line for each
 * sample in list order, all joined by the current culture's list separator.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MotProtect.Model;

namespace MotProtect
{
    /// <summary>
    /// Writes samples as the CSV that MotProtectGraph reads: a header line, then one row a sample.
    /// </summary>
    public static class CSVConverter
    {
        public static string ConvertToCSV(List<GraphPoint> points)
        {
            // Values are written with their current-culture ToString, so both the separator and
            // the number format follow the machine's regional settings.
            string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            StringBuilder csv = new StringBuilder();
            csv.AppendLine(string.Join(separator, "Time", "IRMS", "URMS", "COSPHI", "Warning", "Shutoff", "Trigger"));
            foreach (GraphPoint point in points)
            {
                // Time keeps milliseconds and the UTC offset. An empty list gives only the header
                // line, and a null list throws in the foreach.
                csv.AppendLine(string.Join(separator,
                    point.Time.ToString("yyyy-MM-dd HH:mm:ss.fffzzz"),
                    point.Value.IRMS, point.Value.URMS, point.Value.COSPHI,
                    point.WarningLevel, point.ShutoffLevel, point.Value.TRIGGER));
            }
            return csv.ToString();
        }
    }
}
