/*
 * Supplies a property grid with the serial port names on the machine as a fixed drop-down list.
 */
using System.ComponentModel;
using System.IO.Ports;


namespace Communication
{
    public class ComPortConverter : TypeConverter
    {
        /// <summary>
        /// The names are read once, when the converter is created, so ports attached later do not
        /// show up.
        /// </summary>
        private StandardValuesCollection svc
            = new StandardValuesCollection(SerialPort.GetPortNames());

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return svc;
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// Returning true limits input to the listed names.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
