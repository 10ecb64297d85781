/*
 * Handles the loyalty side of the Aloha activity intercept through several paths. Custom sends a
 * button name to one of three flows: assigning a member card to the check, printing a member
 * report, or starting a dynamic comp. Custom stores the check id in the shared currentCheckId
 * field, and the dialog handlers and queued work items read that field later. The card number pad
 * is built once and cached; when it closes, NumberPad_DialogDone checks the entry and then runs a
 * member search, prints a report, or verifies and attaches the card on a background work item.
 * Dialog getters subscribe to ExitOnPosForcedLogOut and the matching done handlers unsubscribe,
 * and several entry points do nothing unless their feature flag is enabled.
 */
using System;
using System.Windows.Forms;
using INTERCEPTACTIVITYLib;
using TelteBex;
using AlohaFOHLib;
using RalreTia;
using Amib.Threading;
using DaltaDex.eFreq;
using DaltaDex;
using LoyaltyCardUse;
using InterceptPrinting;
using DynamicCompControl;

namespace BraviRel
{
	public partial class AlohaActivityHandler : IInterceptAlohaActivityVer2_18, IInterceptAlohaActivityVer2_17, IInterceptAlohaActivityVer2_16, IInterceptAlohaActivityVer2_15, IInterceptAlohaActivityVer2_14, IInterceptAlohaActivityVer2_13, IInterceptAlohaActivityVer2_12, IInterceptAlohaActivityVer2_11, IInterceptAlohaActivityVer2_10, IInterceptAlohaActivityVer2_9, IInterceptAlohaActivityVer2_8, IInterceptAlohaActivityVer2_7, IInterceptAlohaActivityVer2_6, IInterceptAlohaActivityVer2_5, IInterceptAlohaActivityVer2_4, IInterceptAlohaActivityVer2_3, IInterceptAlohaActivityVer2_2, IInterceptAlohaActivityVer2, IActivityLicense, IInterceptAlohaPrinting2, IInterceptAlohaPrinting, IInterceptPrintLicense
	{
        #region Factory Methods

	    /// <summary>
	    /// Retrieves the number pad object used by the eFreqLoyaltyClient DLL.
	    /// If it doesn't exist then we create it.
	    /// </summary>
	    /// <returns>NumberPad object</returns>
	    private NumberPad GetNumberPad(bool isMemberReport = false)
	    {
	        // The pad is cached in the numberPad field and built only on the first call, so
	        // isMemberReport sets the caption and label only then; later calls reuse the same
	        // instance whatever flag they pass. If construction throws, the error is logged and
	        // the field is returned as it is, which may be null, so callers such as
	        // ProcessEFreqMemberReport test the result.
	        try
	        {
	            if (numberPad == null)
	            {
	                var ecSettings = AtgSettings.Instance.EfreqIniSettings;
	                // These defaults come from LoyaltyConstants and are used when eFreq ini
	                // settings are absent; with settings present both are replaced by the ini
	                // values read below.
	                var buttonCaption = isMemberReport
	                    ? LoyaltyConstants.MemberReportCaptionText
	                    : LoyaltyConstants.AssignMemberCaptionText;
	                var labelText = LoyaltyConstants.SwipeMemberCardText;

	                if (ecSettings != null)
	                {
	                    // The ini key depends on whether a member report is wanted, but the
	                    // fallback passed for a missing key is the assign-member caption in both
	                    // cases.
	                    var caption = isMemberReport ? "eFrequencyReportButtonText" : "eFrequencyButtonText";
	                    buttonCaption = ecSettings.GetStringValueWithoutQuotes(caption,
	                        LoyaltyConstants.AssignMemberCaptionText);
	                    labelText = ecSettings.GetStringValueWithoutQuotes("memberPrompt",
	                        LoyaltyConstants.SwipeMemberCardText);
	                }

	                var nop = new NumberPadOptions(buttonCaption, NumPadBackgroundColor, NumPadTextColor, NumPadGradientStart, NumPadGradientEnd, LogoFile);
	                // This validator is given to the constructor; callers also pass a fresh
	                // validator to each Show call.
	                var validator = new eFreqMagCardValidater(logWriter, AlohaFohObj, GetActiveFOHTermId(), true);
	                nop.Label1 = labelText;
	                numberPad = new NumberPad(nop, logWriter, CreatePeripherals(), validator);
	                // These event subscriptions sit inside the null check, so they are attached
	                // once for the life of the cached pad, and NumberPad_DialogDone fires for
	                // every later showing.
	                numberPad.DialogDone += NumberPad_DialogDone;
	                numberPad.KeepMagcardValidatorAlive = true;
	                numberPad.HideDontClose = true;
	                numberPad.ResetTimeoutEvent += ResetLogoutTimer;
	            }

	            // This runs on every call, not only at creation, so each call adds one
	            // PosForcedTimeOut subscription; NumberPad_DialogDone removes one when the dialog
	            // finishes.
	            ExitOnPosForcedLogOut += numberPad.PosForcedTimeOut;
	            // The member report flag and the entered value are cleared on each fetch, so a
	            // caller that wants a member report must set IsEfreqMemberReport to true after
	            // this call, as ProcessEFreqMemberReport does.
	            numberPad.IsEfreqMemberReport = false;
	            numberPad.Value1 = string.Empty;
	        }
	        catch (Exception ex)
	        {
	            logWriter.Write("GetNumberPad() couldn't create the _numberPad Object");
	            logWriter.WriteException("GetNumberPad()", ex, "GetNumberPad", 713);
	        }

	        return numberPad;
	    }

