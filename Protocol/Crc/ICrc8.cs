namespace Protocol.Crc
{
    /// <summary>
    /// Crc 8 calculation 
    /// </summary>
    public interface ICrc8
    {
        /// <summary>
        /// The result is appended to messages as two hex digits by BaseCommand.
        /// </summary>
        byte Calc(string value);
    }
}
