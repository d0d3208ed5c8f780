using System;
using System.Xml.Serialization;

namespace MotProtect.Model
{
    /// <summary>
    /// represents output level setting
    /// </summary>
    public class OutputLevel : BaseDeviceProfileModel
    {
        /// <summary>
        /// value of the low voltage range of the potentiometer
        /// </summary>
        public double PotRangeLow { get; set; }

        /// <summary>
        /// full range of the potentiometer on the device
        /// </summary>
        [XmlIgnore]
        public double PotRangeFull { get { return ScaleStepX * 10.0d + PotRangeLow; } }

        /// <summary>
        /// value of one potentiomenter step
        /// </summary>
        public double ScaleStepX { get; set; }

        /// <summary>
        /// one stepX value in Amps
        /// </summary>
        [XmlIgnore]
        public double ScaleStepA
        {
            get
            {
                // Step in amps is the relative step times nominal current, rounded to 0.1 A.
                if (Profile != null)
                    return Math.Round(ScaleStepX * Profile.Nominal.CURR, 1);
                else
                    throw new NotSupportedException("Profile is not initilized");
            }
        }

        /// <summary>
        /// output level value in Amps
        /// </summary>
        public double LevelA { get; set; }

        /// <summary>
        /// output level value in value relative to In
        /// </summary>
        [XmlIgnore]
        public double LevelX
        {
            get
            {
                // LevelA is stored; LevelX is derived from it. Example: 12 A at 8 A nominal gives
                // 1.5.
                if (Profile != null)
                    return Math.Round(LevelA / Profile.Nominal.CURR, 2);
                else
                    throw new NotSupportedException("Profile is not initilized");
            }
            set
            {
                // Setting LevelX rewrites LevelA rounded to 0.1 A, so a read back can differ
                // slightly from the value set.
                if (Profile != null)
                    LevelA = Math.Round(value * Profile.Nominal.CURR, 1);
                else
                    throw new NotSupportedException("Profile is not initilized");
            }
        }

        /// <summary>
        /// flag of fixed/free level
        /// </summary>
        public bool Fixed { get; set; }

        /// <summary>
        /// flag of fixed/free level partner - not set
        /// </summary>
        [XmlIgnore]
        public bool NotFixed { get { return !Fixed; } set { Fixed = !value; } }

        /// <summary>
        /// time of the signallization
        /// </summary>
        public int SignalHoldTime { get; set; }
    }
}