	    /// <summary>
        /// Retrieves the coupon number pad object used by the eFreqLoyaltyClient DLL.
        /// </summary>
        /// <returns>NumberPad object</returns>
        private RalreTia.NumberPad GetCouponNumberPad()
        {
            // Unlike GetNumberPad, a new coupon pad is built on every call and replaces the
            // numberPadControl field, with its peripherals wrapped in an AtgLoyaltyInterceptor and
            // completion routed to OnNumberPadDone.
            try
            {
               var nop = new NumberPadOptions("Enter Validation Code", NumPadBackgroundColor, NumPadTextColor, NumPadGradientStart, NumPadGradientEnd, LogoFile);

               var validator = new eFreqMagCardValidater(logWriter, AlohaFohObj, GetActiveFOHTermId(), true);

                nop.Label1 = "Validation Code:";
                nop.ShowKeypad = true;

                numberPadControl = new RalreTia.NumberPad(nop, logWriter, new AtgLoyaltyInterceptor(CreatePeripherals()), validator, "NumberPad");
                numberPadControl.DialogDone += OnNumberPadDone;
                numberPadControl.HideDontClose = true;
                numberPadControl.ResetTimeoutEvent += ResetLogoutTimer;

                // The forced-logout subscription is added once per built pad; on an exception the
                // log still names GetNumberPad and the field keeps its earlier value, possibly
                // null.
                ExitOnPosForcedLogOut += numberPadControl.PosForcedTimeOut;
            }
            catch (Exception ex)
            {
                logWriter.Write("GetNumberPad() couldn't create the _numberPad Object");
                logWriter.WriteException("GetNumberPad()", ex, "GetCouponNumberPad", 755);
            }

            return numberPadControl;
        }

        /// <summary>
        /// Builds a new keyboard on every call in the same way as the coupon pad. It stores it in
        /// keyboardControl, sends completion to OnKeyboardDone, and returns the field's previous
        /// value if construction throws.
        /// </summary>
        private RalreTia.Keyboard GetCouponKeyboard()
        {
            try
            {
                var nop = new NumberPadOptions(LoyaltyConstants.LabelEnterValidationCode, NumPadBackgroundColor,
                    NumPadTextColor, NumPadGradientStart, NumPadGradientEnd, LogoFile);

                var validator = new eFreqMagCardValidater(logWriter, AlohaFohObj, GetActiveFOHTermId(), true);

                nop.Label1 = LoyaltyConstants.LabelValidationCode;
                nop.ShowKeypad = true;

                keyboardControl = new RalreTia.Keyboard(nop, logWriter, new AtgLoyaltyInterceptor(CreatePeripherals()), validator, "Keyboard");
                keyboardControl.DialogDone += OnKeyboardDone;
                keyboardControl.HideDontClose = true;
                keyboardControl.ResetTimeoutEvent += ResetLogoutTimer;

                ExitOnPosForcedLogOut += keyboardControl.PosForcedTimeOut;
            }
            catch (Exception ex)
            {
                logWriter.Write("GetCouponKeyboard() couldn't create the _couponKeyboard Object");
                logWriter.WriteException("GetCouponKeyboard", ex, "GetCouponKeyboard", 797);
            }

            return keyboardControl;
        }

        
        #endregion
        #region private Methods

        /// <summary>
        /// Returns true only when a connection exists and reports IsReady. Otherwise it shows a
        /// message box and returns false, so each Custom branch checks this before opening any
        /// loyalty screen.
        /// </summary>
        private bool ClientInitialized()
        {
            if(connection == null || !connection.IsReady)
            {
                var line1 = LoyaltyConstants.AtgNotReadyMessageLine1;
                var line2 = LoyaltyConstants.AtgNotReadyMessageLine2;

                // A missing connection replaces the two-line not-ready message with a single
                // connect-not-available line; a connection that exists but is not ready keeps both
                // lines.
                if(connection == null)
                {
                    line1 = LoyaltyConstants.AtgConnectNotAvailableMessage;
                    line2 = null;
                }
                
                ShowMessageBox(line1, line2, null, null, null);
                return false;
            }
            return true;
        }

        #endregion
        #region IAlohaActivity Members

	    /// <summary>
	    /// Execution method for the eFrequency Loyalty Plugin and eFrequency custom buttons
	    /// </summary>
	    /// <param name="name">Name of sub activity to be executed</param>
	    public void Custom(string name)
	    {
	        // Uses the configured terminal number as the source terminal for the two-argument
	        // overload.
	        Custom(AtgSettings.Instance.TermNum,name);
	    }

