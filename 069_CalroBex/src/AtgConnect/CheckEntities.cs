using System;
using System.Collections.Generic;

namespace AtgConnect
{
    /// <summary>
    /// A payment on a check, as the POS reports it.
    /// </summary>
    [Serializable]
    public class Payment
    {
        /// <summary>
        /// The authorization state of a payment (AUTH_CODE), cast from the number the POS stores.
        /// </summary>
        public enum AuthType
        {
            TransactionPending,
            A_AUTH,
            A_FAUTH_AUTH,
            A_VALIDATED,
            A_RXVPTA
        }

        public long Id { get; set; }
        public double Amount { get; set; }
        public double AmountFc { get; set; }
        public double Arbalance { get; set; }
        public string Arprintdata { get; set; }
        public string ArReference { get; set; }
        public string Auth { get; set; }
        public double Authamount { get; set; }
        public AuthType AuthCode { get; set; }
        public string AuthReason { get; set; }
        public string CashcardCardId { get; set; }
        public int CashcardDeviceId { get; set; }
        public bool Complete { get; set; }
        public string Exp { get; set; }
        public double Gcamount { get; set; }
        public double Gcredeem { get; set; }
        public string Gctype { get; set; }
        public int HouseId { get; set; }
        public string Ident { get; set; }
        public int LastTransactionType { get; set; }
        public int MgrNumber { get; set; }
        public string Name { get; set; }
        public double Nr { get; set; }
        public int PmsId { get; set; }
        public int RefId { get; set; }
        public bool Settled { get; set; }
        public double Surcharge { get; set; }
        public int Termid { get; set; }
        public int Time { get; set; }
        public double Tip { get; set; }
        public double TipFc { get; set; }
        public string Trackinfo { get; set; }
        public int TenderId { get; set; }
        public Tender Tender { get; set; }
    }

    /// <summary>
    /// The manager who approves a function, identified by id, password or magcard.
    /// </summary>
    [Serializable]
    public class ManagerInfo
    {
        public int Id { get; set; }
        public string Password { get; set; }
        public string Magcard { get; set; }
    }

    [Serializable]
    public class Seat
    {
        public int SeatId { get; set; }
        public double SeatAdditionalCharge { get; set; }
        public double SeatDiscount { get; set; }
        public double SeatGratuity { get; set; }
        public double SeatOrderModeCharge { get; set; }
        public double SeatSecondaryTax { get; set; }
        public double SeatSubtotal { get; set; }
        public double SeatSurcharge { get; set; }
        public double SeatTax { get; set; }
        public double SeatTotal { get; set; }
    }

    [Serializable]
    public class TippablePayment
    {
        public int PaymentId { get; set; }
        public int CheckId { get; set; }
        public int TenderId { get; set; }
        public string CardTypeName { get; set; }
        public string MaskedCCNumber { get; set; }
        public double Amount { get; set; }
        public double Tip { get; set; }
        public string CustomerName { get; set; }
        public DateTime PaymentTime { get; set; }
    }

    /// <summary>
    /// What a table holds, fetched in one call: the employees are filled only when asked for
    /// (QueriedEmployees), and so is HasHeldEntries (QueriedHasHeldEntries).
    /// </summary>
    [Serializable]
    public class TableOpsInfoBundle
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int TableDefId { get; set; }
        public int GuestCount { get; set; }
        public bool QueriedEmployees { get; set; }
        public IEmployeeOps EmployeeFrom { get; set; }
        public IEmployeeOps EmployeeTo { get; set; }
        public bool QueriedHasHeldEntries { get; set; }
        public bool HasHeldEntries { get; set; }
    }

    /// <summary>
    /// One value saved with a check under a key, or to be restored from it. Data holds the value
    /// in the type DataType names; the string form (current culture, as the single-value
    /// SaveTrans/RestoreTrans write and read it) is what the POS stores.
    /// </summary>
    [Serializable]
    public class TransDataItem
    {
        public TransDataItem()
        {
        }

        public TransDataItem(string key, TransDataItemType dataType, object data)
        {
            Key = key;
            DataType = dataType;
            Data = data;
        }

        public string Key { get; set; }
        public TransDataItemType DataType { get; set; }
        public object Data { get; set; }
        /// <summary>Set by a restore: whether the key held a value.</summary>
        public bool WasFound { get; set; }

        public int IntValue()
        {
            return Convert.ToInt32(Data);
        }

        public bool BoolValue()
        {
            return Convert.ToBoolean(Data);
        }

        public double DoubleValue()
        {
            return Convert.ToDouble(Data);
        }

        public DateTime? DateTimeValue()
        {
            if (Data == null || (Data is string && ((string)Data).Length == 0))
            {
                return null;
            }
            return Convert.ToDateTime(Data);
        }

        /// <summary>
        /// The value as the POS stores it; a null value gives null.
        /// </summary>
        public string StringValue()
        {
            if (Data == null)
            {
                return null;
            }
            return Convert.ToString(Data);
        }

        /// <summary>
        /// Sets Data from the stored string, converted to the type DataType names. A null or empty
        /// string leaves a non-string item without a value (null).
        /// </summary>
        public void SetData(string value)
        {
            switch (DataType)
            {
                case TransDataItemType.String:
                case TransDataItemType.LongString:
                    Data = value;
                    return;
            }
            if (string.IsNullOrEmpty(value))
            {
                Data = null;
                return;
            }
            switch (DataType)
            {
                case TransDataItemType.Int:
                    Data = Convert.ToInt32(value);
                    break;
                case TransDataItemType.Bool:
                    Data = Convert.ToBoolean(value);
                    break;
                case TransDataItemType.Double:
                    Data = Convert.ToDouble(value);
                    break;
                case TransDataItemType.DateTime:
                    Data = Convert.ToDateTime(value);
                    break;
                default:
                    Data = value;
                    break;
            }
        }
    }

    /// <summary>
    /// A card swipe as the POS passes it to a magcard interceptor.
    /// </summary>
    [Serializable]
    public class MagcardData
    {
        public string AccountNumber { get; set; }
        public string CustomerName { get; set; }
        public string ExpirationDate { get; set; }
        public string Track1Info { get; set; }
        public string Track2Info { get; set; }
        public string Track3Info { get; set; }
        public string RawMagcardData { get; set; }
    }
}
