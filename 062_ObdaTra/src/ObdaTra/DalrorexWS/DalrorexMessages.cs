// Message types of the DalrorexWS web reference (generated from its WSDL beside the proxy) that
// its files do not declare: the replies its callers read, and the completed-event arguments
// of its async calls.
namespace ObdaTra.DalrorexWS {
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Reply body read by XmlSerializer. Its three values travel as XML attributes on one element,
    /// not as child elements.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://CMP10UGI.org/PlayerDemographInfo.xsd")]
    public class PlayerResponse {
        /// <summary>
        /// An enum attribute is written and read as the member's name. A name in the XML that
        /// matches no member makes deserialization fail.
        /// </summary>
        [XmlAttribute]
        public ResponseType responseType { get; set; }

        /// <summary>
        /// This is a value-type attribute, so when the attribute is absent from the reply the
        /// property keeps its default of 0.
        /// </summary>
        [XmlAttribute]
        public int responseNo { get; set; }

        /// <summary>
        /// An absent attribute leaves this null.
        /// </summary>
        [XmlAttribute]
        public string responseMessage { get; set; }
    }

    /// <summary>
    /// Wrapper whose only content is the nested Response element; when that element is missing,
    /// Response stays null.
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
        /// Because it is nullable with IsNullable=true, an element marked xsi:nil reads as null
        /// instead of failing to parse, and a null value is written as a nil element rather than
        /// left out.
        /// </summary>
        [XmlElement(IsNullable=true)]
        public int? StatusCode { get; set; }

        /// <summary>
        /// A missing element leaves null, while an empty element gives an empty string.
        /// </summary>
        public string Status { get; set; }
    }

    /// <summary>
    /// Open-awards reply: a list of awards plus a status block, both child elements under the
    /// namespace set on the type.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://CMP12UGI.org/")]
    public class PlayerOpenAwardResponse {
        /// <summary>
        /// Serialized as a wrapper element holding one element per award. A missing wrapper leaves
        /// the array null, while an empty wrapper yields an empty array.
        /// </summary>
        public PlayerAward[] AwardRespList { get; set; }

        public StatusMessage StatusMsgs { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://CMP12UGI.org/")]
    public class PlayerAward {
        /// <summary>
        /// A missing element reads as 0, which cannot be told apart from a real zero.
        /// </summary>
        public int TransactionId { get; set; }

        public string PrizeCode { get; set; }

        /// <summary>
        /// Decimal keeps the prize value exact in base ten: 12.10 stays 12.10, with none of the
        /// binary rounding a double would bring.
        /// </summary>
        public decimal PrizeValue { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://CMP12UGI.org/")]
    public class StatusMessage {
        /// <summary>
        /// Unlike Response.StatusCode, this code is not nullable, so a missing code reads as null
        /// there but as 0 here.
        /// </summary>
        public int StatusCode { get; set; }

        public string StatusMsg { get; set; }
    }

    public partial class AuthorizeCompPrizeCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Raw reply values of the completed call, held by reference. The array is not copied, so
        /// later changes to it show through Result.
        /// </summary>
        private object[] results;

        /// <summary>
        /// Because the constructor is internal, only code in this assembly can create these
        /// arguments. The base stores exception as Error, cancelled as Cancelled and userState as
        /// UserState.
        /// </summary>
        internal AuthorizeCompPrizeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                // Throws before any value is read: a TargetInvocationException wrapping Error when
                // the call failed, otherwise an InvalidOperationException when it was cancelled.
                this.RaiseExceptionIfNecessary();
                // Unboxes slot 0 as bool. A null there throws NullReferenceException, and a boxed
                // value of any other type throws InvalidCastException.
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
                // Unboxing must match the boxed type exactly, so a boxed int 5 in slot 0 throws
                // InvalidCastException here instead of becoming 5.0.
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
                // Only slot 0 is read; any further values in the array are ignored.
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

        /// <summary>
        /// Nothing is cached: every read checks Error and Cancelled again and unboxes slot 0 again.
        /// </summary>
        public double Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((double)(this.results[0]));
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
                // This is a reference cast, so a null in slot 0 returns null instead of throwing.
                // A DataSet result can therefore be null even when the call succeeded.
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }

    public partial class GetOpenAwardsbyListCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetOpenAwardsbyListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public PlayerOpenAwardResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Casts to the reply type declared above. A null slot yields null, and an object
                // of another type throws InvalidCastException.
                return ((PlayerOpenAwardResponse)(this.results[0]));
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
                // Returns the same DataSet object the array holds, so changes one handler makes to
                // its tables are seen by any other reader of this event.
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
                // An empty results array throws IndexOutOfRangeException here, but only after the
                // error and cancel checks pass.
                return ((System.Data.DataSet)(this.results[0]));
            }
        }
    }

    public partial class GetPointsConvRateCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal GetPointsConvRateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public double Result {
            get {
                this.RaiseExceptionIfNecessary();
                // The rate comes back as a double, so a rate such as 0.1 is held only
                // approximately.
                return ((double)(this.results[0]));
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
                // When Error or Cancelled is set, reading Result throws instead of returning
                // false.
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class RedeemCompsPosCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        /// <summary>
        /// The userState passed to the base lets a Completed handler match this completion to the
        /// call that started it when several calls are in flight.
        /// </summary>
        internal RedeemCompsPosCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class RedeemFreeParkingCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal RedeemFreeParkingCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public RedeemParkingStatus Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Returns the parking reply; both the reply and its nested Response can be null.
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
                // Cancellation is reported only when Error is null; an error is always thrown
                // first.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class RedeemPromoCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        /// <summary>
        /// The constructor does no checks, so a null results array is accepted here and fails only
        /// when Result is read.
        /// </summary>
        internal RedeemPromoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class RedeemPromoPrizeCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal RedeemPromoPrizeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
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
                // Inside a Completed handler, checking Error and Cancelled before this line avoids
                // the throw.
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
                // No conversion is attempted, so a boxed 1 throws rather than reading as true.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class SettleAwardCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal SettleAwardCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public decimal Result {
            get {
                this.RaiseExceptionIfNecessary();
                // The slot must hold a boxed decimal. A boxed double such as 2.5 throws
                // InvalidCastException even though the value would fit.
                return ((decimal)(this.results[0]));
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
                // Each read repeats the checks, so the same exception is thrown on every access
                // after a failed call.
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class VoidAwardsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal VoidAwardsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            // Keeps the caller's array as it is; Result is the only member that reads it.
            this.results = results;
        }

        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

}
