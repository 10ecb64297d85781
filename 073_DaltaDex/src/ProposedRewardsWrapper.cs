using System;

namespace DaltaDex
{
    /// <summary>
    /// A wrapper for a Proposed Rewards Event 
    /// </summary>
    public class ProposedRewardsWrapper : MarshalByRefObject
    {
        /// <summary>
        /// Backing delegate for the proposed rewards event; changed only atomically.
        /// </summary>
        private ProposedRewardsDelegate proposedRewardsDelegate;

        /// <summary>
        /// Occurs when the eFreqTransctionManager proposes rewards for a transaction.
        /// </summary>
        public event ProposedRewardsDelegate ProposedRewardsEvent
        {
            // Compare-and-swap retry, so concurrent subscriptions are kept.
            add
            {
                ProposedRewardsDelegate newEvent = this.proposedRewardsDelegate;
                ProposedRewardsDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    ProposedRewardsDelegate setEvent = (ProposedRewardsDelegate)System.Delegate.Combine(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref this.proposedRewardsDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
            // Compare-and-swap retry for removal.
            remove
            {
                ProposedRewardsDelegate newEvent = this.proposedRewardsDelegate;
                ProposedRewardsDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    ProposedRewardsDelegate setEvent = (ProposedRewardsDelegate)System.Delegate.Remove(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref this.proposedRewardsDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
        }

        /// <summary>
        /// A request callback that calls the event.
        /// </summary>
        /// <param name="e">Arguments describing the proposed rewards.</param>
        /// <returns>The result of the event handler, false if there is none.</returns>
        public bool ProposedRewardsHandler(ProposedRewardsArgs e)
        {
            // With several subscribers, the result comes from the last handler invoked.
            if (this.proposedRewardsDelegate != null)
            {
                return this.proposedRewardsDelegate(e);
            }
            else
            {
                // Returns false when nothing is subscribed, the same value as a decline from a
                // handler.
                return false;
            }
        }
    }
}
