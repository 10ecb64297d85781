/*
 * Relays manager requests through a remotable object and passes the managerId set by subscribers
 * back to the caller.
 */
using System;

namespace DaltaDex.Wrappers
{
    public class LoyaltyManagerJITWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public event LoyaltyManagerJITDelegate LoyaltyManagerJITEvent;

        public void LoyaltyManagerJITHandler(int termId, out int managerId)
        {
            // managerId must be assigned before returning, so it stays 0 when no handler is
            // subscribed. Otherwise, the handler's value replaces it.
            managerId = 0;
            if (LoyaltyManagerJITEvent != null)
                LoyaltyManagerJITEvent(termId, out managerId);
        }
    }
}
