/*
 * Declares a liveness check and a string-in, string-out request handler.
 */
namespace DaltaDex
{
    public interface IBribetixICareReqestProcessor
    {
        bool Ping();
        string HandleRequest(string requestMessage);
    }
}
