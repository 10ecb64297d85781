using System;

namespace DaltaDex.Wrappers
{
    /// <summary>
    /// We allow this class to be remoted so that we can publish an event and have clients subscribe to it. It is 
    /// remoted as a server-activated singleton object so that we can expose the events for published and subscription.
    /// 
    /// To accomplish making this work we subscribe to the events published here.  When an event is received from the publisher
    /// here, the wrapper sinks the event and takes the appropriate action - in this case re-published that event to subscribers.
    /// </summary>
    public class LoyaltyVoucherPrintWrapper : MarshalByRefObject
    {
        /// <summary>
        /// A null lease makes the remoted singleton live for the whole process, so it is not
        /// collected while clients sit idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Subscribe to this event if this object is remoted.  Any asynchronous call-backs SHOULD be subscribed with
        /// the non-wrapped object.  
        /// </summary>
        public event LoyaltyVoucherPrintDelegate LoyaltyVoucherPrintEvent;

        /// <summary>
        /// and this is the sink  (the receiver of the event)
        /// </summary>
        public void LoyaltyCheckChangedHandler(int termId, string voucherText)
        {
            // With no subscribers the voucher is dropped without error. Subscribers run in turn on
            // the caller's thread, and one that throws stops the rest and passes the exception
            // back to the publisher.
            if (LoyaltyVoucherPrintEvent != null)
                LoyaltyVoucherPrintEvent(termId, voucherText);
        }
    }
}
