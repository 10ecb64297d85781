using System;
using System.Collections.Generic;

namespace DaltaDex
{
    /// <summary>
    /// Provides the required information for assign complete event.
    /// </summary>
    [Serializable]
    public class AssignCompleteArgs : EventArgs
    {
        /// <summary>
        /// Check ID
        /// </summary>
        public int CheckId;

        /// <summary>
        /// Smart Seller Card Number
        /// </summary>
        public string CardNumber;

        /// <summary>
        /// Member Text for the smart seller card
        /// </summary>
        public string MemberText;

        /// <summary>
        /// Check text for the smart seller transaction
        /// </summary>
        public string CheckText;

        /// <summary>
        /// Vouchers Text
        /// Maps PromoCode to list of coupon numbers assigned.
        /// </summary>
        public Dictionary<string, List<string>> VoucherTexts;

        /// <summary>
        /// assignment voucher text, used for additional components to be printed on check.
        /// </summary>
        public string AssignmentVoucherText;

        /// <summary>
        /// Creates and initializes a new instance of AssignCompleteArgs.
        /// </summary>
        /// <param name="checkId">check ID</param>
        /// <param name="cardNumber">smart seller card number to that was used in the transaction</param>
        /// <param name="memberText">member text for the card</param>
        /// <param name="checkText">check text for the transaction</param>
        /// <param name="vouchers">Dictionary mapping promo codes to list of coupons issued under the promo code</param>
        /// <param name="assignmentVoucherText">assignment-only voucher text</param>
        public AssignCompleteArgs(int checkId, string cardNumber, string memberText, string checkText, Dictionary<string, List<string>> vouchers, string assignmentVoucherText)
        {
            CheckId = checkId;
            CardNumber = cardNumber;
            MemberText = memberText;
            CheckText = checkText;
            // The dictionary is stored by reference, not copied; it may be null.
            VoucherTexts = vouchers;
            AssignmentVoucherText = assignmentVoucherText;
        }
    }

    /// <summary>
    /// Wraps the assign complete event into a MarshalByRef object to pass to remote application.
    /// </summary>
    public class AssignCompleteWrapper : MarshalByRefObject
    {
        /// <summary>
        /// Backing delegate; it is updated only through the compare-and-swap accessors.
        /// </summary>
        private AssignCompleteDelegate assignCompleteDelegate;

        /// <summary>
        /// Occurs when the smart seller rewards assignment completes.
        /// </summary>
        public event AssignCompleteDelegate AssignCompleteEvent
        {
            // Retries Delegate.Combine until CompareExchange confirms that no concurrent change
            // intervened, so no subscriber is dropped.
            add
            {
                AssignCompleteDelegate newEvent = assignCompleteDelegate;
                AssignCompleteDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    AssignCompleteDelegate setEvent = (AssignCompleteDelegate)System.Delegate.Combine(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref assignCompleteDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
            // Same retry pattern for removal; removing a handler that is absent is a no-op.
            remove
            {
                AssignCompleteDelegate newEvent = assignCompleteDelegate;
                AssignCompleteDelegate originalEvent;
                do
                {
                    originalEvent = newEvent;
                    AssignCompleteDelegate setEvent = (AssignCompleteDelegate)System.Delegate.Remove(originalEvent, value);
                    newEvent = System.Threading.Interlocked.CompareExchange(ref assignCompleteDelegate, setEvent, originalEvent);
                } while ((object)newEvent != originalEvent);
            }
        }

        /// <summary>
        /// Assignment complete event handler.
        /// </summary>
        /// <param name="e">Arguments of type AssignCompleteArgs</param>
        public void AssignCompleteHandler(AssignCompleteArgs e)
        {
            // With no subscribers the completion is silently dropped. The field is read twice, so
            // a concurrent remove can race with the call.
            if (assignCompleteDelegate != null)
            {
                assignCompleteDelegate(e);
            }
        }
    }
}
