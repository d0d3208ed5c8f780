/*
 * Sets the module state with 'S' from the reader's properties. A request's Data is three decimal
 * digits of ACTLOG, eight hex digits of TIMEP and two decimal digits of CYCLEP: 13 characters
 * matching the reader's offsets.
 */
namespace Protocol.Commands
{
    public class SetStateCommand : GetStateCommand
    {
        public SetStateCommand(Address address, int actlog, int timep, int cyclep)
            : base(address)
        {
            Command = 'S';
            ACTLOG = actlog;
            TIMEP = timep;
            CYCLEP = cyclep;
        }

        public SetStateCommand(string response)
            : base(response)
        {
        }

        public override string Data
        {
            get
            {
                if (RawData != null) return base.Data;
                return string.Format("{0:D3}{1:X8}{2:D2}", ACTLOG, TIMEP, CYCLEP);
            }
            set
            {
                base.Data = value;
            }
        }
    }
}
