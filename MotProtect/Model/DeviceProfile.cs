namespace MotProtect.Model
{
    /// <summary>
    /// Settings of one relay: nominal motor data, transformer, pulse output and the two levels.
    /// </summary>
    public class DeviceProfile
    {
        public string ProfileName { get; set; }
        public Nominal Nominal { get; set; }
        public Transformer Transformer { get; set; }
        public Pulse PulseOutput { get; set; }
        public OutputLevel ShutoffLevel { get; set; }
        public OutputLevel WarningLevel { get; set; }

        /// <summary>
        /// Links every part back to this profile, which the XmlSerializer leaves unset.
        /// </summary>
        public void Init()
        {
            Nominal.Profile = this;
            Transformer.Profile = this;
            PulseOutput.Profile = this;
            ShutoffLevel.Profile = this;
            WarningLevel.Profile = this;
        }
    }
}
