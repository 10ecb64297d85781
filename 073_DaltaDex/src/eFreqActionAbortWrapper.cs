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
                eFreqActionAbortDelegate newEvent = actionAbortDelegate;
                eFreqActionAbortDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    eFreqActionAbortDelegate setEvent = (eFreqActionAbortDelegate)System.Delegate.Combine(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref actionAbortDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
            // Lock-free remove with the same retry rule.
            remove
            {
                eFreqActionAbortDelegate newEvent = actionAbortDelegate;
                eFreqActionAbortDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    eFreqActionAbortDelegate setEvent = (eFreqActionAbortDelegate)System.Delegate.Remove(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref actionAbortDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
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
