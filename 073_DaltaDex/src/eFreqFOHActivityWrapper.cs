using System;
using System.Collections.Generic;

namespace DaltaDex
{
    /// <summary>
    /// Provides arguments to the eFreq screen change event.
    /// </summary>
    [Serializable]
    public class eFreqFOHActivityArgs : EventArgs
    {
        /// <summary>
        /// Wrapper around the FOH Screen 
        /// </summary>
        public FOHScreenState fohScreenState;

        /// <summary>
        /// Terminal ID of the FOH
        /// </summary>
        public int TermId;

        /// <summary>
        /// Smart Seller card number of the FOH
        /// </summary>
        public string CardNumber;

        /// <summary>
        /// Initializes a new instance of eFreqFOHActivityArgs.
        /// </summary>
        /// <param name="termId">FOH Terminal ID</param>
        /// <param name="cardNumber">Smart Seller Card Number</param>
        /// <param name="fohScrnState">FOH Screen Wrapper</param>
        public eFreqFOHActivityArgs(int termId, string cardNumber, FOHScreenState fohScrnState)
        {
            // Stores the screen state object as given, without copying it.
            fohScreenState = fohScrnState;
            TermId = termId;
            CardNumber = cardNumber;
        }
    }

    /// <summary>
    /// Wraps the screen change event into a MarshalByRef object to pass to remote application.
    /// </summary>
    public class eFreqFOHActivityWrapper : MarshalByRefObject
    {
        /// <summary>
        /// This field has the same name as its delegate type, so inside this class the name can
        /// refer to either.
        /// </summary>
        private eFreqFOHScreenChangeDelegate eFreqFOHScreenChangeDelegate;

        /// <summary>
        /// Occurs when the eFreq Manager has to change screens
        /// </summary>
        public event eFreqFOHScreenChangeDelegate eFreqFOHScreenChangeEvent
        {
            // Lock-free add: retries until no concurrent writer changed the delegate between the
            // read and the swap.
            add
            {
                eFreqFOHScreenChangeDelegate newEvent = eFreqFOHScreenChangeDelegate;
                eFreqFOHScreenChangeDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    eFreqFOHScreenChangeDelegate setEvent = (eFreqFOHScreenChangeDelegate)System.Delegate.Combine(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref eFreqFOHScreenChangeDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
            // Lock-free remove with the same compare-and-swap retry.
            remove
            {
                eFreqFOHScreenChangeDelegate newEvent = eFreqFOHScreenChangeDelegate;
                eFreqFOHScreenChangeDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    eFreqFOHScreenChangeDelegate setEvent = (eFreqFOHScreenChangeDelegate)System.Delegate.Remove(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref eFreqFOHScreenChangeDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
        }

        /// <summary>
        /// An eFreqFOHScreenChangeDelegate callback that calls the event.
        /// </summary>
        /// <param name="e">eFreqFOHActivity Args</param>
        public void eFreqFOHActivityHandler(eFreqFOHActivityArgs e)
        {
            // With no subscribers the screen change notification is ignored. The field is read
            // again at the call, so a concurrent remove can race with it.
            if (eFreqFOHScreenChangeDelegate != null)
            {
                eFreqFOHScreenChangeDelegate(e);
            }
        }
    }
}
