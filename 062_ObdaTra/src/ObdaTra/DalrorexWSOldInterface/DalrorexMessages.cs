// Message types of the DalrorexWSOldInterface web reference (generated from its WSDL beside the proxy) that
// its files do not declare: the replies its callers read, and the completed-event arguments
// of its async calls.
namespace ObdaTra.DalrorexWSOldInterface {
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Attribute-only reply: XmlSerializer maps each property below to an attribute of the one
    /// element, not to a child element.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://CMP10UGI.org/PlayerDemographInfo.xsd")]
    public class PlayerResponse {
        [XmlAttribute]
        public ResponseType responseType { get; set; }

        /// <summary>
        /// A missing attribute leaves 0, and a value that is not an integer makes deserialization
        /// throw.
        /// </summary>
        [XmlAttribute]
        public int responseNo { get; set; }

        /// <summary>
        /// A missing message attribute stays null, and an empty one reads as an empty string.
        /// </summary>
        [XmlAttribute]
        public string responseMessage { get; set; }
    }

    /// <summary>
    /// Holds only the nested Response; a reply element with no Response child leaves that property
    /// null.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://CMP12UGI.org/")]
    public class RedeemParkingStatus {
        public Response Response { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://CMP12UGI.org/")]
    public class Response {
        /// <summary>
        /// IsNullable=true lets the code be sent and read as an xsi:nil element, which maps to
        /// null. The property is also null when there is no code element at all.
        /// </summary>
        [XmlElement(IsNullable=true)]
        public int? StatusCode { get; set; }

        /// <summary>
        /// Text status beside the numeric code; an absent element gives null.
        /// </summary>
        public string Status { get; set; }
    }

    public partial class AdjustPromoCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Raw values of the completed call. The array reference is kept as given, not copied, and
        /// Result reads its first element.
        /// </summary>
        private object[] results;

        /// <summary>
        /// Code outside this assembly cannot create these arguments. The base keeps exception,
        /// cancelled and userState as Error, Cancelled and UserState.
        /// </summary>
        internal AdjustPromoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                // Throws a TargetInvocationException wrapping Error when the call failed,
                // otherwise an InvalidOperationException when it was cancelled. It returns
                // normally only when neither is set.
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class AdjustStubsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal AdjustStubsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Unboxes the flag in slot 0. A null throws NullReferenceException, and a boxed
                // value of another type throws InvalidCastException.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class AuthorizeCompPrizeCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 holds the service reply boxed as object; the typed view exists only in Result.
        /// </summary>
        private object[] results;

        internal AuthorizeCompPrizeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // A bool property cannot report a missing value, so a null slot ends in an
                // exception, not false.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class AuthorizePromoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal AuthorizePromoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Each read of Result runs the error and cancel check again, so a failed call
                // throws on every access, not just the first.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class ChangePINCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal ChangePINCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            // Stores the array only; its length and contents are not checked until Result is read.
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class CreditCompsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal CreditCompsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public double Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Unboxing to double needs a boxed double exactly, so a boxed int 7 in slot 0
                // throws InvalidCastException instead of reading as 7.0.
                return ((double)(this.results[0]));
            }
        }
    }

    public partial class CreditPointsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal CreditPointsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                // A boxed long or short in slot 0 throws InvalidCastException, since unboxing does
                // not widen or narrow.
                return ((int)(this.results[0]));
            }
        }
    }

    public partial class CreditPromoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal CreditPromoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public double Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Amounts such as 0.1 are held only approximately in binary floating point.
                return ((double)(this.results[0]));
            }
        }
    }

    public partial class DebitPointsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        /// <summary>
        /// A non-null exception given here makes every later Result read throw.
        /// </summary>
        internal DebitPointsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Same unboxing rule as CreditPoints: only a boxed int reads back, and the value
                // is returned as is, with no range check.
                return ((int)(this.results[0]));
            }
        }
    }

    public partial class GetAuthorizedAmountCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetAuthorizedAmountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                // This is a reference cast, so a null in slot 0 returns null without throwing. A
                // successful call can still yield a null DataSet.
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }

    public partial class GetCreditInfoCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 carries the reply as a string object or null.
        /// </summary>
        private object[] results;

        internal GetCreditInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                // The string is passed through unparsed. A null slot gives null, and a non-string
                // object throws InvalidCastException.
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetGamingActivityCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetGamingActivityCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Returns the DataSet object held in the array, not a copy, so edits to its tables
                // are seen by anyone else reading this event.
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }

    public partial class GetKioskPrizesCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetKioskPrizesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                // An empty results array makes this line throw IndexOutOfRangeException, but only
                // after the error and cancel checks pass.
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }

    public partial class GetOpenCompDetailsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        /// <summary>
        /// userState is handed to the base so a Completed handler can tell concurrent calls of this
        /// operation apart, using the token given when each call began.
        /// </summary>
        internal GetOpenCompDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }

    public partial class GetOpenPromoDetailsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetOpenPromoDetailsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                // A DataSet of any schema passes, because the cast checks only the type.
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }

    public partial class GetPlayerAcctBalanceCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetPlayerAcctBalanceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Each access reads slot 0 again, so it returns whatever the array holds at that
                // moment.
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }

    public partial class GetPlayerInfoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetPlayerInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                // An object of another type in slot 0, such as a string, throws
                // InvalidCastException.
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }

    public partial class GetPlayerRatingsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetPlayerRatingsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Data.DataSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                // An empty DataSet is returned as is; of the other slot values, only an object
                // that is not a DataSet throws.
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }

    public partial class GetPointsConvRateCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Same three base values as every completion here: Error, Cancelled and UserState, which
        /// handlers read before Result.
        /// </summary>
        private object[] results;

        internal GetPointsConvRateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public double Result {
            get {
                this.RaiseExceptionIfNecessary();
                // A boxed decimal in slot 0 throws InvalidCastException instead of being converted
                // to double.
                return ((double)(this.results[0]));
            }
        }
    }

    public partial class GetSlotBuyinCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetSlotBuyinCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Returns the reply text as received, with no parsing; an empty string comes back
                // as an empty string.
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetTableAccountingInfoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetTableAccountingInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Null is allowed and returned, so callers see null rather than an empty string
                // for a null slot.
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetTableBuyinCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetTableBuyinCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                // As with GetSlotBuyin, the text is handed back unchanged, and any structure
                // inside it is left to the caller.
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetTaxDocsByDateCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetTaxDocsByDateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Only slot 0 is read, so any further reply values are ignored.
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetTaxDocsByEmpCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetTaxDocsByEmpCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                // Cancelled is checked only when Error is null, so a call that both failed and was
                // cancelled throws the wrapped error.
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class RedeemCompsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal RedeemCompsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Reading this in a Completed handler without first checking Error and Cancelled
                // lets the getter's exception escape the handler.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class RedeemCompsPosCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal RedeemCompsPosCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // No conversion is tried: a boxed 1 or the string "true" throws
                // InvalidCastException instead of reading as true.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class RedeemFreeParkingCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 holds the reply object itself, not a boxed value, so the read involves no
        /// unboxing.
        /// </summary>
        private object[] results;

        internal RedeemFreeParkingCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public RedeemParkingStatus Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Both the parking reply and its nested Response may be null, and
                // Response.StatusCode is nullable as well.
                return ((RedeemParkingStatus)(this.results[0]));
            }
        }
    }

    public partial class RedeemPointPrizeCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal RedeemPointPrizeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Only a boxed bool reads back; anything else in slot 0 throws.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class RedeemPromoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal RedeemPromoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Every completion in this file follows the same order: error first, then
                // cancellation, then the cast of slot 0.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class RedeemPromoPrizeCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal RedeemPromoPrizeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            // A null results array is accepted here and fails only when Result indexes it.
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class RedeemPromos2PosCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal RedeemPromos2PosCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Reads the same way as RedeemPromosPos below: the checks, then the flag in slot
                // 0.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class RedeemPromosPosCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal RedeemPromosPosCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // A false value is returned normally; for a well-formed reply, only the error and
                // cancel checks make Result throw.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class RegisterNewPatronCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal RegisterNewPatronCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Reads slot 0 as bool after the checks; a null or a boxed value of another type
                // throws instead of reading as false.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class SettleCompCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Slot 0 is expected to carry a boxed decimal, but its type is checked only when Result is
        /// read.
        /// </summary>
        private object[] results;

        internal SettleCompCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public decimal Result {
            get {
                this.RaiseExceptionIfNecessary();
                // A decimal result stays exact in base ten, so a settled 10.05 stays 10.05 with no
                // binary rounding.
                return ((decimal)(this.results[0]));
            }
        }
    }

    public partial class SettlePromo2CompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal SettlePromo2CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public decimal Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Unboxing to decimal needs a boxed decimal, so a boxed double 10.05 throws
                // InvalidCastException even though it could be converted.
                return ((decimal)(this.results[0]));
            }
        }
    }

    public partial class SettlePromoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal SettlePromoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public decimal Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Same decimal read as SettlePromo2; the two classes differ only in name.
                return ((decimal)(this.results[0]));
            }
        }
    }

    public partial class UpdatePlayerInfoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal UpdatePlayerInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // As with the other bool results, a missing value cannot surface as false.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class ValidatePINCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal ValidatePINCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Unboxes the flag only after the error and cancel checks pass; a cancelled call
                // throws InvalidOperationException here.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class VoidAwardSettlementCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal VoidAwardSettlementCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Reads the first array element as bool; an empty array throws
                // IndexOutOfRangeException.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class VoidAwardsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal VoidAwardsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Follows the same check-then-unbox order as every class above.
                return ((bool)(this.results[0]));
            }
        }
    }

}
