using System;
using System.IO.Ports;
using System.Text;

namespace Communication
{
    /// <summary>
    /// Serial port that sends one request and reads back one reply line ended by CR LF.
    /// </summary>
    public class ComPort : IComPort
    {
        public ComPort(string portName, bool rts, bool dtr)
        {
            SerialPort = new SerialPort(portName);
            SerialPort.RtsEnable = rts;
            SerialPort.DtrEnable = dtr;
            // The protocol is 8-bit: every byte 0-255 maps to one character.
            SerialPort.Encoding = Encoding.GetEncoding("ISO-8859-1");
            SerialPort.NewLine = "\r\n";
            SerialPort.ReadTimeout = 1000;
        }

        public SerialPort SerialPort { get; private set; }

        public void Open()
        {
            if (!SerialPort.IsOpen)
            {
                SerialPort.Open();
            }
        }

        public void Close()
        {
            SerialPort.Close();
        }

        /// <summary>
        /// Returns the reply without its CR LF, or null when none comes within the read timeout.
        /// </summary>
        public string GetResponse(string text)
        {
            SerialPort.DiscardInBuffer();
            SerialPort.Write(text);
            try
            {
                return SerialPort.ReadLine();
            }
            catch (TimeoutException)
            {
                return null;
            }
        }
    }
}
