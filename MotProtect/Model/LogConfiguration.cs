/*
 * Holds the settings for one triggered recording: which values are stored, the sample resolution,
 * the trigger kind and threshold, the pre- and post-trigger spans, and the free memory. The plain
 * properties are serialized. The XmlIgnore ones are recomputed on every read from those settings,
 * giving the memory capacity in samples, in seconds and in whole logs. Setting TriggerOn also
 * rewrites the threshold's unit text and its rounding.
 */
using System;
using System.Xml.Serialization;
using MotProtect.Ui;
using MotProtect.Properties;

namespace MotProtect.Model
{
    public class LogConfiguration
    {
        #region Private properties

        private Triggers _triggerOn;
        #endregion

        #region Public properties
        public string ConfigurationName { get; set; }        
        public int Resolution { get; set; }
        public bool StoreIrms { get; set; }
        public bool StoreCosphiU { get; set; }

        public Triggers TriggerOn
        {
            get { return _triggerOn; }
            // Picks the unit suffix and decimal places for each trigger kind and re-rounds the
            // current Parameter1 to them, e.g. 12.345 becomes 12.3 for Current or 12 for Voltage.
            set
            {
                _triggerOn = value;
                if (value == Triggers.Current)
                {
                    Parameter1Format = "A";                    
                    Parameter1 = Math.Round(Parameter1, 1);
                }
                if (value == Triggers.CosPhi)
                {
                    Parameter1Format = "";
                    Parameter1 = Math.Round(Parameter1, 2);
                }
                if (value == Triggers.Voltage)
                {
                    Parameter1Format = "V";
                    Parameter1 = Math.Round(Parameter1, 0);
                }
                if (value == Triggers.Nothing)
                {
                    Parameter1Format = "";
                    Parameter1 = Math.Round(Parameter1, 0);
                }
            }
        }
        public bool RasingEdge { get; set; }
        /// <summary>
        /// Mirrors RasingEdge, so only one edge can be selected.
        /// </summary>
        public bool FallingEdge { get { return !RasingEdge; } set { RasingEdge = !value; } }

        public double Parameter1 { get; set; }
        public string Parameter1Format { get; set; }
        public bool ExternalInput { get; set; }
        public int THold { get; set; }
        public double PreTrigger { get; set; }
        public double PostTrigger { get; set; }
        public bool WriteMode { get; set; }
        public int FreeMem { get; set; }
        #endregion

        #region Calculated properties
        [XmlIgnore]
        public int MemorySizeSamples
        {
            get 
            {
                if (StoreIrms && StoreCosphiU)
                {
                    // FreeMem is counted in units of 1024 bytes; a sample takes 4 bytes when both
                    // value sets are stored and 2 otherwise, so FreeMem 64 gives 16384 or 32768
                    // samples.
                    return FreeMem * 1024 / 4;
                }
                else
                {
                    return FreeMem * 1024 / 2;
                }
            }
        }

        private int getBytesPerLog()
        {
            double bytes;
            if (StoreIrms && StoreCosphiU)
            {
                // 1000 / Resolution is integer division, so Resolution 10 gives 100 samples per
                // second. With PreTrigger 1 and PostTrigger 2: (1 + 3 * 100) * 4 + 8 = 1212 bytes.
                bytes = (1 + (PreTrigger + PostTrigger) * (1000 / Resolution)) * 4 + 8;
            }
            else
            {
                bytes = (1 + (PreTrigger + PostTrigger) * (1000 / Resolution)) * 2 + 8;
            }

            // Rounds the size up to a whole multiple of 256, with 256 as the minimum; 1212 becomes
            // 1280.
            int chuncks = 256;
            while (bytes > chuncks)
            {
                chuncks += 256;
            }
            return chuncks;
        }
        [XmlIgnore]
        public int MemorySizeSeconds
        {
            // A Resolution above 1000 divides by zero.
            get { return this.MemorySizeSamples / (1000 / this.Resolution); }
        }

        [XmlIgnore]
        public int NumberOfLogs
        {
            get 
            {                
                // With FreeMem 64 and 1280 bytes per log: 65536 / 1280 = 51.2, floored to 51 logs.
                return (int)Math.Floor(FreeMem * 1024.0 / getBytesPerLog());
            }
        }
        #endregion
    }
}
