/*
 * Classifies incoming XML text. GetMessageType returns Callback when a Request element has a
 * direct Callback child. Otherwise it returns the type bound to the first listed element found as
 * a direct child of a Response element. GetCallbackMessageType maps the CallbackType node value.
 * Parse failures and unmatched input both give Invalid, because exceptions are swallowed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using TelteBex;
using RalreTia.Messages;


namespace AlviNor.Messages
{
    class MessageType
    {
        /// <summary>
        /// Keys are element names matched case-sensitively against children of Response, and they
        /// are tried in dictionary enumeration order.
        /// </summary>
        private static readonly Dictionary<string, MessageTypeValues> _messageTypeBindings = new Dictionary<string, MessageTypeValues>{
           { "Assign",            MessageTypeValues.Assign            },
           { "BalanceInquiry",    MessageTypeValues.BalanceInquiry    },
           { "LoyaltyActivation", MessageTypeValues.LoyaltyActivation },
           { "Process",           MessageTypeValues.Process           },
           { "VoidLoyalty",       MessageTypeValues.VoidLoyalty       },
           { "Finalize",          MessageTypeValues.Finalize          },
        };

        public static MessageTypeValues GetMessageType(string responseText)
        {
            try
            {
                var xDoc = XDocument.Parse(responseText);
                // "//Request" finds the first Request element anywhere in the document, while
                // Callback must be its direct child.
                var requestElement = xDoc.XPathSelectElement("//Request");
                if ((requestElement != null) && requestElement.XPathSelectElement("Callback") != null)
                {
                    return MessageTypeValues.Callback;
                }

                var rootElement = xDoc.XPathSelectElement("//Response");
                if (rootElement != null)
                {
                    foreach (KeyValuePair<string, MessageTypeValues> messageTypeBinding in _messageTypeBindings)
                    {
                        // The relative XPath matches a direct child, so
                        // "<Response><Process/></Response>" gives Process, while a Process nested
                        // deeper does not match.
                        if (rootElement.XPathSelectElement(messageTypeBinding.Key) != null)
                        {
                            return messageTypeBinding.Value;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The exception is discarded, so malformed XML falls through to Invalid.
                var msg = exc.Message;
            }
            return MessageTypeValues.Invalid;
        }

        public static CallbackMessageTypeValues GetCallbackMessageType(string responseText)
        {
            try
            {
                var callBackType = CallbackMessageTypeValues.Invalid;
                string callbackTypeStr = XmlFragmentReader.GetValueFromNode("CallbackType", responseText);
                // Matching is exact and case-sensitive: the text "AlphaNumeric" maps to
                // Alphanumeric, and any other or missing value stays Invalid.
                switch (callbackTypeStr)
                {
                    case "OK":
                        callBackType = CallbackMessageTypeValues.OK;
                        break;
                    case "YesNo":
                        callBackType = CallbackMessageTypeValues.YesNo;
                        break;
                    case "AlphaNumeric":
                        callBackType = CallbackMessageTypeValues.Alphanumeric;
                        break;
                    case "Scanner":
                        callBackType = CallbackMessageTypeValues.Scanner;
                        break;
                }
                return callBackType;
            }
            catch (Exception exc)
            {
                var msg = exc.Message;
            }
            return CallbackMessageTypeValues.Invalid;
        }
    }
}
