/*
 * Holds a profile's nominal values; OutputLevel divides by CURR to give levels relative to it.
 */
namespace MotProtect.Model
{
    public class Nominal : BaseDeviceProfileModel
    {
        public double POWER { get;set; }
        public double CURR { get; set; }
        public int VOLT { get; set; }
        public double COSP { get; set; }
        public double ETA { get; set; }
        public SDSList SDS { get; set; }
    }
}