	    public void Custom(int sourceTermId, string name)
	    {
	        // When feature flag 36 is not enabled the whole method does nothing, not even the
	        // busy-screen calls.
	        if(FeatureFlags.FeatureFlags.IsEnabled(36))
	        { 
			    try
			    {
                    string displayText = string.Format("Custom {0} {1}", name, CurrentPOSVersion);

				    // Called with true here and with false before every return and at the end, so
				    // the busy state opened here is closed on each path. The catch below also
				    // falls through to the closing call.
				    DeboutAlohaActivityMethod(displayText, true);

				    // This online status is read once and reused by the member report and dynamic
				    // comp branches; the loyalty plugin branch queries it again just before
				    // choosing its path.
				    bool loyaltyOnline = IsBOHLoyaltyServerOnline();
				    if (!loyaltyOnline)
				    {
                        logWriter.Write(3,
	                        "Custom IsBOHLoyaltyServerOnline() knows Loyalty is offline. Term ID - {0}", sourceTermId);
				    }
                    DetermineTerminalSetting(sourceTermId);
					// Stores the check id in the shared field that NumberPad_DialogDone, the
					// member rewards handler and the queued work items read later. A null name
					// throws at ToUpper, which the outer catch logs.
					currentCheckId = AlohaFohObj.GetCurrentCheckIdFromLocalState(sourceTermId);
				    switch (name.ToUpper())
				    {
					    case "EFREQ_LOYALTY_PLUGIN":	// Called when the 'eFrequency Loyalty Plugin' activity is run
						    if (!ClientInitialized())
						    {
							    DeboutAlohaActivityMethod("Custom !IsClientInitialized()", false);
							    return;
						    }
                            // Sets a minimum window size: for example a height of 0 becomes 600
                            // and a width of 50 becomes 800, while 150 and 900 stay unchanged.
                            if (windowBounds.Height < 100) windowBounds.Height = 600;
                            if (windowBounds.Width < 100) windowBounds.Width = 800;
					
						    // Assigning a member is blocked on refund checks; the user sees a
						    // message and no pad is shown.
						    if (AlohaFohObj.IsRefundCheck(currentCheckId))
						    {
							    ShowMessageBox(LoyaltyConstants.AssigningOnRefundCheckNotAllowed,
								    null, null, null, null);
							
							    DeboutAlohaActivityMethod("Custom " + name, false);
							    return;
						    }
                            // A null array means no loyalty card is on the check, and that null is
                            // what the branches below test.
                            string[] currentLoyaltyCards = AlohaFohObj.GetLoyaltyCardsOnCheck(sourceTermId, CurrentEmployee, AlohaFohObj.GetCurrentCheckIdFromLocalState(sourceTermId));
						    var be = DateTime.Now;
                            // The wait screen is stopped before any dialog or server work so it
                            // does not cover the number pad shown next.
                            WaitScreenEx.Stop();
						    if(IsBOHLoyaltyServerOnline())
                            {
                                eFreqTransactionData currentLoyaltyTransaction =
                                    cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint) currentCheckId);
                                logWriter.WriteTiming("GetTransaction", be);
                                // The check has no card but the transaction map still holds an
                                // eFreq transaction for it. Its discounts are removed and a void
                                // is sent, and then control falls through to show the pad for a
                                // new assignment.
                                if (currentLoyaltyCards == null && currentLoyaltyTransaction != null)
                                {
                                    be = DateTime.Now;
                                    cashierActivity.RemoveEFreqDiscounts(currentCheckId, currentLoyaltyTransaction);
                                    cashierActivity.SendVoidLoyalty(currentCheckId);
                                    logWriter.WriteTiming("SendVoidLoyalty", be);
                                }
                                // A card already on the check means there is nothing to assign, so
                                // the activity ends without showing the pad.
                                if (currentLoyaltyCards != null)
							    {
							       DeboutAlohaActivityMethod("Custom " + name, false);
							       return;
							    }

							    // If the check has no linked card, display the number pad screen to allow the 
							    // cashier to assign a member to the check.
							    numberPad = GetNumberPad();
							    // IsEfreqMemberReport is cleared again after Show, which keeps the
							    // pad in assign mode even though GetNumberPad has already cleared
							    // it.
							    numberPad.Show(new eFreqMagCardValidater(logWriter, AlohaFohObj, GetActiveFOHTermId(), true));
							    numberPad.IsEfreqMemberReport = false;
							    // Tells the terminal that an overlay screen is open; the offline
							    // path below sends the same notification.
							    cashierActivity.SendScreenStateNotification(sourceTermId, "1", FOHScreenState.OverlayScreenOpen);
                            }
                            else
						    {
							    if (currentLoyaltyCards != null)
							    {
								    // With the server offline and a card already on the check, the
								    // transaction is looked up and its result is not used before
								    // the activity ends.
								    cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint)currentCheckId);
                                    DeboutAlohaActivityMethod("Custom " + name, false);
                                    return;
							    }
							    // If the check has no linked card, display the number pad screen to allow the 
							    // cashier to assign a member to the check.
							    numberPad = GetNumberPad();
							    numberPad.Show(new eFreqMagCardValidater(logWriter, AlohaFohObj, GetActiveFOHTermId(), true));
                                cashierActivity.SendScreenStateNotification(sourceTermId, "1", FOHScreenState.OverlayScreenOpen);
                            }

					        break;
					    case "EFREQ_MEMBER_REPORT":	// eFrequency Member Report button
						    if (!ClientInitialized())
						    {
							    DeboutAlohaActivityMethod("Custom !IsClientInitialized()", false);
							    return;
						    }
						    // Member reports need the loyalty server, so when offline a message is
						    // shown and no pad or lookup runs.
						    if (!loyaltyOnline)
						    {
                                ShowMessageBox(LoyaltyConstants.LoyaltyOfflineMemberReportError, null, null, null, null);
                                DeboutAlohaActivityMethod("Custom " + name, false);
                                return;
                            }

