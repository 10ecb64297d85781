using System;

namespace PrivoZo.Core
{
    /// <summary>
    /// Class to define UPI field constants.
    /// </summary>
    [Obsolete("Refer to the SDK document.")]
    public class UpiField
    {
        /// <summary>
        /// Authorization amount
        /// </summary>
        public const string Amount = "AMT";

        /// <summary>
        /// Approval code
        /// </summary>
        public const string Approval = "APP";

        /// <summary>
        /// Amount that was authorized
        /// </summary>
        public const string AuthAmount = "AUT";

        /// <summary>
        /// Zip code and street number associated with the credit card number
        /// </summary>
        public const string AddressVerification = "AVS";

        /// <summary>
        /// Credit card number
        /// </summary>
        public const string CardNumber = "CARD";

        /// <summary>
        /// Total value of credits by card type
        /// </summary>
        public const string CreditAmount = "CRED";

        /// <summary>
        /// Total number of credit transactions in batch
        /// </summary>
        public const string CreditTxnsCount = "CRED#";

        /// <summary>
        /// Total value of transactions of this card type
        /// </summary>
        public const string CreditTxnsTotal = "CRED$";

        /// <summary>
        /// Total number of credit transactions in batch
        /// </summary>
        public const string CreditTxnsCount2 = "CREDNUM";

        /// <summary>
        /// Total value of transactions of this card type
        /// </summary>
        public const string CreditTxnsTotal2 = "CREDAMT";

        /// <summary>
        /// Credit card security code is also known as a CVV2
        /// </summary>
        public const string IssueNumber = "CVV";

        /// <summary>
        /// Card verification value
        /// </summary>
        public const string CVV = "CVV2";

        /// <summary>
        /// Decline code
        /// </summary>
        public const string Decline = "DEC";

        /// <summary>
        /// Driver's license number and type, name, and date of birth
        /// </summary>
        public const string DriversLicense = "DL";

        /// <summary>
        /// Error message string
        /// </summary>
        public const string Error = "ERR";

        /// <summary>
        /// Card expiration date
        /// </summary>
        public const string Expiration = "EXP";

        /// <summary>
        /// Index number of processor
        /// </summary>
        public const string ProcIndex = "IDX";

        /// <summary>
        /// Language
        /// </summary>
        public const string Language = "LANG";

        /// <summary>
        /// MICR number from check
        /// </summary>
        public const string CheckMICRNumber = "MICR";

        /// <summary>
        /// Message data type
        /// </summary>
        public const string MessageType = "MSG";

        /// <summary>
        /// Flag to not capture transaction - also called referral or suspense batch
        /// </summary>
        public const string NoCaptureFlag = "NOC";

        /// <summary>
        /// Credit card payment services data
        /// </summary>
        public const string PaymentServicesData = "PSD";

        /// <summary>
        /// Total number of sales transactions in batch
        /// </summary>
        public const string SalesTxnsCount = "SALE#";

        /// <summary>
        /// Total dollar value of transactions of this card type
        /// </summary>
        public const string SalesTxnsTotal = "SALE$";

        /// <summary>
        /// Total number of sales transactions in batch
        /// </summary>
        public const string SalesTxnsCount2 = "SALENUM";

        /// <summary>
        /// Total dollar value of transactions of this card type
        /// </summary>
        public const string SalesTxnsTotal2 = "SALEAMT";

        /// <summary>
        /// Card start date.  Several formats are in use, check with your UPI guide.
        /// </summary>
        /// <remarks>
        /// First and second characters: Month of the start of the card validity period, in the format MM. For example, September is represented by 09.
        /// Third and fourth characters: Year of the issuance of the card, in the format YY. For example, 1996 is represented by 96.
        /// </remarks>
        public const string StartDate = "SDT";

        /// <summary>
        /// Semicolon delimited string of merchant_id;terminal_id(same as TRM from request);batch_number
        /// </summary>
        public const string SettlementId = "SID";

        /// <summary>
        /// Social security number
        /// </summary>
        public const string SocialSecurityNumber = "SS";

        /// <summary>
        /// Success message string
        /// </summary>
        public const string Success = "SUC";

        /// <summary>
        /// Telephone number
        /// </summary>
        public const string TelephoneNumber = "TEL";

        /// <summary>
        /// Transaction ID
        /// </summary>
        public const string TransactionId = "TID";

        /// <summary>
        /// Tip amount
        /// </summary>
        public const string Tip = "TIP";

        /// <summary>
        /// Encrypted track 1 of the card
        /// </summary>
        public const string Track1 = "TRK1";

