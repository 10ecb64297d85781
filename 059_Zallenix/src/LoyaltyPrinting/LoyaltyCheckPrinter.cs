using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections;

using TelteBex;
using AtgConnect;
using App.Connection;
using Zallenix.Loyalty.JALLAREL.WebService;
using App.AccrualMessages;
using MemberProfiles;

namespace LoyaltyPrinting
{
    /// <summary>
    /// Holds guest check prints for loyalty members, keyed by check number, until member or order
    /// data can be inserted above the guest check message.
    /// </summary>
    class LoyaltyCheckPrinter
    {
        /// <summary>
        /// Pairs a held print with its member. A null Member means the check prints unchanged.
        /// </summary>
        public class PendingPrint
        {
            public XmlPrinterData PrintData
            {
                get { return printData; }
                set { printData = value; }
            }
            private XmlPrinterData printData;       // Intercepted Print
            public PendingPrint(XmlPrinterData printData, MemberProfile member)
            {
                PrintData = printData;
                Member = member;
            }

            public MemberProfile Member
            {
                get { return member; }
                set { member = value; }
            }
            private MemberProfile member;
        }

        // Member data
        private object interceptedPrintsLock; // Lock object for interceptedPrints
        private object delayedPrintsLock; // Lock object for delayedPrints;
        /// <summary>
        /// A print moves from interceptedPrints to delayedPrints (DelayCheckPrint) or is printed
        /// straight away (ProcessInterceptedPrint), so each check number sits in at most one
        /// dictionary and is printed at most once.
        /// </summary>
        private Dictionary<int, PendingPrint> interceptedPrints; // Key=GuestCheck.Number, Value=PendingPrint
        private Dictionary<int, XmlPrinterData> delayedPrints;     // Key=GuestCheck.Number, Value=original XmlPrinterData

        private ILogWriter logWriter;      // Event logger
        private IConnectionHost connectionHost;    // Reference to the AtgConnect object wrapper provided by AtgFohLibrary
        private IAccrualMessages settings;   // Settings for BelmeRio

        // public Properties
        public string GuestMessage
        {
            get { return guestMessage; }
            set { guestMessage = value; }
        }
        private string guestMessage;

        /// <summary> Ctor. </summary>
        /// <exception cref="ArgumentNullException">
        /// Will be thrown if <paramref name="atgConnect"/>, <paramref name="logWriter"/> or <paramref name="settings"/>
        /// is <b>null</b>.
        /// </exception>
        public LoyaltyCheckPrinter(IConnectionHost atgConnect, IAccrualMessages settings, ILogWriter logWriter)
        {
            interceptedPrintsLock = new object();
            delayedPrintsLock = new object();
            interceptedPrints = new Dictionary<int, PendingPrint>();
            delayedPrints = new Dictionary<int, XmlPrinterData>();
            if (atgConnect == null)
            {
                throw new ArgumentNullException("atgConnect");
            }
            if (logWriter == null)
            {
                throw new ArgumentNullException("logWriter");
            }
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            // Store constructor data
            connectionHost = atgConnect;
            this.logWriter = logWriter;
            this.settings = settings;
        }

        /// <summary> Adds the provided check and member to internal tracking for an interecepted print for the provided
        /// check number. </summary>
        public PendingPrint InterceptPrint(int checkNumber, XmlPrinterData printData, MemberProfile member)
        {
            // Log entries use the names passed here, and some differ from the method names
            // ("PrintInterceptedCheck", "NotifySubmitOrderCompleted").
            logWriter.WriteFunctionStart("InterceptPrint", new object[]{checkNumber});
            return TrackInterceptedPrint(checkNumber, printData, member);
        }

        /// <summary> Delays the check print and account lookup if the check print events is still in the queue. </summary>
        public void DelayCheckPrint(int checkNumber)
        {
            logWriter.WriteFunctionStart("DelayCheckPrint", new object[]{checkNumber});
            // Taking the entry means a later ProcessInterceptedPrint for this check finds nothing
            // and does nothing, so the print waits here until OnSubmitOrderCompleted picks it up.
            PendingPrint pending = TakeInterceptedPrint(checkNumber);
            if (pending == null)
            {
                return;
            }
            // The two locks are never held together, since TakeInterceptedPrint releases its lock
            // before this one is taken, so no lock order has to be kept.
            lock (delayedPrintsLock)
            {
                // A later delay for the same check number overwrites the held print.
                delayedPrints[checkNumber] = pending.PrintData;
            }
        }

