using System;
using System.Collections.Generic;

namespace DaltaDex
{
    /// <summary>
    /// Provides arguments to the assign abort event.
    /// </summary>
    [Serializable]
    public class AssignAbortArgs : EventArgs
    {
        /// <summary>
        /// Check ID
        /// </summary>
        public int CheckId;

        /// <summary>
        /// Error code of the event
        /// </summary>
        public int ErrorCode;

        /// <summary>
        /// Error message of the event
        /// </summary>
        public string ErrorMessage;

        /// <summary>
        /// Initializes a new instance of AssignAbortArgs
        /// Provides information on the transactino that has just been asborted during assignment.
        /// </summary>
        /// <param name="checkId">ID of the check of the transaction that has been aborted</param>
        /// <param name="errorCode">Error code</param>
        /// <param name="errorMessage">Error mesasge</param>
        public AssignAbortArgs(int checkId, int errorCode, String errorMessage)
        {
            CheckId = checkId;
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }
    }

    /// <summary>
    /// Wraps the assign abort event into a MarshalByRef object to pass to remote application.
    /// </summary>
    public class AssignAbortWrapper : MarshalByRefObject
    {
        /// <summary>
        /// Backing delegate for the event. It changes only through the lock-free add and remove
        /// below.
        /// </summary>
        private AssignAbortDelegate assignAbortDelegate;

        /// <summary>
        /// Occurs when the assign transaction terminates abnormally. 
        /// </summary>
        public event AssignAbortDelegate AssignAbortEvent
        {
            // Compare-and-swap loop: retry until no other thread has replaced the delegate between
            // the read and the swap, so concurrent subscriptions are never lost.
            add
            {
                AssignAbortDelegate newEvent = assignAbortDelegate;
                AssignAbortDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    AssignAbortDelegate setEvent = (AssignAbortDelegate)System.Delegate.Combine(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref assignAbortDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
            // Same compare-and-swap retry as add; removing a handler that was never added leaves
            // the list unchanged.
            remove
            {
                AssignAbortDelegate newEvent = assignAbortDelegate;
                AssignAbortDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    AssignAbortDelegate setEvent = (AssignAbortDelegate)System.Delegate.Remove(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref assignAbortDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
        }

        /// <summary>
        /// An assign abort callback that calls the event.
        /// </summary>
        /// <param name="e">Args for the assignment abort event.</param>
        public void AssignAbortHandler(AssignAbortArgs e)
        {
            // Raised through the field and not a local copy, so an unsubscribe between the check
            // and the call can leave it null.
            if (assignAbortDelegate != null)
            {
                assignAbortDelegate(e);
            }
        }
    }
}
