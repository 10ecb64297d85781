/*
 * Defines the XML message objects exchanged with an external service for card assignment, balance
 * inquiry and callbacks. BaseMessage fills terminal, station, date and empty-text defaults from
 * AtgSettings when constructed, and derived classes add their own fields and defaults on top.
 * Outgoing messages are serialized by XmlPersist and wrapped in a Request element. Incoming text
 * has its Response or Request wrapper tags blanked out before XmlPersist deserializes the inner
 * element. Boolean fields are marked XmlIgnore and travel through companion string properties, so
 * the text form can be controlled on both write and read.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using TelteBex;

namespace RalreTia.Messages
{
    /// <summary>
    /// Holds one action entry whose values are all kept as strings; when deserialized, only
    /// elements present in the input overwrite the constructor defaults.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class Action
    {
        private string _productId;
        private string _voucherText;
        private string _sequenceId;
        private string _action;
        private string _itemSequenceId;
        private string _discountAmount;
        private string _discountId;
        

        public string ProductID
        {
            get { return _productId; }
            set { _productId = value; }
        }

        public string VoucherText
        {
            get { return _voucherText; }
            set { _voucherText = value; }
        }

        public string SequenceID
        {
            get { return _sequenceId; }
            set { _sequenceId = value; }
        }


        /// <summary>
        /// Serialized under the element name "Type" rather than the property name.
        /// </summary>
        [XmlElement("Type")]
        public string TypeVal
        {
            get { return _action; }
            set { _action = value; }
        }


        public string ItemSequenceID
        {
            get { return _itemSequenceId; }
            set { _itemSequenceId = value; }
        }
        public string DiscountAmount
        {
            get { return _discountAmount; }
            set { _discountAmount = value; }
        }
        public string DiscountID
        {
            get { return _discountId; }
            set { _discountId = value; }
        }

        /// <summary>
        /// A new Action, or one read from XML that has no Type element, reports "PrintVoucher".
        /// </summary>
        public Action()
        {
            TypeVal = "PrintVoucher";
        }
    }

    [ComVisible(false)]
    public class BaseMessage
    {
        private string _cardNumber;
        private string _trackData;
        private bool _approvalStatus;
        private string _responseText;
        private string _terminalId;
        private string _pOSStationId;
        private string _transactionId;
        private string _posTransactionType;
        private DateTime _businessDate;
        private DateTime _transactionDateTime;

        /// <summary>
        /// The getter ignores the stored field and is rebuilt from CardNumber each time, so card
        /// "1234" yields ";1234=?" and the constructor's empty card yields ";=?".
        /// </summary>
        public string TrackData
        {
            get { return ";" + this.CardNumber + "=?"; }
            set { _trackData = value; }
        }

        /// <summary>
        /// Excluded from serialization; its text form is read and written through
        /// ApprovalStatusXml.
        /// </summary>
        [XmlIgnore()]
        public bool ApprovalStatus
        {
            get { return _approvalStatus; }
            set
            {
                _approvalStatus = value;
            }
        }

        public string ResponseText
        {
            get { return _responseText; }
            set
            {
                _responseText = value;
            }
        }

        public string TerminalID
        {
            get { return _terminalId; }
            set { _terminalId = value; }
        }

        public string POSStationID
        {
            get { return _pOSStationId; }
            set { _pOSStationId = value; }
        }

        public string TransactionID
        {
            get { return _transactionId; }
            set { _transactionId = value; }
        }

        public string POSTransactionID
        {
            get { return _posTransactionType; }
            set { _posTransactionType = value; }
        }

        /// <summary>
        /// Both date properties are excluded from XML; GetBusinessDate and GetTansactionDateTime
        /// give their text forms.
        /// </summary>
        [XmlIgnore()]
        public DateTime BusinessDate
        {
            get { return _businessDate; }
            set { _businessDate = value; }
        }

        [XmlIgnore()]
        public DateTime TransactionDateTime
        {
            get { return _transactionDateTime; }
            set { _transactionDateTime = value; }
        }

        /// <summary>
        /// Eight digits, year then month then day with no separators, taken from the instance's
        /// BusinessDate rather than the clock.
        /// </summary>
        public string GetBusinessDate()
        {
            return this.BusinessDate.ToString("yyyyMMdd");
        }

        /// <summary>
        /// Fourteen digits down to seconds on a 24-hour clock, with no separators.
        /// </summary>
        public string GetTansactionDateTime()
        {
            return this.TransactionDateTime.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// Setting the card also assigns TrackData, but reads of TrackData are derived from this
        /// value anyway.
        /// </summary>
        public string CardNumber
        {
            get { return _cardNumber; }
            set
            {
                _cardNumber = value;
                TrackData = _cardNumber;
            }
        }

        /// <summary>
        /// Reads settings through the AtgSettings singleton, so that singleton must be set up
        /// before any message is created. The two dates come from separate clock reads and may
        /// differ by a tick.
        /// </summary>
        public BaseMessage()
        {
            TerminalID = AtgSettings.Instance.AlohaIniSettings.GetStringValue("UnitNumber");
            POSStationID = AtgSettings.Instance.TermNum.ToString();
            CardNumber = string.Empty;
            BusinessDate = DateTime.Now;
            TransactionDateTime = DateTime.Now;
            ApprovalStatus = false;
            ResponseText = string.Empty;
            TransactionID = string.Empty;
            POSTransactionID = string.Empty;
        }



        /// <summary>
        /// Uses the current clock, not any instance date; same fourteen-digit layout as
        /// GetTansactionDateTime.
        /// </summary>
        public static string GetDateTimeFormatted()
        {
            string retStr = DateTime.Now.ToString("yyyyMMddHHmmss");
            return retStr;
        }

        /// <summary>
        /// Uses today's date at midnight, so only the eight-digit year, month and day part is
        /// produced.
        /// </summary>
        public static string GetDateTimeTodayFormatted()
        {
            string retStr = DateTime.Today.ToString("yyyyMMdd");
            return retStr;
        }

        [XmlElement(ElementName = "ApprovalStatus")]
        public string ApprovalStatusXml
        {
            // XmlConvert writes lowercase "true" or "false".
            get
            {
                return XmlConvert.ToString(ApprovalStatus);
            }
            set
            {
                // bool.TryParse accepts "True" or "false" in any case. When it fails,
                // XmlConvert.ToBoolean also accepts "1" and "0", so "1" sets true. Any other text
                // makes XmlConvert throw a FormatException, and the property keeps its old value.
                bool result;
                if (!bool.TryParse(value, out result))
                {
                    result = XmlConvert.ToBoolean(value);
                }
                ApprovalStatus = result;
            }
        }
    }

    [ComVisible(false)]
    public class MiscDetailMessage : BaseMessage
    {
        private int _revenueCenterId;
        private string _posType;
        private int _employeeId;
        private string _employeeName;
        private bool _manualEntry;

        /// <summary>
        /// POSType is looked up in one client service provider's settings, with an empty string
        /// passed as the fallback. EmployeeName starts as a single space, not an empty string.
        /// </summary>
        public MiscDetailMessage()
        {
            RevenueCenterID = 0;
            ManualEntry = false;
            POSType = AtgSettings.Instance.GetClientServiceProviderSetting("Kobie").GetStringValue("POSType", string.Empty);
            EmployeeID = 0;
            EmployeeName = " ";
        }

        public int RevenueCenterID
        {
            get { return _revenueCenterId; }
            set { _revenueCenterId = value; }
        }

        public string POSType
        {
            get { return _posType; }
            set { _posType = value; }
        }

        public int EmployeeID
        {
            get { return _employeeId; }
            set { _employeeId = value; }
        }

        public string EmployeeName
        {
            get { return _employeeName; }
            set { _employeeName = value; }
        }

        public bool ManualEntry
        {
            get { return _manualEntry; }
            set { _manualEntry = value; }
        }
    }

    /// <summary>
    /// Serialized with the root element name "Assign".
    /// </summary>
    [XmlRoot("Assign")]
    [ComVisible(false)]
    public class AssignMessage : MiscDetailMessage
    {
        private bool _accountInGoodStanding;
        private string _accountStatus;
        private string _memberName;

        public AssignMessage()
        {
            AccountInGoodStanding = false;
            AccountStatus = "";
            MemberName = "";
        }

        #region Xml Persistable Properties

        /// <summary>
        /// Kept out of XML; AccountInGoodStandingXml carries it with the same parsing rules as
        /// ApprovalStatusXml.
        /// </summary>
        [XmlIgnore()]
        public bool AccountInGoodStanding
        {
            get { return _accountInGoodStanding; }
            set { _accountInGoodStanding = value; }
        }

        public string AccountStatus
        {
            get { return _accountStatus; }
            set { _accountStatus = value; }
        }

        public string MemberName
        {
            get { return _memberName; }
            set { _memberName = value; }
        }

        [XmlElement(ElementName = "AccountInGoodStanding")]
        public string AccountInGoodStandingXml
        {
            get
            {
                return XmlConvert.ToString(AccountInGoodStanding);
            }
            set
            {
                bool result;
                if (!bool.TryParse(value, out result))
                {
                    result = XmlConvert.ToBoolean(value);
                }
                AccountInGoodStanding = result;
            }
        }
        #endregion
        /// <summary>
        /// The wrapper is added by string concatenation around whatever XmlPersist returns, giving
        /// "&lt;Request&gt;" + serialized object + "&lt;/Request&gt;".
        /// </summary>
        public static string ToRequestXml(AssignMessage assignObj)
        {
            string requestXml = "<Request>" + XmlPersist.Serialize((object)assignObj, true)  + "</Request>";
            return requestXml;
        }

        /// <summary>
        /// Each wrapper tag is replaced with a space rather than removed, leaving whitespace around
        /// the inner element. Only the exact lowercase-free forms "&lt;Response&gt;" and
        /// "&lt;/Response&gt;" match, so a tag carrying attributes stays in place. A null input
        /// throws on the first Replace.
        /// </summary>
        public static AssignMessage FromResponseXml(string xmlIn, ILogWriter debout)
        {
            string responseXml = xmlIn.Replace("<Response>", " ");
            responseXml = responseXml.Replace("</Response>", " ");
            AssignMessage assignObj = XmlPersist.XmlDeserialize<AssignMessage>(responseXml, debout);
            return assignObj;
        }
    }

    /// <summary>
    /// Serialized with the root element name "BalanceInquiry". It derives straight from
    /// BaseMessage, so it has no employee or POS type fields.
    /// </summary>
    [XmlRoot("BalanceInquiry")]
    [ComVisible(false)]
    public class BalanceInquiryMessage : BaseMessage
    {
        private bool _manualEntry;
        private double _balance;

        #region Xml Persistable Properties

        public bool ManualEntry
        {
            get { return _manualEntry; }
            set { _manualEntry = value; }
        }

        /// <summary>
        /// Held as a double; it starts at 0 and is replaced by whatever the response XML carries.
        /// </summary>
        public double Balance
        {
            get { return _balance; }
            set { _balance = value; }
        }

        #endregion

        public BalanceInquiryMessage()
        {
            ManualEntry = false;
            Balance = 0;
        }

        public static string ToRequestXml(BalanceInquiryMessage balanceInquiryObj)
        {
            // Serialized without the XML declaration, as it is then wrapped by concatenation.
            StringBuilder strBuilder = new StringBuilder(XmlPersist.Serialize(balanceInquiryObj, true));
            string requestXml = "<Request>" + strBuilder.ToString() + "</Request>";
            return requestXml;
        }

        /// <summary>
        /// Strips the Response wrapper in the same way as the assign message before deserializing.
        /// </summary>
        public static BalanceInquiryMessage FromResponseXml(string xmlIn, ILogWriter debout)
        {
            string responseXml = xmlIn.Replace("<Response>", " ");
            responseXml = responseXml.Replace("</Response>", " ");
            return XmlPersist.XmlDeserialize<BalanceInquiryMessage>(responseXml, debout);
        }
    }

    /// <summary>
    /// Unlike BaseMessage, this has no constructor defaults, so every field stays null until it is
    /// set or deserialized. Its CardNumber has no track-data side effect.
    /// </summary>
    [ComVisible(false)]
    public class CallbackBaseMessage
    {
        #region Data Elements

        private string _transactionId;
        private string _hostTransctionId;
        private string _cardNumber;

        #endregion

        #region Xml Persistable Properties
        
        public string TransactionID
        {
            get { return _transactionId; }
            set { _transactionId = value; }
        }

        public string HostTransactionID
        {
            get { return _hostTransctionId; }
            set { _hostTransctionId = value; }
        }

        public string CardNumber
        {
            get { return _cardNumber; }
            set { _cardNumber = value; }
        }

        #endregion
    }

    /// <summary>
    /// Serialized under the root "Callback". Here the message arrives inside a Request wrapper, so
    /// it is parsed from the request side rather than built as one.
    /// </summary>
    [XmlRoot("Callback")]
    [ComVisible(false)]
    public class CallbackRequestMessage : CallbackBaseMessage
    {
        #region Data Elements

        private string _callbackType;
        private string _terminalId;
        private string _pOSStationId;
        private string _pOSTransactionId;
        private string _headerText;
        private string _bodyText;
        private int _responseMaxLength;
        private int _responseMinLength;

     
        #endregion

        #region Xml Persistable Properties

        public string CallbackType { get { return _callbackType; } set { _callbackType = value; } }
        public string TerminalID { get { return _terminalId; } set { _terminalId = value; } }
        public string POSStationID { get { return _pOSStationId; } set { _pOSStationId = value; } }
        public string POSTransactionID { get { return _pOSTransactionId; } set { _pOSTransactionId = value; } }
        /// <summary>
        /// HeaderText and BodyText map to the elements "Header" and "Body".
        /// </summary>
        [XmlElement("Header")]
        public string HeaderText { get { return _headerText; } set { _headerText = value; } }
        [XmlElement("Body")]
        public string BodyText { get { return _bodyText; } set { _bodyText = value; } }
        /// <summary>
        /// Integer lengths default to 0 when the incoming XML omits them.
        /// </summary>
        public int ResponseMaxLength { get { return _responseMaxLength; } set { _responseMaxLength = value; } }
        public int ResponseMinLength { get { return _responseMinLength; } set { _responseMinLength = value; } }

        #endregion

        /// <summary>
        /// Blanks out the Request wrapper tags with spaces, mirroring the response parsing above,
        /// and hands the rest to XmlPersist along with the log writer.
        /// </summary>
        public static CallbackRequestMessage FromRequestXml(string xmlIn, ILogWriter debout)
        {
            string requestXml = xmlIn.Replace("<Request>", " ");
            requestXml = requestXml.Replace("</Request>", " ");
            return XmlPersist.XmlDeserialize<CallbackRequestMessage>(requestXml, debout);
        }
    }
}
