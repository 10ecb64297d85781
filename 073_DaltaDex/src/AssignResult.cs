/*
 * Carries the outcome of an assignment as serializable event arguments: an approval flag and
 * display text, plus terminal, transaction, member and open-item identifiers.
 */
using System;

namespace DaltaDex
{
    [Serializable]
    public class AssignResult : EventArgs
    {
        public bool ApprovalStatus { get; set; }
        public string ResponseText { get; set; }

        public string TerminalID { get; set; }
        public string TransactionID { get; set; }
        public string POSTransactionID { get; set; }
        public string AccountStatus { get; set; }
        public string MemberName { get; set; }
        public int OpenItemId { get; set; }
    } // public class AssignResult
} // namespace DaltaDex
