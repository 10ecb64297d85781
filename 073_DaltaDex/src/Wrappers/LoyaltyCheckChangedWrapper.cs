/*
 * Relays check-changed notifications through a remotable object: LoyaltyCheckChangedHandler
 * re-raises LoyaltyCheckChangedEvent to its subscribers.
 */
using System;

namespace DaltaDex.Wrappers
{
    public class LoyaltyCheckChangedWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            // Returning null gives the remoted object an infinite lease, so remoting does not
            // expire it.
            return null;
        }

        public event LoyaltyCheckChangedDelegate LoyaltyCheckChangedEvent;

        public void LoyaltyCheckChangedHandler(int termId, int checkId)
        {
            if (LoyaltyCheckChangedEvent != null)
                LoyaltyCheckChangedEvent(termId, checkId);
        }
    }
}
