/*
 * Defines the XML message classes exchanged with the generic loyalty host, together with the
 * helpers that wrap and unwrap them. Each concrete message names its element with XmlRoot and has
 * one static pair of converters. Most messages read a request and write a response.
 * CallbackMessage does the reverse: it writes a request and reads a response. Reading strips the
 * wrapper and deserializes its first child element through XmlPersist. Writing serializes the
 * message and places it between wrapper tags.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using TelteBex;

namespace ZallenixGenericLoyaltyClient.Messages
{
    /// <summary>
    /// Fields every generic loyalty message carries. A request is the message element inside
    /// &lt;Request&gt;, a response the one inside &lt;Response&gt;; the host copies the identifying
    /// fields (terminal, station, transaction ids, card, check) from a request into its response.
    /// </summary>
    public class BaseMessage
    {
        public string TerminalID { get; set; }
        public string POSStationID { get; set; }
        public string TransactionID { get; set; }
        public string POSTransactionID { get; set; }
        public string CardNumber { get; set; }
        public int CheckId { get; set; }
        public bool ApprovalStatus { get; set; }
        public string ResponseText { get; set; }

        /// <summary>
        /// Written as an Actions element with one Action child per entry. The list starts empty, so
        /// AddAction works on a new message without setup.
        /// </summary>
        [XmlArray("Actions"), XmlArrayItem("Action")]
        public List<Action> Actions { get; set; } = new List<Action>();

        /// <summary>
        /// XmlSerializer calls ShouldSerializeActions by naming convention. With no actions, the
        /// Actions element is left out of the XML instead of being written empty.
        /// </summary>
        public bool ShouldSerializeActions()
        {
            return Actions.Count > 0;
        }

        public void AddAction(Action action)
        {
            // Actions are appended in call order. SequenceID is not set here, so the caller
            // numbers each action.
            Actions.Add(action);
        }

        /// <summary>The message inside the wrapper element (Request or Response); null when the wrapper is empty or the message does not read.</summary>
        protected static T FromXml<T>(string xml, ILogWriter log) where T : class
        {
            // Root is the wrapper, whatever its name, and only its first child element is taken.
            // From Request containing Assign, the Assign element is deserialized. Text that is not
            // well-formed XML makes XDocument.Parse throw here, before the log is used.
            XElement message = XDocument.Parse(xml).Root.Elements().FirstOrDefault();
            return message == null ? null : XmlPersist.XmlDeserialize<T>(message.ToString(), log);
        }

        protected static string ToXml(string wrapper, object message)
        {
            // The serialized message is joined between the wrapper tags as plain text.
            // XmlPersist.Serialize must therefore return the element without an XML declaration,
            // or the result is not well-formed.
            return "<" + wrapper + ">" + XmlPersist.Serialize(message, true) + "</" + wrapper + ">";
        }
    }

    /// <summary>What the POS is to do with a response: print a voucher, discount an item.</summary>
    public class Action
    {
        public int SequenceID { get; set; }
        [XmlElement("Type")]
        public string TypeVal { get; set; }
        public string VoucherText { get; set; }
        public string DiscountID { get; set; }
        public string DiscountAmount { get; set; }
        public string ItemSequenceID { get; set; }
    }

    /// <summary>An item of the check sent with a Process request.</summary>
    public class Item
    {
        public int SequenceID { get; set; }
    }

    public class Account
    {
        public int SequenceID { get; set; }
        public string CardNumber { get; set; }
        public string MemberName { get; set; }
    }

    public class Member
    {
        public string DisplayName { get; set; }
        public string CardNumber { get; set; }
    }

    [XmlRoot("Assign")]
    public class AssignMessage : BaseMessage
    {
        public string MemberName { get; set; }
        public bool AccountInGoodStanding { get; set; }

        /// <summary>
        /// One class both reads the request and writes the response. An AssignMessage read from a
        /// request can be filled in and written back, keeping the fields it arrived with.
        /// </summary>
        public static AssignMessage FromRequestXml(string xml, ILogWriter log) { return FromXml<AssignMessage>(xml, log); }
        public static string ToResponseXml(AssignMessage message) { return ToXml("Response", message); }
    }

    [XmlRoot("BalanceInquiry")]
    public class BalanceInquiryMessage : BaseMessage
    {
        public double Balance { get; set; }

        public static BalanceInquiryMessage FromRequestXml(string xml, ILogWriter log) { return FromXml<BalanceInquiryMessage>(xml, log); }
        public static string ToResponseXml(BalanceInquiryMessage message) { return ToXml("Response", message); }
    }

    [XmlRoot("Process")]
    public class ProcessMessage : BaseMessage
    {
        /// <summary>
        /// Unlike Actions, this list has no ShouldSerialize method. Under XmlSerializer an empty
        /// list still writes an empty Items element, and the same holds for Accounts, Members and
        /// MultiEntryRequests.
        /// </summary>
        [XmlArray("Items"), XmlArrayItem("Item")]
        public List<Item> Items { get; set; } = new List<Item>();

        public static ProcessMessage FromRequestXml(string xml, ILogWriter log) { return FromXml<ProcessMessage>(xml, log); }
        public static string ToResponseXml(ProcessMessage message) { return ToXml("Response", message); }
    }

    /// <summary>
    /// VoidLoyalty and FinalizeMessage add no fields. Both carry only the BaseMessage fields, and
    /// only their root element names tell them apart.
    /// </summary>
    [XmlRoot("VoidLoyalty")]
    public class VoidLoyalty : BaseMessage
    {
        public static VoidLoyalty FromRequestXml(string xml, ILogWriter log) { return FromXml<VoidLoyalty>(xml, log); }
        public static string ToResponseXml(VoidLoyalty message) { return ToXml("Response", message); }
    }

    [XmlRoot("Finalize")]
    public class FinalizeMessage : BaseMessage
    {
        public static FinalizeMessage FromRequestXml(string xml, ILogWriter log) { return FromXml<FinalizeMessage>(xml, log); }
        public static string ToResponseXml(FinalizeMessage message) { return ToXml("Response", message); }
    }

    [XmlRoot("FilterAccount")]
    public class FilterAccountMessage : BaseMessage
    {
        [XmlArray("Accounts"), XmlArrayItem("Account")]
        public List<Account> Accounts { get; set; } = new List<Account>();

        public static FilterAccountMessage FromRequestXml(string xml, ILogWriter log) { return FromXml<FilterAccountMessage>(xml, log); }
        public static string ToResponseXml(FilterAccountMessage message) { return ToXml("Response", message); }
    }

    [XmlRoot("MemberLookup")]
    public class MemberLookupMessage : BaseMessage
    {
        [XmlArray("Members"), XmlArrayItem("Member")]
        public List<Member> Members { get; set; } = new List<Member>();

        public static MemberLookupMessage FromRequestXml(string xml, ILogWriter log) { return FromXml<MemberLookupMessage>(xml, log); }
        public static string ToResponseXml(MemberLookupMessage message) { return ToXml("Response", message); }
    }

    [XmlRoot("LoyaltyActivation")]
    public class LoyaltyActivation : BaseMessage
    {
        public double Balance { get; set; }
        public string POSType { get; set; }

        public static LoyaltyActivation FromRequestXml(string xml, ILogWriter log) { return FromXml<LoyaltyActivation>(xml, log); }
        public static string ToResponseXml(LoyaltyActivation message) { return ToXml("Response", message); }
    }

    /// <summary>One input line of a MultiEntry callback.</summary>
    public class MultiEntryRequest
    {
        public enum MultiEntryRequestType
        {
            Alphanumeric,
            Numeric,
            Email,
        }

        public int SequenceID { get; set; }
        public MultiEntryRequestType RequestType { get; set; }
        public string EntryHeader { get; set; }
        public string Value { get; set; }
        public bool Required { get; set; }
        public int ResponseMaxLength { get; set; }
        public int ResponseMinLength { get; set; }
    }

    /// <summary>
    /// A question the host puts to the POS user before it answers a request: sent inside
    /// &lt;Request&gt;, the POS's answer (approval, entered card) comes back inside &lt;Response&gt;.
    /// </summary>
    [XmlRoot("Callback")]
    public class CallbackMessage : BaseMessage
    {
        public string CallbackType { get; set; }
        /// <summary>
        /// Header and Body are the element names on the wire. HeaderText and BodyText are only the
        /// property names.
        /// </summary>
        [XmlElement("Header")]
        public string HeaderText { get; set; }
        [XmlElement("Body")]
        public string BodyText { get; set; }
        public string HostTransactionID { get; set; }
        public int ResponseMaxLength { get; set; }
        public int ResponseMinLength { get; set; }
        public bool EnablePrintButton { get; set; }

        [XmlArray("MultiEntryRequests"), XmlArrayItem("MultiEntryRequest")]
        public List<MultiEntryRequest> MultiEntryRequests { get; set; } = new List<MultiEntryRequest>();

        /// <summary>
        /// A callback with CallbackType set is written as Request wrapping Callback. The reply,
        /// Response wrapping Callback, is read back into a new CallbackMessage, not into the
        /// instance that was sent.
        /// </summary>
        public static string ToRequestXml(CallbackMessage message) { return ToXml("Request", message); }
        public static CallbackMessage FromResponseXml(string xml, ILogWriter log) { return FromXml<CallbackMessage>(xml, log); }
    }
}
