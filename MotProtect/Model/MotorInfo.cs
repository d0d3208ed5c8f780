using System.Xml.Serialization;

namespace MotProtect.Model
{
	/// <summary>
	/// This class stores MotorInfo as it was entered in the Device
	/// </summary>
	public class MotorInfo
	{
        /// <summary>
        /// These are serialized values as entered in the device; the Changed flags compare them
        /// with the snapshot below.
        /// </summary>
        public string Name { get; set; }
        public double Power { get; set; }
        public double DeltaVoltage { get; set; }
        public double DeltaCurrent { get; set; }
        public double StarVoltage { get; set; }
        public double StarCurrent { get; set; }
        public double CosPhi { get; set; }
        public double Eta { get; set; }

        /// <summary>
        /// Snapshot set by SetAllNotChanged. Before the first call it is zero, so every non-zero
        /// value reads as changed.
        /// </summary>
        double _power;
        double _deltaVoltage;
        double _deltaCurrent;
        double _starVoltage;
        double _starCurrent;
        double _cosPhi;
        double _eta;

        /// <summary>
        /// Has Power changed since last SetAllNotChanged request
        /// </summary>
        [XmlIgnore()]
        public bool PowerChanged
        {
            get
            {
                // Exact double comparison, so any difference, even a rounding one, counts as a
                // change.
                return Power != _power;
            }
        }

        [XmlIgnore()]
        public bool DeltaVoltageChanged
        {
            get
            {
                return DeltaVoltage != _deltaVoltage;
            }
        }

        [XmlIgnore()]
        public bool DeltaCurrentChanged
        {
            get
            {
                return DeltaCurrent != _deltaCurrent;
            }
        }

        [XmlIgnore()]
        public bool StarVoltageChanged
        {
            get
            {
                return StarVoltage != _starVoltage;
            }
        }

        [XmlIgnore()]
        public bool StarCurrentChanged
        {
            get
            {
                return StarCurrent != _starCurrent;
            }
        }

        [XmlIgnore()]
        public bool CosPhiChanged
        {
            get
            {
                return CosPhi != _cosPhi;
            }
        }

        [XmlIgnore()]
        public bool EtaChanged
        {
            get
            {
                return Eta != _eta;
            }
        }

        /// <summary>
        /// In the Device Clients have 2 possiblitiies to estimate motor parameters.
        /// First is to enter motor name, power, current, coscphi, etc like it was writte on it site.
        /// Second to enter current values as they was and calculated by sensor.
        /// Second is preffered way, becouse it allows more accurate parameter setup. 
        /// This flag indicates that current paramenters where view on the instrument, not calculated.
        /// </summary>
        [XmlIgnore()]
        public bool CurrentEnteredByUser { get; set; }

        /// <summary>
        /// If user enter motor parameters as they was written on attached motor. 
        /// They cann not for sure be sure for Efficiency (AKA Eta).
        /// </summary>
        [XmlIgnore()]
        public bool DisableEtaChanges
        {
            get
            {
                // Eta editing is blocked whenever the current was entered by the user.
                return CurrentEnteredByUser;
            }
        }

        /// <summary>
        /// Some devices could not show cosphi and user have to enter it manually
        /// </summary>
        [XmlIgnore()]
        public bool CosPhiEnteredByUser { get; set; }

        /// <summary>
        /// Call after loading or reading from the device, so that every Changed flag is false until
        /// the next edit.
        /// </summary>
        public void SetAllNotChanged()
        {
            _power = Power;
            _deltaVoltage = DeltaVoltage;
            _deltaCurrent = DeltaCurrent;
            _starVoltage = StarVoltage;
            _starCurrent = StarCurrent;
            _cosPhi = CosPhi;
            _eta = Eta;
        }
    }
}
