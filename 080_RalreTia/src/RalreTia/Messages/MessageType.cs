/*
 * Classifies raw gateway XML by looking for node names. GetMessageType tests a fixed series of
 * top-level and driver node pairs through IsMessageType and returns the first match.
 * GetCallbackMessageType maps the text of a CallbackType node to an enum value. Both fall back to
 * Invalid when nothing matches or a lookup throws.
 */
using System;
using System.Runtime.CompilerServices;
using TelteBex;
using Aloha.Automation.Integration.AlohaTransactionGateway;

namespace RalreTia.Messages
{
    public class MessageType
    {

        /// <summary>
        /// Order matters: checks run from Callback to Finalize and the first pair found wins, so
        /// text holding Response together with both Assign and Process nodes is reported as Assign.
        /// Only Callback is looked for under Request; the rest need Response.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MessageTypeValues GetMessageType(string responseText)
        {
            try
            {
                if (IsMessageType("Request", "Callback", responseText))
                    return MessageTypeValues.Callback;
                if (IsMessageType("Response", "Assign", responseText))
                    return MessageTypeValues.Assign;
                if (IsMessageType("Response", "BalanceInquiry", responseText))
                    return MessageTypeValues.BalanceInquiry;
                if (IsMessageType("Response", "LoyaltyActivation", responseText))
                    return MessageTypeValues.LoyaltyActivation;
                if (IsMessageType("Response", "Process", responseText))
                    return MessageTypeValues.Process;
                if (IsMessageType("Response", "VoidLoyalty", responseText))
                    return MessageTypeValues.VoidLoyalty;
                if (IsMessageType("Response", "Finalize", responseText))
                    return MessageTypeValues.Finalize;
            }
            catch (Exception ex)
            {
                // Any exception from the checks ends classification, and the method returns
                // Invalid.
                string s = ex.Message;
            }
            return MessageTypeValues.Invalid;
        }

        /// <summary>
        /// Checks that both the top level node and the driver node are present
        /// </summary>
        /// <param name="messageType">Message Name of top level node</param>
        /// <param name="driverName">Driver to identify</param>
        /// <param name="innerXml">raw XML to inspect</param>
        /// <returns>True if available</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsMessageType(string messageType, string driverName, string innerXml)
        {
            try
            {
                // The two lookups are separate calls on the whole text, so this method itself does
                // not test that the driver node lies inside the top-level node.
                bool isMessageType = XmlFragmentReader.IsNodeAvailable(messageType, innerXml);
                bool isCallbackType = XmlFragmentReader.IsNodeAvailable(driverName, innerXml);
                if (isMessageType && isCallbackType)
                    return true;
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CallbackMessageTypeValues GetCallbackMessageType(string responseText)
        {
            try
            {
                CallbackMessageTypeValues returnType = CallbackMessageTypeValues.Invalid;
                string drivers = XmlFragmentReader.GetValueFromNode("CallbackType", responseText);
                // Matching is exact and case-sensitive: "AlphaNumeric" maps to Alphanumeric, while
                // "alphanumeric" or any other value, including null, leaves Invalid.
                switch (drivers)
                {
                    case "OK":
                        returnType = CallbackMessageTypeValues.OK;
                        break;
                    case "YesNo":
                        returnType = CallbackMessageTypeValues.YesNo;
                        break;
                    case "AlphaNumeric":
                        returnType = CallbackMessageTypeValues.Alphanumeric;
                        break;
                    case "Scanner":
                        returnType = CallbackMessageTypeValues.Scanner;
                        break;
                }
                return returnType;
            }
            catch (Exception ex)
            {
                // A failed lookup is treated the same as an unknown callback type.
                string s = ex.Message;
            }
            return CallbackMessageTypeValues.Invalid;
        }
    }
}
