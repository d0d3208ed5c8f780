using Protocol;
using Protocol.Commands;

namespace MotProtect.Model
{
    /// <summary>
    /// Runtime state for one device: its address, profile and last general state reply.
    /// </summary>
    public class MotProtectDevice
    {
        /// <summary>
        /// device address
        /// </summary>
        public Address Address { get; set; }

        public DeviceProfile Profile { get; set; }

        /// <summary>
        /// last get general state command
        /// </summary>
        public GetGeneralStateCommand GeneralState { get; set; }
    }
}