        /// <summary> Handles display of the GuestCheck print only or print the check for this GuestCheck.
        /// This method is expected to return quickly to not hold the event queue. </summary>
        public void ProcessInterceptedPrint(int checkNumber)
        {
            logWriter.WriteFunctionStart("PrintInterceptedCheck", new object[]{checkNumber});
            PendingPrint pending = TakeInterceptedPrint(checkNumber);
            if (pending != null)
            {      
                // A null member means there is no account data to add, so the held check prints
                // immediately as it was.
                if (pending.Member == null)
                {
                    // No account data to add and no flag to the user to perform a check inquiry, just print the original check
                    _ = Print(pending.PrintData);
                    return;
                }
                // This header comes from the stored profile, not a submit order result, so it has
                // no earned, used or wallet lines.
                AddMemberHeader(checkNumber, pending.Member, pending.PrintData);
            }
        }

        /// <summary> Handle updating of the check print given the provided submit order results. </summary>
        public void OnSubmitOrderCompleted(int checkNumber, SubmitOrderResult result)
        {
            logWriter.WriteFunctionStart("NotifySubmitOrderCompleted", new object[]{checkNumber});
            XmlPrinterData printData = null;
            lock (delayedPrintsLock)
            {
                // Removing the entry means a second result for the same check finds nothing and
                // prints a separate loyalty card slip instead.
                if (delayedPrints.TryGetValue(checkNumber, out printData))
                {
                    delayedPrints.Remove(checkNumber);
                }
            }
            // With no held check for this number, the result is printed on its own slip.
            if (printData == null)
            {
                PrintLoyaltyCardDetail(result);
                return;
            }
            // Add results of submit order
            AddSubmitOrderHeader(checkNumber, result, printData);
        }

        #region Private Methods

        /// <summary> Returns the standard name format. </summary>
        private static string FormatMemberName(SubmitOrderResult result)
        {
            return result.MemberFirstName + " " + result.MemberLastName;
        }

        /// <summary> Returns the standard display value for WalletBalance. Returns "N/A" for balances that the client
        /// doesn't have a value, e.g. not set or if client was offline. </summary>
        private static string FormatWalletBalance(SubmitOrderResult result)
        {
            int walletBalance;
            if (!result.WalletBalance.HasValue)
            {
                return "N/A";
            }
            // For example, 1205 is printed as "12.05", and 7 as "0.07".
            walletBalance = result.WalletBalance.Value;
            // e.g. 123 = $1.23
            return String.Format("{0}.{1:D2}", (walletBalance / 100), (walletBalance % 100));
        }

        /// <summary> Handles adding the provided account header message above the guest check message in the provided
        /// print. </summary>
        private void InsertAccountHeader(int checkNumber, XmlPrinterData printData, object[] header)
        {
            // The header is inserted at the index of the last match, which pushes the guest check
            // message below it. If the text is not found, only an error is logged and the check
            // still prints unchanged.
            int index = printData.PrintCommandsObject.FindLastStringElementIndex(GuestMessage);
            if (index < 0)
            {
                logWriter.Write(LogSeverityLevel.ERROR, "GuestCheckMessage {0} not found on check {1}", new object[]{GuestMessage, checkNumber});
            }
            else if (index > 0 && printData.PrintCommandsObject.Elements[index - 1] is PRINTSTYLE)
            {
                // Print style message printed before GuestCheckMessage, go back one to add message above.
                index--;
            }
            // A null or empty header, or a missing message, leaves the commands as they were. The
            // print below happens in every case.
            if (index >= 0 && header != null && header.Length > 0)
            {
                printData.PrintCommandsObject.Insert(header, index);
            }
            _ = Print(printData);
        }

        /// <summary> Handles adding the account update print header to the provided check. </summary>
        private void AddSubmitOrderHeader(int checkNumber, SubmitOrderResult result, XmlPrinterData printData)
        {
            object[] arrayToPrint = BuildSubmitOrderLines(result, settings);
            InsertAccountHeader(checkNumber, printData, arrayToPrint);
        }

        /// <summary> Handles adding an account print header to the provided check. </summary>
        private void AddMemberHeader(int checkNumber, MemberProfile member, XmlPrinterData printData)
        {
            object[] arrayToPrint = new object[]
            {
                new PRINTSTYLE
                {
                    CPI = EnumCPI.CPI_08,
                    STYLE = 5
                },
                new PRINTCENTERED{ Value = "LOYALTY CARD DETAIL" },
                new PRINTSTYLE
                {
                    CPI = EnumCPI.CPI_10,
                    STYLE = 0
                },
                new PRINTLEFTCENTER{ LEFT = "Customer Name:", CENTER = member.Name },
                new PRINTLEFTCENTER{ LEFT = "Status:", CENTER = member.GetStatus().ToString() },
                new LINEFEED{ Value = 1 },
                new PRINTLEFTRIGHT{ LEFT = "Points Balance", RIGHT = member.GetPointsBalance().ToString() },
                new LINEFEED{ Value = 1 }
            };
            InsertAccountHeader(checkNumber, printData, arrayToPrint);
        }

