// Message types of the MemberLink web reference (generated from its WSDL beside MemberLinkWS)
// that the other halves of the reference do not declare: each request and result the proxy
// names, with the members its callers use, and the completed-event arguments of its async calls.
namespace ObdaTra.MemberLink_v14_5 {
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Declares no members of its own, so on the wire it carries only what its Request base
    /// serializes. The XML type name is this class's name, placed in the service namespace given by
    /// XmlType.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class ActivateNewCardRequest : Request {
    }

    /// <summary>
    /// Adds nothing to Request, so any data this call sends comes from the base class members
    /// alone.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class AddMemberProfileRequest : Request {
    }

    /// <summary>
    /// Another request with no members; a public read/write property added here would become a new
    /// element in the serialized body.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class AdjustCreditRequest : Request {
    }

    /// <summary>
    /// Assign-forgotten-card request holding two strings; a null string with this XmlElement setup
    /// is left out of the XML rather than sent as an empty element.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class AssignForgottenCardRequest : Request {
        /// <summary>
        /// Unqualified form writes the element without the service namespace, as a bare child of
        /// the request element; Qualified would put it in the type's namespace instead.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber { get; set; }
        /// <summary>
        /// Follows the same unqualified rule as cardNumber; a null claimID is omitted from the
        /// request.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string claimID { get; set; }
    }

    /// <summary>
    /// Result with the same two string elements as the request, filled from the response body
    /// during deserialization.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class AssignForgottenCardResult : Response {
        /// <summary>
        /// If the response has no cardNumber element, deserialization leaves this property null.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber { get; set; }
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string claimID { get; set; }
    }

    /// <summary>
    /// Neither the change-card request nor its result declares members of its own.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class ChangeCardNumberRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class ChangeCardNumberResult : Response {
    }

    /// <summary>
    /// The combine-account count request and result below are both empty shells beyond their base
    /// types.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class CombineAccountCountRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class CombineAccountCountResult : Response {
    }

    /// <summary>
    /// The get-children and get-parent requests carry no members; only the base Request content is
    /// sent.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class CombineAccountGetChildrenRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class CombineAccountGetParentRequest : Request {
    }

    /// <summary>
    /// The combine and uncombine operations use member-less request types like this one.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class CombineAccountRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class CombineAccountResult : Response {
    }

    /// <summary>
    /// New-card creation and deactivation requests add nothing to Request; their result types
    /// appear only as the typed Result of the completed-event classes further down.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class CreateNewCardRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class DeactivateNewCardRequest : Request {
    }

    /// <summary>
    /// Its class name, and so its XML type name, starts with a capital E, unlike eMailExistsRequest
    /// at the end of this namespace. The serializer uses the exact class name.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class EMailExistsAllRequest : Request {
    }

    /// <summary>
    /// Email check result holding the address as a string and a found flag.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class EMailExistsResult : Response {
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string eMailAddress { get; set; }
        /// <summary>
        /// A bool with no Specified companion, so a missing element deserializes as false, the same
        /// as an explicit false.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool EMailAddressExists { get; set; }
    }

    /// <summary>
    /// The bonus plan history request and result both declare no members.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetBonusPlanHistoryRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetBonusPlanHistoryResult : Response {
    }

    /// <summary>
    /// Standings request keyed only by card number.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetBonusPlanStandingsRequest : Request {
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetBonusPlanStandingsResult : Response {
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber { get; set; }
        /// <summary>
        /// Because XmlElement rather than XmlArray is applied, each item is written as its own
        /// repeated bonusPlanStanding element, with no wrapping element; a null array writes
        /// nothing.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public BonusPlanStanding[] bonusPlanStanding { get; set; }
    }

    /// <summary>
    /// Balance request keyed by card number alone.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetCardBalanceRequest : Request {
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetCardBalanceResult : Response {
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber { get; set; }
        /// <summary>
        /// A decimal without a Specified flag: when the response omits it, the value reads as 0. An
        /// absent cardBalance and a real balance of 0.00 therefore both give 0m.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal cardBalance { get; set; }
    }

    /// <summary>
    /// Card number lookups by email and by phone use member-less request types.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetCardNumberByEmailRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetCardNumberByPhoneRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetCardNumberByPhoneResult : Response {
    }

    /// <summary>
    /// Status request keyed by card number; the result below returns five flags for that card.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetCardStatusRequest : Request {
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber { get; set; }
    }

    /// <summary>
    /// Each of the five bool flags lacks a Specified companion, so each absent flag reads as false.
    /// For example, a response with only cardExists set to true yields accountActive,
    /// profileExists, requirePin and seriesActive all false.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetCardStatusResult : Response {
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber { get; set; }
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool accountActive { get; set; }
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool cardExists { get; set; }
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool profileExists { get; set; }
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool requirePin { get; set; }
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool seriesActive { get; set; }
    }

    /// <summary>
    /// Empty result type for the check-detail call.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetCheckDetailResult : Response {
    }

    /// <summary>
    /// The claim count request and its result carry no own members.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetClaimCountRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetClaimCountResult : Response {
    }

    /// <summary>
    /// The new-card status request and result are empty beyond their bases.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetCreateNewCardStatusRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetCreateNewCardStatusResult : Response {
    }

    /// <summary>
    /// Reading the defer-rewards setting takes a member-less request.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetDeferRewardsSettingRequest : Request {
    }

    /// <summary>
    /// Dynamic comp balance request, keyed by card number.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetDynamicCompBalanceRequest : Request {
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetDynamicCompBalanceResult : Response {
        /// <summary>
        /// Written only when cardBalanceSpecified is true. On deserialization, XmlSerializer sets
        /// that flag when the element is present.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal cardBalance { get; set; }
        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML. By the XmlSerializer naming convention,
        /// the flag decides whether cardBalance is written and records whether it was read. For
        /// example, a false flag with cardBalance 5 sends no cardBalance element at all.
        /// </summary>
        [XmlIgnore]
        public bool cardBalanceSpecified { get; set; }
    }

    /// <summary>
    /// Config request keyed by a numeric store ID.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetDynamicCompConfigRequest : Request {
        /// <summary>
        /// An int always serializes, so a storeID that was never assigned goes out as 0.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int storeID { get; set; }
    }

    /// <summary>
    /// Profile request keyed by card number; the result wraps a single profile element.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetMemberProfileRequest : Request {
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber { get; set; }
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetMemberProfileResult : Response {
        /// <summary>
        /// A complex element: a null profile is omitted on output, and the property stays null when
        /// the response carries no profile element.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public MemberProfile profile { get; set; }
    }

    /// <summary>
    /// The batch ID request and result below declare no members.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetNewCardBatchIDRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetNewCardBatchIDResult : Response {
    }

    /// <summary>
    /// The new-card list request and its result are empty shells.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetNewCardListRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetNewCardListResult : Response {
    }

    /// <summary>
    /// Stored-value history is requested with no members beyond Request.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class GetSVHistoryRequest : Request {
    }

    /// <summary>
    /// The opt-in and opt-out requests and results all add nothing to their base types.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class OptInRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class OptInResult : Response {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class OptOutRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class OptOutResult : Response {
    }

    /// <summary>
    /// Both phone-number-exists variants, single and all, use member-less requests and results.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class PhoneNumberExistsAllRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class PhoneNumberExistsAllResult : Response {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class PhoneNumberExistsRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class PhoneNumberExistsResult : Response {
    }

    /// <summary>
    /// Deposit request: cardNumber and activationID always serialize, while depositAmount goes out
    /// only when depositAmountSpecified is set.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class ProcessDynamicCompDepositRequest : Request {
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber { get; set; }
        /// <summary>
        /// An int with no Specified flag, so 0 is sent whenever it is left unassigned.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int activationID { get; set; }
        /// <summary>
        /// Paired with depositAmountSpecified below; assigning this property does not set that
        /// flag.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal depositAmount { get; set; }
        /// <summary>
        /// Must be set to true along with depositAmount. Otherwise an amount such as 12.50 is
        /// dropped from the request, and only the card number and activation ID are sent.
        /// </summary>
        [XmlIgnore]
        public bool depositAmountSpecified { get; set; }
    }

    /// <summary>
    /// Deposit result: depositAmount always reads back (0 if absent), while dynamicCompBalance has
    /// a Specified flag, so a missing balance can be told apart from a zero one.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class ProcessDynamicCompDepositResult : Response {
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string cardNumber { get; set; }
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal depositAmount { get; set; }
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal dynamicCompBalance { get; set; }
        /// <summary>
        /// True only when the response carried a dynamicCompBalance element; check it before
        /// relying on a balance of 0.
        /// </summary>
        [XmlIgnore]
        public bool dynamicCompBalanceSpecified { get; set; }
    }

    /// <summary>
    /// Setting the defer-rewards option uses a member-less request.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class SetDeferRewardsSettingRequest : Request {
    }

    /// <summary>
    /// The uncombine request adds nothing to Request.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class UnCombineAccountRequest : Request {
    }

    /// <summary>
    /// The profile update request declares no members here.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class UpdateMemberProfileRequest : Request {
    }

    /// <summary>
    /// The email-by-passcode and passcode validation requests are both empty shells.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class ValidateEmailByPassCodeRequest : Request {
    }

    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class ValidatePassCodeRequest : Request {
    }

    /// <summary>
    /// The passcode validation result has no own members.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class ValidatePassCodeResult : Response {
    }

    /// <summary>
    /// Single-address email check. Its lower-case first letter is also its XML type name. The
    /// eMailExists completed arguments type this call's result as EMailExistsResult.
    /// </summary>
    [Serializable]
    [XmlType(Namespace="http://memberlink.ws.selvelix.com/")]
    public class eMailExistsRequest : Request {
        /// <summary>
        /// An unqualified string element; a null address is left out of the request body.
        /// </summary>
        [XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string eMailAddress { get; set; }
    }

    public partial class activateNewCardCompletedEventArgs : AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the raw return values handed to the constructor. The array reference is stored as
        /// passed, not copied, and the typed result is read from index 0.
        /// </summary>
        private object[] results;

        /// <summary>
        /// Internal, so only code in this assembly can construct it. The exception, cancelled flag
        /// and userState go to AsyncCompletedEventArgs, which exposes them as Error, Cancelled and
        /// UserState.
        /// </summary>
        internal activateNewCardCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Typed view of results[0]; after a failed or cancelled call it throws instead of
        /// returning a value.
        /// </summary>
        public ActivateNewCardResult Result {
            get {
                // Throws TargetInvocationException wrapping Error when the call failed, or
                // InvalidOperationException when it was cancelled. Because this runs first,
                // results is never indexed in those cases.
                this.RaiseExceptionIfNecessary();
                // A cast rather than as: a non-null element of another type throws
                // InvalidCastException, while a null element simply returns null.
                return ((ActivateNewCardResult)(this.results[0]));
            }
        }
    }

    public partial class addMemberProfileCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal addMemberProfileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Same check-then-cast sequence as the activation arguments, typed as
        /// AddMemberProfileResult.
        /// </summary>
        public AddMemberProfileResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AddMemberProfileResult)(this.results[0]));
            }
        }
    }

    public partial class adjustCreditCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal adjustCreditCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// A handler should test Error and Cancelled before reading Result, since the getter itself
        /// throws in either case.
        /// </summary>
        public AdjustCreditResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AdjustCreditResult)(this.results[0]));
            }
        }
    }

    public partial class assignForgottenCardCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal assignForgottenCardCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns the assign-forgotten-card result, whose two strings come from the deserialized
        /// response.
        /// </summary>
        public AssignForgottenCardResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AssignForgottenCardResult)(this.results[0]));
            }
        }
    }

    public partial class changeCardNumberCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal changeCardNumberCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The base-class check also covers a call the caller cancelled before it finished.
        /// </summary>
        public ChangeCardNumberResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ChangeCardNumberResult)(this.results[0]));
            }
        }
    }

    public partial class checkNetworkCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal checkNetworkCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The network check's result is read from the same first slot of the results array.
        /// </summary>
        public CheckNetworkResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CheckNetworkResult)(this.results[0]));
            }
        }
    }

    public partial class combineAccountCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal combineAccountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Typed result of the combine-account call; reading it rethrows any failure of that call.
        /// </summary>
        public CombineAccountResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CombineAccountResult)(this.results[0]));
            }
        }
    }

    public partial class combineAccountCountCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal combineAccountCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Count result, returned only when the call neither failed nor was cancelled.
        /// </summary>
        public CombineAccountCountResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CombineAccountCountResult)(this.results[0]));
            }
        }
    }

    public partial class combineAccountGetChildrenCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal combineAccountGetChildrenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The children lookup's result is cast from index 0 like every other result in this
        /// namespace.
        /// </summary>
        public CombineAccountGetChildrenResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CombineAccountGetChildrenResult)(this.results[0]));
            }
        }
    }

    public partial class combineAccountGetParentCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal combineAccountGetParentCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The parent lookup follows the same pattern; only the result type differs.
        /// </summary>
        public CombineAccountGetParentResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CombineAccountGetParentResult)(this.results[0]));
            }
        }
    }

    public partial class createNewCardCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal createNewCardCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns the card creation result, typed as CreateNewCardResult.
        /// </summary>
        public CreateNewCardResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CreateNewCardResult)(this.results[0]));
            }
        }
    }

    public partial class deactivateNewCardCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal deactivateNewCardCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The deactivation result getter also checks for error or cancellation first.
        /// </summary>
        public DeactivateNewCardResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DeactivateNewCardResult)(this.results[0]));
            }
        }
    }

    public partial class eMailExistsAllCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal eMailExistsAllCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Typed as EMailExistsAllResult, which differs from the single-address EMailExistsResult
        /// used by the next class.
        /// </summary>
        public EMailExistsAllResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((EMailExistsAllResult)(this.results[0]));
            }
        }
    }

    public partial class eMailExistsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal eMailExistsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Gives the single-address result; check its EMailAddressExists flag, which reads false
        /// when the element is absent.
        /// </summary>
        public EMailExistsResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((EMailExistsResult)(this.results[0]));
            }
        }
    }

    public partial class getBonusPlanHistoryCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getBonusPlanHistoryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetBonusPlanHistoryResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetBonusPlanHistoryResult)(this.results[0]));
            }
        }
    }

    public partial class getBonusPlanStandingsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getBonusPlanStandingsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns the whole standings result; its bonusPlanStanding array is whatever the
        /// serializer built from the repeated elements.
        /// </summary>
        public GetBonusPlanStandingsResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetBonusPlanStandingsResult)(this.results[0]));
            }
        }
    }

    public partial class getCardBalanceCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getCardBalanceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Since cardBalance on this result has no Specified flag, a handler here cannot tell an
        /// absent balance from a zero one.
        /// </summary>
        public GetCardBalanceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetCardBalanceResult)(this.results[0]));
            }
        }
    }

    public partial class getCardNumberByEmailCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getCardNumberByEmailCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetCardNumberByEmailResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetCardNumberByEmailResult)(this.results[0]));
            }
        }
    }

    public partial class getCardNumberByPhoneCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getCardNumberByPhoneCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetCardNumberByPhoneResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetCardNumberByPhoneResult)(this.results[0]));
            }
        }
    }

    public partial class getCardStatusCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getCardStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns the five-flag status result; each flag that was missing from the response reads
        /// as false.
        /// </summary>
        public GetCardStatusResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetCardStatusResult)(this.results[0]));
            }
        }
    }

    public partial class getCheckDetailCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getCheckDetailCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetCheckDetailResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetCheckDetailResult)(this.results[0]));
            }
        }
    }

    public partial class getClaimCountCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getClaimCountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The claim count result is unwrapped from the results array in the same way.
        /// </summary>
        public GetClaimCountResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetClaimCountResult)(this.results[0]));
            }
        }
    }

    public partial class getCreateNewCardStatusCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getCreateNewCardStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetCreateNewCardStatusResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetCreateNewCardStatusResult)(this.results[0]));
            }
        }
    }

    public partial class getDeferRewardsSettingCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getDeferRewardsSettingCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetDeferRewardsSettingResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetDeferRewardsSettingResult)(this.results[0]));
            }
        }
    }

    public partial class getDynamicCompBalanceCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getDynamicCompBalanceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Before using cardBalance on this result, check cardBalanceSpecified, which is true only
        /// when the response contained the element.
        /// </summary>
        public GetDynamicCompBalanceResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetDynamicCompBalanceResult)(this.results[0]));
            }
        }
    }

    public partial class getDynamicCompConfigCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getDynamicCompConfigCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The store config result is typed as GetDynamicCompConfigResult.
        /// </summary>
        public GetDynamicCompConfigResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetDynamicCompConfigResult)(this.results[0]));
            }
        }
    }

    public partial class getMemberProfileCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getMemberProfileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The returned result's profile property may be null when the response carried no profile
        /// element.
        /// </summary>
        public GetMemberProfileResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetMemberProfileResult)(this.results[0]));
            }
        }
    }

    public partial class getNewCardBatchIDCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getNewCardBatchIDCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetNewCardBatchIDResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetNewCardBatchIDResult)(this.results[0]));
            }
        }
    }

    public partial class getNewCardListCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getNewCardListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GetNewCardListResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetNewCardListResult)(this.results[0]));
            }
        }
    }

    public partial class getSVHistoryCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal getSVHistoryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The stored-value history result is unwrapped from the first slot.
        /// </summary>
        public GetSVHistoryResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GetSVHistoryResult)(this.results[0]));
            }
        }
    }

    public partial class optInCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal optInCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public OptInResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((OptInResult)(this.results[0]));
            }
        }
    }

    public partial class optOutCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal optOutCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The opt-out result, typed as OptOutResult, follows the opt-in class above it.
        /// </summary>
        public OptOutResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((OptOutResult)(this.results[0]));
            }
        }
    }

    public partial class phoneNumberExistsAllCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal phoneNumberExistsAllCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public PhoneNumberExistsAllResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((PhoneNumberExistsAllResult)(this.results[0]));
            }
        }
    }

    public partial class phoneNumberExistsCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal phoneNumberExistsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns the single phone check result; the "all" variant sits just above it.
        /// </summary>
        public PhoneNumberExistsResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((PhoneNumberExistsResult)(this.results[0]));
            }
        }
    }

    public partial class processDynamicCompDepositCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal processDynamicCompDepositCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The deposit result's dynamicCompBalance is meaningful only when
        /// dynamicCompBalanceSpecified is true.
        /// </summary>
        public ProcessDynamicCompDepositResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ProcessDynamicCompDepositResult)(this.results[0]));
            }
        }
    }

    public partial class setDeferRewardsSettingCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal setDeferRewardsSettingCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SetDeferRewardsSettingResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SetDeferRewardsSettingResult)(this.results[0]));
            }
        }
    }

    public partial class unCombineAccountCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal unCombineAccountCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Typed result of the uncombine call, read after the same error and cancellation check.
        /// </summary>
        public UnCombineAccountResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((UnCombineAccountResult)(this.results[0]));
            }
        }
    }

    public partial class updateMemberProfileCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal updateMemberProfileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Returns the profile update result, cast from index 0.
        /// </summary>
        public UpdateMemberProfileResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((UpdateMemberProfileResult)(this.results[0]));
            }
        }
    }

    public partial class validateEmailByPassCodeCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal validateEmailByPassCodeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// The email-by-passcode result uses the same guarded getter.
        /// </summary>
        public ValidateEmailByPassCodeResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ValidateEmailByPassCodeResult)(this.results[0]));
            }
        }
    }

    public partial class validatePassCodeCompletedEventArgs : AsyncCompletedEventArgs {
        private object[] results;

        internal validatePassCodeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Passcode validation result; like every Result getter here, it throws rather than
        /// returning null when the call failed or was cancelled.
        /// </summary>
        public ValidatePassCodeResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ValidatePassCodeResult)(this.results[0]));
            }
        }
    }

}
