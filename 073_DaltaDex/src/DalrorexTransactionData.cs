/*
 * Serializable bundle for a card transaction: card and transaction numbers, amount, points, entry
 * and comp IDs, usage flags, the FOH data and the customer record.
 */
using System;

namespace DaltaDex
{

    [Serializable]
    public class DalrorexTransactionData
    {
        public string CardNumber;
        public string TransactionNumber;
        public Double Amount;
        public int PointsQuantity;
        public int EntryId;
        public int CompId;

        public Boolean UseVoucherSlip;
        public TransactionCodeType TranCodeType;
        public Boolean UseOpenAwards;


        public AlohaFOHDataForDalrorex FohData;

        public DalrorexCustomer DalrorexCustomerData;
    }
    
}
