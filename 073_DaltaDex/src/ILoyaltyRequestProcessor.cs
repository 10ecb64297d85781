/*
 * Declares connect, close and request handling by provider name; Connect's timeout defaults to -1.
 */
using TelteBex;

namespace DaltaDex
{
    public interface ILoyaltyRequestProcessor : SybeDorCommon.SybeDorServiceBase
    {
        bool Connect(string providerName, int timeout = -1);
        bool CloseConnections();
        HandleRequestResult HandleRequest(string providerName, string messageLoyalty);
    }
}
