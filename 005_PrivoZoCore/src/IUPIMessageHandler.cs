/*
 * Contract for handlers that build a response message from a request, with a synchronous and an
 * asynchronous entry point.
 */
namespace PrivoZo.Core
{
    public interface IUPIMessageHandler
    {
        UpiMessage ProcessRequestSync();

        UpiMessage ProcessRequestAsync();
    }
}
