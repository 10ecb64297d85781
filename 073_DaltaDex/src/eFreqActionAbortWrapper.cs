using System;
using System.Collections.Generic;

namespace DaltaDex
{
    /// <summary>
    /// Wraps the eFreq action abort event into a MarshalByRef object to pass to remote application.
    /// </summary>
    public class eFreqActionAbortWrapper : MarshalByRefObject
    {
        /// <summary>
        /// Backing delegate for the abort event; changed only through the compare-and-swap
        /// accessors.
        /// </summary>
        private eFreqActionAbortDelegate actionAbortDelegate;

        /// <summary>
        /// Occurs when the eFreqTransctionManager indicates the eFrequency transaction has been aborted. 
        /// </summary>
        public event eFreqActionAbortDelegate eFreqActionAbortEvent
        {
            // Lock-free add: repeats until CompareExchange sees the same delegate that was
            // combined, so concurrent adds are not lost.
            add
            {
                eFreqActionAbortDelegate x = actionAbortDelegate;
                eFreqActionAbortDelegate y;
                do
                {
                    y = x;
                    eFreqActionAbortDelegate w = (eFreqActionAbortDelegate)System.Delegate.Combine(y, value);
                    x = System.Threading.Interlocked.CompareExchange(ref actionAbortDelegate, w, y);
                } while ((object)x != y);
            }
            // Lock-free remove with the same retry rule.
            remove
            {
                eFreqActionAbortDelegate x = actionAbortDelegate;
                eFreqActionAbortDelegate y;
                do
                {
                    y = x;
                    eFreqActionAbortDelegate w = (eFreqActionAbortDelegate)System.Delegate.Remove(y, value);
                    x = System.Threading.Interlocked.CompareExchange(ref actionAbortDelegate, w, y);
                } while ((object)x != y);
            }
        }

        /// <summary>
        /// A Event handler to invoke eFreqActionAbortDelegate callback functions.
        /// </summary>
        /// <param name="e">ZallenixLoyaltyResult object containing event details</param>
        public void eFreqActionAbortHandler(ZallenixLoyaltyResult e)
        {
            // The event is dropped when nothing is subscribed.
            if (actionAbortDelegate != null)
            {
                actionAbortDelegate(e);
            }
        }
    }
}
