namespace MotProtect.Model
{
    /// <summary>
    /// One log stored on the relay.
    /// </summary>
    public class Log
    {
        public int Number { get; set; }
        public string StartTime { get; set; }
    }
}
