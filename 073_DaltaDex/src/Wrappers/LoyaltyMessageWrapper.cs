/*
 * Relays messages through a remotable object: LoyaltyMessageHandler re-raises LoyaltyMessageEvent
 * with the terminal id and text.
 */
using System;

namespace DaltaDex.Wrappers
{
    public class LoyaltyMessageWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            // Returning null gives an infinite lease, so remoting does not expire the object.
            return null;
        }

        public event LoyaltyMessageDelegate LoyaltyMessageEvent;

        public void LoyaltyMessageHandler(int termId, string messageToShow)
        {
            if (LoyaltyMessageEvent != null)
                LoyaltyMessageEvent(termId, messageToShow);
        }
    }
}
