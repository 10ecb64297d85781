using System;
using System.Collections.Generic;

namespace DaltaDex
{
    /// <summary>
    /// Provides arguments for to the eFreqMemberReport event.
    /// </summary>
    [Serializable]
    public class eFreqMemberReportArgs : EventArgs
    {
        /// <summary>
        /// Voucher text to be printed on check, without any extra formatting.
        /// </summary>
        public String VoucherText;

        /// <summary>
        /// Creates and initializes a new instance of the eFreqMemberReportArgs.
        /// </summary>
        /// <param name="voucherText">voucher text to be printed on check, without any extra formatting.</param>
        public eFreqMemberReportArgs(String voucherText)
        {
            VoucherText = voucherText;
        }
    }

    /// <summary>
    /// Wraps the member report event into a MarshalByRef object to pass to remote application.
    /// </summary>
    public class eFreqMemberReportWrapper : MarshalByRefObject
    {
        /// <summary>
        /// Backing delegate; it is replaced only atomically by the accessors below.
        /// </summary>
        private eFreqMemberReportDelegate memberReportDelegate;

        /// <summary>
        /// Occurs when the eFreqTransctionManager reports member voucher text.
        /// </summary>
        public event eFreqMemberReportDelegate eFreqMemberReportEvent
        {
            // Compare-and-swap retry, so concurrent subscriptions are all kept.
            add
            {
                eFreqMemberReportDelegate newEvent = memberReportDelegate;
                eFreqMemberReportDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    eFreqMemberReportDelegate setEvent = (eFreqMemberReportDelegate)System.Delegate.Combine(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref memberReportDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
            // Compare-and-swap retry for removal; an absent handler leaves the list unchanged.
            remove
            {
                eFreqMemberReportDelegate newEvent = memberReportDelegate;
                eFreqMemberReportDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    eFreqMemberReportDelegate setEvent = (eFreqMemberReportDelegate)System.Delegate.Remove(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref memberReportDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
        }

        /// <summary>
        /// A request callback that calls the event.
        /// </summary>
        /// <param name="e">Arguments to the eFreqMemberReport event.</param>
        public void eFreqMemberReportHandler(eFreqMemberReportArgs e)
        {
            // Member report text is discarded when nothing is subscribed.
            if (memberReportDelegate != null)
            {
                memberReportDelegate(e);
            }
        }
    }
}