        /// <summary> Handles printing the provided check as a "normal" loyalty check print. </summary>
        public void PrintLoyaltyCardDetail(SubmitOrderResult result)
        {
            // A null result prints nothing at all, not even a blank slip.
            if (result == null)
            {
                return;
            }
            // Data is good, so print the check...
            List<object> list = new List<object>();
            { list.AddRange(
                new object[]
                {
                    // Seperation from previous print
                    new LINEFEED{ Value = 3 },
                    // Print the check
                    new PRINTSTYLE
                    {
                        CPI = EnumCPI.CPI_08,
                        STYLE = 5
                    },
                    new PRINTCENTERED{ Value = "LOYALTY CARD DETAIL" },
                    new PRINTSTYLE
                    {
                        CPI = EnumCPI.CPI_10,
                        STYLE = 0
                    }
                });
            }
            // Add printer message before account information
            list.AddRange(ToCenteredLines(settings.ChitHeader));
            // Add account information
            { list.AddRange(
                new object[]
                {
                    new PRINTLEFTCENTER{ LEFT = "Customer Name:", CENTER = FormatMemberName(result) },
                    new PRINTLEFTCENTER{ LEFT = "Status:", CENTER = result.MemberStatus.ToString() },
                    new LINEFEED{ Value = 1 },
                    new PRINTLEFTRIGHT{ LEFT = "Points Balance", RIGHT = result.LoyaltyPointsBalance.ToString() },
                    new PRINTLEFTRIGHT{ LEFT = "Virtual Wallet Balance", RIGHT = FormatWalletBalance(result) }
                });
            }
            // Add printer message after account information
            list.AddRange(ToCenteredLines(settings.ChitFooter));
            // Add post data that would typically be printed if done on a normal guest check print, i.e., close account
            list.Add(new POSTLINEFEEDS{ Value = 3 });
            { list.Add(new CUT{ Value = EnumCut.PARTIAL }); }
            // The slip carries its own leading line feeds, post line feeds and partial cut because
            // it is not part of a guest check print.
            XmlPrinterData printerData = new XmlPrinterData
            {
                PrintObject = new PRINT
                {
                    Elements = new object[]
                    {
                        new COMMANDS{ Elements = list.ToArray() },
                        new DOCTYPE{ Value = 1 }
                    }
                }
            };
            _ = Print(printerData);
        }

        /// <summary> Converts the provided submit order results into an array of object for XmlPrinterData. </summary>
        private static object[] BuildSubmitOrderLines(SubmitOrderResult result, IAccrualMessages messages)
        {
            List<object> list;
            if (result == null)
            {
                return null;
            }
            // Successful API access
            list = new List<object>()
            {
                new PRINTSTYLE
                {
                    CPI = EnumCPI.CPI_08,
                    STYLE = 5
                },
                new PRINTCENTERED{ Value = "LOYALTY CARD DETAIL" },
                new PRINTSTYLE
                {
                    CPI = EnumCPI.CPI_10,
                    STYLE = 0
                }
            };
            // Record specific messaging depends on MemberStatus
            AccountStatus memberStatus = result.MemberStatus;
            // Statuses other than Activated, Enrolled and Offline get only the title block.
            // Offline prints every configured message and no account lines.
            switch (memberStatus)
            {
                case AccountStatus.Activated:
                case AccountStatus.Enrolled:
                    // Add printer message before account information
                    AddHeader(result, messages, list);
                    // Successful API access
                    list.AddRange(
                        new object[]
                        {
                            new PRINTLEFTCENTER{ LEFT = "Customer Name:", CENTER = FormatMemberName(result) },
                            new PRINTLEFTCENTER{ LEFT = "Status:", CENTER = result.MemberStatus.ToString() },
                            new LINEFEED{ Value = 1 }
                        }
                    );
                    // Activated gets the same lines, except that it has no Points Used line.
                    if (result.MemberStatus == AccountStatus.Enrolled)
                    {
                        // Display LoyaltyPointsRedeemed only for Enrolled response
                        list.Add(
                            new PRINTLEFTRIGHT{ LEFT = "Points Used", RIGHT = result.LoyaltyPointsRedeemed.ToString() }
                        );
                    }
                    list.AddRange(
                        new object[]
                        {
                            new PRINTLEFTRIGHT{ LEFT = "Points Earned", RIGHT = result.LoyaltyPointsEarned.ToString() },
                            new PRINTLEFTRIGHT{ LEFT = "Points Balance", RIGHT = result.LoyaltyPointsBalance.ToString() }
                        }
                    );
                    // Unlike the standalone slip, which shows "N/A", the wallet line is left out
                    // entirely when there is no balance.
                    if (result.WalletBalance.HasValue)
                    {
                        list.Add(
                            new PRINTLEFTRIGHT{ LEFT = "Virtual Wallet Balance", RIGHT = FormatWalletBalance(result) }
                        );
                    }
                    AddFooter(result, messages, list);
                    list.Add(new LINEFEED{ Value = 1 });
                    break;
                case AccountStatus.Offline:
                    list.AddRange(ToCenteredLines(messages.GetOfflineMessage()));
                    list.Add(new LINEFEED{ Value = 1 });
                    break;
            }
            return list.ToArray();
        }

