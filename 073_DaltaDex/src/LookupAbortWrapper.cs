using System;
using System.Collections.Generic;

namespace DaltaDex
{
    /// <summary>
    /// Provides arguments to the lookup abort event.
    /// </summary>
    [Serializable]
    public class LookupAbortArgs : EventArgs
    {
        /// <summary>
        /// Error code of the lookup abort event.
        /// </summary>
        public int ErrorCode;

        /// <summary>
        /// Error message of the lookup abort event.
        /// </summary>
        public string ErrorMessage;

        /// <summary>
        /// Check ID
        /// </summary>
        public int CheckId;

        /// <summary>
        /// Initializes  a new instance of LookupAbortArgs.
        /// </summary>
        /// <param name="errorCode">Error code of the abort event.</param>
        /// <param name="errorMessage">Error message of the abort event.</param>
        /// <param name="checkId">Check ID of the transaction that aborted.</param>
        public LookupAbortArgs(int errorCode, string errorMessage, int checkId)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            CheckId = checkId;
        }
    }

    /// <summary>
    /// Wraps the lookup abort event into a MarshalByRef object to pass to remote application.
    /// </summary>
    public class LookupAbortWrapper : MarshalByRefObject
    {
        /// <summary>
        /// Backing delegate for the lookup abort event; it changes only through the atomic
        /// accessors.
        /// </summary>
        private LookupAbortDelegate lookupAbortDelegate;

        /// <summary>
        /// Occurs when the eFreqTransctionManager indicates the lookup has been aborted.
        /// </summary>
        public event LookupAbortDelegate LookupAbortEvent
        {
            // Compare-and-swap loop: retries if another thread changed the list between the read
            // and the write, so no subscription is lost.
            add
            {
                LookupAbortDelegate newEvent = lookupAbortDelegate;
                LookupAbortDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    LookupAbortDelegate setEvent = (LookupAbortDelegate)System.Delegate.Combine(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref lookupAbortDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
            // Atomic removal with the same retry rule.
            remove
            {
                LookupAbortDelegate newEvent = lookupAbortDelegate;
                LookupAbortDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    LookupAbortDelegate setEvent = (LookupAbortDelegate)System.Delegate.Remove(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref lookupAbortDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
        }

        /// <summary>
        /// An event delegate that calls the lookup abort event.
        /// </summary>
        /// <param name="e">Arguments for lookup abort event.</param>
        public void LookupAbortHandler(LookupAbortArgs e)
        {
            // The abort is ignored when nothing is subscribed.
            if (lookupAbortDelegate != null)
            {
                lookupAbortDelegate(e);
            }
        }

        /// <summary>
        /// Adds Lookup Abort event to the eFreq Transaction Manager's Lookup abort event.
        /// </summary>
        /// <param name="eFreqTransaction">eFreq Transaction Manager</param>
        public void AppendHandlerTo(IeFreqTransaction eFreqTransaction)
        {
            if (eFreqTransaction != null)
            {
                // Calling this twice subscribes twice, so each abort would be delivered twice.
                eFreqTransaction.LookupAbortEvent += new LookupAbortDelegate(LookupAbortHandler);
            }
        }

        /// <summary>
        /// Removes lookup abort event from the eFreq TransactionManager's Lookup abort event.
        /// </summary>
        /// <param name="eFreqTransaction">eFreq Transaction Manager</param>
        public void RemoveHandlerFrom(IeFreqTransaction eFreqTransaction)
        {
            if (eFreqTransaction != null)
            {
                eFreqTransaction.LookupAbortEvent -= new LookupAbortDelegate(LookupAbortHandler);
            }
        }
    }
}
