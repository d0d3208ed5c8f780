/*
 * Represents a '*' acknowledgement reply; the base does all the parsing.
 */
namespace Protocol.Commands
{
    public class OKCommand : BaseCommand
    {
        public OKCommand(string response)
            : base(response)
        {

        }
    }
}
