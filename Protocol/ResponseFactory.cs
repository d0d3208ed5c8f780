/*
 * Turns a received response string into the matching command object. The constructor maps each
 * reply command letter to a command type. GetResponse reads the fifth character, looks it up, and
 * creates that type through its string constructor, which runs the base parse and then the type's
 * own parse. Unknown letters and strings shorter than seven characters give null.
 */
using System;
using System.Collections.Generic;

namespace Protocol
{
    public class ResponseFactory
    {
        /// <summary>
        /// Keys are case-sensitive, so a lower- and uppercase letter such as 'e' and 'E' map to
        /// different types. Adding the same letter twice would make Add throw in the constructor.
        /// </summary>
        private Dictionary<char, Type> _responses = new Dictionary<char, Type>();

        public ResponseFactory()
        {
            _responses.Add('a', typeof(Commands.GetADCValuesCommand));
            _responses.Add('B', typeof(Commands.BootCommand));
            _responses.Add('d', typeof(Commands.GetDataValuesCommand));
            _responses.Add('c', typeof(Commands.GetCalibrationValuesCommand));
            _responses.Add('e', typeof(Commands.GetEEPROMValueCommand));
            _responses.Add('E', typeof(Commands.SetEEPROMValueCommand));
            _responses.Add('f', typeof(Commands.GetFrequencyConfigCommand));
            _responses.Add('F', typeof(Commands.SetFrequencyConfigCommand));
            _responses.Add('g', typeof(Commands.GetGeneralStateCommand));
            _responses.Add('i', typeof(Commands.GetInfoCommand));
            _responses.Add('l', typeof(Commands.GetLoggingConfigCommand));
            _responses.Add('L', typeof(Commands.SetLoggingConfigCommand));
            _responses.Add('m', typeof(Commands.GetMotorValuesCommand));
            _responses.Add('M', typeof(Commands.SetMotorValuesCommand));
            _responses.Add('o', typeof(Commands.GetShutoffConfigCommand));
            _responses.Add('O', typeof(Commands.SetShutoffConfigCommand));
            _responses.Add('r', typeof(Commands.RequestRetransmissonCommand));
            _responses.Add('s', typeof(Commands.GetStateCommand));
            _responses.Add('S', typeof(Commands.SetStateCommand));
            _responses.Add('t', typeof(Commands.GetTimeValuesCommand));
            _responses.Add('T', typeof(Commands.SetTimeValuesCommand));
            _responses.Add('w', typeof(Commands.GetWarningConfigCommand));
            _responses.Add('W', typeof(Commands.SetWarningConfigCommand));
            _responses.Add('?', typeof(Commands.ErrorCommand));
            _responses.Add('*', typeof(Commands.OKCommand));
        }

        public BaseCommand GetResponse(string response)
        {
            // Seven characters cover the address, command letter and two-digit length, the same
            // minimum the BaseCommand constructor checks. This check also keeps the Substring
            // below in range.
            if ((response != null) && (response.Length >= ((4 + 1 + 2))))
            {
                //Position 5: Command letter (c)
                var cmd = response.Substring(4, 1);
                if ((cmd != null) && (cmd.Length == 1))
                {
                    var c = cmd.ToCharArray()[0];
                    if (_responses.ContainsKey(c))
                    {
                        Type t = _responses[c];
                        // Activator picks the constructor that takes one string. A parse exception
                        // thrown inside it reaches the caller wrapped in a
                        // TargetInvocationException. For 'd' replies, ParseData must still be
                        // called afterwards.
                        return (BaseCommand)Activator.CreateInstance(t, new object[] { response });
                    }
                }
            }
            return null;
        }
    }
}
