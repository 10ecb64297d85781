/*
 * Defines the request objects pushed into the state machine. BasicRequest carries a string id, and
 * its subclasses add data for closing a check, removing an entry and confirming a message.
 * PaymentRequest is separate and carries amount, tender and operation type. PaymentResultHandler
 * matches requests by object reference, so each pushed request needs its own instance.
 */
using System.Collections.Generic;
using AtgConnect;
using AlroLix;
using AlroLix.WebReference;

namespace Zallenix.Loyalty.TelteTor
{
    public class BasicRequest : IRequest
    {
        /// <summary>
        /// ToString returns this id. CustomActivity sets it from the activity name.
        /// </summary>
        public readonly string Id;

        public BasicRequest(string id)
        {
            Id = id;
        }


        /// <summary>
        /// Unlike PaymentRequest, check and employee ids here can be set after construction.
        /// </summary>
        public int? CheckId { get; set; }

        public int? EmployeeId { get; set; }


        public override string ToString()
        {
            return Id;
        }
    }


    /// <summary>
    /// Bundles everything passed in when a check closes. Every property is assigned once in the
    /// constructor.
    /// </summary>
    public class CloseCheckRequest : BasicRequest
    {
        public AlroLix.WebReference.RemoveDetail03 RemovedDtl { get; private set; }

        public IList<CheckComp> Comps { get; private set; }

        public IList<Entry> Entries { get; private set; }

        public IList<CheckPromotion> Promos { get; private set; }

        public TransactionHeader TrnHeader { get; private set; }


        public CloseCheckRequest(string id, AlroLix.WebReference.RemoveDetail03 removedDtl,
            IList<CheckComp> comps, IList<Entry> entries, IList<CheckPromotion> promos, 
            TransactionHeader trnHeader) : base(id)
        {
            RemovedDtl = removedDtl;
            Comps = comps;
            Entries = entries;
            Promos = promos;
            TrnHeader = trnHeader;
        }
    }


    public class PaymentRequest : IRequest
    {
        public readonly int TenderId;
        public readonly decimal Amount;
        public readonly OperationType OperationType;

        /// <summary>
        /// Set only by the constructor from an int, so CheckId always has a value.
        /// </summary>
        public int? CheckId { get; private set; }

        /// <summary>
        /// Null when the caller passed no employee, which the handler uses for id 0.
        /// </summary>
        public int? EmployeeId { get; private set; }


        public PaymentRequest(decimal amount, int tenderId, OperationType operationType, 
            int checkId, int? employeeId)
        {
            Amount = amount;
            TenderId = tenderId;
            OperationType = operationType;

            CheckId = checkId;
            EmployeeId = employeeId;
        }


        public override string ToString()
        {
            return string.Format("PaymentRequest[amount:{0}, tenderId:{1}, operationType:{2}, checkId:{3}, employeeId:{4}",
                                 Amount, TenderId, OperationType, CheckId, EmployeeId);
        }
    }


    /// <summary>
    /// Carries only the removed detail in addition to the id.
    /// </summary>
    public class RemoveEntryRequest : BasicRequest
    {
        public AlroLix.WebReference.RemoveDetail03 RemovedDtl { get; private set; }

        public RemoveEntryRequest(string id, AlroLix.WebReference.RemoveDetail03 removedDtl) : base(id)
        {
            RemovedDtl = removedDtl;
        }
    }


    public class ConfirmationRequest : BasicRequest
    {
        public ICollection<MsgDetail> MsgDetails { get; private set; }

        /// <summary>
        /// Filled from the constructor's originalAction parameter, which comes after originalMsgId
        /// in the parameter order.
        /// </summary>
        public string OriginalActCode { get; private set; }
        public string OriginalMsgId { get; private set; }

        /// <summary>
        /// Unlike the other fields, Timeout has a public setter and can change after construction.
        /// </summary>
        public int Timeout { get; set; }

        public ConfirmationRequest(string id, string originalMsgId, string originalAction, ICollection<MsgDetail> msgDtl,
            int timeout) : base(id)
        {
            MsgDetails = msgDtl;
            OriginalActCode = originalAction;
            OriginalMsgId = originalMsgId;

            Timeout = timeout;
        }
    }
}
