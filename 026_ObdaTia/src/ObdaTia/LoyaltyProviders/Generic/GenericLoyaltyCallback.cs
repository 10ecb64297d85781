namespace ObdaTia.LoyaltyProviders.Generic
{
    using System.Collections.Generic;
    using System.Linq;
    using ZallenixGenericLoyaltyClient;
    using ZallenixGenericLoyaltyClient.Messages;

    /// <summary>Used to build a callback message</summary>
    public class GenericLoyaltyCallback
    {
        #region Constructor
        /// <summary>Initializes a new instance of the GenericLoyaltyCallback class.</summary>
        public GenericLoyaltyCallback()
        {
            // initalize to enough lines to test all the functionality
            for (int i = 0; i < this.MultiEntryLines.Length; i++)
            {
                // Reference-type array elements start as null, so every slot is filled here.
                // Without this, the Where in GetRequestMessage would dereference null. An array
                // assigned later through MultiEntryLines is not filled this way.
                this.MultiEntryLines[i] = new MultiEntryLine();
            }
        }
        #endregion //Constructor

        #region Properties
        /// <summary>Gets or sets the Callback Type enum value</summary>
        public CallbackType CallbackTypeValue
        {
            // The enum name becomes the CallbackType string in the message, e.g. YesNo gives
            // "YesNo". Renaming a member changes what is sent.
            get => this._callbackTypeValue;
            set => this._callbackTypeValue = value;
        }

        /// <summary>Gets the Callback Type string</summary>
        public string CallBackTypeString => this.CallbackTypeValue.ToString();

        /// <summary>Gets or sets the Callback Header, which area the response is return in this message</summary>
        public string Header
        {
            get => this._header;
            set => this._header = value;
        }

        /// <summary>Gets or sets the Callback Body, which are is the message body</summary>
        public string Body
        {
            get => this._body;
            set => this._body = value;
        }

        /// <summary>Gets or sets the Host Transaction Id</summary>
        public string HostTransactionId
        {
            get => this._hostTransactionId;
            set => this._hostTransactionId = value;
        }

        /// <summary>Gets or sets the max length of an entry, 1-100</summary>
        public int MaxLength
        {
            // The 1-100 range is not enforced, and neither is MinLength <= MaxLength. The values
            // pass into the message as set. The defaults are 100 and 1.
            get => this._maxLength;
            set => this._maxLength = value;
        }

        /// <summary>Gets or sets the min length of an entry, 1-100</summary>
        public int MinLength
        {
            get => this._minLength;
            set => this._minLength = value;
        }

        /// <summary>Gets or sets a value indicating whether to enable the print button</summary>
        public bool EnablePrintButton
        {
            get => this._enablePrintButton;
            set => this._enablePrintButton = value;
        }

        /// <summary>Gets or sets the multi callback entries</summary>
        public MultiEntryLine[] MultiEntryLines
        {
            get { return this._multiEntryLines; }
            set { this._multiEntryLines = value; }
        }
        #endregion // Properties

        #region Methods
        /// <summary>creates a callback message for the specific value set in the VM</summary>
        /// <param name="originalMessage">the original message</param>
        /// <returns>the callback message</returns>
        public CallbackMessage GetRequestMessage(BaseMessage originalMessage)
        {
            List<MultiEntryRequest> multiEntryRequests;
            // Only the MultiEntry type sends entry lines. Every other type sends an empty list,
            // never null.
            if (this.CallbackTypeValue == CallbackType.MultiEntry)
            {
                // The lambda captures sequenceId and increments it as each item is enumerated.
                // ToList enumerates once, so the ids run 1..n over the enabled lines in array
                // order. For example, if slots 0, 2 and 4 are enabled, their SequenceIDs are 1, 2
                // and 3.
                int sequenceId = 1;
                // Disabled lines are dropped rather than sent. If every line is disabled, the list
                // is empty.
                multiEntryRequests = this._multiEntryLines
                    .Where(multiEntryLine => multiEntryLine.IsEnabled)
                    .Select(multiEntryLine =>
                        new MultiEntryRequest
                        {
                            SequenceID = sequenceId++,
                            RequestType = multiEntryLine.RequestType,
                            EntryHeader = multiEntryLine.EntryHeader,
                            Value = multiEntryLine.EntryValue,
                            Required = multiEntryLine.Required,
                            ResponseMaxLength = multiEntryLine.ResponseMaxLength,
                            ResponseMinLength = multiEntryLine.ResponseMinLength,
                        }).ToList();
            }
            else
            {
                multiEntryRequests = new List<MultiEntryRequest>();
            }

            // The card, terminal, station, POS transaction and transaction ids are copied from the
            // original so the reply matches that request. originalMessage must not be null.
            var requestMessage = new CallbackMessage
            {
                CallbackType = this.CallBackTypeString,
                HeaderText = this.Header,
                BodyText = this.Body,
                HostTransactionID = this.HostTransactionId,
                ResponseMaxLength = this.MaxLength,
                ResponseMinLength = this.MinLength,
                EnablePrintButton = this.EnablePrintButton,
                MultiEntryRequests = multiEntryRequests,

                // Per the Base Message Spec - Copy over the required fields from the original Message Request
                CardNumber = originalMessage.CardNumber,
                TerminalID = originalMessage.TerminalID,
                POSStationID = originalMessage.POSStationID,
                POSTransactionID = originalMessage.POSTransactionID,
                TransactionID = originalMessage.TransactionID
            };

            return requestMessage;
        }
        #endregion // Methods

        #region Member Variables
        /// <summary>Member variable to represent the CallbackType</summary>
        private CallbackType _callbackTypeValue;

        /// <summary>Member variable controlling whether or not to enable the print button</summary>        
        private bool _enablePrintButton;

        /// <summary>Member variable to represent the Callback Header text</summary>
        private string _header = "Callback";

        /// <summary>Member variable to represent the Callback Body text</summary>
        private string _body = "Message Body";

        /// <summary>Member variable to represent the Host Transaction Id</summary>
        private string _hostTransactionId = "HostTransId";

        /// <summary>Member variable to represnet the max length allowed for a response</summary>
        private int _maxLength = 100;

        /// <summary>Member variable to represnet the min length allowed for a response</summary>
        private int _minLength = 1;

        /// <summary>Member variable to represent the number of multientry lines</summary>
        private MultiEntryLine[] _multiEntryLines = new MultiEntryLine[5];

        /// <summary>Types of Callbacks</summary>
        public enum CallbackType
        {
            /// <summary>Ok btn cb type</summary>
            OK, 

            /// <summary>yesno btn cb type</summary>
            YesNo, 

            /// <summary>alphanum btn cb type</summary>
            Alphanumeric, 

            /// <summary>numeric btn cb type</summary>
            Numeric, 

            /// <summary>email btn cb type</summary>
            Email, 

            /// <summary>scanner btn cb type</summary>
            Scanner, 

            /// <summary>CustomerInfo btn cb type</summary>
            CustomerInfo, 

            /// <summary>Multi-entry multiple requests type</summary>
            MultiEntry
        };

        #endregion Member Variables

        #region Internal class
        /// <summary>Class to represent a MultiRow Entry</summary>
        public class MultiEntryLine
        {
            #region Constrcutor
            /// <summary>Initializes a new instance of the MultiEntryLine class</summary>
            public MultiEntryLine()
            {
            }
            #endregion // Constrcutor

            #region Properties
            /// <summary>Gets or sets a value indicating whether to enable this MultiEntryLine</summary>
            public bool IsEnabled
            {
                get
                {
                    // Each line defaults to enabled and required, so a new callback sends all five
                    // lines.
                    return this._isEnabled;
                }

                set
                {
                    this._isEnabled = value;
                }
            }

            /// <summary>Gets or sets the header to be displayed for this multientryLine</summary>
            public string EntryHeader
            {
                get { return this._entryHeader; }
                set { this._entryHeader = value; }
            }

            /// <summary>Gets or sets the default value to be displayed for this multientryLine</summary>
            public string EntryValue
            {
                get { return this._entryValue; }
                // The default value is an empty string, so a line with no value set sends ""
                // rather than null.
                set { this._entryValue = value; }
            }

            /// <summary>Gets or sets the multientry request type</summary>
            public MultiEntryRequest.MultiEntryRequestType RequestType
            {
                // The field is never initialised, so it starts at the request type enum's zero
                // value.
                get { return this._requestType; }
                set { this._requestType = value; }
            }

            /// <summary>Gets or sets a value indicating whether the multisentryLine is required or not</summary>
            public bool Required
            {
                get { return this._required; }
                set { this._required = value; }
            }

            /// <summary>Gets or sets the response max length</summary>
            public int ResponseMaxLength
            {
                get
                {
                    // The 100 and 1 defaults match the callback-level limits. Neither is
                    // range-checked here.
                    return this._responseMaxLength;
                }

                set
                {
                    this._responseMaxLength = value;
                }
            }

            /// <summary>Gets or sets the response min length</summary>
            public int ResponseMinLength
            {
                get
                {
                    return this._responseMinLength;
                }

                set
                {
                    this._responseMinLength = value;
                }
            }
            #endregion // Properties

            #region Member Variables
            /// <summary>A value indicating whether to enable this MultiEntryLine</summary>
            private bool _isEnabled = true;

            /// <summary>A header to be displayed for this multientryLine</summary>
            private string _entryHeader = "Entry Header";

            /// <summary>-Value to be displayed for this multientryLine</summary>
            private string _entryValue = string.Empty;

            /// <summary>multientry request type</summary>
            private MultiEntryRequest.MultiEntryRequestType _requestType;

            /// <summary>A value indicating whether the multientryLine is required or not</summary>
            private bool _required = true;

            /// <summary>The response max length</summary>
            private int _responseMaxLength = 100;

            /// <summary>The response min length</summary>
            private int _responseMinLength = 1;
            #endregion // Member Variables
        }
        #endregion Internal class
    }
}
