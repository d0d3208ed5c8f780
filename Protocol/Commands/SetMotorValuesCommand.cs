/*
 * Sends motor values with command 'M', reusing the property set of the 'm' reader. On a request,
 * Data is rebuilt from the properties into 21 characters that match the reader's offsets. On a
 * parsed reply, the received Data is returned.
 */
namespace Protocol.Commands
{
    public class SetMotorValuesCommand : GetMotorValuesCommand
    {
        public SetMotorValuesCommand(Address address, int power, int volt, int curr, int extct, int cosp, int eta, char sds)
            : base(address)
        {
            Command = 'M';
            POWER = power;
            VOLT = volt;
            CURR = curr;
            EXTCT = extct;
            COSP = cosp;
            ETA = eta;
            SDS = sds;
        }

        public SetMotorValuesCommand(string response)
            : base(response)
        {
        }

        public override string Data
        {
            get
            {
                if (RawData != null) return base.Data;
                // Each value must fit its width, because D pads but never truncates.
                return string.Format("{0:D4}{1:D3}{2:D5}{3:D3}{4:D3}{5:D2}{6}", 
                    POWER,
                    VOLT,
                    CURR,
                    EXTCT,
                    COSP,
                    ETA,
                    SDS);
            }
            set
            {
                base.Data = value;
            }
        }
    }
}
