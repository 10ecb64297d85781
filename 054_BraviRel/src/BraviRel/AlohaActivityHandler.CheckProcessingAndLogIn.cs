/*
 * Handles POS activity callbacks for a loyalty integration: check processing and closing, payment
 * and item deletion, seat changes, initialization, login and logout, plus COM category
 * registration. Work on a check reads its transaction from the EFreqTransactionMapHandler map,
 * falling back to GetTransactionFromTLog. It then either talks to the back-office loyalty server,
 * when IsBOHLoyaltyServerOnline is true and the transaction is not offline, or marks the check
 * offline. A server result code of -101 is handled the same way as being offline. CurrentEmployee,
 * currentCheckId, cachedEodData and barcodeInterceptor are shared state, set by some callbacks and
 * read by others.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Windows.Forms;
using System.Threading;
using AlohaFOHLib;
using INTERCEPTACTIVITYLib;
using InterceptPrinting;
using RalreTia;
using SyveTix;
using AtgConnect;
using Amib.Threading;
using TelteBex;
using Microsoft.Win32;
using DaltaDex;
using Locking;
using TrackingSupport;

namespace BraviRel
{
	public partial class AlohaActivityHandler : IInterceptAlohaActivityVer2_18, IInterceptAlohaPrinting2, IInterceptPrintLicense, IActivityLicense
	{
		#region Private method
		
		/// <summary>
		/// In process check we need data from the chk, for that we need to wait till at least 1 item is ordered
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool HasOrderedItems(int termId, int checkId)
		{
			// Returns true only when the "ItmsOrdered" value read for CurrentEmployee is
			// non-empty. Any exception is swallowed and yields false, so a failed read looks the
			// same as a check with nothing ordered.
			try
			{
				var itemsOrderedString = AlohaFohObj.GetDataFromCheck(termId,
				   "ItmsOrdered", checkId, CurrentEmployee);

				if (string.IsNullOrEmpty(itemsOrderedString))
				{
					logWriter.Write(@"Items are not ordered on this check");
					return false;
				}
				return true;
			}
			catch (Exception)
			{
			}
			return false;
		}

		// comps and promos need to be populate before this function is called.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private ZallenixLoyaltyResult ProcessCheckThread(int termId,
			int employeeId, int queueId, int tableId, int checkId,
			RequiredData requiredData, string accountNumber, bool isSpecialThread)
		{
			// If an exception is caught below, result is not replaced, so the caller gets this
			// code-0 default rather than an error code.
			var result = new ZallenixLoyaltyResult(0, "ProcessCheckThread", false,
				TransactionType.Unknown);
			try
			{
				// Paired with the closing DeboutAlohaActivityMethod call in finally, so every exit
				// path logs both entry and exit.
				DeboutAlohaActivityMethod(string.Concat("ProcessCheckThread checkId=",checkId), true);

				// CheckId is unsigned integer hence passing any negative value as checkId will be treated 
				// as a positive value causing it to pass the original validation.
				if (checkId < 1)
				{
					// This guard must run before the (uint) casts below, which would turn -1 into
					// 4294967295.
					logWriter.Write(@"ProcessCheckThread CheckId < 1 ");
					return new ZallenixLoyaltyResult(-1, "", false, TransactionType.Unknown);
				}

				// Returning here happens before WaitScreenEx.Start, so no Stop is needed, but
				// finally still releases the loyalty check.
				if (!HasOrderedItems(termId, checkId))
					return new ZallenixLoyaltyResult(-1, "", false, TransactionType.Unknown);

				// The in-memory map takes priority. The TLog is read only when the map has no
				// entry for this check.
				var convertedData = cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint)checkId) ??
				                    this.GetTransactionFromTLog(checkId, accountNumber);

				// Every branch below calls WaitScreenEx.Stop, including the catch block, so the
				// wait screen never stays up after this method ends.
				WaitScreenEx.Start(isSpecialThread);

				// delete all comps/discounts from Aloha and loyalty server via loyalty server assign with comp = 0
				var memberInfos = AlohaFohObj.CardNumberToLoyaltyMemberInfo(accountNumber);
				AlohaFohObj.RemoveRealTimeEfreqDiscounts(termId, employeeId, tableId, queueId, checkId, memberInfos);
				// Gift card tenders are re-read from the check on each pass, so the assignment
				// sees the current payments.
				convertedData.GiftCardTenderAmount = cashierActivity.GetGiftCardTotal(checkId);

				if (IsBOHLoyaltyServerOnline() && !convertedData.IsOfflineTransaction) // isOffline = false for online scenario
				{
					// convertedData is passed by ref, so the object handed to AssignCardToCheck
					// may be a replacement set by UpdateAssignmentIdForCard.
					cashierActivity.UpdateAssignmentIdForCard(checkId, accountNumber, ref convertedData, termId);
					result = cashierActivity.AssignCardToCheck(checkId, accountNumber, 
						convertedData.MagCard, CurrentRedeemFlag(convertedData), convertedData, termId);

					logWriter.Write(LogSeverityLevel.Debug3, 
						"LoyaltyX ProcessCheck._cashierActivity.AssignCardToCheck returned {0}", result);

					// Need to get the transaction from map again. as it gets updated 
					// after TakeInfromation
					convertedData = cashierActivity.GetEFreqTransactionMapHandler().GetTransaction((uint)checkId);

					// The print text comes from the freshly re-read map entry, not from the object
					// that was passed to AssignCardToCheck.
					cachedAlohaFohObject.SetLoyaltyPrintText(convertedData);

					// On any non-zero code, RaiseAssignAbortIfFailed runs first. Only -101 then
					// switches the transaction to offline. Other failure codes just stop the wait
					// screen and keep the map entry as the server left it.
					if (result.Code != 0L)
					{
						RaiseAssignAbortIfFailed(result, checkId, accountNumber);
						if (result.Code == -101L)
						{
							// Example: with code -101, the transaction becomes offline with Redeem
							// false. Its printed text is built from the member name and the
							// "OfflineMessageOnCheck" setting, which defaults to empty. It is then
							// written back to the map and to the check.
							convertedData.IsOfflineTransaction = true;
							convertedData.Redeem = false;
							convertedData.CheckTextToPrint = GetOfflineMessage(logWriter, checkId,
								accountNumber, 
								cashierActivity.GetMemberNameFromMemberText(convertedData.MemberText), settings.GetStringValue("OfflineMessageOnCheck", ""));

							cashierActivity.EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(convertedData);
							cashierActivity.SaveTransactionInfoOnCheck(
								(int) convertedData.CheckID, convertedData.CardNumber, convertedData, termId);
						}
						WaitScreenEx.Stop();
					}
					else
					{
						WaitScreenEx.Stop();
					}
				}
				else
				{
					// This is the same offline handling as the -101 path, except the print text is
					// set after the offline message. result keeps its code-0 default.
					convertedData.IsOfflineTransaction = true;
					convertedData.Redeem = false;
					convertedData.CheckTextToPrint = GetOfflineMessage(logWriter, checkId,
						accountNumber, cashierActivity.GetMemberNameFromMemberText(convertedData.MemberText), settings.GetStringValue("OfflineMessageOnCheck", ""));

					cachedAlohaFohObject.SetLoyaltyPrintText(convertedData);

					cashierActivity.EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(convertedData);
					cashierActivity.SaveTransactionInfoOnCheck((int)convertedData.CheckID, convertedData.CardNumber, convertedData, termId);
					
					WaitScreenEx.Stop();
				}

				// Reached on every path that gets past the early returns without an exception, so
				// the POS redraws the check with the updated discounts and text.
				AlohaFohObj.RefreshCheck(termId, checkId);
			}
			catch (Exception e)
			{
				logWriter.Write(LogSeverityLevel.Error, @"Exception thrown in ProcessCheckThread ->" + e.Message);
				// if we reach here, the connection to the server was down but we did not get a reply, ending in timeout
				WaitScreenEx.Stop();
				// Any exception here is treated as a lost remoting connection, not only real
				// timeouts.
				remotingConnStatus.ProcessRemotingServerConnDown();
			}
			finally
			{
				// Runs on every exit, including the checkId < 1 return, so the check is always
				// released from LoyaltyCheckTracker.
				LoyaltyCheckTracker.ReleaseLoyaltyCheck(checkId);
				DeboutAlohaActivityMethod(@"ProcessCheckThread", false);
			}

			return result;
		}

		// call in thread. no need to wait for it
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void FinalizeProcessedCheckThread(int checkId, eFreqTransactionData data, 
			RequiredData rd, int srcTermId)
		{
			try
			{
				logWriter.Write(LogSeverityLevel.Debug4, string.Format("AlohaActivity FinalizeProcessedCheckThread calling SendFinalizeMessage checkId={0}", checkId));
				// Only -101 is acted on. Any other return value is ignored, and exceptions are
				// only logged.
				int result = cashierActivity.SendFinalizeMessage(checkId, data);
				if (result == -101)
				{
					MarkCheckAsOffline(checkId, data, rd, srcTermId);
					logWriter.Write(@"FinalizeProcessedCheckThread Offline");
				}
			}
			catch (Exception e)
			{
				logWriter.Write(LogSeverityLevel.Error, @"Exception thrown in FinalizeProcessedCheckThread ->" + e.Message);
			}
		}
		#endregion

		#region IInterceptAlohaActivity method implementations

		/// <summary>
		/// The POS application calls this method when closing the check
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CloseCheck(int employeeId, int queueId, int tableId, int checkId)
		{
			// Forwards to the overload with the terminal id from GetSourceTermId.
			logWriter.Write(@"***Close Check called with - checkId={0}, tableId={1}, sending forward with TermId={2}", checkId, tableId, GetSourceTermId());
			CloseCheck(GetSourceTermId(), employeeId, queueId, tableId, checkId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CloseCheck(int sourceTermId, int employeeId, int queueId, int tableId, int checkId)
		{
			DeboutAlohaActivityMethod(string.Format("CloseCheck - checkId={0}, tableId={1}, TermId={2}", checkId, tableId, sourceTermId), true);
			try
			{
				// When EOD data is cached for this check, that data is stored offline, the cache
				// entry is dropped, and the normal close path is skipped.
				if (cachedEodData.ContainsKey(checkId))
				{

					logWriter.Write(@"Closing Check in EOD, using cached data");
					// The cache entry is removed only after MarkCheckAsOffline, so a later close
					// of the same check follows the normal path.
					EodCloseData ed = cachedEodData[checkId];
					MarkCheckAsOffline(checkId, ed.TransactionData, ed.Required, sourceTermId);
					cachedEodData.Remove(checkId);
					return;
				}
				// Checks with no loyalty card are left alone. No finalize or offline save happens.
				var accountNumber = AlohaFohObj.GetLoyaltyCardNumberFromCheck(sourceTermId, employeeId, checkId);

				if (string.IsNullOrEmpty(accountNumber))
				{
					logWriter.Write(@"CloseCheck accountNumber = empty ");
					return;
				}
				var convertedData =  cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint)checkId) ??
				                    	this.GetTransactionFromTLog(checkId, accountNumber);

				// RequiredData is read on the calling thread before queuing, so the background
				// finalize uses values captured at close time.
				var rd = RequiredData.GetRequiredData(AlohaFohObj, sourceTermId, checkId, tableId);

				if (IsBOHLoyaltyServerOnline() && !convertedData.IsOfflineTransaction)
				{
					// The outer work item only queues the inner one, and CloseCheck returns
					// without waiting. Failures inside FinalizeProcessedCheckThread are caught and
					// logged there.
					SmtThreadPool.QueueWorkItem(() =>
					{
						SmtThreadPool.QueueWorkItem
							(() =>
							{
								FinalizeProcessedCheckThread(checkId, convertedData, rd, sourceTermId);
							});
					});
					
				}
				else
				{
					logWriter.Write("AAH CloseCheck in Offline mode calling SaveOfflineCheckAndRemoveTransaction");
					// In the offline case the check is saved and removed from the map
					// synchronously, before CloseCheck returns.
					MarkCheckAsOffline(checkId, convertedData, rd, sourceTermId);
				}
			}
			catch (Exception e)
			{
				logWriter.Write(LogSeverityLevel.Error, @"Exception thrown in AlohaActivity CloseCheck ->" + e.Message);
			}
			finally {
			 DeboutAlohaActivityMethod("CloseCheck", false);
}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void MarkCheckAsOffline(int checkId, eFreqTransactionData data, RequiredData rd, int srcTermId)
		{
			try
			{
				// Order matters: save offline, write the info to the check, then drop the map
				// entry. If an earlier step throws, the later ones are skipped and the map entry
				// remains.
				cashierActivity.OfflineProcess.SaveOfflineCheck(checkId, data, rd, srcTermId);
				cashierActivity.SaveTransactionInfoOnCheck((int)data.CheckID, data.CardNumber, data, srcTermId);
				cashierActivity.GetEFreqTransactionMapHandler().RemoveTransaction((uint)checkId);
			}
			catch (Exception e)
			{
				logWriter.WriteException("SaveOfflineCheckAndRemoveTransaction", e,
					"SaveOfflineCheckAndRemoveTransaction", 2318);
			}
		}

		/// <summary>
		/// Only logs. currentCheckId is not updated here; OrderScreen_TableCheckSeatChanged sets
		/// it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CurrentCheckChanged(int termId, int tableId, int checkId)
		{
			logWriter.Write(LogSeverityLevel.Debug4, 
				@"POS sent us - AlohaActivity->CurrentCheckChanged, checkId={0}, tableId={1}",
				checkId, tableId);
		}

		/// <summary>
		/// The POS applications calls this method to remove a payment from the current check
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DeletePayment(int sourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
		{
			//we wont be doing anything for payment deletion other than sent mirror in case of tender payment
			if (cashierActivity.WeInitiated)
			{
				// our internal operation is using the hook
				return;
			}
			try
			{
				var message = string.Format("AlohaActivity DeletePayment checkId={0}, TenderId={1}, PaymentId={2}",
					CheckId, TenderId, PaymentId);
				DeboutAlohaActivityMethod(message, true);
				var accountNumber = AlohaFohObj.GetLoyaltyCardNumberFromCheck(sourceTermId, EmployeeId, CheckId);

				// Payments on checks without a loyalty card are ignored.
				if (string.IsNullOrEmpty(accountNumber))
				{
					DeboutAlohaActivityMethod(@"DeletePayment accountNumber = empty ", false);
					return;
				}
				// Gift card tender changes are the only loyalty work done when a payment is
				// deleted.
				ProcessGiftCardTenderChange(CheckId, EmployeeId, accountNumber);
			}
			catch (Exception e)
			{
				logWriter.WriteException("DeletePayment", e, "DeletePayment", 2357);
			}
			finally
			{
				DeboutAlohaActivityMethod("DeletePayment", false);
			}
		}

		/// <summary>
		/// The POS application calls this method to remove all items from the current check
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int checkId, 
			int ReasonId)
		{
			// Forwards with this terminal's number from AtgSettings.
			DeleteItems(AtgSettings.Instance.TermNum, ManagerId, EmployeeId, QueueId,
				TableId, checkId, ReasonId);
		}

		/// <summary>
		/// Intentionally a no-op. Item removal is handled by PostDeleteItems.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DeleteItems(int sourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int checkId,
			int ReasonId)
		{
			//nothing done

		}

		/// <summary>
		/// The POS applications calls this method to process and item deletion or other change to the current check.
		/// Loyalty calculates the discounts for the current check provided there is an applied member. 
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void PostDeleteItems(int sourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, 
			int ReasonId)
		{
			// Skips deletions caused by this plugin's own POS operations, so they don't trigger
			// another recalculation.
			if (cashierActivity.WeInitiated)
			{
				logWriter.Write(3, "PostDeleteItems We initiated");
				return;
			}

			// Checks that CheckTracker is already following are skipped, so loyalty is not
			// contacted twice for the same change.
			if (CheckTracker.IsTracking(CheckId))
			{
				logWriter.Write(3, "PostDeleteItems We are tracking item being modified, so no need to send this to loyalty");
				return;
			}

			DeboutAlohaActivityMethod(string.Concat("PostDeleteItems - ",CheckId), true);
			try
			{
				var accountNumber = AlohaFohObj.GetLoyaltyCardNumberFromCheck(sourceTermId, EmployeeId, CheckId);

				if (string.IsNullOrEmpty(accountNumber))
				{
					DeboutAlohaActivityMethod(@"PostDeleteItems accountNumber = empty ", false);
					return;
				}
				
				// A mismatch is only logged. Processing continues with the CheckId passed in, not
				// currentCheckId.
				if (CheckId != currentCheckId)
				{
					logWriter.Write(@"PostDeleteItems checkId={0} BUT _currentCheckSelected={1}", CheckId, currentCheckId);
				}

				ProcessDeletedItems(sourceTermId, EmployeeId, CheckId, QueueId, TableId, accountNumber);
				
			}
			catch (Exception e)
			{
				logWriter.Write(LogSeverityLevel.Error, @"Exception thrown in PostDeleteItems ->" + e.Message);
			}
			DeboutAlohaActivityMethod("PostDeleteItems", false);
		}

		/// <summary>
		/// Chooses between recalculating online and clearing loyalty discounts offline for a check
		/// whose items changed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ProcessDeletedItems(int termId, int employeeId, int checkId, int queueId, int tableId, string accountNumber)
		{
			try
			{
				var convertedData = cashierActivity.EFreqTransactionMapHandler.GetTransaction((uint)checkId);
				if (convertedData == null)
				{
					logWriter.Write(@"PostDeleteItems transactionData was null, reading from TLog");
					convertedData = this.GetTransactionFromTLog(checkId, accountNumber);
				}

				if (IsBOHLoyaltyServerOnline() && !convertedData.IsOfflineTransaction)
				{
					// Online, the recalculation runs in the background. IsLocalTerminal tells it
					// whether the change came from this terminal.
					ProcessCheckInBackground(termId, employeeId, queueId, 
						tableId, checkId, IsLocalTerminal(termId));
				}
				else
				{
					// Offline, loyalty discounts are removed and DiscountsApplied is cleared in
					// the map, so they can be applied again later.
					cashierActivity.RemoveEFreqDiscounts(checkId, convertedData);

					convertedData.DiscountsApplied = false;
					cashierActivity.EFreqTransactionMapHandler.UpdateEFreqTransctionDetails(convertedData);

				}
			}
			catch (Exception e)
			{
				logWriter.Write(LogSeverityLevel.Error, @"Exception thrown in PostDeleteItems ->" + e.Message);
			}
			DeboutAlohaActivityMethod(@"PostDeleteItems", false);
		}

		/// <summary>
		/// This function tells us the open check has changed its table name
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OrderScreen_TableCheckSeatChanged(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, 
			int SeatNum)
		{
			OrderScreen_TableCheckSeatChanged(AtgSettings.Instance.TermNum, 
				ManagerId, EmployeeId, QueueId, TableId, CheckId, SeatNum);
		}

		/// <summary>
		/// Records the check the order screen switched to and rebinds the barcode validator to the
		/// source terminal.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void OrderScreen_TableCheckSeatChanged(int sourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId,
			int SeatNum)
		{
			// currentCheckId is read later by PostDeleteItems and VerifyLoyaltyMember.
			currentCheckId = CheckId;
			// A new validator is made on each change, so scans are checked against the terminal
			// that raised the event.
			if (barcodeInterceptor != null)
				barcodeInterceptor.SetValidator(new eFreqMagCardValidater(logWriter, AlohaFohObj, sourceTermId, true));
			logWriter.Write(@"OrderScreen_TableCheckSeatChanged TermId= {0}, EmpId={1}, QueueId={2}, TableId={3}, checkId={4}, SeatNum={5}", sourceTermId, EmployeeId, QueueId, TableId, CheckId, SeatNum);
		}

		/// <summary>
		/// Forwards with this terminal's number from AtgSettings.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void InitializationComplete()
		{
			InitializationComplete(AtgSettings.Instance.TermNum);
		}

		/// <summary>
		/// This function tells us plugin can start using Aloha POS services
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void InitializationComplete(int sourceTermId)
		{
			DeboutAlohaActivityMethod(@"InitializationComplete", true);
			try
			{
				// Comps and promos are loaded first, because later check processing relies on them
				// being populated.
				AlohaFohObj.LoadComps();
				logWriter.Write(LogSeverityLevel.Debug4, @"Read Comp data :" + Convert.ToString(AlohaFohObj.CompDataFromDB.Count) + @" items");
				AlohaFohObj.LoadPromos();
				logWriter.Write(LogSeverityLevel.Debug4, @"Read Promo data :" + Convert.ToString(AlohaFohObj.PromoDataFromDB.Count) + @" items");

				// The flag is set before interfaces are notified, so anything they trigger already
				// sees initialization as done.
				isInitializationComplete = true;

				// the loyalty module loaded and even f we are offline start the interface
				// otherwise, cashiers will continue waiting indefinitely
				TellInterfacesInitializationIsComplete();

				// establish BBPS connection
				RetryConnection();

				// start thread to ping the loyalty server
				PingLoyaltyServer(true);

				logWriter.Write(4, "Using EmployeeId {0}", AlohaFohObj.GetExistingEmployeeId());

			}
			catch (Exception e)
			{
				logWriter.WriteException("InitializationComplete", e, "InitializationComplete", 2512);
			}
			DeboutAlohaActivityMethod(@"InitializationComplete", false);
		}

		/// <summary>
		/// Forwards with this terminal's number from AtgSettings.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LogIn(int EmployeeId, string Name)
		{
			LogIn(AtgSettings.Instance.TermNum, EmployeeId, Name);
		}

		/// <summary>
		/// This function tells us Aloha POS user logs in
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LogIn(int sourceTermId, int EmployeeId, string Name)
		{
			// Logins raised for other terminals are ignored, so CurrentEmployee always refers to
			// this terminal's user.
			if (sourceTermId != AtgSettings.Instance.TermNum)
			{
				logWriter.Write("Login on an interface terminal {0}, skipping login logic", sourceTermId);
				return;
			}
			// CurrentEmployee is what HasOrderedItems, VerifyLoyaltyMember and LogOut use to
			// identify the user.
			CurrentEmployee = EmployeeId;
			//this is where we realize who is logged in and we have info about him.
			logWriter.Write(@" ------------------------------------- LogIn {0} {1} {2}", sourceTermId, EmployeeId, Name);
			AlohaFohObj.LoggedInEmpId = EmployeeId;
			cashierActivity.EmployeeLoggedIn = true;
			// The interceptor is rebuilt only if one already existed. SetupBarcodeInterceptor may
			// leave it null, so it is checked again before notifying.
			if (barcodeInterceptor != null)
			{
				barcodeInterceptor = null;
				SetupBarcodeInterceptor();
				if (barcodeInterceptor != null)
					barcodeInterceptor.NotifyLogIn(new LogInEventArgs());
			}
		}

		/// <summary>
		/// Subscribers are stored in posForcedLogOutHandler, which LogOut invokes synchronously.
		/// </summary>
		public event PosForcedLogOut ExitOnPosForcedLogOut
		{
			add { posForcedLogOutHandler += value; }
			remove { posForcedLogOutHandler -= value; }
		}

		/// <summary>
		/// Forwards with this terminal's number from AtgSettings.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LogOut(int EmployeeId, string Name)
		{
			LogOut(AtgSettings.Instance.TermNum, EmployeeId, Name);
		}

		/// <summary>
		/// This function tells us Aloha POS user logs out
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LogOut(int sourceTermId, int EmployeeId, string Name)
		{
			try
			{
				// Only the employee stored by LogIn is handled. sourceTermId is not checked, and
				// CurrentEmployee is not cleared afterwards.
				if (CurrentEmployee != EmployeeId)
				{
					logWriter.Write("LogOut for other than current user interface employee {1}, skipping logout logic on employee {0}",
						EmployeeId, CurrentEmployee);
					return;
				}
				logWriter.Write(@" ------------------------------------- LogOut {0} {1} {2}", sourceTermId, EmployeeId, Name);
				// during POS forced logout we cant update other till
				cashierActivity.EmployeeLoggedIn = false;
				// An exception thrown by a subscriber is caught below, which also skips the
				// barcode logout notice.
				if (posForcedLogOutHandler != null)
				{
					posForcedLogOutHandler();
				}
				if (barcodeInterceptor != null)
					barcodeInterceptor.NotifyLogOut(new LogOutEventArgs());
			}
			catch (Exception ex)
			{
				logWriter.WriteException("LogOut", ex, "LogOut", 2582);
			}
		}

		/// <summary>
		/// Does nothing until AlohaFohObj exists.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ResetLogoutTimer()
		{
			if (AlohaFohObj != null)
			{
				AlohaFohObj.ResetLogoutTimer(GetSourceTermId());
			}
		}
		#endregion

		/// <summary>
		/// Runs the manager-approval step before a member lookup, then handles its result in the
		/// callback.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void VerifyLoyaltyMember(DaltaDex.memberLookupType lookupType, bool IsReport)
		{
			var instance = new MemberLookupApproval.MemberLookupManagerApproval(connection, logWriter, settings);
			var state = new LoyaltyVerificationState(connection, CurrentEmployee);
			state.CheckId = currentCheckId;
			// The callback takes the check id from the state, which captured currentCheckId when
			// Verify was started.
			instance.Verify(state, (outcome, s) =>
			{
				// The member entry dialog opens only on Success.
				if (outcome == LoyaltyResults.VerificationResult.Success)
					new LoyaltyServices.MemberLookupController(this, cashierActivity, AlohaFohObj, cashierActivity.GetRemotingInterface(), logWriter).DisplayMemberEntryDialog(s.CheckId, lookupType, IsReport, GetActiveFOHTermId());
				// This test does not depend on the outcome. Any result whose Extra reports success
				// with a non-zero Mid is handled, as a lookup or as a report depending on
				// IsReport.
				if (s.Extra.Success && (s.Extra.MemberInfo != null) && s.Extra.MemberInfo.Mid != 0)
				{
					if (!IsReport)
					{
						HandleMemberResultForLookup(s.Extra.MemberInfo, s.CheckId,
							s.Extra.AccountNumber, lookupType);
					}
					else
					{
						HandleMemberResultForReport(s.Extra.MemberInfo);
					}
				}
			});
		}


		/// <summary>
		/// This function tells ActivityPlugins to show the main window with some specific information
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ShowMessageBox(string line1, string line2 = null, string line3 = null, string line4 = null, string line5 = null)
		{

			// create the message box object
			var msgOptions = new AtgMessageBoxOptions(Color.Navy.ToArgb(), Color.White.ToArgb(), General.ModuleFriendlyName, line1, line2, line3, line4, line5);
			// Lines left as null are passed through unchanged in the options.
			AtgMessageBox msgBox = new AtgMessageBox(msgOptions, logWriter);
			msgBox.Show();

			// give the message box a chance to open
			Thread.Sleep(0);
		}

		/// <summary>
		/// Compares the configured POS version with 12.3.0.0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal POSCurrentVersionType GetPosVersionType()
		{
			var retVal = POSCurrentVersionType.SAME_VERSION;
			logWriter.Write(LogSeverityLevel.Debug4, "---GetCurrentVersion called ---");
			var aloha72XeVersion = new Version(12, 3, 0, 0);
			retVal = POSCurrentVersionType.SAME_VERSION;
			switch (AtgSettings.Instance.POSVersion.CompareTo(aloha72XeVersion))
			{
				case -1:
					retVal = POSCurrentVersionType.PREVIOUS_VERSION;
					logWriter.Write(4, "Current POS Version:ATGCurrentVersionType.PREVIOUS_VERSION");
					break;
				case 0:
					retVal = POSCurrentVersionType.SAME_VERSION;
					logWriter.Write(4, "Current POS Version:ATGCurrentVersionType.SAME_VERSION");
					break;
				case 1:
					retVal = POSCurrentVersionType.LATER_VERSION;
					logWriter.Write(4, "Current POS Version:ATGCurrentVersionType.LATER_VERSION");
					break;
			}
			return retVal;
		}

		#region COM Register Unregister methods

		/// <summary>
		/// Called during COM registration. It adds two Implemented Categories subkeys under this
		/// class's CLSID key, one for the activity interface and one for printing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[ComRegisterFunction]
		private static void RegisterComCategories(string key)
		{
			// Add a subkey under CLSID\<guid>\Implemented Categories.

			//Activity Id 
			var subKey = key.Substring(18) + @"\Implemented Categories\{9A2AD147-C505-45ec-9383-666A3487A3A0}";
			// Substring(18) removes the "HKEY_CLASSES_ROOT\" prefix, which is 18 characters, from
			// key, so the path is relative to ClassesRoot.
			Registry.ClassesRoot.CreateSubKey(subKey);
			Console.WriteLine(@"BraviRel AlohaActivityHandler Registration called...");

			//registering the printing instance as a com object
			subKey = key.Substring(18) + @"\Implemented Categories\{D0579B21-8915-4851-B99F-798F51E2A3BB}";
			Registry.ClassesRoot.CreateSubKey(subKey);
			Console.WriteLine(@"BraviRel .PrintIntercept - Registration called...");
		}

		/// <summary>
		/// Reverses RegisterComCategories by deleting the same two subkeys.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[ComUnregisterFunction]
		private static void UnregisterComCategories(string key)
		{
			//activityId
			try
			{
				// Everything sits in one try with an empty catch. If the first delete throws, for
				// example because the key is missing, the second key is not removed.
				var subKey = key.Substring(18) + @"\Implemented Categories\{9A2AD147-C505-45ec-9383-666A3487A3A0}";
				Registry.ClassesRoot.DeleteSubKey(subKey);
				Console.WriteLine(@"BraviRel AlohaActivityHandler UnRegistration called...");

				//registering the printing instance as a com object
				subKey = key.Substring(18) + @"\Implemented Categories\{D0579B21-8915-4851-B99F-798F51E2A3BB}";
				Registry.ClassesRoot.DeleteSubKey(subKey);
				Console.WriteLine(@"BraviRel .PrintIntercept - UnRegistration called...");
			}
			catch (Exception)
			{
			}
		}

		#endregion
		
		/// <summary>
		/// Returns the same constant string on every call; no state is read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetLicInfo()
		{
			return "LICENSE_INFO_PLACEHOLDER"; 
		}
	}
}
