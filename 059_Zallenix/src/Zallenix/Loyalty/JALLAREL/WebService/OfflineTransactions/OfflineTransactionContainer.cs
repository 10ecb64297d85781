/*
 * Top-level object of each saved JSON file: CheckId names the file, and SubmitOrder holds the
 * transaction to replay.
 */
using System;

namespace Zallenix.Loyalty.JALLAREL.WebService.OfflineTransactions
{
    [Serializable()]
    class OfflineTransactionContainer
    {
        public int CheckId { get; set; }
        public OfflineTransactionContainer(int checkId){ this.CheckId = checkId; }
        public OfflineSubmitOrderTransaction SubmitOrder { get; set; }
    }
}
