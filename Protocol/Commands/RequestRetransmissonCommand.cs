/*
 * Builds an 'r' request without data for an address, or wraps its reply using only the base parse.
 */
namespace Protocol.Commands
{
    public class RequestRetransmissonCommand : BaseCommand
    {
        public RequestRetransmissonCommand(Address address)
        {
            Address = address;
            Command = 'r';
        }

        public RequestRetransmissonCommand(string response)
            : base(response)
        {
        }
    }
}
