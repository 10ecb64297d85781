/*
 * Lets a POS user enter a comp coupon code, checks it and submits it to the loyalty service. It
 * shows a number pad or a keyboard, then pumps the Windows message loop until a dialog done
 * handler sets a shared flag. The entered code is checked against the comp type's prefix and
 * length, then sent to the paired loyalty client with the item ids of the current check. An
 * accepted code is stored on the check. A rejected code shows a message, may print a receipt
 * voucher, and re-prompts by calling the method again. PairLoyaltyClient must be called before
 * prompting, or the prompt returns 0 at once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using TelteBex;
using AtgConnect;
using RalreTia;
using RalreTia.View;
using SybeDorEnterpriseLoyaltyClient;
using DrariRio;
using Loyalty;
using System.Text;

namespace CompCoupons
{
    internal class CompCouponController
    {
        /// <summary>
        /// Starts as an empty delegate so RaiseForcedLogOut can always invoke it; each time an
        /// input dialog is fetched, its forced-timeout handler is added here, and the dialog's done
        /// handler removes it.
        /// </summary>
        PosForcedLogOut LogoutCall = delegate() { };
        #region Class Variables

        ILogWriter _log;

        private RalreTia.NumberPad _numberPad;
        private Keyboard _couponKeyboard;
        /// <summary>
        /// Shared between the prompt's wait loop and SetResultReady; the done handlers set it to
        /// true and the prompt clears it before showing a dialog.
        /// </summary>
        private bool _resultReady;
        private SybeDorConnectProvider _aloha;
        /// <summary>
        /// Stays null until PairLoyaltyClient runs; the prompt checks it first and returns 0 while
        /// it is null.
        /// </summary>
        private LoyaltyClientProxy _loyaltyClient;
        Presenter _presenter;
        Settings _settings;

        #endregion Class Variables

        public CompCouponController(ILogWriter log, Presenter presenter, Settings settings, SybeDorConnectProvider aloha)
        {
            _log = log;
            _aloha = aloha;
            _settings = settings;
            _presenter = presenter;
            _loyaltyClient = null;
        }

        public void PairLoyaltyClient(InternalLoyaltyInterface client)
        {
            // Wraps the given client in a new proxy, replacing any earlier pairing.
            _loyaltyClient = new LoyaltyClientProxy(client);
        }

        public void RaiseForcedLogOut()
        {
            // Runs every forced-timeout handler currently added by an open input dialog; with none
            // added only the empty delegate runs.
            LogoutCall();
        }

        /// <summary>
        /// Returns 1 when a coupon is accepted and stored on the check, and 0 when unpaired,
        /// cancelled, on a check ops failure or on an exception; after a rejection the value is
        /// that of the repeated prompt, so the outcome is decided by the last attempt.
        /// </summary>
        public int PromptForCompSerialNumber(CompType compType, int employeeId)
        {
            if (_loyaltyClient == null)
            {
                _log.Write(LogSeverityLevel.Error, "ValidateCompSerialNumber called before loyalty client was paired.");
                return 0;
            }
            // use loyalty client directly here instead of the presenter which is
            // intended to be only loyalty + basic UI functions
            _log.WriteFunctionStart("GetCompSerialNumberUI", compType);
            int retval = 1;
            try
            {
                // Cleared before showing so a done event from an earlier prompt cannot end this
                // wait at once.
                _resultReady = false;

                SybeDorInputDialog inputDialog;
                // Numeric comp ids get the number pad, all others the full keyboard.
                if (compType.IdNumeric)
                {
                    inputDialog = GetNumberPad();
                }
                else
                {
                    inputDialog = GetCouponKeyboard();
                }

                inputDialog.Show(); //Shows keyboard or keypad

                // Sleeps 100 ms and pumps Windows messages on each pass so the dialog can take
                // input on this same thread; the loop ends only when OnDone or OnDoneKb sets the
                // flag.
                while(!_resultReady)
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                }
                // Any result other than OK is handled as a cancel and returns 0.
                if (inputDialog.DialogResult == DialogResult.OK)
                {
                    // apply the card number

                    string cardNumber = inputDialog.Value1;
                    _log.Write("Got CardNumber {0}", cardNumber);
                    int checkId = _aloha.AlohaEntities.GetCurrentCheckId();
                    ICheckOps checkOps;
                    var result = _aloha.LocalTerminal.GetCheckOps(checkId, out checkOps);
                    // A non-zero code returns 0 straight from inside the try, so the
                    // function-return log call at the end is not reached.
                    if (result.Code != 0)
                    {
                        _log.Write(LogSeverityLevel.Error, "ValidateCompSerialNumber: Could not get checkops for check {0}, result {1}", checkId, result.Message);
                        return 0;
                    }
                    var employee = _aloha.AlohaEntities.FindEmployee(employeeId);
                    // Example: with prefix "77" and length 8, "77123456" passes both tests,
                    // "7712345" fails the length test below and "88123456" fails this prefix test;
                    // both failures are handled the same way.
                    if (cardNumber.StartsWith(compType.CardPrefix))
                    {
                        // An Idlength of 0 or 1 turns off the length test, so any length with the
                        // right prefix is accepted.
                        if ((compType.Idlength <= 1) || (cardNumber.Length == compType.Idlength))
                        {
                            // Every entry on the check contributes its item id, so the loyalty
                            // side sees all items on the check.
                            var couponItems = new List<LoyaltyCouponItem>();
                            foreach(var entry in checkOps.GetEntries())
                            {
                                couponItems.Add(new LoyaltyCouponItem() { ItemId = (int) entry.Itemdata.Id});
                            }
                            var couponInfo = new LoyaltyCouponInfo() {
                                CardNumber = cardNumber,
                                CheckId = checkId,
                                DateOfBusiness = _settings.DOB,
                                EmployeeId = employeeId,
                                TimeOfDay = DateTime.Now,
                                ItemIds = couponItems
                            };

                            var results = _loyaltyClient.ApplyCoupon(checkId, couponInfo, "", false);
                            // Runs before the switch for every result; PrintCouponVoucher prints
                            // only for Used, Expired, NotYetActive and Invalid, so Ok and
                            // Duplicate print nothing.
                            if (compType.PrintVoucherForInvalidCard)
                            {
                                PrintCouponVoucher(results, checkOps, employee);
                            }
                            switch (results)
                            {
                                case ApplyCouponResultCode.Ok:
                                    // Only the Ok result writes the code to the check; every other
                                    // case re-prompts instead.
                                    ReadyToApplyCoupon(checkId, couponInfo);
                                    retval = 1;
                                    break;

                                // Each rejection case below waits for the user to close the
                                // message, then prompts again; a cancel in that new prompt returns
                                // 0 through the whole chain.
                                case ApplyCouponResultCode.NotYetActive:
                                    _presenter.ShowMessageAndWait(_settings.TextCouponNotYetActive);
                                    retval = PromptForCompSerialNumber(compType, employeeId);
                                    break;

                                case ApplyCouponResultCode.Expired:
                                    _presenter.ShowMessageAndWait(_settings.TextCouponExpired);
                                    retval = PromptForCompSerialNumber(compType, employeeId);
                                    break;

                                case ApplyCouponResultCode.Used:
                                    _presenter.ShowMessageAndWait(_settings.TextCouponUsed);
                                    retval = PromptForCompSerialNumber(compType, employeeId);
                                    break;

                                case ApplyCouponResultCode.Duplicate:
                                    _presenter.ShowMessageAndWait(_settings.TextCouponDuplicate);
                                    retval = PromptForCompSerialNumber(compType, employeeId);
                                    break;

                                // Covers every result code not listed above, using the generic
                                // unknown text.
                                default:
                                    _presenter.ShowMessageAndWait(_settings.TextCouponUnknown);
                                    retval = PromptForCompSerialNumber(compType, employeeId);
                                    break;
                            }
                        }
                        else
                        {
                            // Prefix matched but length did not; handled exactly like a prefix
                            // mismatch below.
                            _log.Write("card prefix or length did not match, invalid card");
                            _presenter.ShowMessageAndWait(_settings.TextCouponInvalidCode);
                            if (compType.PrintVoucherForInvalidCard)
                            {
                                PrintCouponVoucher(ApplyCouponResultCode.Invalid, checkOps, employee);
                            }
                            retval = PromptForCompSerialNumber(compType, employeeId);
                        }
                    }
                    else
                    {
                        _log.Write("card prefix or length did not match, invalid card");
                        _presenter.ShowMessageAndWait(_settings.TextCouponInvalidCode);
                        if (compType.PrintVoucherForInvalidCard)
                        {
                            PrintCouponVoucher(ApplyCouponResultCode.Invalid, checkOps, employee);
                        }
                        retval = PromptForCompSerialNumber(compType, employeeId);
                    }
                }
                else
                {
                    _log.Write("coupon dialog canceled, do not apply comp");
                    retval = 0;
                }
            }
            catch(Exception ex)
            {
                // Exceptions from the dialog, check or loyalty calls are logged and turned into 0
                // rather than passed to the caller.
                _log.WriteException("GetCompSerialNumberUI", ex);
                retval = 0;
            }
            return _log.WriteFunctionReturning("GetCompSerialNumberUI", retval);
        }

        private void ReadyToApplyCoupon(int checkId, LoyaltyCouponInfo couponInfo)
        {
            // Stores the card number on the check under the EFREQCOUPON key.
            _aloha.SetDataOnCheck(checkId, "EFREQCOUPON", couponInfo.CardNumber);
        }

        #region Private Methods

        /// <summary>
        /// Gets the pad from the presenter only on the first call and wires its done and timeout
        /// events once; every call, including the first, adds its forced-timeout handler to
        /// LogoutCall. If creation throws, the error is logged and the field is returned, which may
        /// still be null.
        /// </summary>
        private RalreTia.NumberPad GetNumberPad()
        {

            try
            {
                if (_numberPad == null)
                {
                    _numberPad = _presenter.GetCouponNumberPad();                   
                    _numberPad.DialogDone += new AtgDialogDoneDel(OnDone);
                    _numberPad.HideDontClose = true;
                    _numberPad.ResetTimeoutEvent += _aloha.ResetLogoutTimer; 
                }
                // Placed outside the null check on purpose: each prompt adds one handler, and
                // OnDone removes one, so handlers don't pile up across prompts.
                LogoutCall += _numberPad.PosForcedTimeOut;
            }
            catch (Exception ex)
            {
                _log.Write("GetNumberPad() couldn't create the _numberPad Object");
                _log.WriteException("GetNumberPad()", ex);
            }
            return _numberPad;

        }

        /// <summary>
        /// Same pattern as GetNumberPad for the alphanumeric keyboard, paired with OnDoneKb for the
        /// matching unsubscribe.
        /// </summary>
        private Keyboard GetCouponKeyboard()
        {
            try
            {
                if (_couponKeyboard == null)
                {
                    _couponKeyboard = _presenter.GetCouponKeyboard();
                    _couponKeyboard.DialogDone += new AtgDialogDoneDel(OnDoneKb);
                    _couponKeyboard.HideDontClose = true;
                    _couponKeyboard.ResetTimeoutEvent += _aloha.ResetLogoutTimer; 
                }
                LogoutCall += _couponKeyboard.PosForcedTimeOut;
            }
            catch (Exception ex)
            {
                _log.Write("GetCouponKeyboard() couldn't create the _couponKeyboard Object");
                _log.WriteException("GetCouponKeyboard", ex);
            }
            return _couponKeyboard;
        }
        
        /// <summary>
        /// Builds a receipt print XML document and sends it through PrintToFenvivia, but only for
        /// the Used, Expired, NotYetActive and Invalid codes. The header has the unit, address,
        /// phone, table, check id, employee nickname and time, followed by the problem title and
        /// message, then a full cut. Exceptions are logged and not rethrown.
        /// </summary>
        private void PrintCouponVoucher(ApplyCouponResultCode result, ICheckOps checks, AtgConnect.Employee employee)
        {
            // The log arguments test checks and employee for null so this entry line itself cannot
            // throw.
            _log.WriteFunctionStart("PrintCouponVoucher", result, (checks == null ? "null check" : string.Format("Check ID {0}", checks.Id)), 
                (employee == null ? "null employee" : string.Format("Employee ID {0}", employee.Id)));
            try
            {
                if ((result == ApplyCouponResultCode.Used) ||
                    (result == ApplyCouponResultCode.Expired) ||
                    (result == ApplyCouponResultCode.NotYetActive) ||
                    (result == ApplyCouponResultCode.Invalid))
                {
                    _log.Write("Printing the Voucher");
                    StringBuilder sbPrintXML = new StringBuilder();
                    sbPrintXML.Append("<PRINT>");
                    sbPrintXML.Append("<DOCTYPE>0</DOCTYPE>"); //Print as Receipt using Receipt Printer
                    sbPrintXML.Append("<COMMANDS>");
                    // The tilde-asterisk keyword tokens are written into the XML as literal text;
                    // this builder does not replace them.
                    sbPrintXML.Append("<PRINTCENTERED>~*FenviviaXML_KEYWORD UNITNAME*~</PRINTCENTERED>");
                    sbPrintXML.Append("<PRINTCENTERED>~*FenviviaXML_KEYWORD ADDRESS1*~</PRINTCENTERED>");
                    sbPrintXML.Append("<PRINTCENTERED>~*FenviviaXML_KEYWORD ADDRESS2*~</PRINTCENTERED>");
                    sbPrintXML.Append("<PRINTCENTERED>~*FenviviaXML_KEYWORD PHONE*~</PRINTCENTERED>");
                    sbPrintXML.AppendFormat("<PRINTCENTERED>Table {0}</PRINTCENTERED>", checks.TableDefId);
                    sbPrintXML.AppendFormat("<PRINTCENTERED>{0}</PRINTCENTERED>", Utils.GetHumanReadableId(checks.Id));
                    sbPrintXML.AppendFormat("<PRINTCENTERED>{0}</PRINTCENTERED>", employee.NickName);
                    sbPrintXML.Append("<PRINTCENTERED>~*FenviviaXML_KEYWORD LocalSystemTime*~</PRINTCENTERED>");
                    sbPrintXML.Append("<LINEFEED>3</LINEFEED>");
                    //add invalid comp message
                    String heading = "";
                    string message = "";
                    // For the four codes that reach this point the lookup always returns true, so
                    // the title and message are always printed.
                    if (GetProblemVoucherMessage(result, out heading, out message))
                    {
                        // Example: if the title setting is "EXPIRED", the centred line reads
                        // "**EXPIRED**".
                        string voucherMessage = string.Format("**{0}**", heading);
                        string voucherMessageSecondLine = message;
                        sbPrintXML.AppendFormat("<PRINTCENTERED>{0}</PRINTCENTERED>", voucherMessage);
                        sbPrintXML.AppendFormat(
                            "<PRINTLINE>{0}</PRINTLINE>", voucherMessageSecondLine);
                    }
                    sbPrintXML.Append("<LINEFEED>6</LINEFEED>");
                    sbPrintXML.Append("<CUT>FULL</CUT>");
                    sbPrintXML.Append("</COMMANDS>");
                    sbPrintXML.Append("</PRINT>");
                    String xmlForCommand = sbPrintXML.ToString();
                    _log.Write(LogSeverityLevel.Debug, "Printing voucher: {0}", xmlForCommand);
                    _aloha.PrintToFenvivia(xmlForCommand);
                }
                else
                {
                    _log.Write("Voucher not needed for this response");
                }
            }
            catch (Exception ex)
            {
                _log.WriteException("PrintCouponVoucher", ex);
            }
            _log.WriteFunctionEnd("PrintCouponVoucher");
        }

        /// <summary>
        /// Maps a result code to a title and message from settings; returns false with empty
        /// strings for any code outside the four voucher codes.
        /// </summary>
        private bool GetProblemVoucherMessage(ApplyCouponResultCode result,
            out string voucherTitle,
            out string message)
        {
            switch (result)
            {
                case ApplyCouponResultCode.Invalid:
                    voucherTitle = this._settings.TextCouponInvalidCodeTitle;
                    message = this._settings.TextCouponInvalidCode;
                    break;
                case ApplyCouponResultCode.Expired:
                    voucherTitle = this._settings.TextCouponExpiredTitle;
                    message = this._settings.TextCouponExpired;
                    break;
                case ApplyCouponResultCode.NotYetActive:
                    voucherTitle = this._settings.TextCouponNotYetActiveTitle;
                    message = this._settings.TextCouponNotYetActive;
                    break;
                case ApplyCouponResultCode.Used:
                    voucherTitle = this._settings.TextCouponUsedTitle;
                    message = this._settings.TextCouponUsed;
                    break;
                default:
                    voucherTitle = string.Empty;
                    message = string.Empty;
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Removes the handler that GetNumberPad added, then sets the flag that ends the prompt's
        /// wait loop.
        /// </summary>
        private void OnDone(AtgDialogDoneArgs args)
        {
            //cleanup reset logout timeout
            LogoutCall -= _numberPad.PosForcedTimeOut;
            SetResultReady(args.Sender);
        }

        /// <summary>
        /// Keyboard counterpart of OnDone, removing the handler added by GetCouponKeyboard.
        /// </summary>
        private void OnDoneKb(AtgDialogDoneArgs args)
        {
            //cleanup reset logout timeout
            LogoutCall -= _couponKeyboard.PosForcedTimeOut;
            SetResultReady(args.Sender);
        }
        /// <summary>
        /// The sender is not used; only the shared flag is set.
        /// </summary>
        private void SetResultReady(object sender)
        {
            _resultReady = true;
        }
        #endregion Private Methods
    }
}
