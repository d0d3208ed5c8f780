/*
 * Holds one sample for the graph: current, cos phi, voltage and an optional trigger mark.
 */
using System.Xml.Serialization;

namespace MotProtect.Model
{
	public class GraphValue
	{
        [XmlIgnore()]
        public char LMODE { get; set; }
        /// <summary>
        /// When built from device data, IRMS is already divided by 10 and multiplied by the
        /// profile's transformer value.
        /// </summary>
        public double IRMS { get; set; }
        public double COSPHI { get; set; }
        public double URMS { get; set; }
        /// <summary>
        /// DataCommandHelper sets this to "H" at the hold time, "T" at the trigger time, and null
        /// otherwise.
        /// </summary>
        public string TRIGGER { get; set; }

        internal GraphValue()
        {
        }

        public GraphValue(char lmode, double irms, double cosphi, double urms, string trigger)
        {
          LMODE = lmode;
          IRMS = irms;
          COSPHI = cosphi;
          URMS = urms;
          TRIGGER = trigger;
        }
	}
}