						    currentCheckId = AlohaFohObj.GetCurrentCheckIdFromLocalState(sourceTermId);

						    // A check id below 1, for example 0 when no check is selected, sends
						    // the flow to the swipe prompt instead of reading a card from a check.
						    if (currentCheckId < 1)
						    {
							    // If no check selected or it is after a void show code entry.
							    ProcessEFreqMemberReport();
						    }
						    else
						    {
							    // Get the card on the check so the member report can be printed without prompting for a card
							    
							    var transaction = cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint)currentCheckId);
							    // The employee who owns the loyalty transaction, if one is mapped,
							    // is preferred over the signed-in employee when reading the
							    // account number from the check.
							    var employee = CurrentEmployee;
							    if (transaction != null)
							    {
							        employee = transaction.EmployeeID;
							    }

							    var cardOnCheck = AlohaFohObj.GetAccountNumberFromCheck(sourceTermId, currentCheckId,employee);
							    if (string.IsNullOrEmpty(cardOnCheck))
							    {
								    // If no card is on the check show the card swipe dialog.
								    ProcessEFreqMemberReport();
							    }
							    else
							    {
								    // Card is on the check so retrieve and display the member report without prompting for swipe.
								    var referenceNum = currentCheckId == 0 ? CurrentEmployee : currentCheckId;
								    // Verification and printing run on the thread pool. The lambda
								    // reads the currentCheckId field when it runs, not when it is
								    // queued, and its bool result is not read by this method.
								    SmtThreadPool.QueueWorkItem(() =>
								    {
								        var searchCardData = new AlohaFOHObject.LoyaltyVerificationData
								        {
								            LoyaltyCardTrackData = cardOnCheck,
								            TenderID = referenceNum,
								            ReferenceNumber = referenceNum,
								            IsEmployee = false,
								            IsManualCardEntry = false,
								            IsLoyaltyMemberReport = true,
								            IsLoyaltyCardVerification = false
								        };
								        try
								        {
								            var loyaltyVerificationResult = AlohaFohObj.VerifyLoyaltyCard(searchCardData);
								            // Only an authorized verification prints the member
								            // report; a refusal shows the server's validation
								            // message when XML is present and otherwise only logs.
								            if (loyaltyVerificationResult.VerificationAuthorized)
								            {
								                cashierActivity.PrintLoyaltyCardMember(currentCheckId, cardOnCheck, loyaltyVerificationResult.XMLData, false, false);
								            }
								            else
								            {
								                if (!string.IsNullOrWhiteSpace(loyaltyVerificationResult.XMLData))
								                {
								                    var message = AlohaFohObj.GetLoyaltyValidationMessage(loyaltyVerificationResult.XMLData);
								                    ShowMessageBox(message, null, null, null, null);
                                                    logWriter.Write(LogSeverityLevel.Debug, @"Member report failed verification: " + message);
								                }
								                else
								                {
                                                    logWriter.Write(@"VerifyLoyaltyCard did not authorize and loyaltyXML is empty");
								                }
								            }
								            return loyaltyVerificationResult.VerificationAuthorized;
								        }
								        catch (Exception ex)
								        {
								            // Exceptions in the queued work are caught here, since
								            // the outer catch of Custom does not cover work
								            // running on the pool.
								            logWriter.WriteException("Custom()", ex, "eFrequency Member Report button", 404);
								            return false;
								        }
								    });
							    }
						    }
						    break;
					    // The member search name is accepted and ignored; it only reaches the
					    // closing busy-screen call after the switch.
					    case "EFREQ_MEMBER_SEARCH":   // eFrequency Member Search button
						    break;
					    case "EFREQ_DYNAMIC_COMP":	// Dynamic Comp button
						    if (!ClientInitialized())
						    {
							    DeboutAlohaActivityMethod("Custom !IsClientInitialized()", false);
							    return;
						    }
						    // Dynamic comp is refused while the loyalty server is offline, using a
						    // contact-support message instead of the member report wording.
						    if (!loyaltyOnline)
						    {
                                ShowMessageBox(LoyaltyConstants.LoyaltyOfflineContactSupport, null, null, null, null);
                                DeboutAlohaActivityMethod("Custom " + name, false);
                                return;
                            }
						    DynamicCompMethod();
						    break;	
				    }
			    }
			    catch(Exception ex)
			    {
				    logWriter.WriteException("Exception thrown in AlohaActivity Custom->", ex, "Custom", 1072);
			    }
			    DeboutAlohaActivityMethod("Custom " + name, false);
            }
	    }

        /// <summary>
        /// Opens the swipe pad in member report mode. The flag is set after GetNumberPad because
        /// that call clears it, and NumberPad_DialogDone later reads it to print a report instead
        /// of assigning the card.
        /// </summary>
        private void ProcessEFreqMemberReport()
        {
            numberPad = GetNumberPad(true);
            if (numberPad != null)
            {
                // This validator is built with false as its last argument, where the assign and
                // dynamic comp flows pass true.
                var loyaltyValidater = new eFreqMagCardValidater(logWriter, AlohaFohObj, GetActiveFOHTermId(), false);
                numberPad.IsEfreqMemberReport = true;
                numberPad.Value1 = string.Empty;
                numberPad.Show(loyaltyValidater);
            }
            else
            {
                logWriter.Write(LogSeverityLevel.Warning, "Custom() - EFREQ_MEMBER_REPORT - Failed to create number pad window.");
            }
        }

        /// <summary>
        /// Does nothing unless feature flag 40 is enabled. The controller is created lazily with
        /// the check id current at that moment, and later calls reuse the same controller, passing
        /// only a fresh validator.
        /// </summary>
        private void DynamicCompWorkerFunction()
        {
            if(FeatureFlags.FeatureFlags.IsEnabled(40))
            { 
	        try
	        {
				if(dynamicCompHandler == null)
	            {
	                dynamicCompHandler = new DynamicCompController(this, logWriter, AlohaFohObj, GetActiveFOHTermId(), currentCheckId);
	            }
                dynamicCompHandler.ShowDynamicComp(new eFreqMagCardValidater(logWriter, AlohaFohObj, GetActiveFOHTermId(), true));
	        }
	        catch (Exception ex)
	        {
	            logWriter.WriteException("DynamicCompWorkerFunction", ex, "DynamicCompWorkerFunction", 1110);
	            }
            }
        }

        /// <summary>
        /// Verifies that the current employee may use a loyalty card before the dynamic comp is offered.
        /// </summary>
        private void DynamicCompMethod()
        {
            // The verifier is built from the shared connection, log writer and settings for each
            // dynamic comp request.
            var cardUseVerifier = new LoyaltyCardUseVerifier(connection, logWriter, settings);
            // The state starts with CardUseNeedsApproval true; the outcome arrives through
            // the HandleVerificationState callback.
            var verificationState = new LoyaltyVerificationState(connection, CurrentEmployee)
            {
                CardUseNeedsApproval = true
            };
            
            // The verification state and the HandleVerificationState callback together decide what
            // happens next; DynamicCompMethod itself does nothing after this call.
            cardUseVerifier.Verify(verificationState, HandleVerificationState);
        }

        /// <summary>
        /// The rewards screen is cached like the number pad: its DialogDone and timeout handlers
        /// are attached only at creation, while the forced-logout subscription is added on every
        /// call and removed by _membRwdInfoEx_DialogDone.
        /// </summary>
        private MemberRewardInfo GetMemberRewardsScreen()
        {
            try
            {
                if (memberRewardInfo == null)
                {
                    memberRewardInfo = new MemberRewardInfo(logWriter);
                    memberRewardInfo.DialogDone += _membRwdInfoEx_DialogDone;
                    memberRewardInfo.HideDontClose = true;
                    memberRewardInfo.ResetTimeoutEvent += ResetLogoutTimer;
                }

                ExitOnPosForcedLogOut += memberRewardInfo.PosForcedTimeOut;
            }
            catch (Exception ex)
            {
                logWriter.WriteException("GetMemberRewardsScreen", ex, "GetMemberRewardsScreen", 1160);
            }
            
            return memberRewardInfo;
        }

        private void _membRwdInfoEx_DialogDone(AtgDialogDoneArgs e)
        {
            // Does nothing unless feature flag 44 is enabled; the two log lines frame the
            // handler's work for easier reading of the log.
            if(FeatureFlags.FeatureFlags.IsEnabled(44))
            {	
			logWriter.Write(3, "// _____________________________ MemRwdDlg_Done _____________________________");

	        ExitOnPosForcedLogOut -= memberRewardInfo.PosForcedTimeOut;

	        bool rewardCardIsOnCheckOk = false;

            MemberRewardInfo memRwdWin;

	        try
	        {
	            // A sender that is not a MemberRewardInfo gives null here, and the property access
	            // below then throws, which the catch logs.
	            memRwdWin = e.Sender as MemberRewardInfo;

	            // Only an OK result changes anything. Then the card is attached to the check
	            // first, the screen switch and print run only if requested, and the member detail
	            // notification is sent last.
	            if (memRwdWin.DialogResult == DialogResult.OK)
		        {
		            logWriter.Write("MemRwdDlg_Done memRwdInfo.Navigate={0} memRwdInfo.PrintDetails={1} Redeem={2}", memRwdWin.Navigate, memRwdWin.PrintDetails, memRwdWin.RedeemRewards);
		            AssociateCardNumberWithCheck(currentCheckId, memRwdWin.CardNumber, memRwdWin.MagCard,
		                memRwdWin.MemberInfo.FirstName, memRwdWin.MemberInfo.LastName, true,
		                memRwdWin.RedeemRewards, false, AlohaFohObj.GetCurrentLocalStateId());

			        if(memRwdWin.Navigate)
			        {
			            // Uses the ScreenIdToNavigate setting; when the setting is missing the
			            // value is 0.
			            var screenIdToNavigate = settings.GetIntValue("ScreenIdToNavigate", 0);
				        logWriter.Write("MemRwdDlg_Done Navigate to screen {0}", screenIdToNavigate);
                        AlohaFohObj.SwitchToScreen(currentCheckId, screenIdToNavigate);
			        }

			        if (memRwdWin.PrintDetails)
			        {
                        cashierActivity.MemberRewardPrint(currentCheckId, memRwdWin.CardNumber);
				    }

                    cashierActivity.SendScreenStateNotification(GetActiveFOHTermId(), memRwdWin.CardNumber, FOHScreenState.MemberDetailScreen);
			        rewardCardIsOnCheckOk = true;
                }
	        }
	        catch (Exception ex)
	        {
	            logWriter.WriteException("memRwdDlg_FormClosed", ex, "MemRwdDlg_Done", 1208);
	        }
	        finally
	        {
		        // Logs in finally, so it records whether the card was attached even when an
		        // exception was thrown.
		        logWriter.Write("\\ _____________ MemRwdDlg_Done rewardCardIsOnCheckOK ={0} _____________/", rewardCardIsOnCheckOk);
	        }
	        }
	    }

	    /// <summary>
	    /// Treats an account number as an eFreq card by length alone: "12345678901234" (14
	    /// characters) is true, while 13 or 15 characters, empty or null give false.
	    /// </summary>
	    private bool IsEFreqLoyaltyCard(string accountNumber)
	    {
	        if (string.IsNullOrEmpty(accountNumber)) return false;

            return accountNumber.Length == 14;
        }

        private void NumberPad_DialogDone(AtgDialogDoneArgs e)
        {
            // Does nothing unless feature flag 48 is enabled. Runs when the shared number pad
            // closes, checks the entry, and sends it to a report, a member search, a
            // forgotten-card refresh or card verification.
            if(FeatureFlags.FeatureFlags.IsEnabled(48))
            { 
			/*Display the "Working Screen" all over the POS*/
            DeboutAlohaActivityMethod("NumberPad_DialogDone", true);
            try
            {
                // Removes the forced-logout subscription that GetNumberPad added, taken from the
                // numberPad field rather than from the sender.
                ExitOnPosForcedLogOut -= numberPad.PosForcedTimeOut;
                // A direct cast is used, so a sender of another type throws and is logged by the
                // catch below; only a null sender reaches the check that follows.
                var donePad = (NumberPad)e.Sender;
                if (donePad == null)
                {
                    logWriter.Write(3, "--------- NumberPad_Done ns==null -----------");
                    return;
                }
                // Cancel or any result other than OK closes the busy state and stops without
                // touching the check.
                if (donePad.DialogResult != DialogResult.OK)
                {
                    DeboutAlohaActivityMethod("NumberPad_Done canceled", false);
                    return;
                }

                var loyaltyServerOnline = IsBOHLoyaltyServerOnline();

                string result = donePad.Value1;
                
                // Length checks, card transformation, series validation and duplicate detection
                // apply only to typed or swiped numbers, not when a search or forgotten-card
                // button closed the pad.
                if (!donePad.IsSearchOrForgottenButtonPressed())
                {
                    logWriter.Write("checking length of card");
                    // A value that fails the length check is run through the card transform, and
                    // an empty transform result counts as rejection. The error text comes from the
                    // CardLengthError setting, with a built-in default.
                    if (!cardTransform.CheckLoyaltyCardLength(result))
                    {
                        //Try to transform the card
                        result = cardTransform.TransformCard(result);
                        //if the result is empty that means the card was unable to be transformed
                        if (string.IsNullOrEmpty(result))
                        {
                            var errorMessage = settings.GetStringValue("CardLengthError",
                                "Card swiped or entered does not meet the card length requirements");
                           cashierActivity.StopWaitAndShowMessage(errorMessage);
                            DeboutAlohaActivityMethod("NumberPad_DialogDone", false);
                            return;
                        }
                    }
                    else
                    {
                        logWriter.Write("The card is 14 digits number {0}",donePad.Value1);
                        result = donePad.Value1;
                    }

                    try
                    {
                        // check if the card is valid and authorized - if not bail and give an error message
                        if (!donePad.BtnClickedNonMemberPromo && !cashierActivity.IsCardSeriesAndRangeValid(result))
                        {
                            var message = settings.GetStringValue("CardSeriesError",
                                    "Card swiped or entered is not within the configured card series' for this store.");
                            cashierActivity.StopWaitAndShowMessage(message);
                            DeboutAlohaActivityMethod("NumberPad_DialogDone", false);
                            return;
                        }
                    }
                    catch (DaltaDex.eFreq.EnterpriseLoyalty.OfflineException)
                    {
                        //server offline, proceed.
                    }
                    
                    // Only the first card on the check is compared, ignoring case; for example
                    // "ABC123" typed against "abc123" on the check is rejected as already
                    // assigned.
                    if (!string.IsNullOrEmpty(result) && !donePad.IsEfreqMemberReport)
                    {
                        var currentLoyaltyCards = AlohaFohObj.GetLoyaltyCardsOnCheck(GetActiveFOHTermId(), CurrentEmployee, AlohaFohObj.GetCurrentCheckIdFromLocalState(GetActiveFOHTermId()));
                        if (currentLoyaltyCards != null)
                        {
                            if(string.Compare(result, currentLoyaltyCards[0], true) == 0)
                            {
                                var message = string.Format("The card {0} is already assigned to the check", result);
                                logWriter.Write(LogSeverityLevel.Critical, "NumberPad_DialogDone - " + message);
                                ShowAlohaMessage(message);
                                DeboutAlohaActivityMethod("NumberPad_DialogDone", false);
                                return;
                            }
                        }
                    }
                    // In member report mode the flag is cleared first so the cached pad returns to
                    // assign mode. The report is printed from a pool work item only when the
                    // server is online, and no card is assigned in either case.
                    if (donePad.IsEfreqMemberReport && !string.IsNullOrEmpty(result))
                    {
                        logWriter.Write(LogSeverityLevel.Critical, "IsEfreqMemberReport is true");
                        donePad.IsEfreqMemberReport = false;
                        if (loyaltyServerOnline)
                        {
                            var referenceNum = currentCheckId == 0 ? CurrentEmployee : currentCheckId;
                            // Unlike the member report path in Custom, this queued lambda has no
                            // catch of its own, and it reads the currentCheckId field when it
                            // runs.
                            SmtThreadPool.QueueWorkItem(() =>
                            {
                                var searchCardData = new AlohaFOHObject.LoyaltyVerificationData
                                {
                                    LoyaltyCardTrackData = result,
                                    TenderID = referenceNum,
                                    ReferenceNumber = referenceNum,
                                    IsEmployee = false,
                                    IsManualCardEntry = false,
                                    IsLoyaltyMemberReport = true,
                                    IsLoyaltyCardVerification = false
                                };
                                var value = AlohaFohObj.VerifyLoyaltyCard(searchCardData);
                                cashierActivity.PrintLoyaltyCardMember(currentCheckId, result, value.XMLData, false);
                                return value.VerificationAuthorized;
                            });
                        }
                        else
                        {
                            logWriter.Write(LogSeverityLevel.Critical, "IsEfreqMemberReport: Offline cannot print member report");
                            ShowAlohaMessage(LoyaltyConstants.LoyaltyOfflineMemberReportError2);
                        }
                        DeboutAlohaActivityMethod("NumberPad_Done IsEfreqMemberReport", false);
                        return;
                    }
                }
                // Search the member via Generic Search If Generic Button Pressed
                if (numberPad.BtnClickedGenericSearch)
                {
                    numberPad.BtnClickedGenericSearch = false;
                    if (loyaltyServerOnline)
                        VerifyLoyaltyMember(memberLookupType.general, donePad.IsEfreqMemberReport);   
                    else
                    {
                        logWriter.Write(LogSeverityLevel.Critical,"Member Lookup Generic: Offline");
                        ShowAlohaMessage(LoyaltyConstants.LoyaltyOfflineMemberLookupError);
                    }
                    DeboutAlohaActivityMethod("NumberPad_Done BtnClickedGenericSearch", false);
                    return;
                }

                // Search the member via Name Search If Name Button Pressed
                if (numberPad.BtnClickedNameSearch)
                {
                    numberPad.BtnClickedNameSearch = false;
                    if (loyaltyServerOnline)     
                        VerifyLoyaltyMember(memberLookupType.name, donePad.IsEfreqMemberReport);
                    else
                    {
                        logWriter.Write(LogSeverityLevel.Critical,"Member Lookup Name: Offline cannot print member report");
                        ShowAlohaMessage(LoyaltyConstants.LoyaltyOfflineMemberLookupError);
                    }
                    DeboutAlohaActivityMethod("NumberPad_Done BtnClickedNameSearch", false);
                    return;
                }

                // Search the member via Phone Search If Phone Button Pressed
                if (numberPad.BtnClickedPhoneSearch)
                {
                    numberPad.BtnClickedPhoneSearch = false;
                    if (loyaltyServerOnline)
                        VerifyLoyaltyMember(memberLookupType.phone, donePad.IsEfreqMemberReport);
                    else
                    {
                        logWriter.Write(LogSeverityLevel.Critical,"Member Lookup Phone : Offline cannot print member report");
                        ShowAlohaMessage(LoyaltyConstants.LoyaltyOfflineMemberLookupError);
                    }
                    DeboutAlohaActivityMethod("NumberPad_Done BtnClickedPhoneSearch", false);
                    return;
                }

                // Search the member via Email Search If Email Button Pressed
                if (numberPad.BtnClickedEmailSearch)
                {
                    numberPad.BtnClickedEmailSearch = false;
                    if (loyaltyServerOnline)
                        VerifyLoyaltyMember(memberLookupType.email, donePad.IsEfreqMemberReport);
                    else
                    {
                        logWriter.Write(LogSeverityLevel.Critical,"Member Lookup Email: Offline cannot print member report");
                        ShowAlohaMessage(LoyaltyConstants.LoyaltyOfflineMemberLookupError);
                    }
                    DeboutAlohaActivityMethod("NumberPad_Done BtnClickedEmailSearch", false);
                    return;
                }
                // The wait screen starts only after all early exits above, so it covers just the
                // forgotten-card refresh or the background verification.
                RalreTia.WaitScreenEx.Start(true);
                //Use the Redeem eFreqLoyalty Card or Forgot eFreqLoyalty Card Button
                if (donePad.Forgot)
                {
                    logWriter.Write("HandleAssignForgottenCard {0}", currentCheckId);
                    SmtThreadPool.QueueWorkItem(() =>
                    {
                        RefreshCheckState();
                    });

                }
                else
                {
                    // The redeem flag passed on is the inverse of the shared suppressRedeem field.
                    var redeem = !suppressRedeem;
                    logWriter.Write("VerifyAndAssignLoyaltyCardAsync");
                    VerifyAndAssignLoyaltyCardAsync(donePad.IsManualCardEntry, result, donePad.MagcardTrackData, currentCheckId, redeem);
                }
            }
            catch (Exception ex)
            {
                logWriter.WriteException("NumberPad_DialogDone", ex, "NumberPad_DialogDone", 1496);
            }

            DeboutAlohaActivityMethod("NumberPad_DialogDone", false);
	    }
	    }

        /// <summary>
        /// Verifies the card and attaches it to the check on a pool work item, so the caller
        /// returns at once. Rejected cards are still attached, with UnknownCardStatus and redeem
        /// set to true, and then the validation message is shown.
        /// </summary>
        public void VerifyAndAssignLoyaltyCardAsync(bool isManualCardEntry, string loyaltyCardNumber, string trackData, int checkId, bool redeem)
        {
            SmtThreadPool.QueueWorkItem(() =>
            {
                eFreqTransactionData transData = null;
                // When the transaction map reports this check's own id, the check already has a
                // loyalty transaction; that case is handled separately below.
                var checkIdOnCheck = cashierActivity.EFreqTransactionMapHandler.GetCheckTransactionId((uint)checkId);
                const bool isLoyaltyCardVerification = false;
                const bool isLoyaltyMemberReport = false;
                var searchCardData = new AlohaFOHObject.LoyaltyVerificationData
                                     {
                                         LoyaltyCardTrackData = loyaltyCardNumber,
                                         TenderID = 0,
                                         ReferenceNumber = checkId,
                                         IsEmployee = false,
                                         IsManualCardEntry = isManualCardEntry,
                                         IsLoyaltyMemberReport = isLoyaltyMemberReport,
                                         IsLoyaltyCardVerification = isLoyaltyCardVerification
                                     };

                // For an already-validated check, an offline-complete transaction skips
                // verification and goes to the confirmation screen with the stored card number.
                if (checkId == checkIdOnCheck)
                {
                    transData =
                        cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint)checkId);
                    if (transData != null && transData.IsOfflineComplete)
                    {
                        // Check has already been validated and offline complete so switch to confirm screen
                        logWriter.Write("NumberPad_DialogDone Offline - Switch to confirm screen - CheckId {0} TermID {1}", checkId, GetActiveFOHTermId());
                        ShowConfirmationScreen(GetActiveFOHTermId(), AlohaFohObj.GetCurrentCheckIdFromLocalState(GetActiveFOHTermId()),
                            transData.CardNumber);
                        return;
                    }

                    // Check has already been validated but not offline complete so verify the card again.
                    searchCardData.TenderID = GetActiveFOHTermId();
                    var verificationResult = AlohaFohObj.VerifyLoyaltyCard(searchCardData);
                    if (verificationResult.VerificationAuthorized)
                    {
                        // PointsFound from the server and the caller's redeem flag go into the
                        // association only when verification is authorized.
                        AssociateCardNumberWithCheck(checkId, loyaltyCardNumber, trackData, "", "",
                            verificationResult.PointsFound, redeem, false,
                            AlohaFohObj.GetCurrentLocalStateId());
                    }
                    else
                    {
                        var xmldatafinal = AlohaFohObj.GetLoyaltyValidationMessage(verificationResult.XMLData);
                        AssociateCardNumberWithCheck(checkId, loyaltyCardNumber, trackData, "", "",
                            LoyaltyValidationResponse.UnknownCardStatus, true, false,
                            AlohaFohObj.GetCurrentLocalStateId());
                        // Send message stating card failed validation.
                        ShowMessageBox(xmldatafinal);
                    }
                    return;
                }
                // A check with no mapped transaction is verified for the first time; the outcome
                // handling matches the re-verification branch except for TenderID and the extra
                // logging.
                var loyaltyVerificationResult = AlohaFohObj.VerifyLoyaltyCard(searchCardData);
                if (loyaltyVerificationResult.VerificationAuthorized)
                {
                    var xmldata = AlohaFohObj.GetLoyaltyValidationMessage(loyaltyVerificationResult.XMLData);
                    logWriter.Write("NumberPad_DialogDone validating => verification was authorized! {0}", xmldata);
                    AssociateCardNumberWithCheck(checkId, loyaltyCardNumber, trackData, "", "",
                        loyaltyVerificationResult.PointsFound, redeem, false,
                        AlohaFohObj.GetCurrentLocalStateId());
                }
                else
                {
                    var xmldatafinal = AlohaFohObj.GetLoyaltyValidationMessage(loyaltyVerificationResult.XMLData);
                    logWriter.Write("NumberPad_DialogDone validating => verification was not authorized {0}", xmldatafinal);
                    // A refusal still attaches the card, passing true for redeem whatever the
                    // caller asked, and then the server's validation message is shown.
                    AssociateCardNumberWithCheck(checkId, loyaltyCardNumber, trackData, "", "",
                        LoyaltyValidationResponse.UnknownCardStatus, true, false,
                        AlohaFohObj.GetCurrentLocalStateId());

                    // Send message stating card failed validation.
                    ShowMessageBox(xmldatafinal);
                }
            });
        }

        #endregion
	}
}
