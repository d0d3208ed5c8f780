/*
 * Extends the serial port wrapper with a manual DTR pulse for debugging.
 */
namespace Communication
{
    public class DebugComPort : ComPort
    {
        public DebugComPort(string portName, bool rts, bool dtr)
            : base(portName, rts, dtr)
        {
        }

        public void PulseOnDtr()
        {
            // Flips DTR and then restores it, so the line ends where it started.
            bool initValue = SerialPort.DtrEnable;
            SerialPort.DtrEnable = !initValue;
            SerialPort.DtrEnable = initValue;
        }
    }
}
