/*
 * Holds the IRMS, COSPHI, Time, WARNING, SHUTOFF and TRIGGER lists. The constructor creates each
 * one empty, so a caller can add items straight away without null checks. The public setters let a
 * caller replace any list, including with null.
 */
namespace MotProtectGraph
{    
    using System;
    using System.Collections.Generic;

    public class GraphCurves
    {
        public GraphCurves()
        {
            IRMS = new List<double>();
            Time = new List<DateTime>();
            COSPHI = new List<double>();
            WARNING = new List<double>();
            SHUTOFF = new List<double>();
            TRIGGER = new List<string>();
        }
        
        public List<double> IRMS { get; set; }
        public List<double> COSPHI { get; set; }
        public List<DateTime> Time { get; set; }
        public List<double> WARNING { get; set; }
        public List<double> SHUTOFF { get; set; }
        public List<string> TRIGGER { get; set; }
    }
}
