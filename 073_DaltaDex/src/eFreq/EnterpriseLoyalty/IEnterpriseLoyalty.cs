using System.Collections.Generic;

namespace DaltaDex.eFreq.EnterpriseLoyalty
{
    /// <summary>
    /// The back-office Enterprise Loyalty object the FOH reaches over remoting
    /// ("DaltaDex.IEnterpriseLoyalty.rem" on port 8899).
    /// </summary>
    public interface IEnterpriseLoyalty
    {
        bool Ping();
        bool IsCardSeriesAndRangeValid(string cardNumber);
        string ReportEFreqMember(string cardNumber);
        ELTxAssignResponse AssignCard(eFreqTransactionData transactionData);
        void AcceptRewards(eFreqTransactionData transactionData, IList<ELAcceptedReward> acceptedRewards, IList<ELRejectedReward> rejectedRewards);
        void Close(eFreqTransactionData transactionData);
        void Delete(eFreqTransactionData transactionData);
    }
}
