namespace VelroTec
{
    /// <summary>
    /// Holds only static values shared by the offline queue, receipt files and configuration
    /// lookups.
    /// </summary>
    public class SmartFuelConstants
    {
        // Only use private constructor so we can't instantiate. Do not use "static"
        // keyword which allows instantiation but of a nasty CA code analysis warning
        // about "empty default constructor" that we can't suppress from declaration source.
        private SmartFuelConstants() {}

        /// <summary>
        /// Suffixes are given without the dot; callers build names as "{SfTransactionId}.{suffix}".
        /// </summary>
        public static readonly string RequestFileSuffix = "req";
        public static readonly string ReceiptFileSuffix = "xml";
        public static readonly string TxnFileSuffix = "txn";
        /// <summary>
        /// A queued request whose checksum fails is renamed to this suffix so the queue scan, which
        /// only matches the request suffix, skips it.
        /// </summary>
        public static readonly string BadChecksumRequestFileSuffix = "bad";
        public static readonly string Smartfuel = "Smartfuel";
        public static readonly string SFTXNID = "SFTXNID";

        // By marking an item (live or voided) with "state = SFSTATE_PROCESSED", 
        // we remove it from the inclusion the subsequent fuel rebate or receipt 
        // processing.
        public static readonly string SmartfuelState = "SFSTATE";
        public static readonly string SmartfuelStateProcessed = "PROCESSED";
        public static readonly string ValueMealMarkerCategoryKey = "ValueMealMarkerCategory";
        /// <summary>
        /// The captured group holds only digits, so the number it yields is never negative.
        /// </summary>
        public static readonly string SmartFuelOpenItemTextPattern = @"SF:([0-9]+)";

        /// <summary>
        /// Printed in place of the server's message whenever a request is queued instead of
        /// authorised.
        /// </summary>
        public static readonly string OfflineStatusMessage = "<PRINTCENTERED>Smart Fuel: Your discount will be " +
              "</PRINTCENTERED><PRINTCENTERED>processed as soon as possible, </PRINTCENTERED><PRINTCENTERED>within 24 hours. Please retain </PRINTCENTERED>" +
              "<PRINTCENTERED>as proof of applicable discount.</PRINTCENTERED>";

        public static readonly string SmartFuelConfigSectionKey = "ZallenixSmartFuelLoyalty";
        public static readonly string OpenItemIdKey = "OpenItemId";
        /// <summary>
        /// Upper bound on items a request carries; extra items are dropped when the request is
        /// built.
        /// </summary>
        public static readonly int MaxDiscountItemCount = 99;
        public static readonly string BohAlohaRootKey = "BohAlohaRoot";


        // Directories for queued transactions and receipt data; the back-of-house
        // ones are relative to the path at setting "BohAlohaRoot".
        public static readonly string FohQueuedTransactionDir = "fohqueued";
        /// <summary>
        /// Forward slash is kept as given; Path.Combine joins it to the back-of-house root
        /// unchanged.
        /// </summary>
        public static readonly string BohDataReceiptDir = "data/sfrcpt";
        public static readonly string BohQueuedTransactionDir = "bohqueued";
    }
}
