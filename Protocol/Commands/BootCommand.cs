/*
 * Builds a 'B' request with data "R" for an address, or parses its reply through the base
 * constructor.
 */
namespace Protocol.Commands
{
    public class BootCommand : BaseCommand
    {
        public BootCommand(Address address)
        {
            Address = address;
            Command = 'B';
            Data = "R";
        }

        public BootCommand(string response)
            : base(response)
        {
        }
    }
}
