/*
 * Runs the modal coupon-code prompt for comps, turns coupon server return codes into outcomes,
 * prints rejection vouchers, and supplies small lookup and LINQ helper methods. PromptForCompCode
 * shows a number pad or keyboard dialog, then pumps the message loop until a done callback
 * (OnNumberPadDone or OnKeyboardDone) clears the shared isAwaitingDialog flag through
 * ReleaseDialogWait. The entered code is checked against the comp's prefix and length and sent
 * through cashierActivity. GetCouponResponse maps the numeric result to an EFreqCouponResponse,
 * which decides whether to print a voucher and whether to prompt again by recursion. Other members
 * read message settings, rebuild a transaction from the check's cached loyalty data, and pick the
 * lowest local non-server terminal id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlohaFOHLib;
using TelteBex;
using AtgConnect;
using RalreTia;
using DaltaDex;
using SyveTix;
using BarcodeFactories;
using INTERCEPTACTIVITYLib;
using InterceptPrinting;
using PeripheralInterceptorProxies;

namespace BraviRel
{
    public partial class AlohaActivityHandler : IInterceptAlohaActivityVer2_18, IInterceptAlohaActivityVer2_17, IInterceptAlohaActivityVer2_16, IInterceptAlohaActivityVer2_15, IInterceptAlohaActivityVer2_14, IInterceptAlohaActivityVer2_13, IInterceptAlohaActivityVer2_12, IInterceptAlohaActivityVer2_11, IInterceptAlohaActivityVer2_10, IInterceptAlohaActivityVer2_9, IInterceptAlohaActivityVer2_8, IInterceptAlohaActivityVer2_7, IInterceptAlohaActivityVer2_6, IInterceptAlohaActivityVer2_5, IInterceptAlohaActivityVer2_4, IInterceptAlohaActivityVer2_3, IInterceptAlohaActivityVer2_2, IInterceptAlohaActivityVer2, IActivityLicense, IInterceptAlohaPrinting2, IInterceptAlohaPrinting, IInterceptPrintLicense
    {
        /// <summary>
        /// Sets the static fields shared by all handler instances before any of them is used: the
        /// connection-status singleton, a pending count of zero, a not-initialized flag and no
        /// cached card number.
        /// </summary>
        static AlohaActivityHandler()
        {
            remotingConnStatus = RemotingInterfaceConnStatusSingleton.Instance;
            pendingCount = 0;
            isInitialized = false;
            cachedCardNumber = null;
        }

        /// <summary>
        /// Holds a rectangle as four edges, with X and Y as aliases of Left and Top. Structs use
        /// sequential layout by default, so the order of the four fields is also their memory order
        /// for any interop marshaling.
        /// </summary>
        [ComVisible(false)]
        public struct RECT
        {
            private int left;
            private int top;
            private int right;
            private int bottom;

            public int X
            {
                get { return left; }
                set { left = value; }
            }

            public int Y
            {
                get { return top; }
                set { top = value; }
            }

            public int Left
            {
                get { return left; }
                set { left = value; }
            }

            public int Top
            {
                get { return top; }
                set { top = value; }
            }

            public int Right
            {
                get { return right; }
                set { right = value; }
            }

            public int Bottom
            {
                get { return bottom; }
                set { bottom = value; }
            }

            public int Height
            {
                get { return bottom - top; }
                // Setting Height moves only the bottom edge relative to the current top, e.g. top
                // 20 and Height 30 gives bottom 50. Changing Top afterwards leaves bottom alone,
                // so the height changes.
                set { bottom = value + top; }
            }

            public int Width
            {
                get { return right - left; }
                // Setting Width moves only the right edge, e.g. left 10 and Width 5 gives right
                // 15.
                set { right = value + left; }
            }
        }

        /// <summary>
        /// Done callback for the number pad. It detaches the pad's forced-logout handler, then
        /// clears the wait flag so the polling loop in PromptForCompCode ends.
        /// </summary>
        private void OnNumberPadDone(AtgDialogDoneArgs args)
        {
            ExitOnPosForcedLogOut -= numberPadControl.PosForcedTimeOut;
            ReleaseDialogWait(args.Sender);
        }

        private void OnKeyboardDone(AtgDialogDoneArgs args)
        {
            ExitOnPosForcedLogOut -= keyboardControl.PosForcedTimeOut;
            ReleaseDialogWait(args.Sender);
        }

        /// <summary>
        /// The sender is ignored. A single bool tracks the wait, so only one dialog can be awaited
        /// at a time.
        /// </summary>
        private void ReleaseDialogWait(object sender)
        {
            isAwaitingDialog = false;
        }

        /// <summary>
        /// Returns 1 when the comp may be applied and 0 when the dialog is cancelled or an
        /// exception occurs. Each rejected code shows a message and calls this method again, so the
        /// value returned is that of the last attempt. Repeated rejections nest one call per
        /// attempt until the user enters an accepted code or cancels.
        /// </summary>
        [SuppressMessage("TelteBex.RuleViolations", "ATG1637:TooManyLinesOfCodeInAMethod", Justification = "method has too many lines")]
        private int PromptForCompCode(DiscountData CheckComps)
        {
            logWriter.WriteFunctionStart("GetCompSerialNumberUI", CheckComps);
            var MadeCoupon = 1;//Success
            try
            {
                // Comps that are not validated through the loyalty service are approved at once,
                // without a prompt.
                if (!CheckComps.ValidateThroughEfrequency)
                {
                    return logWriter.WriteFunctionReturning("GetCompSerialNumberUI(not our comp)", 1);
                }

                // The flag is set before the dialog is shown, so a done callback that fires
                // quickly is not overwritten and the loop below still ends.
                isAwaitingDialog = true;
                SybeDorInputDialog DlgCoupon;

                if (CheckComps.IsNumericOnly)
                {
                    DlgCoupon = GetCouponNumberPad();

                }
                else
                {
                    DlgCoupon = GetCouponKeyboard();
                }
                DlgCoupon.Show();

                //Polling for completion of number pad
                while (isAwaitingDialog)
                {
                    // The loop runs on the calling thread. Application.DoEvents keeps window
                    // messages flowing, so the dialog gets its input and can raise the done
                    // callback that ends the loop.
                    Thread.Sleep(100);
                    Application.DoEvents();
                }

                if (DlgCoupon.DialogResult == DialogResult.OK)
                {
                    //Code entered and OK pressed 
                    string CouponNumber = DlgCoupon.Value1;

                    var stateId = AlohaFohObj.GetCurrentLocalStateId();
                    var requiredData = RequiredData.GetRequiredData(AlohaFohObj, stateId);
                    // Stores the check id in the shared currentCheckId field, which
                    // RefreshCheckState reads later.
                    currentCheckId = requiredData.CheckId;

                    // A CouponLength of 0 or 1 turns off the length check. With prefix "7" and
                    // length 10, "7123456789" passes and "712345" fails. With length 1, any code
                    // starting with "7" passes.
                    if (CouponNumber.StartsWith(CheckComps.CardPrefix) && (CheckComps.CouponLength <= 1 || CouponNumber.Length == CheckComps.CouponLength))
                    {
                        if (cashierActivity != null)
                        {
                            //Send this comp serial number to the server
                            var ApplyComp = cashierActivity.ApplyCouponToCheck(currentCheckId, CouponNumber, string.Empty, stateId, CheckComps.DiscountDBId);

                            EFreqCouponResponse Response = GetCouponResponse(ApplyComp);

                            // The voucher is offered for every response. PrintCouponVoucher
                            // decides whether that response needs one.
                            if (CheckComps.PrintVoucher)
                                PrintCouponVoucher(Response, requiredData);

                            // Ok keeps the result at 1. Each listed rejection shows its message
                            // and prompts again. Any other value falls to default and leaves
                            // MadeCoupon at 1.
                            switch (Response)
                            {
                                case EFreqCouponResponse.Ok:
                                    MadeCoupon = 1;
                                    break;
                                case EFreqCouponResponse.Expired:
                                    cashierActivity.ShowMessageBox("The offer has expired and can no longer be applied.", NumPadBackgroundColor, NumPadTextColor);
                                    MadeCoupon = PromptForCompCode(CheckComps);
                                    break;
                                case EFreqCouponResponse.NotYetActive:
                                    cashierActivity.ShowMessageBox("The offer is not yet valid and cannot be applied until its start date.", NumPadBackgroundColor, NumPadTextColor);
                                    MadeCoupon = PromptForCompCode(CheckComps);
                                    break;
                                case EFreqCouponResponse.Used:
                                    cashierActivity.ShowMessageBox("The code entered has been previously used.", NumPadBackgroundColor, NumPadTextColor);
                                    MadeCoupon = PromptForCompCode(CheckComps);
                                    break;
                                case EFreqCouponResponse.Duplicate:
                                    cashierActivity.ShowMessageBox("There is already a comp on this check", NumPadBackgroundColor, NumPadTextColor);
                                    MadeCoupon = PromptForCompCode(CheckComps);
                                    break;
                                case EFreqCouponResponse.Unknown:
                                    cashierActivity.ShowMessageBox("Unknown error with single use code.", NumPadBackgroundColor, NumPadTextColor);
                                    MadeCoupon = PromptForCompCode(CheckComps);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // With no cashierActivity, the comp is approved without any server
                            // check.
                            logWriter.Write("In Disconnected mode, just appoving the comp");
                            MadeCoupon = 1;
                        }
                    }
                    else
                    {
                        logWriter.Write("card prefix or length did not match, invalid card");
                        // A code that fails the prefix or length rule never reaches the server. It
                        // can still produce an Invalid voucher, and the user is prompted again.
                        cashierActivity.ShowMessageBox("The code entered is not valid for this comp.", NumPadBackgroundColor, NumPadTextColor);
                        if (CheckComps.PrintVoucher)
                            PrintCouponVoucher(EFreqCouponResponse.Invalid, requiredData);

                        MadeCoupon = PromptForCompCode(CheckComps);
                    }
                }
                else
                {
                    logWriter.Write("coupon dialog canceled, do not apply comp");
                    // Cancel returns 0, and no retry happens.
                    MadeCoupon = 0; //Dialog was canceled
                }
            }
            catch (Exception e)
            {
                logWriter.WriteException("GetCompSerialNumberUI", e);
                MadeCoupon = 0;
            }

            return logWriter.WriteFunctionReturning("GetCompSerialNumberUI", MadeCoupon);
        }

        /// <summary>
        /// Only bits 8 to 15 of the code are examined. For example, 0x0612 gives Expired, 0x0034
        /// gives Ok and 0x0300 stays Unknown. Bits above 15 are ignored, so 0x10000 gives Ok. The
        /// five masks differ, so at most one of the checks matches. This method never yields
        /// Invalid.
        /// </summary>
        public EFreqCouponResponse GetCouponResponse(int returnCode)
        {
            logWriter.WriteFunctionStart("GetCouponResponse", returnCode);
            var Response = EFreqCouponResponse.Unknown;
            try
            {
                if ((returnCode & 0xFF00) == 0x0600)
                    Response = EFreqCouponResponse.Expired;
                if ((returnCode & 0xFF00) == 0x0500)
                    Response = EFreqCouponResponse.NotYetActive;
                if ((returnCode & 0xFF00) == 0x0100)
                    Response = EFreqCouponResponse.Used;
                if ((returnCode & 0xFF00) == 0x7E00)
                    Response = EFreqCouponResponse.Duplicate;
                if ((returnCode & 0xFF00) == 0)
                    Response = EFreqCouponResponse.Ok;
            }
            catch (Exception e)
            {
                logWriter.Write("GetCouponResponse", e);
            }

            return logWriter.WriteFunctionReturning("GetCouponResponse", Response);
        }

        private void PrintCouponVoucher(EFreqCouponResponse response, RequiredData requiredData)
        {
            // When feature flag 200 reports enabled, no voucher is printed and nothing is logged.
            if (FeatureFlags.FeatureFlags.IsEnabled(200))
                return;

            logWriter.WriteFunctionStart(nameof(PrintCouponVoucher), response, requiredData);
            try
            {
                // Only Used, Expired, NotYetActive and Invalid produce a voucher. Every other
                // response only logs.
                switch (response)
                {
                    case EFreqCouponResponse.Used:
                    case EFreqCouponResponse.Expired:
                    case EFreqCouponResponse.NotYetActive:
                    case EFreqCouponResponse.Invalid:
                        {
                            logWriter.Write("Printing the Voucher");

                            StringBuilder XmlString = new StringBuilder();
                            XmlString.Append("<PRINT>");
                            XmlString.Append("<DOCTYPE>0</DOCTYPE>");
                            XmlString.Append("<COMMANDS>");

                            // The ~*...*~ keyword tokens are placed in the XML unchanged. Only the
                            // table, check id and employee nickname are filled in here.
                            XmlString.Append("<PRINTCENTERED>~*FenviviaXML_KEYWORD UNITNAME*~</PRINTCENTERED>");
                            XmlString.Append("<PRINTCENTERED>~*FenviviaXML_KEYWORD ADDRESS1*~</PRINTCENTERED>");
                            XmlString.Append("<PRINTCENTERED>~*FenviviaXML_KEYWORD ADDRESS2*~</PRINTCENTERED>");
                            XmlString.Append("<PRINTCENTERED>~*FenviviaXML_KEYWORD PHONE*~</PRINTCENTERED>");
                            XmlString.AppendFormat("<PRINTCENTERED>Table {0}</PRINTCENTERED>", requiredData.TableDefId);

                            XmlString.AppendFormat("<PRINTCENTERED>{0}</PRINTCENTERED>", Utils.GetHumanReadableId(requiredData.CheckId));
                            XmlString.AppendFormat("<PRINTCENTERED>{0}</PRINTCENTERED>", requiredData.EmpNickName);
                            XmlString.Append("<PRINTCENTERED>~*FenviviaXML_KEYWORD LocalSystemTime*~</PRINTCENTERED>");

                            XmlString.Append("<LINEFEED>3</LINEFEED>");

                            // Chooses the heading and explanation line for the response. The
                            // default branch cannot be reached, because the outer cases admit only
                            // the four values handled here.
                            switch (response)
                            {
                                case EFreqCouponResponse.Invalid:
                                    XmlString.Append("<PRINTCENTERED>**Invalid Code**</PRINTCENTERED>");
                                    XmlString.Append("<PRINTLINE>The code entered is not valid for this Comp.</PRINTLINE>");
                                    break;
                                case EFreqCouponResponse.Expired:
                                    XmlString.Append("<PRINTCENTERED>**Card/Coupon Has Expired**</PRINTCENTERED>");
                                    XmlString.Append("<PRINTLINE>This offer has expired and can no longer be applied.</PRINTLINE>");
                                    break;
                                case EFreqCouponResponse.NotYetActive:
                                    XmlString.Append("<PRINTCENTERED>**Card/Coupon Cannot Be Used**</PRINTCENTERED>");
                                    XmlString.Append("<PRINTLINE>This offer is not yet valid and cannot be applied until its start date.</PRINTLINE>");
                                    break;
                                case EFreqCouponResponse.Used:
                                    XmlString.Append("<PRINTCENTERED>**Code Already Used**</PRINTCENTERED>");
                                    XmlString.Append("<PRINTLINE>The code entered has been previously used.</PRINTLINE>");
                                    break;
                                default:
                                    break;
                            }

                            XmlString.Append("<LINEFEED>6</LINEFEED>");
                            XmlString.Append("<CUT>FULL</CUT>");
                            XmlString.Append("</COMMANDS>");
                            XmlString.Append("</PRINT>");


                            var PreFormattedXmlString = XmlString.ToString();
                            logWriter.Write(3, "#~~~#");
                            logWriter.Write(3, "Printing voucher: {0}", PreFormattedXmlString);
                            // The finished document goes to PrintToFenvivia once, between two
                            // marker lines written at log level 3.
                            AlohaFohObj.PrintToFenvivia(PreFormattedXmlString);
                            logWriter.Write(3, "#~~~#");
                            break;
                        }
                    default:
                        logWriter.Write("Voucher not needed for this response");
                        break;
                }

            }
            catch (Exception e)
            {
                // Print failures are logged and swallowed, so PromptForCompCode continues with its
                // retry or approval either way.
                logWriter.WriteException(nameof(PrintCouponVoucher), e);
            }

            logWriter.WriteFunctionEnd(nameof(PrintCouponVoucher));
        }

        private void DeleteCouponData(int checkId, int serialNum, int stateId)
        {
            // The flag test here is the reverse of PrintCouponVoucher's: removal runs only when
            // flag 204 reports enabled.
            if (!FeatureFlags.FeatureFlags.IsEnabled(204))
                return;
            logWriter.WriteFunctionStart(nameof(DeleteCouponData), checkId, serialNum);
            try
            {
                // With no cashierActivity the call does nothing beyond logging. Exceptions from
                // the removal are logged and not rethrown.
                if (cashierActivity != null)
                {
                    cashierActivity.RemoveCouponFromCheck(checkId, serialNum, stateId);
                }
            }
            catch (Exception e)
            {
                logWriter.WriteException(nameof(DeleteCouponData), e);
            }
            logWriter.WriteFunctionEnd(nameof(DeleteCouponData));
        }

        internal int GetCurrentEmployee()
        {
            return CurrentEmployee;
        }

        /// <summary>
        /// Each of these three getters starts from an empty string, passes it as the second
        /// argument to GetStringValue, and returns the result for its key.
        /// </summary>
        internal string GetMemberMaxVisitMessage()
        {
            string sMsg = String.Empty;
            sMsg = settings.GetStringValue("MemberReachedMaxVisitThreasholdMessage", sMsg);
            return sMsg;
        }

        internal string GetManualEntryApprovalMessage()
        {
            string sMsg = String.Empty;
            sMsg = settings.GetStringValue("ManualCardEntryRequiresManagerApprovalMessage", sMsg);
            return sMsg;
        }

        internal string GetManagerApprovalMessage()
        {
            string sMsg = String.Empty;
            sMsg = settings.GetStringValue("ManagerApprovalIsRequiredForThisCardMessage", sMsg);
            return sMsg;
        }

        internal void ShowAlohaMessage(string msg)
        {
            // The wait screen is stopped before the message is shown, so it does not remain up
            // during the message.
            WaitScreenEx.Stop();
            AlohaFohObj.ShowMessageOnAloha(msg);
        }

        internal CashierActivity GetCashierActivity()
        {
            // A null cashierActivity triggers DelayedLoyaltyServerOflineHandling(false). The field
            // is returned afterwards, and it can still be null, so callers must check.
            if (cashierActivity == null)
            {
                DelayedLoyaltyServerOflineHandling(false);
            }

            return cashierActivity;
        }

        public eFreqTransactionData GetTransactionFromTLog(int checkId, string sAccountNumber)
        {
            // Forwards this instance's FOH object, cashier activity, logger and terminal id to the
            // static overload.
            return GetTransactionFromTLog(AlohaFohObj, cashierActivity, logWriter, checkId, sAccountNumber, GetTerminalId());
        }

        /// <summary>
        /// Builds a new transaction for the check and overlays the assignment id, offline flag and
        /// redeem setting from the check's cached loyalty record. It then fills in the check
        /// details with that record's manager overrides. Any exception, including a null account
        /// number, is logged and gives null.
        /// </summary>
        public static eFreqTransactionData GetTransactionFromTLog(IAlohaFOHObject AlohaFohObj, ICashierActivity _cashierActivity, ILogWriter Debout, int checkId, string sAccountNumber, int termId)
        {
            try
            {
                var requiredData = RequiredData.GetRequiredData(AlohaFohObj, termId, checkId);
                // An account number starting with "*" marks a claim id, e.g. "*1234" sets
                // IsClaimID. IsOfflineTransaction comes separately from the cached record.
                var isOffline = sAccountNumber.StartsWith("*");

                // The last argument is true when the loyalty server is not reachable at the time
                // of the call.
                var EFreqTransData = _cashierActivity.PopulateNewEFreqTransactionData(false, sAccountNumber, string.Empty, requiredData, false, !IsBOHLoyaltyServerOnline());

                CachedLoyaltyInfo loyaltyInfo = AlohaFohObj.CachedLoyalty.GetLoyaltyInfoFromCheck(checkId, sAccountNumber, termId);

                EFreqTransData.AssignmentID = loyaltyInfo.AssignmentId;
                EFreqTransData.IsOfflineTransaction = loyaltyInfo.Offline;
                EFreqTransData.IsClaimID = isOffline;
                EFreqTransData.Redeem = loyaltyInfo.Redeem;

                _cashierActivity.PopulateEFreqCheckDetails(ref EFreqTransData, EFreqTransData.Redeem, sAccountNumber, string.Empty, requiredData, loyaltyInfo.GetManagerOverrides(), termId);

                return EFreqTransData;
            }
            catch (Exception ex)
            {
                Debout.WriteException(nameof(GetTransactionFromTLog), ex);
            }

            return null;
        }

        internal InterceptAlohaPeripherals CreatePeripherals()
        {
            // The factory gets the GetBarcodeInterceptor method rather than the field's value, so
            // the barcodeInterceptor field is read each time the factory invokes it, not when
            // CreatePeripherals runs.
            return new LazyPeripheralInterceptor(new BarcodeInterceptorFactory(GetBarcodeInterceptor));
        }

        /// <summary>
        /// Picks the smallest Id among terminals that are this terminal or its children, excluding
        /// server terminals. With TermNum 3 and terminals {3 server, 7 with parent 3, 5 with parent
        /// 3}, the result is 5. First throws InvalidOperationException if no terminal matches.
        /// </summary>
        private int GetMinTerminalId()
        {
            int? terminalId = null;

            // While flag 208 is off, the first result is cached and reused for later calls. While
            // it is on, terminalId stays null and the query below runs on every call.
            if (!FeatureFlags.FeatureFlags.IsEnabled(208))
            {
                if (cachedTerminalId.HasValue)
                    return cachedTerminalId.GetValueOrDefault();

                IList<Terminal> terminals = connection.AlohaEntities.Terminals;
                var terminalsForServer = terminals.Where(IsLocalTerminal).Where(IsNotServerTerminal);

                terminalId = terminalsForServer.OrderBy(SelectTerminalId).Select(SelectTerminalNumber).First();
                cachedTerminalId = terminalId;
            }

            // SelectTerminalId and SelectTerminalNumber both return Id, so the ordering key and
            // the returned value are the same number.
            return terminalId ?? connection.AlohaEntities.Terminals.Where(IsLocalTerminal).Where(IsNotServerTerminal).OrderBy(SelectTerminalId).Select(SelectTerminalNumber).First();
        }

        private static void EmptyStaticHandler()
        {
        }

        /// <summary>
        /// The state argument is not used. DataProcessedAndSent shows the wait screen, InvalidCard
        /// and Verified stop it, and every other result leaves it as it is.
        /// </summary>
        private void HandleVerificationState(LoyaltyResults.VerificationResult result, LoyaltyVerificationState state)
        {
            switch (result)
            {
                case LoyaltyResults.VerificationResult.DataProcessedAndSent:
                    ShowWaitScreenEx();
                    break;
                case LoyaltyResults.VerificationResult.InvalidCard:
                    WaitScreenEx.Stop();
                    break;
                case LoyaltyResults.VerificationResult.Verified:
                    WaitScreenEx.Stop();
                    break;
                default:
                    break;
            }
        }

        private void RefreshCheckState()
        {
            // Uses the shared currentCheckId field, which PromptForCompCode and other code set,
            // together with the current local state id.
            HandleForgottenCardAssignment(currentCheckId, AlohaFohObj.GetCurrentLocalStateId());
        }

        private static void NoOpStatic()
        {
        }

        private static string GetCardNumber(CardDetail card)
        {
            return card.CardNumber;
        }

        private GlobalBarcodeInterceptor GetBarcodeInterceptor()
        {
            return barcodeInterceptor;
        }

        private static bool IsLocalTerminal(Terminal t)
        {
            // Reads AtgSettings.Instance.TermNum on each call, so the filter follows the current
            // setting. A terminal counts as local when it is this terminal or has it as its
            // parent.
            return t.Id == AtgSettings.Instance.TermNum || t.ParentTerminalId == AtgSettings.Instance.TermNum;
        }

        private static bool IsNotServerTerminal(Terminal t)
        {
            return !t.IsServerTerminal;
        }

        private static int SelectTerminalId(Terminal t)
        {
            return t.Id;
        }

        private static int SelectTerminalNumber(Terminal t)
        {
            return t.Id;
        }
    }
}
