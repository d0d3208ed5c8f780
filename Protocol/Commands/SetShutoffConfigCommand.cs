/*
 * Holds the writing counterparts of the shutoff, warning and EEPROM readers. Each keeps the
 * reader's properties and overrides Data, so a request serializes them in the reader's layout
 * while a parsed reply returns the received data. The warning writer only swaps the command letter
 * after the shutoff constructor has run.
 */
using System;

namespace Protocol.Commands
{
    public class SetShutoffConfigCommand : GetShutoffConfigCommand
    {
        public SetShutoffConfigCommand(Address address, int level, int minpot, int maxpot, int holdt, char dispot)
            : base(address)
        {
            Command = 'O';
            LEVEL = level;
            MINPOT = minpot;
            MAXPOT = maxpot;
            HOLDT = holdt;
            DISPOT = dispot;
        }

        public SetShutoffConfigCommand(string response)
            : base(response)
        {
        }

        public override string Data
        {
            get
            {
                if (RawData != null) return base.Data;
                // For example, LEVEL 1200, MINPOT 10, MAXPOT 90, HOLDT 3 and DISPOT 'Y' give
                // "01200000100009003Y", the 18 characters the reader expects.
                return string.Format("{0:D5}{1:D5}{2:D5}{3:D2}{4}", LEVEL, MINPOT, MAXPOT, HOLDT, DISPOT);
            }
            set
            {
                base.Data = value;
            }
        }
    }

    public class SetWarningConfigCommand : SetShutoffConfigCommand
    {
        public SetWarningConfigCommand(Address address, int level, int minpot, int maxpot, int holdt, char dispot)
            : base(address, level, minpot, maxpot, holdt, dispot)
        {
            Command = 'W';
        }

        public SetWarningConfigCommand(string response)
            : base(response)
        {
        }
    }

    public class SetEEPROMValueCommand : GetEEPROMValueCommand
    {
        public SetEEPROMValueCommand(Address address, int eeaddr, int eeval)
            : base(address, eeaddr)
        {
            // The base constructor already stored Data as the address alone. That value is
            // ignored, because the getter below rebuilds the data while RawData is null.
            Command = 'E';
            EEADDR = eeaddr;
            EEVAL = eeval;
        }

        public SetEEPROMValueCommand(string response)
            : base(response)
        {
        }

        public override string Data
        {
            get
            {
                if (RawData != null) return base.Data;
                //String conversion is a little hackish
                if (EEVAL < 0)
                {
                    // A negative EEVAL is cast to Int16 so that X4 prints its 16-bit form; for
                    // example, -1 becomes "FFFF" rather than the eight digits "FFFFFFFF" an int
                    // would give.
                    return string.Format("{0:X4}{1:X4}", EEADDR, (Int16)EEVAL);
                }
                else
                {
                    return string.Format("{0:X4}{1:X4}", EEADDR, EEVAL);
                }
            }
            set
            {
                base.Data = value;
            }
        }

    }
}
