using System;
using System.Data;

namespace DaltaDex
{
    /// <summary>
    /// Provides arguments to the lookup complete event.
    /// </summary>
    [Serializable]
    public class LookupCompleteArgs : EventArgs
    {
        /// <summary>
        /// Check ID
        /// </summary>
        public int CheckId
        {
            // Check id of the transaction whose lookup completed.
            get; set;
        }

        /// <summary>
        /// Table containing the lookup results.
        /// Represents the data retrieved from the redemption (Lookup) operation
        /// </summary>
        public DataTable dataTable;

        /// <summary>
        /// Initializes a new instance of LookupCompleteArgs.
        /// </summary>
        /// <param name="checkId">Check ID of the transaction that completed</param>
        public LookupCompleteArgs(int checkId)
        {
            this.CheckId = checkId;
            // Starts with an empty table, never null, which the caller fills with results.
            this.dataTable = new DataTable();
        }
    }

    /// <summary>
    /// Wraps the lookup complete event into a MarshalByRef object to pass to remote application.
    /// </summary>
    public class LookupCompleteWrapper : MarshalByRefObject
    {
        /// <summary>
        /// Backing delegate for the lookup complete event; it is swapped atomically on add and
        /// remove.
        /// </summary>
        private LookupCompleteDelegate lookupCompleteDelegate;

        /// <summary>
        /// Occurs when the eFreqTransctionManager indicates the Lookup has completed.
        /// </summary>
        public event LookupCompleteDelegate LookupCompleteEvent
        {
            // Lock-free add using the compare-and-swap retry.
            add
            {
                LookupCompleteDelegate newEvent = lookupCompleteDelegate;
                LookupCompleteDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    LookupCompleteDelegate setEvent = (LookupCompleteDelegate)System.Delegate.Combine(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref lookupCompleteDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
            // Lock-free remove using the same retry.
            remove
            {
                LookupCompleteDelegate newEvent = lookupCompleteDelegate;
                LookupCompleteDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    LookupCompleteDelegate setEvent = (LookupCompleteDelegate)System.Delegate.Remove(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref lookupCompleteDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
        }

        /// <summary>
        /// An event delegate calls lookup complete event.
        /// </summary>
        /// <param name="e">Arguments containing data from lookup results</param>
        /// <returns>true if lookup result processing was successful, false otherwise.</returns>
        public bool LookupCompleteHandler(LookupCompleteArgs e)
        {
            // With several subscribers, only the return value of the last one called is returned.
            if (lookupCompleteDelegate != null)
            {
                return lookupCompleteDelegate(e);
            }
            else
            {
                // No subscriber means the result counts as not processed.
                return false;
            }
        }

        /// <summary>
        /// Adds Lookup complete event to the eFreq Transaction Manager's Lookup complete event.
        /// </summary>
        /// <param name="eFreqTransaction">eFreq Transaction Manager</param>
        public void AppendHandlerTo(IeFreqTransaction eFreqTransaction)
        {
            if (eFreqTransaction != null)
            {
                eFreqTransaction.LookupCompleteEvent += new LookupCompleteDelegate(LookupCompleteHandler);
            }
        }

        /// <summary>
        /// Removes lookup complete event from the eFreq TransactionManager's Lookup complete event.
        /// </summary>
        /// <param name="eFreqTransaction">eFreq Transaction Manager</param>
        public void RemoveHandlerFrom(IeFreqTransaction eFreqTransaction)
        {
            if (eFreqTransaction != null)
            {
                eFreqTransaction.LookupCompleteEvent -= new LookupCompleteDelegate(LookupCompleteHandler);
            }
        }
    }
}
