/*
 * The open, query and close contract shared by the real and fake ports.
 */
namespace Communication
{
    public interface IComPort
    {
        void Close();
        string GetResponse(string text);
        void Open();
    }
}
