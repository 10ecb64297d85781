/*
 * Holds the order, failure list and message of an offer-application result, as filled in by
 * ServiceResultException.ToOfferOutcome, and joins them into one display text. Because it is a
 * struct, a default instance has all three fields null, and setters called on a copy leave the
 * original unchanged.
 */
using System.Collections.Generic;
using System.Text;
using Zallenix.Loyalty.JALLAREL.WebService;

namespace OfferApplication
{
    internal struct OfferApplyOutcome
    {
        private Order order;

        public Order Order()
        {
            return order;
        }

        public void SetOrder(Order value)
        {
            order = value;
        }

        private IList<FailureItem> failures;

        public IList<FailureItem> Failures()
        {
            return failures;
        }

        public void SetFailures(IList<FailureItem> value)
        {
            failures = value;
        }

        private string message;

        public string Message()
        {
            return message;
        }

        public void SetMessage(string value)
        {
            message = value;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetFullMessage()
        {
            string baseMessage = Message() ?? string.Empty;
            if (Failures() == null || Failures().Count == 0)
            {
                return baseMessage;
            }
            StringBuilder builder = new StringBuilder();
            builder.Append(baseMessage);
            foreach (FailureItem failure in Failures())
            {
                // Each failure goes on its own line as description, colon, reason: message
                // "Partial" with failures A/x and B/y gives "Partial", "A: x", "B: y" on three
                // lines.
                builder.AppendLine().Append(failure.Description).Append(": ").Append(failure.Reason);
            }
            return builder.ToString();
        }
    }
}
