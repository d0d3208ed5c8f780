namespace MotProtect.Model
{
    /// <summary>
    /// Pulse (frequency) output settings.
    /// </summary>
    public class Pulse : BaseDeviceProfileModel
    {
        public double PPAMP { get; set; }
        public int FMAX { get; set; }
        public char FMODE { get; set; }
    }
}
