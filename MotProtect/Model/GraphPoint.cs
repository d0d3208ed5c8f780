using System;

namespace MotProtect.Model
{
    /// <summary>
    /// One sample with its time and the warning and shutoff levels in force.
    /// </summary>
    public class GraphPoint
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor.
        /// </summary>
        public GraphPoint()
        {
        }

        public GraphPoint(DateTime time, GraphValue value, double warningLevel, double shutoffLevel)
        {
            Time = time;
            Value = value;
            WarningLevel = warningLevel;
            ShutoffLevel = shutoffLevel;
        }

        public DateTime Time { get; set; }
        public GraphValue Value { get; set; }
        public double WarningLevel { get; set; }
        public double ShutoffLevel { get; set; }
    }
}