        /// <summary>
        /// Encrypted track 2 or all track data from a misread card
        /// </summary>
        public const string Track2 = "TRK2";

        /// <summary>
        /// Encrypted track 3 of the card
        /// </summary>
        public const string Track3 = "TRK3";

        /// <summary>
        /// Terminal number used for unusual terminal setups that require a specific terminal number
        /// </summary>
        public const string TerminalNumber = "TRM";

        /// <summary>
        /// Transaction date in yymmdd format
        /// </summary>
        public const string TransactionDate = "TXD";

        /// <summary>
        /// Transaction type
        /// </summary>
        public const string TransactionType = "TXT";

        /// <summary>
        /// Text to be printed on transaction voucher
        /// </summary>
        public const string VoucherPrintData = "VPD";

        /// <summary>
        /// Request date in mmddyyyy format
        /// </summary>
        public const string RequestDate = "DATE";

        /// <summary>
        /// Request time in hh:mm:ss format
        /// </summary>
        public const string RequestTime = "TIME";
        /// <summary>
        /// Field names with no summary are used as XML element names as written.
        /// </summary>
        public const string RFID = "RFID";
        /// <summary>
        /// EMV voucher print data.
        /// </summary>
        public const string EMVVoucherPrintData = "EMVVPD";
        /// <summary>
        /// Transaction amount.
        /// </summary>
        public const string XACTAMT = "XACTAMT";
        /// <summary>
        /// Original amount.
        /// </summary>
        public const string ORIGAMT = "ORIGAMT";
        /// <summary>
        /// Card balance.
        /// </summary>
        public const string CARDBAL = "CARDBAL";
        /// <summary>
        /// Action field.
        /// </summary>
        public const string ACTION = "ACTION";
        /// <summary>
        /// Guest name.
        /// </summary>
        public const string GuestName = "GNAME";
        /// <summary>
        /// Check Number
        /// </summary>
        public const string CheckNum = "CHKNR";
        /// <summary>
        /// Table Number
        /// </summary>
        public const string TableNum = "TBLNR";
        /// <summary>
        /// Employee ID Number (EMPNR)
        /// </summary>
        public const string EmpNum = "EMPNR";
        /// <summary>
        /// RVC Number (RVCNR)
        /// </summary>
        public const string RvcNum = "RVCNR";
        /// <summary>
        /// RVC Name 
        /// </summary>
        public const string RvcName = "RVCNM";
        /// <summary>
        /// CP approval field.
        /// </summary>
        public const string CPAPP = "CPAPP";
        /// <summary>
        /// CP cryptogram field.
        /// </summary>
        public const string CPCryptogram = "CPCRYPT";
        /// <summary>
        /// Tax amount.
        /// </summary>
        public const string tax = "TAX";
        /// <summary>
        /// CP trace number.
        /// </summary>
        public const string CPTraceNum = "TRACE";
        /// <summary>
        /// Extra data field.
        /// </summary>
        public const string Xtra = "XTRA";
        /// <summary>
        /// CP reader id.
        /// </summary>
        public const string CPReaderId = "CPRID";
        /// <summary>
        /// Card input method.
        /// </summary>
        public const string InputMethod = "INPUT";
        /// <summary>
        /// Currency.
        /// </summary>
        public const string Currency = "CRCY";
        /// <summary>
        /// Card name.
        /// </summary>
        public const string CardName = "CARDNM";
        /// <summary>
        /// Front-of-house version.
        /// </summary>
        public const string FOHVersion = "FOHVER";
        /// <summary>
        /// Wait id.
        /// </summary>
        public const string WaitId = "WAITID";
        /// <summary>
        /// Next field.
        /// </summary>
        public const string Next = "NEXT";
        /// <summary>
        /// Name of the root XML element of every message.
        /// </summary>
        public const string ROOTELEMENT = "ALOHANETUPI";
        public const string UnitNumber = "UNITNUM";
        /// <summary>
        /// Number of cards.
        /// </summary>
        public const string NumCards= "NUMCARDS";
        /// <summary>
        /// Card number field.
        /// </summary>
        public const string RedfinedCardNumber = "XRCARD";
        /// <summary>
        /// The constant's name does not match its value, SPOOLING. Always use the value.
        /// </summary>
        public const string STANDALONG = "SPOOLING";

        /// <summary>
        /// Gift card type.
        /// </summary>
        public const string GCCardType = "GCTYPE";
        /// <summary>
        /// Open-value gift card field.
        /// </summary>
        public const string GCOpenVlaue = "OPENVALGC";
        /// <summary>
        /// Pre-denominated gift card field.
        /// </summary>
        public const string GCPreDenominated = "PREDENMGC";
    }
}
