/*
 * Contract for the guest module: subscribers get table open, move and remove events, and callers
 * can send text messages, initialize the text connection from the entities, and open a channel
 * that reports success as a bool.
 */
using AtgConnect;
using TelteBex;

namespace SybeDorGuestIntegratedInterface
{
    public interface IGuestModuleInterface
    {
        event OpenTable OpenTableEvent;
        event MoveTable MoveTableEvent;
        event RemoveTable RemoveTableEvent;

        void SendTextMessageToService(string toPhone, string message);
        void InitializeTextConnectionIfRequired(IAlohaEntities entities);
        bool OpenChannel();
    }
}