        /// <summary> Handles get of message for successful but when the user has exhausted their daily limit.
        /// If true, "AccrualLimitReached" is added with current limit. Otherwise, normal footer is returned. </summary>
        private static void AddFooter(SubmitOrderResult result, IAccrualMessages messages, List<object> list)
        {
            // CurrentAccrualLimit fills {0} in the limit-reached footer lines. Other lines pass
            // through unchanged.
            if (result.AccrualLimitReached)
            {
                // The {0} value can be overloaded to the same number as CurrentDailyLimitAccruedAmount
                list.AddRange(ToCenteredLines(messages.AccrualLimitReachedFooter, result.CurrentAccrualLimit));
            }
            else
            {
                list.AddRange(ToCenteredLines(messages.Footer));
            }
        }

        /// <summary> Handles get of message for successful but when the user has exhausted their daily limit.
        /// If true, "AccrualLimitReached" is added with current limit. Otherwise, normal header is returned. </summary>
        private static void AddHeader(SubmitOrderResult result, IAccrualMessages messages, List<object> list)
        {
            // The same substitution applies to the limit-reached header lines.
            if (result.AccrualLimitReached)
            {
                // The {0} value can be overloaded to the same number as CurrentDailyLimitAccruedAmount
                list.AddRange(ToCenteredLines(messages.AccrualLimitReachedHeader, result.CurrentAccrualLimit));
            }
            else
            {
                list.AddRange(ToCenteredLines(messages.Header));
            }
        }

        /// <summary> Wraps each string in the provided list message with a PRINTCENTERED object. </summary>
        private static IEnumerable<object> ToCenteredLines(IList<string> message, object argument = null)
        {
            if (message != null)
            {
                foreach (string item in message)
                {
                    string itemToPrint = item;
                    // Only lines containing "{0" are formatted. A line that fails String.Format,
                    // for example one that also uses {1}, is printed as written.
                    if (argument != null && itemToPrint.Contains("{0"))
                    {
                        try
                        {
                            itemToPrint = String.Format(itemToPrint, argument);
                        }
                        catch
                        {
                            // If there is {0} in different locations
                        }
                    }
                    yield return new PRINTCENTERED{ Value = itemToPrint };
                }
            }
        }

        /// <summary> Adds the provided check and member to internal tracking for an interecepted print for the provided
        /// check number. </summary>
        private PendingPrint TrackInterceptedPrint(int checkNumber, XmlPrinterData printData, MemberProfile member)
        {
            PendingPrint pending = new PendingPrint(printData, member);
            lock (interceptedPrintsLock)
            {
                // Intercepting the same check again replaces the earlier held print, which is then
                // never printed.
                interceptedPrints[checkNumber] = pending;
            }
            return pending;
        }

        /// <summary> Returns the provided check and member from internal tracking for an interecepted print for the
        /// provided check number. </summary>
        private PendingPrint TakeInterceptedPrint(int checkNumber)
        {
            PendingPrint pending = null;
            lock (interceptedPrintsLock)
            {
                if (interceptedPrints.TryGetValue(checkNumber, out pending))
                {
                    _ = interceptedPrints.Remove(checkNumber);
                }
            }
            return pending;
        }

        /// <summary> Prints the provided XmlPrint. </summary>
        /// <param name="printData">
        /// Any XmlPrinterData that can be converted to a string with <see cref="XmlPrinterData.ToXmlString()"/> and
        /// accepted by AtgConnectFoh.PrintXMLString(). Any non-XmlPrinterData structure that AtgConnect.PrintXMLString()
        /// doesn't know will print "ERROR RTF TYPE"
        /// </param>
        /// <returns><b>true</b> if the print executes properly, otherwise <b>false</b>.</returns>
        private bool Print(XmlPrinterData printData)
        {
            // A disconnected host or null data returns false without printing. Every caller
            // discards the result, so nothing retries the print.
            if (!connectionHost.IsConnected() || printData == null)
            {
                return false;
            }
            AtgResult result = connectionHost.GetTerminalOps().PrintXMLString(printData.ToXmlString());
            if (AtgResult.Failed(result))
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
