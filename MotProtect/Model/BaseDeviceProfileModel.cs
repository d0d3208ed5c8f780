using System.Xml.Serialization;

namespace MotProtect.Model
{
    /// <summary>
    /// Base for profile parts that need their parent profile for calculations.
    /// </summary>
    public class BaseDeviceProfileModel
    {
        /// <summary>
        /// refenrence to the parent profile
        /// </summary>
        [XmlIgnore]
        public DeviceProfile Profile { get; set; }
    }
}
