/*
 * Reads the warning configuration with 'w', reusing the shutoff reply layout and parser; only the
 * command letter changes.
 */
namespace Protocol.Commands
{
    public class GetWarningConfigCommand : GetShutoffConfigCommand
    {
       public GetWarningConfigCommand(Address address)
            : base(address)
        {
            Command = 'w';
        }

        public GetWarningConfigCommand(string response)
            : base(response)
        {

        }
    }
}
