/*
 * Runs a card-based loyalty program from a point-of-sale terminal. It assigns cards to checks and
 * asks a remote loyalty server for balances, activations, discount processing, finalization and
 * voids. Results are mirrored into named data slots stored on the check. Server requests follow
 * one pattern: GetSessionFromCheck rebuilds a SessionData from those slots, a message object is
 * built and serialized, SendToServer passes it through a remoting proxy, the reply is parsed back
 * into the same message property, and SetSessionOnCheck writes changed state back. Approved
 * discount actions become promos whose entry ids are kept in numbered slots, so the next process
 * request can delete them first. A separate lock-code part validates scanned or typed serial
 * numbers for barcode promos, stores each lock code in numbered slots and updates status bits from
 * a static processor's replies and events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Xml.Linq;
using System.Xml.XPath;
using TelteBex;
using TelteBex.Config.Loyalty;
using DaltaDex;
using LorroVel;
using LorroVel.CEMessages;
using AlviNor.Messages;
using MessageTypeValues = RalreTia.Messages.MessageTypeValues;

namespace AlviNor
{
	/// <summary>
	/// One instance serves one terminal. The message properties keep the last request or reply of
	/// each kind, and later steps read them; activation, for example, copies its card and employee
	/// from the AssignMessageObj left by the assign that runs before it.
	/// </summary>
	[ComVisible(false)]
	// ReSharper disable once InconsistentNaming
	public class CashierActivity
	{
		#region Constants

		/// <summary>
		/// Check-info attribute name. SendFinalizeMessage writes the card number under it after an
		/// approved finalize, and VoidAndCleanKobiPromoFromCheck blanks it when a session in Close
		/// state is voided.
		/// </summary>
		private const string CheckInfoAttribute = "Loyalty ID";

		#endregion

        /// <summary>
        /// Loaded once in the constructor. ResetDataOnCheckIfCardEntryIsDeleted searches the check
        /// for any of these item ids to decide whether a card item is still present.
        /// </summary>
        private IList<SubscriptionItem> _subscriptionItemCollection;

        // ReSharper disable once InconsistentNaming
		private readonly AlohaActivityHandler.RECT _AlohaRect;
		private AlohaFOHObject _alohaFOHObj;
		private static ILogWriter _Debout;
		/// <summary>
		/// Created lazily by GetLoyaltySession and then kept. Unlike the request processor, it is
		/// neither pinged nor reset, so the same proxy serves every transaction-id, activation and
		/// promo call.
		/// </summary>
		private ILoyaltySession loyaltySession;
		/// <summary>
		/// Dropped by ResetLoyaltyProcessor and replaced by GetLoyaltyProcessor when its Ping
		/// fails.
		/// </summary>
		private ILoyaltyRequestProcessor loyaltyRequestProcessorObj;

		public bool WeInitiated
		{
			get { return _weInitiated; }
			set { _weInitiated = value; }
		}
		/// <summary>
		/// Set true only around front-of-house calls this class makes itself (promo deletes and
		/// applies, item voids) and set back to false afterwards. CE_DeletePromo skips its
		/// void-lock request while the flag is true, so only deletions made elsewhere trigger one.
		/// </summary>
		private bool _weInitiated;

		public int ReasonId { get { return _reasonID; } set { _reasonID = value;} }
		/// <summary>
		/// Passed as the void reason when VoidAndCleanKobiPromoFromCheck voids card entries; it
		/// starts at 0 until set through ReasonId.
		/// </summary>
		private int _reasonID;

		public int ManagerId { get { return _managerId; } set { _managerId = value; } }
		private int _managerId;

		internal event ThreadToUIBridge ShowMessageOnUI;

		/// <summary>
		/// Each of these holds the last request built and is replaced by the parsed reply when the
		/// reply type matches. Callers read ApprovalStatus, ResponseText and other fields from here
		/// after the send method has returned.
		/// </summary>
		internal AssignMessage AssignMessageObj { get; set; }
		internal ProcessMessage ProcessMessageObj { get; set; }
		internal FinalizeMessage FinalizeMessageObj { get; set; }
		internal BalanceInquiryMessage BalanceInquiryMessageObj { get; set; }
		internal VoidLoyalty VoidLoyaltyMessageObj { get; set; }
		internal LoyaltyActivation LoyaltyActivationMessage { get; set; }

		/// <summary>
		/// The callback currently being answered, kept so SendCallbackResponse can build its
		/// response after the dialog closes.
		/// </summary>
		private CallbackRequestMessage _callbackRequest;
		/// <summary>
		/// Overlay shown during activation. HandleLoyaltyActivationMessage closes it, or it is
		/// closed when sending fails or an empty callback reply ends the exchange.
		/// </summary>
		private TransparentDialog _transparentDialog;
		private MessageBoxManager _msgManager;
		/// <summary>
		/// Check, seat and subscription item saved by ActivateNewCard for
		/// ProcessLoyaltyActivationResponse. The reply it serves can arrive after several callback
		/// round trips, from a dialog event, after ActivateNewCard has returned.
		/// </summary>
		private LoyaltyActivationDataStruct _loyaltyActivationData = new LoyaltyActivationDataStruct(); 
      
		/// <summary>
		/// Cache for IsBraretecStubsDiscountPromo. It is filled from configuration when empty.
		/// </summary>
		private IList<PromoDetail> _promoList = new List<PromoDetail>(); 

		/// <summary>
		/// Closes the remote processor's connections and forgets the proxy. The field is cleared
		/// even when closing throws, so the next GetLoyaltyProcessor call builds and connects a
		/// fresh proxy. AssignCardToCheck calls this at its end, so each assign starts a new
		/// connection.
		/// </summary>
		public void ResetLoyaltyProcessor()
		{            
			try
			{              
				if (loyaltyRequestProcessorObj != null)
				{
					loyaltyRequestProcessorObj.CloseConnections();
					GC.Collect();
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("ResetLoyaltyProcessor", e, "ResetLoyaltyProcessor", 97);
			}

			loyaltyRequestProcessorObj = null;
		}

		// ReSharper disable once InconsistentNaming
		private string GetServerUri()
		{
			try
			{
                string serverToConnect = string.Empty;
                if (!string.IsNullOrEmpty(AtgSettings.Instance.BohServerName))
                {
                    serverToConnect = AtgSettings.Instance.ServerAddress; 
                }
                else
                {
                    serverToConnect = Environment.GetEnvironmentVariable("server");
                }
				var connectionString = "tcp://" + serverToConnect;
				Debout.Write(LogSeverityLevel.Debug, string.Format("GetServerUri ServerToConnect is {0}", serverToConnect));
				return connectionString;
			}
			catch (Exception e)
			{
                Debout.WriteException("GetServerUri", e, "GetServerUri", 125);
			}
			return "";
		}

		public ILoyaltyRequestProcessor GetLoyaltyProcessor()
		{
			// Returns a connected processor proxy and reuses the cached one when its Ping
			// succeeds. If the Ping fails, the proxy is dropped and a new one is made at port
			// 8899, then Connect is called with the fixed client name and -1. Creating a remoting
			// proxy does not contact the server, so Connect is the first real call. If Connect
			// throws, null is returned but the proxy stays cached, and the next Ping decides
			// whether it is replaced.
			try
			{
				if (loyaltyRequestProcessorObj != null)
				{
					try
					{
						loyaltyRequestProcessorObj.Ping();
					}
					catch (Exception)
					{
						loyaltyRequestProcessorObj = null;
						Debout.Write(LogSeverityLevel.Warning, "GetLoyaltyProcessor : Unexpected Disconnection : Attempting Reconnection");
					}
				}
				if (loyaltyRequestProcessorObj == null)
				{
					var connectionString = GetServerUri();
					if (string.IsNullOrEmpty(connectionString))
						return null;
					// The object URI is the remoting endpoint name under the base address. Host,
					// port and name must match what the server registers.
					var proxy = Activator.GetObject(typeof(ILoyaltyRequestProcessor), connectionString + ":8899/DaltaDex.ILoyaltyRequestProcessor.rem");

					loyaltyRequestProcessorObj = proxy as ILoyaltyRequestProcessor;

					loyaltyRequestProcessorObj.Connect("Kobie", -1);
				}
				return loyaltyRequestProcessorObj;
			}
			catch (Exception e)
			{
                Debout.WriteException("GetLoyaltyProcessor", e, "GetLoyaltyProcessor", 164);
			}
			return null;
		}

		// ReSharper disable once InconsistentNaming
		public ILoyaltySession GetLoyaltySession()
		{
			// Creates the session proxy once at the same host and port, without pinging it. A null
			// return means no address could be built or an exception occurred. Callers here
			// dereference the result directly.
			try
			{
				if (loyaltySession == null)
				{
					var connectionString = GetServerUri();
					if (string.IsNullOrEmpty(connectionString))
						return null;
					var proxy = Activator.GetObject(typeof(ILoyaltySession), connectionString + ":8899/DaltaDex.ILoyaltySession.rem");
					loyaltySession = proxy as ILoyaltySession;
				}
				return loyaltySession;
			}
			catch (Exception e)
			{
                Debout.WriteException("GetLoyaltySession()", e, "GetLoyaltySession", 191);
			}
			return null;
		}

		public static ILogWriter Debout
		{
			// Static and shared by all instances, so one log writer serves every CashierActivity.
			// It is created on the first read unless one was assigned.
			get
			{
				if (_Debout == null)
				{
					_Debout =
						DeboutWriter.ProvideLogWriter("AlviNor", "DEBOUT.AlviNor");
				}
				return _Debout;
			}
			set { _Debout = value; }
		}

		private AlohaFOHObject AlohaFOHObj
		{
			get { return _alohaFOHObj; }
		}

		private int LoggedInEmpId
		{
			// Read from the front-of-house local state on each use, so it follows whichever
			// employee is logged in at the time of the call.
			get { return _alohaFOHObj.GetLocalStateEmployeeId(); }
		}

		/// <summary>
		/// This is the construction for BRARETECLoyalty
		/// </summary>
		public CashierActivity(AlohaActivityHandler.RECT alohaRect, AlohaFOHObject alohaFOHObj)
		{
			_reasonID = 0;
			_managerId = 0;
			_weInitiated = false;
			_alohaFOHObj = alohaFOHObj;
			_AlohaRect = alohaRect;
			Debout.Write(LogSeverityLevel.Debug, ".....................................");
            Debout.Write(LogSeverityLevel.Debug, "ZallenixLoyalty.CashierActivity is created...");
			Debout.Write(LogSeverityLevel.Debug, ".....................................");

		    // Subscription items are read once here. Later configuration changes reach only a
		    // newly built instance.
		    _subscriptionItemCollection = AtgSettings.Instance.GetClientSubscriptionItems("Kobie", "BRARETECStubSubscription");

			// The lock, confirm and void handlers are attached to the static processor's events
			// before its monitor starts. Replies the monitor delivers then update the lock-code
			// slots of the check open on this terminal.
			BraretecCeProcessor.LockResponseChanged += CE_LockResponseChangedEvent;
			BraretecCeProcessor.ConfirmResponseChanged += CE_ConfirmResponseChangedEvent;
			BraretecCeProcessor.VoidResponseChanged += CE_VoidResponseChangedEvent;
			BraretecCeProcessor.StartMonitor();

			// Creates the session proxy now so later requests find it cached. The return value is
			// not needed here.
			this.GetLoyaltySession();
            
			_msgManager = new MessageBoxManager(Debout);
			ShowMessageOnUI += CashierActivity_ShowMessageOnUI;
		}

		public void Shutdown()
		{
			// Only the message box manager is shut down. The field is set to null, so a second
			// call skips it.
			Debout.WriteFunctionStart("CashierActivity.Shutdown");

			try
			{
				if (_msgManager != null)
				{
					_msgManager.Shutdown();
					_msgManager = null;
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("CashierActivity.Shutdown", e, "Shutdown", 266);
			}

			Debout.WriteFunctionEnd("CashierActivity.Shutdown");
		}

		void CashierActivity_ShowMessageOnUI(object data)
		{
			try
			{
				// The payload must be a string. Any other type throws on the cast, and the
				// exception is logged below instead of showing a box.
				var message = (string)data;
				_msgManager.ShowMessage(_AlohaRect, message, MessageBoxType.Ok);

			}
			catch (Exception e)
			{
				Debout.WriteException("CashierActivity_ShowMessageOnUI", e, "CashierActivity_ShowMessageOnUI", 284);
			}
		}

		public int GetTerminalIdWhereCheckClosed(int checkId)
		{
			return _alohaFOHObj.GetTerminalIdWhereCheckClosed(checkId);
		}

		/// <summary>
		/// Returns a copy of the XML with every CardNumber element masked, for logging. Input that
		/// does not parse, such as an empty or non-XML reply, is logged by the catch and returned
		/// unchanged.
		/// </summary>
		private string CleanCardNumbers(string xmlIn)
		{
			XDocument xDocument;
			try
			{
				xDocument = XDocument.Parse(xmlIn);
				var elements = xDocument.Descendants("CardNumber");
				foreach (var el in elements)
				{
					el.Value = Utils.MaskCreditCardNumber(el.Value);
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("CleanCardNumbers", e, "CleanCardNumbers", 307);
				return xmlIn;
			}
			return xDocument.ToString();
		}

		private int SendToServer(string sMessage, out string responseText)
		{
			// Result codes: 0 when the processor answered, with its message text in responseText;
			// -1 when no processor could be obtained or the call threw. Code 0 can come with an
			// empty responseText, and the callers turn that case into -2.
			responseText = string.Empty;
			var code = 0;
			try
			{
				// Note: Get request g_ping data from the server. If it is exception then reconnect
				var loyaltyRequestProcessor = GetLoyaltyProcessor();
                if (loyaltyRequestProcessor != null)
                {
                    responseText = loyaltyRequestProcessor.HandleRequest("Kobie", sMessage).Message;
                }
                else
                {
                    code = -1; //connection erro, server is probably disconnected
                }
			}
			catch (Exception e)
			{
				Debout.WriteException("SendToServer", e, "SendToServer", 330);
				code = -1;
			}
			return code;
		}

		/// <summary>
		/// This function call in case of processing of active messages.
		/// </summary>
		/// <param name="checkId"></param>
		/// <param name="cardNumber"></param>
		public void AssignCardToCheck(int checkId, string cardNumber, int seatNum)
		{
			// Three cases, based on the card already stored on the check. A different card stops
			// with a message naming both cards masked. The same card runs only a balance inquiry
			// and shows it. No stored card runs the full assign request.
			try
			{
				// If there are previously stored loyalty transaction data on the check then, we don't proceed further
				var existingCardNumber = GetAccountNumberFromCheck(checkId);
				var szMessage = "BRARETEC Loyalty Stubs";

				if (!string.IsNullOrEmpty(existingCardNumber) && existingCardNumber != cardNumber)
				{
					existingCardNumber = Utils.MaskCreditCardNumber(existingCardNumber);
					cardNumber = Utils.MaskCreditCardNumber(cardNumber);

					var checkIdStr = Convert.ToString(Utils.GetHumanReadableId(checkId));
					szMessage = String.Format("The BRARETEC stubs card {0} is currently assigned to the check {1}\nPlease delete that item from check to assign card {2}", existingCardNumber, checkIdStr, cardNumber);
					ShowMessageOnAloha(szMessage);
					return;
				}

				if (!string.IsNullOrEmpty(existingCardNumber) && existingCardNumber == cardNumber)
				{
					// do a balance inquiry instead of Assign
					szMessage = "BRARETEC Loyalty Stubs";
					double amount;
					var code = SendBalanceInquiryMessage(checkId, cardNumber, out amount);
					// A failed or unapproved inquiry shows nothing on this path.
					if (code >= 0)
					{
						if (BalanceInquiryMessageObj.ApprovalStatus)
						{
							existingCardNumber = Utils.MaskCreditCardNumber(existingCardNumber);
							cardNumber = Utils.MaskCreditCardNumber(cardNumber);

							var checkIdString = Convert.ToString(Utils.GetHumanReadableId(checkId));
							szMessage = String.Format("The BRARETEC stubs card {0} is currently assigned to the check {1}", existingCardNumber, checkIdString);
							szMessage += "\nBalance: $" + Convert.ToString(amount);

							Debout.Write("AssignCardToCheck response -> " + szMessage);

							ShowMessageOnAloha(szMessage);
						}
					}
				}
				else
				{
					// Send the process message to server for processing
					SendLoyaltyAssignRequest(checkId, cardNumber, seatNum);
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("AssignCardToCheck", e, "AssignCardToCheck", 394);
			}
			// Reached after the balance and assign paths and after an exception, but not after the
			// early return for a different card.
			ResetLoyaltyProcessor();
		}

		/// <summary>
		/// Debouts the result status.
		/// </summary>
		/// <param name="resultObject">The result object.</param>
		private void DeboutResultStatus(BaseMessage resultObject)
		{
			if (resultObject != null)
			{
				Debout.Write("ApprovalStatus = {0}, ResponseText = {1}",
				  resultObject.ApprovalStatus.ToString(), resultObject.ResponseText);
			}
		}

		public bool SendLoyaltyAssignRequest(int checkId, string cardNumber, int seatNum)
		{
			// Prepares the session, sends an assign, and on approval adds the balance, shows the
			// summary, stores the card number and adds the card open item on the seat. A rejection
			// clears the card's traces from the check before showing the account status. Returns
			// false on a send error (-2 empty reply or any other negative code) or an exception,
			// and true after any parsed reply, approved or not.
			Debout.Write(LogSeverityLevel.Debug, "SendLoyaltyAssignRequest called ");
			try
			{
				//initial data
				SessionData sessionData = GetSessionFromCheck(checkId);
				// GetSessionFromCheck returns null only when the exception happens before the
				// object is created, so this guard rarely stops anything.
				if (sessionData == null)
					return false;
				if (!string.IsNullOrEmpty(cardNumber))
				{
					sessionData.CardNumber = cardNumber;
				}
				var checkInformation = new CheckInfo { CheckId = checkId, SeatNum = seatNum, CheckClosed = false };
				// After a void, the session gets a fresh POS transaction id before it is written
				// back. Other states keep the id already on the check.
				if (sessionData.TransactionState == TransactionState.Void)
				{
					sessionData.POSTransactionID = GetLoyaltySession().GetNewPOSTransactionID(AtgSettings.Instance.TermNum, checkId);
				}
				sessionData.CheckInformation = checkInformation;
				// The session is written before sending because SendAssignMessage(checkId,
				// cardNumber) reads it from the check again.
				SetSessionOnCheck(checkId, sessionData);
				Debout.Write(LogSeverityLevel.Debug, string.Format("SendLoyaltyAssignRequest checkId={0},SessionId={1}", sessionData.CheckId, sessionData.TransactionID));
				var code = SendAssignMessage(checkId, cardNumber);
				if (code >= 0)
				{
					var szMessage = "";
					if (AssignMessageObj.IsApproved())
					{
						szMessage = "Customer Name: " + AssignMessageObj.MemberName;
						szMessage += "\nMessage: " + AssignMessageObj.ResponseText;
						double amount;
						// The balance uses the card number returned in the assign reply, which can
						// differ from the number that was entered.
						code = SendBalanceInquiryMessage(checkId, AssignMessageObj.CardNumber, out amount);
						if (code >= 0)
						{
							if (BalanceInquiryMessageObj.ApprovalStatus)
							{
								szMessage += "\nBalance: $" + Convert.ToString(amount);
							}
						}
						ShowMessageOnAloha(szMessage);

						Debout.Write(LogSeverityLevel.Debug, "SendLoyaltyAssignRequest/BalanceInquiry, response->" + szMessage);
						SetCardAttributeOnCheck(checkId, AssignMessageObj.CardNumber);
						// The open item is added at amount 0 and receives the masked card number.
						// Its entry ids are then stored in the session by SetOpenItemOnCheck.
						SetOpenItemOnCheck(AtgSettings.Instance.TermNum, checkId, AssignMessageObj.CardNumber, seatNum, 0);
					}
					else
					{
						szMessage = "Account Status: " + AssignMessageObj.AccountStatus;
						szMessage += "\nMessage: " + AssignMessageObj.ResponseText;
						Debout.Write(LogSeverityLevel.Debug, "SendLoyaltyAssignRequest, response->" + szMessage);

						// delete the card if there is still an entry on the check!
						ResetDataOnCheckIfCardEntryIsDeleted(checkId, AtgSettings.Instance.TermNum, LoggedInEmpId);
						ShowMessageOnAloha(szMessage);
					}
				}
				else
				{
					// -2 is set by SendAssignMessage for an empty reply. Other negative codes come
					// from SendToServer.
					if (code == -2)
					{
						Debout.Write(LogSeverityLevel.Critical, "SendLoyaltyAssignRequest, -> Loyalty Service is not responding");
						ShowMessageOnAloha("Loyalty Service is not responding.");
						return false;
					}
					Debout.Write(LogSeverityLevel.Critical, "SendLoyaltyAssignRequest, -> Error in sending request to the Server");
					ShowMessageOnAloha("Error in sending request to the Server");
					return false;
				}
				return true;
			}
			catch (Exception e)
			{
				Debout.WriteException("SendLoyaltyAssignRequest", e, "SendLoyaltyAssignRequest", 508);
			}
			return false;
		}

		public int SendAssignMessage(int checkId, string cardNumber)
		{
			// Uses this terminal and the logged-in employee and rereads the session. The
			// AssignMessage made here is replaced through the out argument.
			var sessionData = GetSessionFromCheck(checkId);
			var assignMessage = new AssignMessage();

			return SendAssignMessage(AtgSettings.Instance.TermNum, checkId, cardNumber, LoggedInEmpId, sessionData, out assignMessage);
		}

		public int SendAssignMessage(int termId, int checkId, string cardNumber, int employeeId, 
			SessionData sessionData, out AssignMessage assignMessage)
		{
			// Builds AssignMessageObj with a new transaction id and the session's POS ids, then
			// sends it. When the reply is an assign reply, AssignMessageObj is replaced by the
			// parsed reply, and the card and Assign state are recorded on the check. A reply of
			// another type leaves the request in AssignMessageObj with code 0. Returns 0, -1 from
			// SendToServer, or -2 for an empty reply.
			var code = 0;

			Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendAssignMessage called");

			//Create the Assign Message Object
			AssignMessageObj = new AssignMessage
			{
				EmployeeName = AlohaFOHObj.GetEmployeeName(employeeId),
				EmployeeID = employeeId,
				ManualEntry = false,
				TransactionID = GetLoyaltySession().GetNewTransactionId(termId, checkId),
				POSTransactionID = sessionData.POSTransactionID,
				POSStationID = sessionData.POSStationId
			};

			// A null or empty cardNumber leaves CardNumber unset in the request.
			if (!string.IsNullOrEmpty(cardNumber))
			{
				AssignMessageObj.CardNumber = cardNumber;
			}

			assignMessage = AssignMessageObj;

			//Message -> XML
			var sMessage = AssignMessage.ToRequestXml(AssignMessageObj);
			string responseText;
			Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendAssignMessage sending->" + CleanCardNumbers(sMessage));
			code = SendToServer(sMessage, out responseText);
			if (code >= 0 && !string.IsNullOrEmpty(responseText))
			{
				Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendAssignMessage received ->" + CleanCardNumbers(responseText));

				//Check the response is for valid message or not
				var messageType = MessageType.GetMessageType(responseText);
				if (messageType == MessageTypeValues.Assign)
				{
					AssignMessageObj = AssignMessage.FromResponseXml(responseText, Debout);

					// The session is reread from the check instead of reusing the sessionData
					// argument. Only the card number and the state are changed before it is
					// written back.
					var session = GetSessionFromCheck(termId, checkId);
					session.CardNumber = AssignMessageObj.CardNumber;
					session.TransactionState = TransactionState.Assign;
					SetSessionOnCheck(checkId, session);

					DeboutResultStatus(AssignMessageObj);

					assignMessage = AssignMessageObj;
				}
			}
			else
			{
				if (string.IsNullOrEmpty(responseText))
				{
					code = -2;
				}
				Debout.Write(LogSeverityLevel.Critical, "CashierActivity SendAssignMessage error {0}", code);
			}
			responseText = null;

			return code;
		}

		public void SetCardAttributeOnCheck(int checkId, string cardNumber)
		{
			// This is the account slot read by GetAccountNumberFromCheck. An empty value means no
			// card is on the check, which SendProcessRequest and
			// CE_UpdateLoyaltyAfterPromoOrCompChange test.
			_alohaFOHObj.SetDataOnCheck(checkId, "braretec_account", cardNumber);
		}

		public void SetSessionOnCheck(int checkId, SessionData sessionData)
		{
			// Writes all thirteen session fields to named check slots, and the set of names must
			// match GetSessionFromCheck and ResetSessionOnCheck. Integers and the state enum are
			// stored as decimal text, and the closed flag as "1" or "0". CheckInformation must not
			// be null; sessions from GetSessionFromCheck always have it.
			Debout.Write(2, "Writing sessionData to check {0}", checkId);

		  SetSessionDataOnCheck(checkId, "braretecActTrn", sessionData.ActivationTransactionId);
		  SetSessionDataOnCheck(checkId, "braretecActPosTrn", sessionData.ActivationPosTransactionId);
			SetSessionDataOnCheck(checkId, "braretecLProTrn", sessionData.LastProcessTransactionID);
			SetSessionDataOnCheck(checkId, "braretecTrn", sessionData.TransactionID);
			SetSessionDataOnCheck(checkId, "braretecPOSTrn", sessionData.POSTransactionID);
			SetSessionDataOnCheck(checkId, "braretecCheckId", sessionData.CheckId.ToString());
			SetSessionDataOnCheck(checkId, "braretecCardNum", sessionData.CardNumber);
			SetSessionDataOnCheck(checkId, "braretecTermId", sessionData.POSStationId);
			SetSessionDataOnCheck(checkId, "braretecTrnState", ((int)sessionData.TransactionState).ToString());
			SetSessionDataOnCheck(checkId, "braretecSeatNum", sessionData.CheckInformation.SeatNum.ToString());
			SetSessionDataOnCheck(checkId, "braretecOIEntry", sessionData.CheckInformation.OpenItemEntryId.ToString());
			SetSessionDataOnCheck(checkId, "braretecSpcMsEty", sessionData.CheckInformation.SpecialMessageEntryId.ToString());
			SetSessionDataOnCheck(checkId, "braretecChkCls", sessionData.CheckInformation.CheckClosed ? "1" : "0");
		}

		private void SetSessionDataOnCheck(int checkId, string name, string value)
		{
			// Names over 12 characters and values over 40 are only logged as warnings. They are
			// still passed unchanged to the front-of-house call.
			Debout.Write(3, "\t\tWriting Session Data name: {0}, value {1}", name, value);
			if (!string.IsNullOrEmpty(name) && name.Length > 12)
			{
				Debout.Write(LogSeverityLevel.Warning, "\t\t\tSessionData name is length {0}, max 12", name.Length);
			}
			if (!string.IsNullOrEmpty(value) && value.Length > 40)
			{
				Debout.Write(LogSeverityLevel.Warning, "\t\t\tSessionData value is length {0}, max 40", value.Length);
			}
			_alohaFOHObj.SetDataOnCheck(checkId, name, value);
		}

		public void ResetSessionOnCheck(int checkId)
		{
			// Blanks the same thirteen slots. A later GetSessionFromCheck then reads 0 for the
			// integers and creates new POS transaction and station ids.
			Debout.Write(2, "ResetSessionOnCheck id: {0}", checkId);
			SetSessionDataOnCheck(checkId, "braretecActTrn", string.Empty);
			SetSessionDataOnCheck(checkId, "braretecActPosTrn", string.Empty);
			SetSessionDataOnCheck(checkId, "braretecLProTrn", string.Empty);
			SetSessionDataOnCheck(checkId, "braretecTrn", string.Empty);
			SetSessionDataOnCheck(checkId, "braretecPOSTrn", string.Empty);
			SetSessionDataOnCheck(checkId, "braretecCheckId", string.Empty);
			SetSessionDataOnCheck(checkId, "braretecCardNum", string.Empty);
			SetSessionDataOnCheck(checkId, "braretecTrnState", string.Empty);
			SetSessionDataOnCheck(checkId, "braretecSeatNum", string.Empty);
			SetSessionDataOnCheck(checkId, "braretecOIEntry", string.Empty);
			SetSessionDataOnCheck(checkId, "braretecSpcMsEty", string.Empty);
			SetSessionDataOnCheck(checkId, "braretecChkCls", string.Empty); 
		}

		public void UpdateKobiDiscountOnCheck(int checkIdValue, int terminalId, int employeeId)
		{
			try
			{
				Debout.Write("UpdateKobiDiscountOnCheck - going delete Kobi promos from check if exists");
				// First read session data on check. Then compress and delete promo on check
				// Then expand and set the Kobi promo again
				SessionData sessionData = GetSessionFromCheck(terminalId, checkIdValue);
				// An empty LastProcessTransactionID means no process has been approved yet. There
				// are then no stored promos to refresh, and nothing is sent.
				if (!String.IsNullOrEmpty(sessionData.LastProcessTransactionID))
				{
					List<Item> itemList;
					var checkInformation = sessionData.CheckInformation;
					_alohaFOHObj.GetOrderInfoEx(terminalId, sessionData.CheckId, checkInformation.OpenItemEntryId,
						checkInformation.SpecialMessageEntryId, false, out itemList);
					PreProcessPromoData(checkIdValue, itemList, terminalId, employeeId);
					// SendProcessRequest voids the previous process transaction and removes the
					// stored promos again before sending, so the discounts are rebuilt from the
					// reply.
					SendProcessRequest(checkIdValue, terminalId, employeeId);
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("UpdateKobiDiscountOnCheck - exception while resetting Kobi promos", e, "UpdateKobiDiscountOnCheck", 663);
			}
		}

		public int GetOpenItemId()
		{
			return AtgSettings.Instance.GetClientServiceProviderSetting("Kobie").GetIntValue("OpenItemId");
		}

		public bool ResetDataOnCheckIfCardEntryIsDeleted(int checkIdValue, int terminalId, int employeeId)
		{
			// Decides from what is still on the check whether the card stays. It returns true and
			// reprocesses when a subscription item or the open item is present together with the
			// special message entry. Otherwise it voids and cleans the card data and returns
			// false.
			Debout.Write("ResetDataOnCheckIfCardEntryIsDeleted called");
			
            var isStubItemFoundOnCheck = false;
            // The search stops at the first subscription item found, so the flag reflects any one
            // of them.
            foreach (var subscriptionItem in _subscriptionItemCollection)
		    {
		        var itemId = subscriptionItem.ItemId;
                isStubItemFoundOnCheck = _alohaFOHObj.IsItemFoundOnCheck(checkIdValue, itemId);
		        if (isStubItemFoundOnCheck) break;
		    }

			var sessionData = GetSessionFromCheck(terminalId, checkIdValue);

			// verify special message entry forthe main entry
			var openItemId = AtgSettings.Instance.GetClientServiceProviderSetting("Kobie").GetIntValue("OpenItemId");
			var isItemFound = _alohaFOHObj.IsItemFoundOnCheck(checkIdValue, openItemId);

			// Starts true so that, without a session, only the item checks decide the outcome.
			var spcMsgItemFound = true;
			if (sessionData != null)
			{
                spcMsgItemFound = _alohaFOHObj.IsSpecialMessageEntryExistOnCheck(terminalId,
                    sessionData.CheckInformation.CheckId,
                    sessionData.CheckInformation.SpecialMessageEntryId);
				// The open item is present but its special message entry is gone: the card is
				// voided and cleaned, and the method returns before the account slot is touched.
				if (isItemFound && !spcMsgItemFound)
				{
					Debout.Write(LogSeverityLevel.Debug, "spMsgItemFound not found. Deleting main Stub entry");
					// We have the main item on check - but the special message for loyalty verification cant be found - 
					// void Main Stub Entry with reason code
					VoidAndCleanKobiPromoFromCheck(terminalId, sessionData.CheckInformation.CheckId, employeeId);
					return false;
				}
			}

			// Example: a subscription item is present, the open item is gone and the special
			// message is present. The card is kept and the discounts are refreshed.
			if ((isStubItemFoundOnCheck || isItemFound) && spcMsgItemFound)
			{
				Debout.Write(LogSeverityLevel.Debug, "CashierActivity ResetDataOnCheckIfCardEntryIsDeleted card is on check, cant reset data");
				UpdateKobiDiscountOnCheck(checkIdValue, terminalId, employeeId);
				// If there are loyalty entries on the check previously, then dont reset anything and return
				return true;
			}
			_alohaFOHObj.SetDataOnCheck(checkIdValue, "braretec_account", "");

			// On this path no card item remains. The server session is removed after
			// VoidAndCleanKobiPromoFromCheck has already removed it once for sessions with a card.
			if (sessionData != null)
			{
				// If card session found, then delete that
				VoidAndCleanKobiPromoFromCheck(terminalId, sessionData.CheckInformation.CheckId, employeeId);
				GetLoyaltySession().RemoveSession(checkIdValue);
			}
			Debout.Write(LogSeverityLevel.Debug, "CashierActivity ResetDataOnCheckIfCardEntryIsDeleted card was deleted from check, data reset");
			return false;
		}

		public void VoidAndCleanKobiPromoFromCheck(int termId, int checkIdValue, int employeeId)
		{
			// If the session holds a card, the method voids its activation transaction (a failure
			// is only logged), blanks the check-info attribute when the session was closed,
			// removes stored promos, drops the server session and clears the account slot. Then,
			// whether or not that ran, each card detail entry is voided with _reasonID, and the
			// display is refreshed.
			Debout.Write("VoidAndCleanKobiPromoFromCheck called");
			var sessionData = GetSessionFromCheck(termId, checkIdValue);
			if (sessionData != null && !string.IsNullOrEmpty(sessionData.CardNumber))
			{
				// The void targets ActivationTransactionId, which is empty unless an approved
				// activation stored it in ProcessLoyaltyActivationResponse.
				var voidResult = SendVoidLoyalty(sessionData.CheckId, sessionData.ActivationTransactionId, termId);
				if (voidResult < 0)
				{
					Debout.Write(LogSeverityLevel.Debug, "CashierActivity ResetDataOnCheckIfCardEntryIsDeleted SendVoidLoyalty failed");
				}
				if (sessionData.TransactionState == TransactionState.Close)
				{
					_alohaFOHObj.AddCheckInfo(termId, checkIdValue, CheckInfoAttribute, string.Empty);
				}
				var checkInformation = sessionData.CheckInformation;
				List<Item> itemList;
				_alohaFOHObj.GetOrderInfoEx(termId, sessionData.CheckId, checkInformation.OpenItemEntryId,
					checkInformation.SpecialMessageEntryId, false, out itemList);
				PreProcessPromoData(checkIdValue, itemList, termId, employeeId);
				GetLoyaltySession().RemoveSession(checkIdValue);

				_alohaFOHObj.SetDataOnCheck(checkIdValue, "braretec_account", "");

			}
			var openItemId = AtgSettings.Instance.GetClientServiceProviderSetting("Kobie").GetIntValue("OpenItemId");
			var isItemFound = _alohaFOHObj.IsItemFoundOnCheck(checkIdValue, openItemId);
			if (isItemFound)
			{
				List<int> kobiEntryCheckIdList;
			  _alohaFOHObj.HowManyKobiCardDetailsOnCheck(termId, checkIdValue, out kobiEntryCheckIdList);
				// Each card detail entry is voided with WeInitiated raised only for the duration
				// of that VoidItem call.
				foreach (var id in kobiEntryCheckIdList)
				{
					WeInitiated = true;
					_alohaFOHObj.VoidItem(termId, checkIdValue, id, _reasonID);
					WeInitiated = false;
					_alohaFOHObj.SetDataOnCheck(checkIdValue, "braretec_account", "");
				}
				// remove Kobi card from check
				_alohaFOHObj.RefreshCheckDisplay();
			}
		}

		public void SetOpenItemOnCheck(int termId, int checkIdValue, string cardNumber, int seatNum, double amount)
		{
			int openItemEntryId;
			int splMsgEntryId;
			// Adds the card open item with the masked number. When the front-of-house call
			// succeeds, the new open-item and special-message entry ids go into the session, so
			// later order reads and existence checks can find them. SendVoidLoyaltyRefund passes a
			// negative amount here for refunds.
			if (_alohaFOHObj.SetOpenItemWithData(termId, checkIdValue, amount, Utils.MaskCreditCardNumber(cardNumber),
				seatNum, out openItemEntryId, out splMsgEntryId))
			{
				SessionData sessionData = GetSessionFromCheck(termId, checkIdValue);
				if (sessionData != null)
				{
					// CheckInformation is replaced whole, so any field not set here takes its
					// default.
					var checkInformation = new CheckInfo
											   {
												   CheckId = checkIdValue,
												   SeatNum = seatNum,
												   OpenItemEntryId = openItemEntryId,
												   SpecialMessageEntryId = splMsgEntryId,
												   CheckClosed = false
											   };
					Debout.Write(LogSeverityLevel.Debug,
						String.Format(
							"SetOpenItemWithData -> Setting the openItem message entry ids on Session, check={0}, card={1}, OpenItemEntryid ={2}, spcMsgEntryId={3}",
							sessionData.CheckId, Utils.MaskCreditCardNumber(sessionData.CardNumber), openItemEntryId, splMsgEntryId));
					sessionData.CheckInformation = checkInformation;
					SetSessionOnCheck(checkIdValue, sessionData);
				}
			}
		}

		public void ActivateNewCard(int checkId, int seatNum, SubscriptionItem subscriptionItem, string cardNumber)
		{
			// Shows the overlay, runs an assign first, then activates in one of two ways depending
			// on AtgSettings.ActivationSpec. With 1, the overlay closes at once and only the card
			// number is stored; for NotActivated, Expired or Expiring accounts, a message says
			// activation or renewal happens at check close. Any other value sends a separate
			// activation message, whose final reply closes the overlay. The overlay is closed here
			// only when sending failed.
			_transparentDialog = new TransparentDialog(_AlohaRect);
			_transparentDialog.Show();
			TryActivateNewCardUsingAssign(checkId, seatNum, subscriptionItem, cardNumber);
			var activationSpec = AtgSettings.Instance.ActivationSpec;
			if (activationSpec == 1)
			{
				_transparentDialog.Close();
				Debout.Write("CashierActivity ActivateNewCard using Process Message to activate card");
				SetCardAttributeOnCheck(checkId, AssignMessageObj.CardNumber);
                if (AssignMessageObj.AccountStatus == "NotActivated")
                {
                    ShowMessageOnAloha("Card will be activated when the check is closed.");
                    return;
                }                                
                if (AssignMessageObj.AccountStatus == "Expired" || AssignMessageObj.AccountStatus == "Expiring")
                {                    
                    ShowMessageOnAloha("Card will be renewed when the check is closed.");
                    return;
                }
            }
			else
			{
				Debout.Write("CashierActivity ActivateNewCard using LoyaltyActivation Message to activate card");
				// Saved in a field because the reply may be handled later from a dialog Closing
				// event, after this method has returned.
				_loyaltyActivationData = new LoyaltyActivationDataStruct
											 {
												 CheckId = checkId,
												 SeatNumber = seatNum,
												 SubscriptionItem = subscriptionItem
											 };
				if (SendLoyaltyActivationMessage() < 0)
				{
					if (_transparentDialog != null)
					{
						_transparentDialog.Close();
					}
				}
			}
		}

		private void HandleLoyaltyActivationMessage()
		{
			// Final step of an activation. It closes the overlay, then either reports success, or
			// clears the card from the check and shows the server's text, or a fixed message when
			// there is no reply or text.
			_transparentDialog.Close();
			if ((LoyaltyActivationMessage != null) &&
				(LoyaltyActivationMessage.ApprovalStatus))
			{
				var message = "Card is activated\n" + LoyaltyActivationMessage.ResponseText;
				ShowMessageOnAloha(message);
				return;
			}
			// delete the card if there is still an entry on the check!
			ResetDataOnCheckIfCardEntryIsDeleted(_loyaltyActivationData.CheckId, AtgSettings.Instance.TermNum, LoggedInEmpId);
			if (LoyaltyActivationMessage == null || string.IsNullOrEmpty(LoyaltyActivationMessage.ResponseText))
			{
				ShowMessageOnAloha("Card couldn't be activated at this time.");
				return;
			}
			ShowMessageOnAloha(LoyaltyActivationMessage.ResponseText);
		}

		#region Server Communications and Message handling

		private void TryActivateNewCardUsingAssign(int checkId, int seatNum, SubscriptionItem subscriptionItem, string cardNumber)
		{
			try
			{
				// Assign step used by ActivateNewCard. It fills AssignMessageObj, whose card
				// number, employee id and name SendLoyaltyActivationMessage copies, and which the
				// ActivationSpec 1 path reads for the account status.
				Debout.WriteFunctionStart("TryActivateNewCardUsingAssign", checkId, seatNum, subscriptionItem, cardNumber);
				var sessionData = GetSessionFromCheck(checkId);
				if (!string.IsNullOrEmpty(cardNumber))
				{
					sessionData.CardNumber = cardNumber;
				}
				SendAssignMessage(checkId, cardNumber);
				Debout.Write("TransactionId = {0} ApprovalStatus = {1}", sessionData.TransactionID, AssignMessageObj.ApprovalStatus);
			}
			catch (Exception e)
			{
				Debout.WriteException("TryActivateNewCardUsingAssign", e, "TryActivateNewCardUsingAssign", 911);
			}
			Debout.WriteFunctionEnd("TryActivateNewCardUsingAssign");
		}

		private void ProcessCallbackRequest(ref string responseText)
		{
			try
			{
				// Parses a server callback and opens a dialog by its type: OK, YesNo and
				// CustomerInfo get a message dialog, and Alphanumeric, Numeric and Email get a
				// keyboard dialog. The answer is sent from the dialog's Closing handler. Any other
				// type is answered at once as not approved with "No".
				Debout.WriteFunctionStart("ProcessCallbackRequest", CleanCardNumbers(responseText));
				//create callbackrequestobj from response text
				_callbackRequest = CallbackRequestMessage.FromRequestXml(responseText, Debout);
				if (_callbackRequest.CallbackType == "OK"
				  || _callbackRequest.CallbackType == "YesNo"
				  || _callbackRequest.CallbackType == "CustomerInfo")
				{
					var callbackDialog = new CallbackMessageDialog(_AlohaRect, _callbackRequest);

					callbackDialog.Closing += OnCallbackDialogClosing;
					callbackDialog.PrintClicked += OnCallbackDialogPrintClicked;

					callbackDialog.Show();
				}
				else if (_callbackRequest.CallbackType == "Alphanumeric"
					|| _callbackRequest.CallbackType == "Numeric"
					|| _callbackRequest.CallbackType == "Email")
				{
					var keyboardDialog = new KeyboardDialog(_AlohaRect, Debout, _callbackRequest);
					keyboardDialog.Closing += OnKeyboardDialogClosing;
					keyboardDialog.Show();
				}
				else
				{
					Debout.Write(LogSeverityLevel.Warning, "Callback Type \"{0}\" is not supported", _callbackRequest.CallbackType);
					SendCallbackResponse(false, "No");
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("ProcessCallbackRequests", e, "ProcessCallbackRequest", 947);
			}
			Debout.WriteFunctionEnd("ProcessCallbackRequests");
		}

		private void SendCallbackResponse(bool approved, string userInputText)
		{
			// Answers _callbackRequest. The server's reply goes into
			// ProcessLoyaltyActivationResponse and can be another callback, so the exchange
			// repeats until an activation reply arrives. An empty reply closes the overlay without
			// a message, and a non-empty reply with a negative code is only logged.
			var responseObj = new CallbackResponseMessage(_callbackRequest, approved, userInputText);
			var sendResponseText = CallbackResponseMessage.ToResponseXml(responseObj);

			Debout.Write("ProcessCallbackRequests sending request = {0}", CleanCardNumbers(sendResponseText));
			string responseText;
			var code = SendToServer(sendResponseText, out responseText);
			if (string.IsNullOrEmpty(responseText))
			{
				Debout.Write("ProcessCallbackRequests received response = {0}", responseText == null ? "null" : "empty");
				if (_transparentDialog != null)
				{
					_transparentDialog.Close();
				}
			}
			else
			{
				Debout.Write("ProcessCallbackRequests received response = {0}", CleanCardNumbers(responseText));
				if (code >= 0)
				{
					ProcessLoyaltyActivationResponse(responseText);
				}

			}
		}

		private void OnKeyboardDialogClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var dlg = sender as KeyboardDialog;
			var userInputText = "";

			// The keyboard dialog's ReturnValue is sent as the approval. The input is sent as
			// entered, or as an empty string when nothing was typed.
			if (!string.IsNullOrEmpty(dlg.InputValue))
			{
				userInputText = dlg.InputValue;
			}
			SendCallbackResponse(dlg.ReturnValue, userInputText);
		}

		private void OnCallbackDialogClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var dlg = sender as CallbackMessageDialog;
			// Approval means Yes or Ok. The text sent is the enum member name of the button, for
			// example "No" for the No button.
			var approved = dlg.ButtonClickedTypeValue == ButtonClickedType.Yes
						   || dlg.ButtonClickedTypeValue == ButtonClickedType.Ok;

			var userInputText = (Enum.GetName(typeof(ButtonClickedType), dlg.ButtonClickedTypeValue));
			SendCallbackResponse(approved, userInputText);
		}

		private void OnCallbackDialogPrintClicked(object sender, CallbackMessageDialog.PrintClickedArgs e)
		{
			try
			{
				// Wraps the formatted callback text in a PRINT document for printer 0. The XPath
				// searches the whole document, and a six-line feed and a full cut are appended
				// only when the formatter produced no CUT element.
				var doc = new XDocument(
							 new XElement("PRINT",
							   new XElement("PRINTER", 0),
							   new XElement("COMMANDS", CallbackMessageFormatter.FormatPrintingMessage(e.Message))));

				if (doc.XPathSelectElement("//CUT") == null)
				{
					doc.XPathSelectElement("//COMMANDS").Add(
						new XElement("LINEFEED", "6"), new XElement("CUT", "FULL"));
				}

				_alohaFOHObj.PrintToFenvivia(doc.ToString());
			}
			catch (Exception exp)
			{
				Debout.WriteException("OnCallbackDialogPrintClicked", exp, "OnCallbackDialogPrintClicked", 1028);
			}
		}

		private int SendLoyaltyActivationMessage()
		{
			// Requires a preceding assign, because the card number and employee come from
			// AssignMessageObj. It gets a new transaction id, and a new POS transaction id only
			// when the session is voided. Returns 0 when a reply was passed to
			// ProcessLoyaltyActivationResponse, -1 on a send failure or exception, and -2 for an
			// empty reply.
			var code = -1;
			try
			{
				var sessionData = GetSessionFromCheck(_loyaltyActivationData.CheckId);
				var termId = AtgSettings.Instance.TermNum;
				var transactionId = GetLoyaltySession().GetNewTransactionId(termId, _loyaltyActivationData.CheckId);
				var posTransactionId = sessionData.TransactionState == TransactionState.Void ?
					GetLoyaltySession().GetNewPOSTransactionID(termId, _loyaltyActivationData.CheckId) : sessionData.POSTransactionID;

				LoyaltyActivationMessage = new LoyaltyActivation
					{
						Amount = _loyaltyActivationData.SubscriptionItem.Amount,
						CardNumber = AssignMessageObj.CardNumber,
						EmployeeID = AssignMessageObj.EmployeeID,
						EmployeeName = AssignMessageObj.EmployeeName,
						ManualEntry = false,
						TransactionID = transactionId,
						POSTransactionID = posTransactionId,
						POSStationID = sessionData.POSStationId
					};
				var requestXml = LoyaltyActivation.ToRequestXml(LoyaltyActivationMessage);
				Debout.Write("SendLoyaltyActivationMessage sending -> " + CleanCardNumbers(requestXml));
				string responseText;
				code = SendToServer(requestXml, out responseText);
				if (code >= 0 && !string.IsNullOrEmpty(responseText))
				{
					string messageText;
					// Replies that do not start with "<Request>" are logged at Critical, with the
					// card number's text replaced by its mask. Replies starting with it go through
					// CleanCardNumbers.
					if (!responseText.StartsWith("<Request>"))
					{
						if (LoyaltyActivationMessage.CardNumber.Length > 0)
						{
							messageText = responseText.Replace(LoyaltyActivationMessage.CardNumber,
								TelteBex.Utils.MaskCreditCardNumber(LoyaltyActivationMessage.CardNumber));
						}
						else
						{
							messageText = CleanCardNumbers(responseText);
						}

						Debout.Write(LogSeverityLevel.Critical, "SendLoyaltyActivationMessage received -> " + messageText);
					}
					else
					{
						Debout.Write("SendLoyaltyActivationMessage received -> " + CleanCardNumbers(responseText));
					}
					ProcessLoyaltyActivationResponse(responseText);
				}
				else
				{
					if (string.IsNullOrEmpty(responseText))
					{
						code = -2;
					}
					Debout.Write(LogSeverityLevel.Critical, "SendLoyaltyActivationMessage error {0}", code);
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("SendLoyaltyActivationRequest", e, "SendLoyaltyActivationMessage", 1100);
				return -1;
			}

			return code;
		}

		private void ProcessLoyaltyActivationResponse(string responseText)
		{
			// Dispatches a server reply during activation. A callback opens a dialog and stops
			// here; an activation reply is parsed and, if approved, recorded; both non-callback
			// branches end in HandleLoyaltyActivationMessage. For a reply of another type,
			// LoyaltyActivationMessage still holds the request, so the handler uses that request's
			// approval and text.
			var messageType = MessageType.GetMessageType(responseText);
			if (messageType == MessageTypeValues.Callback)
			{
				ProcessCallbackRequest(ref responseText);
			}
			else if (messageType == MessageTypeValues.LoyaltyActivation)
			{
				LoyaltyActivationMessage = LoyaltyActivation.FromResponseXml(responseText, Debout);

				DeboutResultStatus(LoyaltyActivationMessage);

				var checkId = _loyaltyActivationData.CheckId;
				// On approval the card number, activation ids and an Activated record with the
				// current time and item amount are saved, and the subscription item is put on the
				// check at the saved seat. Activated later becomes Finalized in
				// SendFinalizeMessage or Voided in SendVoidLoyalty.
				if ((LoyaltyActivationMessage != null) && (LoyaltyActivationMessage.ApprovalStatus))
				{
					if (!string.IsNullOrEmpty(LoyaltyActivationMessage.CardNumber))
					{
						SetSessionDataOnCheck(checkId, "braretecCardNum", LoyaltyActivationMessage.CardNumber);
					}
					var subscriptionItem = _loyaltyActivationData.SubscriptionItem;
					var loyaltySession = GetLoyaltySession();
					// The activation ids are stored both in the server session and in the check
					// slots. VoidAndCleanKobiPromoFromCheck reads the check copy to void the
					// activation.
					loyaltySession.SetActivationIds(checkId,
													LoyaltyActivationMessage.TransactionID,
													LoyaltyActivationMessage.POSTransactionID);

					SetSessionDataOnCheck(checkId, "braretecActTrn", LoyaltyActivationMessage.TransactionID);
					SetSessionDataOnCheck(checkId, "braretecActPosTrn", LoyaltyActivationMessage.POSTransactionID);
					var activationData = new ActivationData(DateTime.Now,
															ActivationState.Activated,
															LoyaltyActivationMessage.TransactionID,
															subscriptionItem.Amount);

					loyaltySession.SaveActivationData(LoyaltyActivationMessage.CardNumber, activationData);

					SetSubscriptionItemOnCheck(checkId, subscriptionItem, LoyaltyActivationMessage.CardNumber,
												_loyaltyActivationData.SeatNumber);
				}
				HandleLoyaltyActivationMessage();
			}
			else
			{
				HandleLoyaltyActivationMessage();
			}

		}

		public void SetSubscriptionItemOnCheck(int checkIdValue, SubscriptionItem subscriptionItem, string cardNumber, int seatNum)
		{
			// Adds the subscription item at its configured amount. On success it stores the card
			// number and the new entry ids in the session. Unlike most methods here, it rethrows
			// after logging, so the caller sees the failure.
			try
			{
				int openItemEntryId;
				int splMsgEntryId;
				if (_alohaFOHObj.SetItemWithData(AtgSettings.Instance.TermNum, checkIdValue, subscriptionItem.ItemId, subscriptionItem.Amount, cardNumber, seatNum, out openItemEntryId, out splMsgEntryId))
				{
					SetCardAttributeOnCheck(checkIdValue, cardNumber);
					SessionData sessionData = GetSessionFromCheck(checkIdValue);
					if (sessionData != null)
					{
						var checkInformation = new CheckInfo
															   {
																   CheckId = checkIdValue,
																   SeatNum = seatNum,
																   OpenItemEntryId = openItemEntryId,
																   SpecialMessageEntryId = splMsgEntryId,
																   CheckClosed = false
															   };
						sessionData.CheckInformation = checkInformation;
						SetSessionOnCheck(checkIdValue, sessionData);
					}
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("SetSubscriptionItemOnCheck", e, "SetSubscriptionItemOnCheck", 1182);
				throw;
			}
		}

		public string GetAccountNumberFromCheck(int checkId)
		{
			return _alohaFOHObj.GetDataFromCheck(checkId, "braretec_account");
		}

		public SessionData GetSessionFromCheck(int checkId)
		{
			return GetSessionFromCheck(AtgSettings.Instance.TermNum, checkId);
		}

		public SessionData GetSessionFromCheck(int terminalId, int checkId)
		{
			// Rebuilds the session from the slots written by SetSessionOnCheck. Missing or
			// non-numeric integers become 0, so an empty state reads as enum value 0, and the
			// stored check id is overridden by the argument. A missing transaction id gets a new
			// one that is not stored; missing POS transaction and station ids are created and
			// stored at once. If anything throws after the object is made, the partly filled
			// object is still returned.
			Debout.Write(2, "\t\t\t\tGetSessionFromCheck(terminalId={0}, checkId={1}) called", terminalId, checkId);

			SessionData sessionData = null;
			try
			{
				var termId = terminalId;
				sessionData = new SessionData();
				sessionData.CheckInformation = new CheckInfo();
			  sessionData.ActivationTransactionId = GetSessionDataFromCheck(checkId, "braretecActTrn");
			  sessionData.ActivationPosTransactionId = GetSessionDataFromCheck(checkId, "braretecActPosTrn");
				sessionData.LastProcessTransactionID = GetSessionDataFromCheck(checkId, "braretecLProTrn");
				sessionData.TransactionID = GetSessionDataFromCheck(checkId, "braretecTrn");
				sessionData.POSTransactionID = GetSessionDataFromCheck(checkId, "braretecPOSTrn");
				sessionData.CheckId = GetSessionDataIntFromCheck(checkId, "braretecCheckId");
				sessionData.CardNumber = GetSessionDataFromCheck(checkId, "braretecCardNum");
				sessionData.POSStationId = GetSessionDataFromCheck(checkId, "braretecTermId");
				sessionData.TransactionState = (TransactionState)GetSessionDataIntFromCheck(checkId, "braretecTrnState");
				sessionData.CheckInformation.SeatNum = GetSessionDataIntFromCheck(checkId, "braretecSeatNum");
				sessionData.CheckInformation.OpenItemEntryId = GetSessionDataIntFromCheck(checkId, "braretecOIEntry");
				sessionData.CheckInformation.SpecialMessageEntryId = GetSessionDataIntFromCheck(checkId, "braretecSpcMsEty");
				sessionData.CheckInformation.CheckClosed = (GetSessionDataFromCheck(checkId, "braretecChkCls")) == "1" ? true : false;
				sessionData.CheckId = checkId;
				sessionData.CheckInformation.CheckId = checkId;
				if (string.IsNullOrEmpty(sessionData.TransactionID))
				{
					// This id is not written back, so repeated reads before a SetSessionOnCheck
					// each get a different transaction id.
					sessionData.TransactionID = GetLoyaltySession().GetNewTransactionId(termId, checkId);
				}
				if (string.IsNullOrEmpty(sessionData.POSTransactionID))
				{
					sessionData.POSTransactionID = GetLoyaltySession().GetNewPOSTransactionID(termId, checkId);
					SetSessionDataOnCheck(checkId, "braretecPOSTrn", sessionData.POSTransactionID);
				}
				if (string.IsNullOrEmpty(sessionData.POSStationId))
				{
					// The station id defaults to the terminal number as text; for example,
					// terminal 3 gives "3".
					sessionData.POSStationId = Convert.ToString(termId);
					SetSessionDataOnCheck(checkId, "braretecTermId", sessionData.POSStationId);
				}

			}
			catch (Exception e)
			{
				Debout.WriteException("GetSessionFromCheck", e, "GetSessionFromCheck", 1249);
			}
			if (sessionData == null)
			{
				Debout.Write(2, "\t\t\t\tGetSessionFromCheck(...) returning : null");
			}
			else
			{
				Debout.Write(2, "\t\t\t\tGetSessionFromCheck(...) returning : Session Data");
			}
			return sessionData;
		}

		private string GetSessionDataFromCheck(int checkId, string name)
		{
			// Reads one named slot. Names over 12 characters produce a warning but are still read.
			Debout.Write(4, "\t\t\t\tGetSessionDataFromCheck(checkId={0}, name={1}) called", checkId, name);
			if (name.Length > 12)
			{
				Debout.Write(LogSeverityLevel.Warning, "SessionData name is length {0}, max 12", name.Length);
			}

			var sessionData = _alohaFOHObj.GetDataFromCheck(checkId, name);
			Debout.Write(4, "\t\t\t\tGetSessionDataFromCheck(...) returning : {0}", sessionData);
			return sessionData;
		}

		private int GetSessionDataIntFromCheck(int checkId, string name)
		{
			Debout.Write(4, "\t\t\t\tGetSessionDataIntFromCheck(checkId={0}, name={1}) called", checkId, name);
			var strValue = GetSessionDataFromCheck(checkId, name);
			// Any failed parse, including null or empty text, gives 0: "12" gives 12, while "" and
			// "x" give 0. Because of this, 0 is indistinguishable from a missing value.
			var value = 0;
			if (!Int32.TryParse(strValue, out value))
			{
				value = 0;
			}
			Debout.Write(4, "\t\t\t\tGetSessionDataIntFromCheck returning : {0}", value);
			return value;
		}

		#endregion

		#region UIThreadMarshalling
		public void ShowMessageOnAloha(string sMessage)
		{
			// Shows the message synchronously in an Ok box by calling the handler directly,
			// without raising ShowMessageOnUI.
			try
			{
				CashierActivity_ShowMessageOnUI(sMessage);
			}
			catch (Exception e)
			{
				Debout.WriteException("ShowMessageOnAloha", e, "ShowMessageOnAloha", 1328);
			}
		}
		#endregion

		#region AssignCard
		/// <summary>
		/// Signature of ShowMessageOnUI; the payload must be the message string.
		/// </summary>
		internal delegate void ThreadToUIBridge(object data);

		#endregion

		// ReSharper disable once InconsistentNaming
		private bool IsCheckClosedOnThisTerm(int checkId, int terminalId)
        {
            // True only when the terminal recorded as closing the check equals terminalId; an
            // exception gives false. SendFinalizeMessage returns -1 otherwise, so only the closing
            // terminal sends the finalize.
            Debout.Write(3, "IsCheckClosedOnThisTerm(checkId={0}) called", checkId);
            try
            {
                var termId = terminalId;
                var termWhereClosed = GetTerminalIdWhereCheckClosed(checkId);
                if (termWhereClosed != termId)
                {
                    Debout.Write(LogSeverityLevel.Debug, string.Format("IsCheckClosedOnThisTerm, current term ({0}) is not the Term ({1}) where check({2}) was closed", termId, termWhereClosed, checkId));
                    return false;
                }
                else
                {
                    Debout.Write(3, "IsCheckClosedOnThisTerm() returning : true");
                    return true;
                }
            }
            catch (Exception e)
            {
                Debout.WriteException("IsCheckClosedOnThisTerm", e, "IsCheckClosedOnThisTerm", 1356);
            }
            Debout.Write(3, "IsCheckClosedOnThisTerm() returning : false");
            return false;
        }

		#region Process message methods

		public bool SendProcessRequest(int checkId)
		{
			// Wrapper for this terminal and the logged-in employee that shows
			// ProcessMessageObj.ResponseText when the request fails.
			try
			{
				var retVal = SendProcessRequest(checkId, AtgSettings.Instance.TermNum, LoggedInEmpId);
				if (!retVal)
				{
					ShowMessageOnAloha(ProcessMessageObj.ResponseText);
				}
				else
				{
					return true;
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("SendProcessRequest", e, "SendProcessRequest", 1379);
			}
			return false;
		}

		public bool SendProcessRequest(int checkId, int termId, int employeeId)
		{
			try
			{
				// Requires a session and a card in the account slot. Returns true when
				// SendProcessMessage returns 0 or more, which includes a reply of another type.
				Debout.Write(LogSeverityLevel.Debug, "SendProcessRequest called checkId={0}, termId={1}", checkId, termId);
				var sessionData = GetSessionFromCheck(termId, checkId);
				if (sessionData == null)
				{
					Debout.Write(LogSeverityLevel.Debug, "SendProcessRequest - this check has no session associated with it.");
					return false;
				}
				var szAccountNumber = GetAccountNumberFromCheck(checkId);
				if (string.IsNullOrEmpty(szAccountNumber))
				{
					Debout.Write(LogSeverityLevel.Debug, "SendProcessRequest Process message couldn't be sent to the server due to card number deleted from check.");
					return false;
				}

				var retVal = SendProcessMessage(sessionData, termId, employeeId);
				if (retVal < 0)
				{
					Debout.Write(LogSeverityLevel.Critical, "SendProcessMessage() returned error {0}", retVal);
				}
				else
				{
					return true;
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("SendProcessRequest", e, "SendProcessRequest", 1420);
			}
			return false;
		}

		private int SendProcessMessage(SessionData sessionData, int terminalId, int employeeId)
		{
			// Recalculates loyalty discounts for the whole check. It voids the previous approved
			// process transaction, builds a process message with the check total, and removes the
			// promos added earlier. Items are read once before the removal and once after it with
			// the flag set to true; that second list is sent and used to match discount actions.
			// Returns 0 on approval or on a reply of another type, -1 on rejection, send failure
			// or any build error.
			int code = 0;
			Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendProcessMessage called");
			if (sessionData == null)
			{
				return -1;
			}
			try
			{
				if ((TransactionState.Process) == sessionData.TransactionState &&
					!string.IsNullOrEmpty(sessionData.LastProcessTransactionID))
				{
					// A failed void is only logged, and the new request is still sent.
					if (SendVoidLoyalty(sessionData.CheckId, sessionData.LastProcessTransactionID, terminalId) < 0)
					{
						Debout.Write(LogSeverityLevel.Critical, "CashierActivity SendProcessMessage SendVoidLoyalty returned error {0}", code);
					}
				}
			}
			catch (Exception e)
			{
				Debout.Write(LogSeverityLevel.Critical, "SendProcessMessage: Previous process check failed");
				Debout.WriteException("SendProcessMessage", e, "SendProcessMessage", 1455);
				return -1;
			}
			var checkId = 0;
			List<Item> itemList;
			try
			{
				var termId = terminalId;
				checkId = sessionData.CheckId;
				var transactionId = GetLoyaltySession().GetNewTransactionId(termId, checkId);
				ProcessMessageObj = new ProcessMessage
				{
					TransactionID = transactionId,
					POSTransactionID = sessionData.POSTransactionID,
					CardNumber = sessionData.CardNumber,
					ManualEntry = false,
					RevenueCenterID = 0,
					EmployeeID = employeeId,
					EmployeeName = AlohaFOHObj.GetEmployeeName(employeeId),
					POSStationID = sessionData.POSStationId
				};
				var dTotal = 0.00;
				// The total is read before the stored promos are removed below.
				_alohaFOHObj.GetTotal(sessionData.CheckId, ref dTotal);
				ProcessMessageObj.Total = dTotal;
				// scheduled checks are always treated as closed checks
				{
					var checkInformation = sessionData.CheckInformation;
					_alohaFOHObj.GetOrderInfoEx(termId, sessionData.CheckId, checkInformation.OpenItemEntryId,
						checkInformation.SpecialMessageEntryId, false, out itemList);
					PreProcessPromoData(checkId, itemList, terminalId, employeeId);
					_alohaFOHObj.GetOrderInfoEx(termId, sessionData.CheckId, checkInformation.OpenItemEntryId,
						checkInformation.SpecialMessageEntryId, true, out itemList);
					ProcessMessageObj.AddItems(itemList);
				}
			}
			catch (Exception e)
			{
				Debout.Write(LogSeverityLevel.Critical, "SendProcessMessage: ProcessMessage initialization failed");
				Debout.WriteException("SendProcessMessage", e, "SendProcessMessage", 1498);
				return -1;
			}
			string sMessage = string.Empty;
			try
			{
				sMessage = ProcessMessage.ToRequestXml(ProcessMessageObj);

			}
			catch (Exception e)
			{
				Debout.Write(LogSeverityLevel.Critical, "SendProcessMessage: ProcessMessage.ToRequestXml failed");
				Debout.WriteException("SendProcessMessage", e, "SendProcessMessage", 1511);
				return -1;
			}
			var txt = sMessage;
			txt = CleanCardNumbers(txt);
			Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendProcessMessage sending->" + txt);
			{
				string responseText = string.Empty;
				code = SendToServer(sMessage, out responseText);
				// Note: check responce text is empty or not
				if (code >= 0 && !string.IsNullOrEmpty(responseText))
				{
					txt = responseText;
					txt = CleanCardNumbers(txt);
					Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendProcessMessage received ->" + txt);

					//Check the response is for valid message or not
					var messageType = MessageType.GetMessageType(responseText);
					if (messageType == MessageTypeValues.Process)
					{
						ProcessMessageObj = ProcessMessage.FromResponseXml(responseText, Debout);

						DeboutResultStatus(ProcessMessageObj);
						// On approval the new transaction id becomes both the current and the last
						// process id. That last process id is what the next call voids and what
						// UpdateKobiDiscountOnCheck tests.
						if (ProcessMessageObj.ApprovalStatus)
						{
							sessionData.TransactionState = TransactionState.Process;
							sessionData.LastProcessTransactionID = ProcessMessageObj.TransactionID;
							sessionData.TransactionID = ProcessMessageObj.TransactionID;
							SetSessionOnCheck(checkId, sessionData);
							// The actions are matched against the item list read after the promos
							// were removed.
							PostProcessPromoData(terminalId, employeeId, checkId, ProcessMessageObj.Actions, itemList);
						}
						else
						{
							code = -1;
						}
					}
				}
				else
				{
					Debout.Write(LogSeverityLevel.Critical, "CashierActivity SendProcessMessage Sending to Server error {0}", code);
					code = -1;
					// Set so that the one-argument SendProcessRequest has text to show.
					ProcessMessageObj.ResponseText = "Error in sending Loyalty request to the server";
				}
				return code;
			}
		}

        public void RemovePromosFromCheck(int checkId, int terminalId, int employeeId)
        {
            // Deletes each promo recorded in the discount slots from the check, as the first half
            // of SendProcessMessage does.
            PreProcessPromoData(checkId, new List<Item>(), terminalId, employeeId);
        }

		/// <summary>
		/// Remove all existing loyalty promos which belongs to loyalty client
		/// </summary>
		/// <param name="checkId"></param>
		private void PreProcessPromoData(int checkId, List<Item> Items, int terminalId, int employeeId)
		{
			try
			{
				{
					var validPromos = GetValidLoyaltyPromos(checkId);
					if (validPromos.Count > 0)
					{
					    var termId = terminalId;
						var managerId = employeeId;
						Debout.Write(2, "PreProcessPromoData has promos on check");
						foreach (var promoCheckEntryId in validPromos)
						{
							// Each slot is cleared before its promo is deleted. _weInitiated stays
							// true from the first delete until the finally block resets it, even
							// when a delete throws.
							if (promoCheckEntryId > 0)
							{
								RemoveLoyaltyPromoFromCheck(checkId, promoCheckEntryId);
								_weInitiated = true;
								_alohaFOHObj.DeletePromo(termId, managerId, checkId, promoCheckEntryId);
							}
						}
					}
					else
					{
						Debout.Write(2, "PreProcessPromoData has no promos on check");
					}
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("PreProcessPromoData", e, "PreProcessPromoData", 1641);
				Debout.Write("PreProcessPromoData : Attempt to Delete/Remove promo failed");
			}
			finally
			{
				_weInitiated = false;
			}
		}

		public bool IsBraretecStubsDiscountPromo(int id)
		{
			// Checks an id against the configured client promos and loads them on first use. An
			// empty configured list is fetched again on every call. A non-numeric promo id throws
			// inside the loop; the exception is logged and false is returned, even when a later
			// entry would match.
			try
			{
				if (_promoList.Count < 1)
				{
					_promoList = AtgSettings.Instance.GetClientPromos("Kobie");
				}

				if (_promoList != null)
				{
					foreach (var item in _promoList)
					{
						if (!string.IsNullOrEmpty(item.Id))
						{
							var itemId = Convert.ToInt32(item.Id);
							if (itemId == id)
								return true;
						}
					}
				}
			}
			catch (Exception e)
			{
                Debout.WriteException("IsBraretecStubsDiscountPromo", e, "IsBraretecStubsDiscountPromo", 1697);
			}
			return false;
		}

		#endregion

		#region Loyalty Promo storage methods

		/// <summary>
		/// Stores a value on the check under the given name and storage slot.
		/// </summary>
		/// <param name="checkId"></param>
		/// <param name="name">Must be 10 chars or less</param>
		/// <param name="value"></param>
		/// <param name="itemNumber">1-99 For storage slot "name</param>
		private bool SetDataOnCheck(int checkId, string name, string value, int itemNumber)
		{
			Debout.Write(3, "SetDataOnCheck(chechId={0}, name=\"{1}\", value=\"{2}\", itemNumber={3}) called", checkId, name, value, itemNumber);
			var retVal = false;
			if (string.IsNullOrEmpty(name))
			{
				Debout.Write(LogSeverityLevel.Critical, "SetDataOnCheck : Name argument \"{0}\" is invalid", name == null ? "null" : "empty");
			}
			else
			{

                if (name.Length > 10)
                {
                    Debout.Write(LogSeverityLevel.Warning, "Name argument length {0}, max 10", name.Length);
                }

                // The key is the name followed by the slot number in decimal; for example,
                // "ceStatus" and 7 give "ceStatus7". The length checks above only log. Null values
                // are stored as empty strings. Only a null or empty name returns false, and then
                // nothing is written.
                var sPromo = string.Format("{0}{1}", name, itemNumber);
                if (sPromo.Length > 12 && name.Length < 12)
                {
                    var zeros = "".PadLeft(sPromo.Length - name.Length, '9');
                    Debout.Write(LogSeverityLevel.Warning, "Item storage number {0} is out of range [0,{2}]", itemNumber, zeros);
                }
                
                if (value == null)
				{
					Debout.Write(LogSeverityLevel.Warning, "SetDataOnCheck(chechId={0}, name=\"{1}\", value=null, ...) : setting value = empty string", checkId, name);
					value = string.Empty;
				}
				SetSessionDataOnCheck(checkId, sPromo, value);
				retVal = true;
			}
			Debout.Write(3, "SetDataOnCheck(...) returning : {0}", retVal);
			return retVal;
		}

		private string GetDataFomCheck(int checkId, string name, int itemNumber)
		{
			Debout.Write(3, "GetDataFomCheck(chechId={0}, name=\"{1}\", itemNumber={2}) called", checkId, name, itemNumber);
			var value = string.Empty;
			if (string.IsNullOrEmpty(name))
			{
				Debout.Write(LogSeverityLevel.Critical, "GetDataFomCheck : Name argument \"{0}\" is invalid", name == null ? "null" : "empty");
			}
			else
			{
                if (name.Length > 10)
                {
                    Debout.Write(LogSeverityLevel.Warning, "Name argument length {0}, max 10", name.Length);
                }

                // Same key scheme as SetDataOnCheck. A null or empty name returns an empty string
                // without reading.
                var sPromo = string.Format("{0}{1}", name, itemNumber);
                if (sPromo.Length > 12 && name.Length < 12)
                {
                    var zeros = "".PadLeft(sPromo.Length - name.Length, '9');
                    Debout.Write(LogSeverityLevel.Warning, "Item storage number {0} is out of range [0,{2}]", itemNumber, zeros);
                }
                
                value = GetSessionDataFromCheck(checkId, sPromo);
			}
			Debout.Write(3, "GetDataFomCheck(...) returning : {0}", string.IsNullOrEmpty(value) ? "NullOrEmpty" : value);
			return value;
		}

		private int GetDataIntFomCheck(int checkId, string name, int itemNumber)
		{
			Debout.Write(3, "GetDataIntFomCheck(chechId={0}, name=\"{1}\", itemNumber={2}) called", checkId, name, itemNumber);
			var strValue = GetDataFomCheck(checkId, name, itemNumber);
			var value = 0;
			// Missing or non-numeric slot text gives 0, so a cleared promo slot reads as 0.
			if (!Int32.TryParse(strValue, out value))
			{
				value = 0;
			}
			Debout.Write(3, "GetDataIntFomCheck(...) returning : {0}", value);
			return value;
		}

		/// <summary>
		/// Returns 0 for a slot outside 1..braretecDiscntCnt or a slot with no stored value.
		/// </summary>
		private int GetLoyaltyPromoFromCheck(int checkId, int itemNumber)
		{
			Debout.Write(2, "GetLoyaltyPromoFromCheck(chechId={0}, itemNumber={1}) called", checkId, itemNumber);
			var promoCheckEntryId = 0;
			var promoCount = GetSessionDataIntFromCheck(checkId, "braretecDiscntCnt");
			if (itemNumber < 1 || itemNumber > promoCount)
			{
				Debout.Write(LogSeverityLevel.Critical, "Lock Code Number {0} is out of range [1,{1}]", itemNumber, promoCount);
			}
			else
			{
				promoCheckEntryId = GetDataIntFomCheck(checkId, "braretecDiscnt", itemNumber);
			}
			Debout.Write(2, "GetLoyaltyPromoFromCheck(...) returning {0}", promoCheckEntryId);
			return promoCheckEntryId;
		}

		/// <summary>
		/// Only slots 1..braretecDiscntCnt whose stored id is positive are returned. An empty or
		/// unparsable count gives an empty list.
		/// </summary>
		private List<int> GetValidLoyaltyPromos(int checkId)
		{
			Debout.Write(2, "GetValidLoyaltyPromos(chechId={0}) called", checkId);
			var list = new List<int>();
			var promoCount = GetSessionDataIntFromCheck(checkId, "braretecDiscntCnt");
			if (promoCount < 1)
			{
				Debout.Write(2, "There are no Loyalty promos on the check : braretecDiscntCnt = {0}", promoCount);
			}
			else
			{
				var i = 0;
				// Pre-increment makes i run from 1 through promoCount inclusive. Cleared slots
				// read as 0 and are skipped.
				while (++i <= promoCount)
				{
					var promoCheckEntryId = GetDataIntFomCheck(checkId, "braretecDiscnt", i);
					if (promoCheckEntryId > 0)
					{
						list.Add(promoCheckEntryId);
					}
				}
			}
			Debout.Write(2, "GetValidLoyaltyPromos(...) returning {0} promo entries", list.Count);
			return list;
		}

		/// <summary>
		/// The storage slot is the first one whose stored value is below 1, or promoCount + 1 when
		/// all are in use. The FOH promo id from ApplyPromo is stored there, and
		/// "braretecDiscntCnt" is set to that slot number.
		/// </summary>
		public void SetLoyaltyPromoOnCheck(int checkId, int entryId, int sequenceId, int promoCheckEntryId)
		{
			Debout.Write(2, "SetLoyaltyPromoOnCheck(checkId={0}, entryId={1}, sequenceId={2}, promoId={3}) called", checkId, entryId, sequenceId, promoCheckEntryId);
			var promoCount = GetSessionDataIntFromCheck(checkId, "braretecDiscntCnt");

			// Find an empty storage space for this promo
			var i = 0;
			// Example: count 2 with both slots holding ids. The loop exits with i = 3, the count
			// becomes 3 and the id goes into slot 3.
			while (++i <= promoCount)
			{
				if (GetDataIntFomCheck(checkId, "braretecDiscnt", i) < 1)
				{
					break;
				}
			}
			SetSessionDataOnCheck(checkId, "braretecDiscntCnt", i.ToString());
			SetDataOnCheck(checkId, "braretecDiscnt", promoCheckEntryId.ToString(), i);
		}

		/// <summary>
		/// Returns the 1-based slot holding promoCheckEntryId, or 0 when no slot within
		/// "braretecDiscntCnt" holds it.
		/// </summary>
		public int FindLoyaltyPromoItemOnCheck(int checkId, int promoCheckEntryId)
		{
			var promoCount = GetSessionDataIntFromCheck(checkId, "braretecDiscntCnt");
			var i = 0;
			while (++i <= promoCount)
			{
				if (GetDataIntFomCheck(checkId, "braretecDiscnt", i) == promoCheckEntryId)
				{
					break;
				}
			}
			// Example: count 3 and no match leaves i at 4, which becomes 0. A match in slot 2
			// returns 2.
			if (i > promoCount)
			{
				i = 0;
			}
			return i;
		}

		private void RemoveLoyaltyPromoFromCheck(int checkId, int promoCheckEntryId)
		{
			Debout.Write("RemoveLoyaltyPromoFromCheck(checkId={0}, promoCheckEntryId={1}) called", checkId, promoCheckEntryId);
			// Blanks the slot holding the id, so it reads as 0 and SetLoyaltyPromoOnCheck can
			// reuse it. The count is left unchanged.
			var itemStorageNumber = FindLoyaltyPromoItemOnCheck(checkId, promoCheckEntryId);
			if (itemStorageNumber > 0)
			{
				SetDataOnCheck(checkId, "braretecDiscnt", string.Empty, itemStorageNumber);
			}
			else
			{
				Debout.Write(LogSeverityLevel.Warning, "RemoveLoyaltyPromoFromCheck : Could not find promo check entry {0} on check {1}", promoCheckEntryId, checkId);
			}
		}


		#endregion

		private void PostProcessPromoData(int termId, int managerId, int checkId, List<Messages.Action> actionList, List<Item> itemList)
		{
			// Turns the server's discount actions into promos. Promo data in the session is
			// cleared first. Each action with an item sequence id is matched to an item from the
			// list that was sent, and its discount is applied only when positive and not above the
			// item price: price 8.00 with discount 2.50 is applied, with 9.00 it is skipped.
			// ATGLOYALTY is set to "1" once, before the first applied promo.
			var atgLoyaltyMarked = false;

			GetLoyaltySession().ClearPromo();
			foreach (var action in actionList)
			{
				if (!string.IsNullOrEmpty(action.ItemSequenceID))
				{
				    int actionSequenceId;
                    Item item;
                    double discount;
                    int newPromoId;

                    actionSequenceId = Convert.ToInt32(action.ItemSequenceID);
					item = itemList.Find(delegate(Item i) { return i.SequenceID == actionSequenceId; });
					if (item != null)
					{
						var promoId = Convert.ToInt32(action.DiscountID);
						// An id missing from the configured list is still applied; only a warning
						// is logged.
						if (!IsBraretecStubsDiscountPromo(promoId))
						{
							Debout.Write(LogSeverityLevel.Warning, "PostProcessPromoData : Using Action DiscountID {0}; this ID is not specified in the ZALLENIX config", promoId);
						}
						discount = 0.00;
						if (!string.IsNullOrEmpty(action.DiscountAmount))
						{
							discount = Convert.ToDouble(action.DiscountAmount);
							if ((discount > 0) && (item.Price >= discount))
							{
							    if (!atgLoyaltyMarked)
							    {
							        atgLoyaltyMarked = true;
                                    _alohaFOHObj.SetDataOnCheck(checkId, "ATGLOYALTY", "1");
							    }
								_weInitiated = true;
								newPromoId = _alohaFOHObj.ApplyPromo(termId, managerId, checkId, promoId, discount, string.Empty, item.EntryId);
								_weInitiated = false;
								// Each new promo id is stored in a discount slot, so
								// PreProcessPromoData can delete it before the next process
								// request.
								SetLoyaltyPromoOnCheck(checkId, item.EntryId, item.SequenceID, newPromoId);
							}
						}
					}
				}
			}
		}


		#region Send Finalize message

		public int SendFinalizeMessage(int checkId, int terminalId)
		{
			// Sends the finalize for a check closed on this terminal; returns -1 when there is no
			// session or the check was closed elsewhere. An approved reply queues the voucher
			// print, moves an Activated record to Finalized, and writes the card number to the
			// check info. Any finalize reply, approved or not, sets the session to Close. Returns
			// the send code, so 0 does not mean approved.
			Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendFinalizeMessage called");
			var sessionData = GetSessionFromCheck(terminalId, checkId);
			if (sessionData == null)
			{
				return -1;
			}

			if(!IsCheckClosedOnThisTerm(checkId, terminalId))
			    return -1;
            
			FinalizeMessageObj = new FinalizeMessage
			{
				CardNumber = sessionData.CardNumber,
				TransactionID = sessionData.TransactionID,
				POSTransactionID = sessionData.POSTransactionID,
				POSStationID = sessionData.POSStationId
			};
			var sMessage = FinalizeMessage.ToRequestXml(FinalizeMessageObj);
			string responseText;
			var txt = sMessage;
			txt = CleanCardNumbers(txt);
			Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendFinalizeMessage sending->" + txt);
			var code = SendToServer(sMessage, out responseText);
			txt = responseText;
			txt = CleanCardNumbers(txt);
			Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendFinalizeMessage received->" + txt);
			var messageType = MessageType.GetMessageType(responseText);
			if (messageType == MessageTypeValues.Finalize)
			{
				FinalizeMessageObj = FinalizeMessage.FromResponseXml(responseText, Debout);
                if (FinalizeMessageObj.ApprovalStatus)
				{
					var voucher = PrintHelper.PrintVoucherText(FinalizeMessageObj.Actions);
                    Debout.Write(LogSeverityLevel.Debug, "SendFinalizeMessage() PrintVoucherText returned.");
					// The voucher prints on a thread-pool thread, and this method continues
					// without waiting. PrintVoucher serializes those prints through
					// printVoucherLock.
					ThreadPool.QueueUserWorkItem(PrintVoucher, voucher);
                    Debout.Write(LogSeverityLevel.Debug, "SendFinalizeMessage() PrintVoucher thread queued.");

					// An activation waiting on confirmation (Activated) becomes Finalized only when finalize
					// is approved.
					var activationData = GetLoyaltySession().GetActivationData(sessionData.CardNumber);
					if ((activationData != null) && (activationData.ActivationState == ActivationState.Activated))
					{
						GetLoyaltySession().SetActivationDataState(sessionData.CardNumber, ActivationState.Finalized);
					}
					_alohaFOHObj.AddCheckInfo(AtgSettings.Instance.TermNum, checkId, CheckInfoAttribute, sessionData.CardNumber);
				}
				//track checkclose transaction also closeness
				sessionData.TransactionState = TransactionState.Close;
				SetSessionOnCheck(sessionData.CheckId, sessionData);
			}
			return code;
		}

		/// <summary>
		/// Held while a voucher prints, so vouchers queued close together print one after another.
		/// </summary>
		private object printVoucherLock = new object();

		private void PrintVoucher(Object voucher)
		{
			try
			{
				lock (printVoucherLock)
				{
					_alohaFOHObj.PrintToFenvivia((string)voucher);
					Debout.Write("PrintVoucher: PrintToFenvivia returned");
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("PrintVoucher() PrintToFenvivia exception.", e, "PrintVoucher", 2070);
			}
		}

		#endregion

		#region Balance Inquiry Logic

		/// <summary>
		/// Requests the card balance from the server.
		/// </summary>
		/// <param name="checkId"></param>
		/// <param name="cardNumber"></param>
		/// <param name="amount"></param>
		/// <returns></returns>
		public string SendBalanceInquiryRequest(int checkId, string cardNumber, out double amount)
		{
			// Returns the server's response text and balance whenever the send code is 0 or more,
			// whether or not the inquiry was approved. Otherwise it returns this fixed message and
			// amount 0.
			var message = "Unable to obtain balance at this time.";
			try
			{
				var code = SendBalanceInquiryMessage(checkId, cardNumber, out amount);
				if (code >= 0)
				{
					message = BalanceInquiryMessageObj.ResponseText;
					amount = BalanceInquiryMessageObj.Balance;
					return message;
				}
			}
			catch (Exception e)
			{
                Debout.WriteException("SendBalanceInquiryRequest", e, "SendBalanceInquiryRequest", 2091);
				Debout.Write("SendBalanceInquiryRequest : Unable to obtain balance at this time.");
			}
			amount = 0.00;
			return message;
		}

		private int SendBalanceInquiryMessage(int checkId, string cardNumber, out double amount)
		{
			// Uses the session's current transaction id rather than a new one. Codes: 0 with the
			// amount from a balance reply, 0 with amount 0 for another reply type, -1 for a send
			// failure or exception, -2 for an empty reply. Callers check
			// BalanceInquiryMessageObj.ApprovalStatus for the result.
			var code = -1;
			amount = 0.00;
			try
			{
				var sessionData = GetSessionFromCheck(checkId);
				BalanceInquiryMessageObj = new BalanceInquiryMessage
				{
					CardNumber = cardNumber,
					ManualEntry = false,
					TransactionID = sessionData.TransactionID,
					POSTransactionID = sessionData.POSTransactionID,
					POSStationID = sessionData.POSStationId
				};
				var sMessage = BalanceInquiryMessage.ToRequestXml(BalanceInquiryMessageObj);
				string responseText = "";
				var txt = sMessage;
				txt = CleanCardNumbers(txt);
				Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendBalanceInquiryMessage sending->" + txt);
				code = SendToServer(sMessage, out responseText);
				if (code >= 0 && !string.IsNullOrEmpty(responseText))
				{
					txt = responseText;
					txt = CleanCardNumbers(txt);
					Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendBalanceInquiryMessage received ->" + txt);
					var messageType = MessageType.GetMessageType(responseText);
					if (messageType == MessageTypeValues.BalanceInquiry)
					{
						BalanceInquiryMessageObj = BalanceInquiryMessage.FromResponseXml(responseText, Debout);
						DeboutResultStatus(BalanceInquiryMessageObj);
						amount = BalanceInquiryMessageObj.Balance;
					}
				}
				else
				{
					if (string.IsNullOrEmpty(responseText))
					{
						code = -2;
					}
					Debout.Write(LogSeverityLevel.Critical, "CashierActivity SendBalanceInquiryMessage error {0}", code);
				}
				return code;
			}
			catch (Exception e)
			{
                Debout.WriteException("SendBalanceInquiryMessage", e, "SendBalanceInquiryMessage", 2158);
				code = -1;
			}
			return code;
		}
		#endregion

		#region SendVoidLoyaltyMessage
        // ReSharper disable once InconsistentNaming
		public bool SendVoidLoyaltyRefund(int checkId, string cardNumber, int seatNum)
		{
			try
			{
				// Refunds a card's activation on this check. It first runs the full assign
				// request, which shows its own messages, then sets the card on the session and
				// voids the saved activation transaction. On success it adds an open item with the
				// negated activation amount (25.00 becomes -25.00) and returns true. A missing
				// activation record, a failed void or an exception gives false.
				Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendVoidLoyaltyRequest called");
				SendLoyaltyAssignRequest(checkId, cardNumber, seatNum);
				var sessionData = GetSessionFromCheck(checkId);
				if (sessionData == null)
				{
					ShowMessageOnAloha("Card can not be refunded at this location.");
				}
				else
				{
					sessionData.CardNumber = cardNumber;
					SetSessionOnCheck(checkId, sessionData);
					var activationData = GetLoyaltySession().GetActivationData(cardNumber);
					if (activationData != null)
					{
						var code = SendVoidLoyalty(checkId, activationData.TransactionID);
						if (code < 0)
						{
							Debout.Write(LogSeverityLevel.Critical, "CashierActivity SendVoidLoyaltyRefund() returned error {0}", code);
						}
						else
						{
							SetOpenItemOnCheck(AtgSettings.Instance.TermNum, checkId, cardNumber, seatNum, -activationData.Amount);
							return true;
						}
					}
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("SendVoidLoyaltyRefund", e, "SendVoidLoyaltyRefund", 2203);
			}
			return false;
		}

		public int SendVoidLoyalty(int checkId, string originalTransactionId)
		{
			return SendVoidLoyalty(checkId, originalTransactionId, AtgSettings.Instance.TermNum);
		}

		public int SendVoidLoyalty(int checkId, string originalTransactionId, int terminalId)
		{
			var code = -1;
			// Sends a void of originalTransactionId under a new transaction id. Codes: 0 for
			// approved or an empty reply, -1 for a send failure or exception, -2 for rejected, -3
			// for a reply of another type (also shown on screen). On approval the session becomes
			// Void, so later assign and activation requests take a fresh POS transaction id. The
			// card's activation record becomes Voided when its transaction id is the one voided.
			Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendVoidLoyalty called");
			try
			{
				var sessionData = GetSessionFromCheck(terminalId, checkId);
                string transactionId = GetLoyaltySession().GetNewTransactionId(terminalId, checkId);
                VoidLoyaltyMessageObj = new VoidLoyalty
                {
                    TransactionID = transactionId,
                    OriginalTransactionID = originalTransactionId,
                    POSTransactionID = sessionData.POSTransactionID,
					CardNumber = sessionData.CardNumber,
					POSStationID = sessionData.POSStationId
                };

                var sMessage = VoidLoyalty.ToRequestXml(VoidLoyaltyMessageObj);
				var txt = sMessage;
				txt = CleanCardNumbers(txt);
				Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendVoidLoyalty sending->" + txt);
				string responseText = "";
				code = SendToServer(sMessage, out responseText);
				if (code >= 0)
				{
					if (!string.IsNullOrEmpty(responseText))
					{
						txt = responseText;
						txt = CleanCardNumbers(txt);
						Debout.Write(LogSeverityLevel.Debug, "CashierActivity SendVoidLoyalty received ->" + txt);
						var messageType = MessageType.GetMessageType(responseText);
						if (messageType == MessageTypeValues.VoidLoyalty)
						{
							VoidLoyaltyMessageObj = VoidLoyalty.FromResponseXml(responseText, Debout);
							DeboutResultStatus(VoidLoyaltyMessageObj);
							if(VoidLoyaltyMessageObj.ApprovalStatus)
							{
								sessionData.TransactionState = TransactionState.Void;
								SetSessionOnCheck(checkId, sessionData);
								var activationData = GetLoyaltySession().GetActivationData(sessionData.CardNumber);
								if ((activationData != null) && (activationData.TransactionID == originalTransactionId))
								{
									GetLoyaltySession().SetActivationDataState(sessionData.CardNumber, ActivationState.Voided);
								}
							}
							else
							{
								code = -2;
							}
						}
						else
						{
							ShowMessageOnAloha("Invalid message received from host!");
							code = -3;
						}
					}
				}
				responseText = null;
				txt = null;
			}
			catch (Exception e)
			{
				Debout.WriteException("SendVoidLoyalty", e, "SendVoidLoyalty", 2296);
				code = -1;
			}
			return code;
		}
		#endregion

		#region BRARETEC LockCode CE Logic

		private bool CE_Equal(string s1, string s2)
		{
			// this pattern insures that all null or empty strings are not equal
			return ((!string.IsNullOrEmpty(s1)) && (!string.IsNullOrEmpty(s2)) && (s1 == s2));
		}

		private enum CE_EnumProcessorStates { OFFLINE = 0, CONNECTING = 1, ONLINE = 2 }

		#region CE POS Values

		private string CE_BuinessDate
		{
			get
			{
				// yyyyMMdd
				return CEBaseMessage.GetFormatedDate(DateTime.Now);
			}
		}

		private string CE_TransactionDateTime
		{
			get
			{
				// yyyyMMdd HHmmss
				return CEBaseMessage.GetFormatedDateTime(DateTime.Now);
			}
		}

		private string CE_TerminalID
		{
			get
			{
			  // The terminal id sent in lock codes is the "UnitNumber" ini setting, not the
			  // terminal number used for POSStationID.
			  return AtgSettings.Instance.AlohaIniSettings.GetStringValue("UnitNumber");
			}
		}

		private string CE_POSStationID
		{
			get
			{
				// base 10 integer id
				return Convert.ToString(AtgSettings.Instance.TermNum);
			}
		}

		/// <summary>
		/// Returns the name of the logged in employee.
		/// </summary>
		private string CE_EmployeeName
		{
			get
			{
				// "firstName, lastName"
				string sEmployeeFirstName;
				string sEmployeeLastName;
				AlohaFOHObj.GetEmployeeName(LoggedInEmpId, out sEmployeeFirstName, out sEmployeeLastName);
				return string.Format("{0}, {1}", sEmployeeFirstName, sEmployeeLastName);
			}
		}

		/// <summary>
		/// Returns empid of logged in user. only this employee can manipulate this property
		/// </summary>
		private string CE_EmployeeID
		{
			get
			{
				// base 10 integer id
				return Convert.ToString(LoggedInEmpId);
			}
		}

		private string CE_GetNewPOSTransactionID(int checkId)
		{
			// Builds the id from the last two digits of the terminal number, the time as HHmmss,
			// and the check id padded to 10 digits or cut to its last 10. Example: terminal 105 at
			// 13:45:02 with check 2001 gives "05" + "134502" + "0000002001". A one-digit terminal
			// number adds only one character.
			var PosStationID = Convert.ToString(AtgSettings.Instance.TermNum);
			var transactionTime = DateTime.Now.ToString("HHmmss");
			if (PosStationID.Length > 2)
			{
				PosStationID = PosStationID.Substring(PosStationID.Length - 2);
			}

			var sCheckId = Convert.ToString(checkId);
			string sLast10;
			if (sCheckId.Length > 10)
			{
				sLast10 = sCheckId.Substring(sCheckId.Length - 10, 10);
			}
			else
			{
				sLast10 = sCheckId.PadLeft(10, '0');
			}

			return PosStationID + transactionTime + sLast10;
		}

		private string CE_TrackData { get; set; }
		/// <summary>
		/// Set to "Manual" or "Scan" just before CE_SendLockCode and copied into each new lock code
		/// by CE_BuildLockCodeRequest.
		/// </summary>
		private string CE_EntryMethod { get; set; }

		#endregion

		#region CE Promo Data Storage

		private bool CE_SetDataOnCheck(int checkId, string name, string value, int lockCodeNumber)
		{
			// Slot numbers outside 1 to 99 only produce a warning. The write still happens through
			// SetDataOnCheck, with a key such as "ceSerial12".
			Debout.Write(3, "CE_SetDataOnCheck(chechId={0}, name=\"{1}\", value=\"{2}\", lockCodeNumber={3}) called", checkId, name, value, lockCodeNumber);
			if ((lockCodeNumber < 1) || (lockCodeNumber > 99))
			{
				Debout.Write(LogSeverityLevel.Warning, "CE lock code number {0} is out of range [0,99]", lockCodeNumber);
			}
			var retVal = SetDataOnCheck(checkId, name, value, lockCodeNumber);
			Debout.Write(3, "CE_SetDataOnCheck(...) returning : {0}", retVal);
			return retVal;
		}

		private string CE_GetDataFomCheck(int checkId, string name, int lockCodeNumber)
		{
			// Same range warning as CE_SetDataOnCheck; the read still happens.
			Debout.Write(3, "CE_GetDataFomCheck(chechId={0}, name=\"{1}\", lockCodeNumber={2}) called", checkId, name, lockCodeNumber);
			if ((lockCodeNumber < 1) || (lockCodeNumber > 99))
			{
				Debout.Write(LogSeverityLevel.Warning, "CE lock code number {0} is out of range [0,99]", lockCodeNumber);
			}
			var value = GetDataFomCheck(checkId, name, lockCodeNumber);
			Debout.Write(3, "CE_GetDataFomCheck(...) returning : {0}", string.IsNullOrEmpty(value) ? "NullOrEmpty" : value);
			return value;
		}

		private int CE_GetDataIntFomCheck(int checkId, string name, int lockCodeNumber)
		{
			// Missing or non-numeric values give 0. Status reads in the slot search treat 0 as
			// free storage.
			Debout.Write(3, "CE_GetDataIntFomCheck(chechId={0}, name=\"{1}\", lockCodeNumber={2}) called", checkId, name, lockCodeNumber);
			if ((lockCodeNumber < 1) || (lockCodeNumber > 99))
			{
				Debout.Write(LogSeverityLevel.Warning, "CE lock code number {0} is out of range [0,99]", lockCodeNumber);
			}
			var value = GetDataIntFomCheck(checkId, name, lockCodeNumber);
			Debout.Write(3, "CE_GetDataIntFomCheck(...) returning : {0}", value);
			return value;
		}

		private int CE_SetLockCodeOnCheck(int checkId, LockCode lockCode)
		{
			// Stores a lock code in the numbered slots and returns its request id, the check id
			// plus the slot number. A stored code with the same serial that is Voided, or Approved
			// but not Confirmed, is overwritten in place; a Confirmed one makes the method return
			// 0. Otherwise the first slot whose status is 0, Voided or not Approved is reused, or
			// count + 1 when none is.
			Debout.Write(2, "CE_SetLockCodeOnCheck(chechId={0}, lockCode) called", checkId);
			var count = GetSessionDataIntFromCheck(checkId, "ceCount");

			var lockCodeNumber = 1 + count;

			// Check for reusing storage of voided lockCodes first
			if (count > 0)
			{
				var lockCodeSet = false;
				var list = CE_GetAllLockCodesFromOnCheck(checkId);
				if (list != null)
				{
					var old = list.Find((item) => { return item.SerialNumber == lockCode.SerialNumber; });
					if (old != null)
					{
						if (old.Voided)
						{
							Debout.Write(2, "Updating previously Voided serial number {0} on check {1}", lockCode.SerialNumber, checkId);
							// The slot is recovered from the stored request id; for example, check
							// 2001 with request id 2004 gives slot 3.
							var oldRequestId = Convert.ToInt32(old.RequestID);
							lockCodeNumber = oldRequestId - checkId;
							lockCodeSet = true;
						}
						else
						{
							if (old.Confirmed)
							{
								// should not get here since FindAssociatedLockCode hs already been called
								Debout.Write(LogSeverityLevel.Warning, "An attempt was made to reuse a previously Confirmed serial number {0} on check {1}", lockCode.SerialNumber, checkId);
								return 0; // Fail
							}
							if (old.Approved)
							{
								Debout.Write(2, "Updating previously Approved serial number {0} on check {1}", lockCode.SerialNumber, checkId);
								var oldRequestId = Convert.ToInt32(old.RequestID);
								lockCodeNumber = oldRequestId - checkId;
								lockCodeSet = true;
							}
						}
					}
				}
				if (!lockCodeSet)
				{
					lockCodeNumber = 0;
					// Example: count 2, slot 1 approved and slot 2 voided, so the loop breaks at
					// 2. With both approved it ends at 3, a new slot.
					while (++lockCodeNumber <= count)
					{
						var checkStatus = (uint)CE_GetDataIntFomCheck(checkId, "ceStatus", lockCodeNumber);
						// Available (zero) storage
						if (checkStatus == 0)
						{
							break;
						}
						// or rejected storage
						if (CEBaseMessage.IsStatusBitSet(checkStatus, CEBaseMessage.EnumStatusBit.Voided)
							|| (!CEBaseMessage.IsStatusBitSet(checkStatus, CEBaseMessage.EnumStatusBit.Approved)))
						{
							break;
						}
					}
				}
			}
			// "ceCount" is written as the chosen slot number only when it is past the current
			// count. When an earlier slot is reused, the count is kept.
			if (lockCodeNumber > count)
			{
				SetSessionDataOnCheck(checkId, "ceCount", lockCodeNumber.ToString());
			}
			// Senders and event handlers subtract the check id from this value to find the slot
			// again, so this sum links a reply to its storage.
			var requestID = checkId + lockCodeNumber;
			CE_SetDataOnCheck(checkId, "ceTranDT", lockCode.TransactionDateTime, lockCodeNumber);
			CE_SetDataOnCheck(checkId, "ceTermId", lockCode.TerminalID, lockCodeNumber);
			CE_SetDataOnCheck(checkId, "cePStaId", lockCode.POSStationID, lockCodeNumber);
			CE_SetDataOnCheck(checkId, "ceReqId", requestID.ToString(), lockCodeNumber);
			CE_SetDataOnCheck(checkId, "cePType", lockCode.POSType, lockCodeNumber);
			CE_SetDataOnCheck(checkId, "cePTranId", lockCode.POSTransactionID, lockCodeNumber);
			CE_SetDataOnCheck(checkId, "ceSerial", lockCode.SerialNumber, lockCodeNumber);
			CE_SetDataOnCheck(checkId, "ceTrack", lockCode.TrackData, lockCodeNumber);
			CE_SetDataOnCheck(checkId, "ceEMethod", lockCode.EntryMethod, lockCodeNumber);
			CE_SetDataOnCheck(checkId, "ceEmpId", lockCode.EmployeeID, lockCodeNumber);
			// Twelve fields are written. BusinessDate and EmployeeName are not stored, so lock
			// codes read back from the check lack them.
			CE_SetDataOnCheck(checkId, "ceStatus", lockCode.StatusBits.ToString(), lockCodeNumber);
			CE_SetDataOnCheck(checkId, "ceEntryId", lockCode.CheckEntryId.ToString(), lockCodeNumber);
			Debout.Write(2, "CE_SetLockCodeOnCheck(...) returning lock code number {0}", lockCodeNumber);
			return requestID;
		}

		private LockCode CE_GetLockCodeFromOnCheck(int checkId, int lockCodeNumber)
		{
			// Reads the twelve stored fields of one slot. A slot outside 1 to ceCount gives null.
			// Status bits are parsed as a signed integer and then cast to uint.
			Debout.Write(2, "CE_GetLockCodeFromOnCheck(chechId={0}, lockCodeNumber={1}) called", checkId, lockCodeNumber);
			LockCode lockCode = null;
			var count = GetSessionDataIntFromCheck(checkId, "ceCount");
			if (lockCodeNumber < 1 || lockCodeNumber > count)
			{
				Debout.Write(LogSeverityLevel.Critical, "Lock Code Number {0} is out of range [1,{1}]", lockCodeNumber, count);
			}
			else
			{
				lockCode = new LockCode();
				// Read the LockCode Data
				lockCode.TransactionDateTime = CE_GetDataFomCheck(checkId, "ceTranDT", lockCodeNumber);
				lockCode.TerminalID = CE_GetDataFomCheck(checkId, "ceTermId", lockCodeNumber);
				lockCode.POSStationID = CE_GetDataFomCheck(checkId, "cePStaId", lockCodeNumber);
				lockCode.RequestID = CE_GetDataFomCheck(checkId, "ceReqId", lockCodeNumber);
				lockCode.POSType = CE_GetDataFomCheck(checkId, "cePType", lockCodeNumber);
				lockCode.POSTransactionID = CE_GetDataFomCheck(checkId, "cePTranId", lockCodeNumber);
				lockCode.SerialNumber = CE_GetDataFomCheck(checkId, "ceSerial", lockCodeNumber);
				lockCode.TrackData = CE_GetDataFomCheck(checkId, "ceTrack", lockCodeNumber);
				lockCode.EntryMethod = CE_GetDataFomCheck(checkId, "ceEMethod", lockCodeNumber);
				lockCode.EmployeeID = CE_GetDataFomCheck(checkId, "ceEmpId", lockCodeNumber);
				lockCode.StatusBits = (uint)CE_GetDataIntFomCheck(checkId, "ceStatus", lockCodeNumber);
				lockCode.CheckEntryId = CE_GetDataIntFomCheck(checkId, "ceEntryId", lockCodeNumber);
				lockCode.CheckId = checkId;
			}
			Debout.Write(2, "CE_GetLockCodeFromOnCheck(...) returning {0}", lockCode == null ? "null" : "LockCode");
			return lockCode;
		}

		private List<LockCode> CE_GetAllLockCodesFromOnCheck(int checkId)
		{
			// Returns the lock codes of slots 1 to ceCount. Returns null when the count is below 1
			// or no slot could be read. A partly read list is still returned, after a critical log
			// line.
			Debout.Write(2, "CE_GetAllLockCodesFromOnCheck(chechId={0}) called", checkId);
			List<LockCode> list = null;
			var count = GetSessionDataIntFromCheck(checkId, "ceCount");
			if (count < 1)
			{
				Debout.Write(2, "There are no CE Lock Codes on the check : ceCount = {0}", count);
			}
			else
			{
				list = new List<LockCode>();
				var i = 0;
				while (++i <= count)
				{
					var lockCode = CE_GetLockCodeFromOnCheck(checkId, i);
					if (lockCode != null)
					{
						list.Add(lockCode);
					}
				}
				if (list.Count < count)
				{
					Debout.Write(LogSeverityLevel.Critical, "Only {0} out of {1} Lock Codes could be read from check {3}", list.Count, count, checkId);
					if (list.Count < 1)
					{
						list = null;
					}
				}
			}
			Debout.Write(2, "CE_GetAllLockCodesFromOnCheck(...) returning {0}", list == null ? "null" : "lockCodeList");
			return list;
		}

		private LockCode CE_FindAssociatedLockCode(int checkId, int checkEntryId)
		{
			// Returns the first slot whose stored check entry id matches. A checkEntryId of 0 also
			// matches a slot whose entry id is missing or unparsable, since those read as 0.
			Debout.Write(3, "CE_FindAssociatedLockCode(checkId={0}, checkEntryId={1}) called", checkId, checkEntryId);
			LockCode lockCode = null;
			var count = GetSessionDataIntFromCheck(checkId, "ceCount");
			var lockCodeNumber = 0;
			while (++lockCodeNumber <= count)
			{
				if (checkEntryId == CE_GetDataIntFomCheck(checkId, "ceEntryId", lockCodeNumber))
				{
					lockCode = CE_GetLockCodeFromOnCheck(checkId, lockCodeNumber);
					break;
				}
			}
			if (lockCode == null)
			{
				Debout.Write(3, "CE_FindAssociatedLockCode(...) returning null : Could not find LockCode for checkEntryId {0}", checkEntryId);
			}
			else
			{
				Debout.Write(3, "CE_FindAssociatedLockCode(...) returning lockCode : Found LockCode {0} for checkEntryId {1}", lockCodeNumber, checkEntryId);
			}
			return lockCode;
		}

		private bool CE_IsSerialNumberOnCheck(int checkId, string serialNumber)
		{
			// True when an Approved and not Voided slot holds exactly this serial. Slots with
			// other statuses are ignored, so a voided or rejected serial can be entered again.
			Debout.Write(3, "CE_IsSerialNumberOnCheck(checkId={0}, serialNumber={1}) called", checkId, serialNumber);
			var retVal = false;
			var count = GetSessionDataIntFromCheck(checkId, "ceCount");
			var lockCodeNumber = 0;
			while ((!retVal) && (++lockCodeNumber <= count))
			{
				var checkStatus = (uint)CE_GetDataIntFomCheck(checkId, "ceStatus", lockCodeNumber);
				if ((CEBaseMessage.IsStatusBitSet(checkStatus, CEBaseMessage.EnumStatusBit.Approved)
					 && (!CEBaseMessage.IsStatusBitSet(checkStatus, CEBaseMessage.EnumStatusBit.Voided))))
				{
					retVal = serialNumber == CE_GetDataFomCheck(checkId, "ceSerial", lockCodeNumber);
				}
			}
			Debout.Write(3, "CE_IsSerialNumberOnCheck(checkId={0}, serialNumber={1}) returning {2}", checkId, serialNumber, retVal);
			return retVal;
		}

		private LockCodeRequest CE_BuildLockCodeRequest(int checkId, int checkEntryId, string serialNumber)
		{
			// Builds the lock code from the current date, time, terminal, employee and entry data.
			// It is stored on the check before anything is sent, so its slot and request id exist
			// even if the request later fails. Any exception gives null.
			Debout.Write(2, "CE_BuildLockCodeRequest(chechId={0}, serialNumber={1}) called", checkId, serialNumber);
			LockCodeRequest request = null;
			try
			{
				Debout.Write(3, "Creating LockCode Object");
				var lockCode = new LockCode
				{
					BusinessDate = CE_BuinessDate,
					TransactionDateTime = CE_TransactionDateTime,
					TerminalID = CE_TerminalID,
					POSStationID = CE_POSStationID,
					POSType = CEBaseMessage.GetPOSType(CEBaseMessage.EnumPosType.Theater),
					POSTransactionID = CE_GetNewPOSTransactionID(checkId),
					SerialNumber = serialNumber,
					TrackData = CE_TrackData,
					EntryMethod = CE_EntryMethod,
					EmployeeID = CE_EmployeeID,
					EmployeeName = CE_EmployeeName,
					CheckId = checkId,
					CheckEntryId = checkEntryId
				};
				// The request id is taken from the storage step, so a reused slot keeps the
				// request id it had before.
				var requestId = CE_SetLockCodeOnCheck(checkId, lockCode);
				lockCode.RequestID = Convert.ToString(requestId);
				Debout.Write(3, "Creating LockCodeRequest Object");
				request = new LockCodeRequest
				{
					LockCode = lockCode
				};
			}
			catch (Exception e)
			{
				Debout.WriteException("CE_BuildLockCodeRequest", e, "CE_BuildLockCodeRequest", 2719);
			}
			if (request == null)
			{
				Debout.Write(LogSeverityLevel.Critical, "CE_BuildLockCodeRequest : Failed to build LockCodeRequest Object");
				Debout.Write(2, "CE_BuildLockCodeRequest() returning null");
			}
			else
			{
				Debout.Write(2, "CE_BuildLockCodeRequest() returning LockCodeRequest");
			}
			return request;
		}

		private ConfirmCodeRequest CE_BuildConfirmCodeRequest(int checkId, out List<ConfirmCode> offlineList)
		{
			// Splits the check's lock codes for confirmation. Only codes that are Approved and
			// neither Voided nor Confirmed qualify. Of those, ApprovedOffline codes go to
			// offlineList and the rest into the request. The request is null when no online code
			// qualifies, even if offlineList is not empty.
			Debout.Write(2, "CE_BuildConfirmCodeRequest(chechId={0}) called", checkId);
			ConfirmCodeRequest request = null;
			offlineList = new List<ConfirmCode>();
			try
			{
				Debout.Write(3, "Creating ConfirmCode Object(s)");
				var lockCodeList = CE_GetAllLockCodesFromOnCheck(checkId);
				if ((lockCodeList == null) || (lockCodeList.Count < 1))
				{
					Debout.Write("CE_BuildConfirmCodeRequest : Could not create ConfirmCode List from Empty LockCode List");
				}
				else
				{
					var badApprovedCount = 0;
					var confirmedCount = 0;
					var voidedCount = 0;
					var offlineApprovedCount = 0;

					Debout.Write(3, "Creating ConfirmCode List from LockCode List");
					var confirmCodeList = new List<ConfirmCode>(lockCodeList.Count);
					foreach (var lockCode in lockCodeList)
					{
						// in the next line we can modify lockCode
						var doConfirm = true;
						var isFocaApproved = false;
						// if it is not approved then we dont confirm it
						if (!lockCode.Approved)
						{
							doConfirm = false;
							++badApprovedCount;
						}
						// if it has already been voided it does not need to be confirmed
						if (lockCode.Voided)
						{
							doConfirm = false;
							++voidedCount;
						}
						// if it has already been confirmed it does not need to be confirmed again
						if (lockCode.Confirmed)
						{
							doConfirm = false;
							++confirmedCount;
						}
						// if it has already been approved offline it goes to the offline list
						if (lockCode.ApprovedOffline)
						{
							// isFocaApproved keeps whether the code would otherwise have
							// qualified, so an offline code that is voided, confirmed or
							// unapproved goes into neither list.
							isFocaApproved = doConfirm;
							doConfirm = false;
							++offlineApprovedCount;
						}
						if (doConfirm || isFocaApproved)
						{
							// kobi uses transaction and request numbers
							var transactionDateTime = lockCode.TransactionDateTime;
							DateTime transactionDT;
							if ((!string.IsNullOrEmpty(transactionDateTime))
								|| (!DateTime.TryParse(transactionDateTime, out transactionDT)))
							{
								transactionDT = DateTime.Now;
								lockCode.TransactionDateTime = CEBaseMessage.GetFormatedDateTime(transactionDT);
							}
							// Offline is set to "False" here, also for entries placed in
							// offlineList. The extra fields let replies be matched back to the
							// check and slot.
							var confirmCode = new ConfirmCode
							{
								BusinessDate = CEBaseMessage.GetFormatedDate(transactionDT),
								TransactionDateTime = lockCode.TransactionDateTime,
								TerminalID = lockCode.TerminalID,
								POSStationID = lockCode.POSStationID,
								RequestID = lockCode.RequestID,
								POSType = lockCode.POSType,
								POSTransactionID = lockCode.POSTransactionID,
								SerialNumber = lockCode.SerialNumber,
								Offline = "False",
								CheckId = lockCode.CheckId, // extra
								CheckEntryId = lockCode.CheckEntryId,   // extra
								StatusBits = lockCode.StatusBits   // extra
							};
							if (isFocaApproved)
							{
								offlineList.Add(confirmCode);
							}
							else
							{
								confirmCodeList.Add(confirmCode);
							}
						}
					}
					if (badApprovedCount > 0)
					{
						Debout.Write(LogSeverityLevel.Warning, "CE_BuildConfirmCodeRequest : There is {0} unapproved LockCode(s) on check {1}", badApprovedCount, checkId);
					}
					if (voidedCount > 0)
					{
						Debout.Write(3, "There is {0} Voided LockCode(s) on check {1}", voidedCount, checkId);
					}
					if (confirmedCount > 0)
					{
						Debout.Write("There is {0} Confirmed LockCode(s) on check {1} : No confirmation required", confirmedCount, checkId);
					}
					if (offlineApprovedCount > 0)
					{
						Debout.Write(LogSeverityLevel.Warning, "CE_BuildConfirmCodeRequest : There is {0} Offline Approved LockCode(s) on check {1}", offlineApprovedCount, checkId);
					}
					if (confirmCodeList.Count > 0)
					{
						Debout.Write("CE_BuildConfirmCodeRequest : There is {0} Approved LockCode(s) on check {1}", confirmCodeList.Count, checkId);

						Debout.Write(3, "Creating ConfirmCodeRequest Object");
						request = new ConfirmCodeRequest
								  {
									  ConfirmCodes = confirmCodeList.ToArray()
								  };
					}
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("CE_BuildConfirmCodeRequest", e, "CE_BuildConfirmCodeRequest", 2870);
			}
			if (request == null)
			{
				Debout.Write(2, "CE_BuildConfirmCodeRequest() returning null and {0} ConfirmCode(s) in offlineList", offlineList.Count);
			}
			else
			{
				Debout.Write(2, "CE_BuildConfirmCodeRequest() returning ConfirmCodeRequest and {0} ConfirmCode(s) in offlineList", offlineList.Count);
			}
			return request;
		}

		private VoidLockRequest CE_BuildVoidLockRequest(int checkId, int checkEntryId, out List<VoidLock> offlineList)
		{
			// Same split as the confirm builder, but for voiding. A positive checkEntryId limits
			// it to the one lock code tied to that entry, and 0 or less takes all codes on the
			// check. FakeApproved codes go to offlineList along with ApprovedOffline ones.
			Debout.Write(2, "CE_BuildVoidLockRequest(chechId={0}) called", checkId);
			VoidLockRequest request = null;
			offlineList = new List<VoidLock>();
			try
			{
				Debout.Write(3, "Creating VoidLock Object(s)");
				List<LockCode> lockCodeList;
				if (checkEntryId > 0)
				{
					lockCodeList = new List<LockCode>();
					var lockCode = CE_FindAssociatedLockCode(checkId, checkEntryId);
					if (lockCode == null)
					{
						Debout.Write(2, LogSeverityLevel.Warning, "CE_BuildVoidLockRequest : Could not find any LockCode associated with checkEntryId {0}", checkEntryId);
					}
					else
					{
						lockCodeList.Add(lockCode);
					}
				}
				else
				{
					lockCodeList = CE_GetAllLockCodesFromOnCheck(checkId);
				}
				if ((lockCodeList == null) || (lockCodeList.Count < 1))
				{
					Debout.Write(2, LogSeverityLevel.Warning, "CE_BuildVoidLockRequest : Could not create VoidLock List from Empty LockCode List");
				}
				else
				{
					var badApprovedCount = 0;
					var confirmedCount = 0;
					var voidedCount = 0;
					var offlineApprovedCount = 0;
					var fakeApprovedCount = 0;

					Debout.Write(3, "Creating VoidLock List from LockCode List");
					var voidLockList = new List<VoidLock>(lockCodeList.Count);
					foreach (var lockCode in lockCodeList)
					{
						// in the next line we can modify lockCode
						var doVoid = true;
						var isFocaApproved = false;
						// if it is not approved then we don't void it, If it is approved then it is done further down ...
						if (!lockCode.Approved)
						{
							doVoid = false;
							++badApprovedCount;
						}
						// if it has already been voided then we don't void it here either
						if (lockCode.Voided)
						{
							doVoid = false;
							++voidedCount;
						}
						// if it has already been confirmed thne we don't confirm void it
						if (lockCode.Confirmed)
						{
							doVoid = false;
							++confirmedCount;
						}
						// if it has been approved offline then it goes to the offline list
						if (lockCode.ApprovedOffline || lockCode.FakeApproved)
						{
							isFocaApproved = doVoid;
							doVoid = false;
							if (lockCode.ApprovedOffline)
							{
								++offlineApprovedCount;
							}
							if (lockCode.FakeApproved)
							{
								++fakeApprovedCount;
							}
						}
						if (doVoid || isFocaApproved)
						{
							// kobi uses transaction and request numbers
							var transactionDateTime = lockCode.TransactionDateTime;
							DateTime transactionDT;
							if ((!string.IsNullOrEmpty(transactionDateTime))
								|| (!DateTime.TryParse(transactionDateTime, out transactionDT)))
							{
								transactionDT = DateTime.Now;
								lockCode.TransactionDateTime = CEBaseMessage.GetFormatedDateTime(transactionDT);
							}
							var voidLock = new VoidLock
							{
								BusinessDate = CEBaseMessage.GetFormatedDate(transactionDT),
								TransactionDateTime = lockCode.TransactionDateTime,
								TerminalID = lockCode.TerminalID,
								POSStationID = lockCode.POSStationID,
								RequestID = lockCode.RequestID,
								POSType = lockCode.POSType,
								POSTransactionID = lockCode.POSTransactionID,
								SerialNumber = lockCode.SerialNumber,
								CheckId = lockCode.CheckId, // extra
								CheckEntryId = lockCode.CheckEntryId,   // extra
								StatusBits = lockCode.StatusBits   // extra
							};
							if (isFocaApproved)
							{
								offlineList.Add(voidLock);
							}
							else
							{
								voidLockList.Add(voidLock);
							}
						}
					}
					if (badApprovedCount > 0)
					{
						Debout.Write(LogSeverityLevel.Warning, "CE_BuildVoidLockRequest : There is {0} unapproved LockCode(s) on check {1}", badApprovedCount, checkId);
					}
					if (voidedCount > 0)
					{
						Debout.Write("There is {0} Voided LockCode(s) on check {1} : No voiding required", voidedCount, checkId);
					}
					if (confirmedCount > 0)
					{
						Debout.Write(3, LogSeverityLevel.Warning, "There is {0} Confirmed LockCode(s) on check {1}", confirmedCount, checkId);
					}
					if (offlineApprovedCount > 0)
					{
						Debout.Write(LogSeverityLevel.Warning, "CE_BuildVoidLockRequest : There is {0} Offline Approved LockCode(s) on check {1}", offlineApprovedCount, checkId);
					}
					if (voidLockList.Count > 0)
					{
						Debout.Write("CE_BuildVoidLockRequest : There is {0} Approved LockCode(s) on check {1}", voidLockList.Count, checkId);

						Debout.Write(3, "Creating VoidLockRequest Object");
						request = new VoidLockRequest
						{
							VoidLocks = voidLockList.ToArray()
						};
					}
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("CE_BuildVoidLockRequest", e, "CE_BuildVoidLockRequest", 3048);
			}
			if (request == null)
			{
				Debout.Write(2, "CE_BuildVoidLockRequest() returning null and {0} VoidLock(s) in offlineList", offlineList.Count);
			}
			else
			{
				Debout.Write(2, "CE_BuildVoidLockRequest() returning VoidLockRequest and {0} VoidLock(s) in offlineList", offlineList.Count);
			}
			return request;
		}

		private void CE_UpdateLoyaltyAfterPromoOrCompChange(int checkId)
		{
			// send process message if there is a card number
			var cardNumber = GetAccountNumberFromCheck(checkId);
			if (!string.IsNullOrEmpty(cardNumber))
			{
				SendProcessRequest(checkId);
			}
		}

		#endregion

		#region CE Response event handlers

		private void CE_LockResponseChangedEvent(LockCodeResponse response)
		{
			// Applies a lock result that arrives by event, only for the check currently open on
			// this terminal; other checks are ignored. A rejected code has its promo deleted
			// before the status is stored, and discounts are then recalculated. Example: check
			// 2001 with request id 2003 writes the status to slot 2.
			var lockCode = response.LockCode;
			var checkId = AlohaFOHObj.GetCurrentCheckIdFromLocalState();
			// is this for the correct check???
			if (lockCode.CheckId == checkId)
			{
				Debout.Write(2, "CE_LockResponseChangedEvent : Updating Lock Code State on check {0}", checkId);
				if (!lockCode.Approved)
				{
					// remove the promo from the check
					var employeeId = AlohaFOHObj.GetLocalStateEmployeeId();
					Debout.Write("Deleting promo {0} from check {1}", lockCode.CheckEntryId, checkId);
					CE_FohDeletePromo(employeeId, checkId, lockCode.CheckEntryId);
				}
				var requestId = Convert.ToInt32(lockCode.RequestID);
				var lockCodeNumber = requestId - checkId;
				var lockCodeStatus = lockCode.StatusBits;
				CE_SetDataOnCheck(checkId, "ceStatus", lockCodeStatus.ToString(), lockCodeNumber);
				if (!lockCode.Approved)
				{
					CE_UpdateLoyaltyAfterPromoOrCompChange(checkId);
				}
			}
		}

		private void CE_ConfirmResponseChangedEvent(ConfirmCodeResponse response)
		{
			// Stores each confirm result that belongs to the current check in the slot derived
			// from its request id; results for other checks are dropped. isUpdating only limits
			// the log line to the first match.
			var checkId = AlohaFOHObj.GetCurrentCheckIdFromLocalState();
			var isUpdating = true;
			foreach (var confirmCode in response.ConfirmCodes)
			{
				if (confirmCode.CheckId == checkId)
				{
					if (isUpdating)
					{
						isUpdating = false;
						Debout.Write(2, "CE_ConfirmResponseChangedEvent : Updating Confirm Code States on check {0}", checkId);
					}
					var requestId = Convert.ToInt32(confirmCode.RequestID);
					var lockCodeNumber = requestId - checkId;
					var lockCodeStatus = confirmCode.StatusBits;
					CE_SetDataOnCheck(checkId, "ceStatus", lockCodeStatus.ToString(), lockCodeNumber);
				}
			}
		}

		private void CE_VoidResponseChangedEvent(VoidLockResponse response)
		{
			// Same handling as the confirm handler, for void results. A voided status later lets
			// CE_SetLockCodeOnCheck reuse the slot and CE_IsSerialNumberOnCheck accept the serial
			// again.
			Debout.Write(2, "CE_VoidResponseChangedEvent : Updating Void Lock States on check");
			var checkId = AlohaFOHObj.GetCurrentCheckIdFromLocalState();
			var isUpdating = true;
			foreach (var voidLock in response.VoidLocks)
			{
				if (voidLock.CheckId == checkId)
				{
					if (isUpdating)
					{
						isUpdating = false;
						Debout.Write(2, "CE_VoidResponseChangedEvent : Updating Void Lock States on check {0}", checkId);
					}
					var requestId = Convert.ToInt32(voidLock.RequestID);
					var lockCodeNumber = requestId - checkId;
					var lockCodeStatus = voidLock.StatusBits;
					CE_SetDataOnCheck(checkId, "ceStatus", lockCodeStatus.ToString(), lockCodeNumber);
				}
			}
		}

		#endregion

		public bool CE_SendLockCode(int checkId, int checkEntryId, string serialNumber)
		{
			// Builds and stores the lock code, sends it, and on online approval writes the
			// returned status and recalculates discounts. A code that is neither approved nor
			// approved offline shows the reply text or a fixed message. Returns only the online
			// Approved flag, so an offline approval returns false without a message, and callers
			// then delete the promo.
			Debout.Write(2, "CE_SendLockCode(chechId={0}, checkEntryId={1}, serialNumber={2}) called", checkId, checkEntryId, serialNumber);
			var retVal = false;

			try
			{
				var request = CE_BuildLockCodeRequest(checkId, checkEntryId, serialNumber);
				if (request != null)
				{
					// The call returns the reply directly. The status is written here as well as
					// by CE_LockResponseChangedEvent, which handles results delivered by event.
					var response = BraretecCeProcessor.POSLockCode(request);
					if (response != null)
					{
						if (response.LockCode.Approved)
						{
							Debout.Write(2, "CE_SendLockCode : Updating Lock Code State on check");
							var requestId = Convert.ToInt32(response.LockCode.RequestID);
							var lockCodeNumber = requestId - checkId;
							var lockCodeStatus = response.LockCode.StatusBits;
							CE_SetDataOnCheck(checkId, "ceStatus", lockCodeStatus.ToString(), lockCodeNumber);
							// it will send a PM if card in lock code!
							CE_UpdateLoyaltyAfterPromoOrCompChange(checkId);
						}
						if ((!response.LockCode.ApprovedOffline)
							&& (!response.LockCode.Approved))
						{
							if (string.IsNullOrEmpty(response.LockCode.ResponseText))
							{
								ShowMessageOnAloha("Request was not approved\nNo explanation given in response");
							}
							else
							{
								ShowMessageOnAloha(response.LockCode.ResponseText);
							}
						}
						retVal = response.LockCode.Approved;
					}
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("CE_SendLockCode", e, "CE_SendLockCode", 3238);
			}
			Debout.Write(2, "CE_SendLockCode() returning {0}", retVal);
			return retVal;
		}

		public bool CE_SendConfirmCodeRequest(int checkId)
		{
			// Returns true once a request or offline list was passed on, even if the response is
			// null. Each returned status goes to the slot found through the stored lock code's
			// request id, matched by check entry id.
			Debout.Write(2, "CE_SendConfirmCodeRequest(chechId={0}) called", checkId);
			var retVal = false;

			List<ConfirmCode> offlineList;
			try
			{
				var request = CE_BuildConfirmCodeRequest(checkId, out offlineList);
				if ((request != null) || (offlineList.Count > 0))
				{
					var response = BraretecCeProcessor.POSConfirmCode(request, offlineList);
					if (response != null)
					{
						Debout.Write(2, "CE_SendConfirmCodeRequest : Updating Confirm Code States on check");
						foreach (var confirmCode in response.ConfirmCodes)
						{
							var originalLockCode = CE_FindAssociatedLockCode(checkId, confirmCode.CheckEntryId);
							if (originalLockCode != null)
							{
								var requestId = Convert.ToInt32(originalLockCode.RequestID);
								var lockCodeNumber = requestId - checkId;
								var lockCodeStatus = confirmCode.StatusBits;
								CE_SetDataOnCheck(checkId, "ceStatus", lockCodeStatus.ToString(), lockCodeNumber);
							}
						}
					}
					retVal = true;
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("CE_SendConfirmCodeRequest", e, "CE_SendConfirmCodeRequest", 3281);
			}
			Debout.Write(2, "CE_SendConfirmCodeRequest() returning {0}", retVal);
			return retVal;
		}

		public bool CE_SendVoidLockRequest(int checkId, int checkEntryId)
		{
			// Like the confirm sender, but when a response comes back it also calls
			// CE_UpdateLoyaltyAfterPromoOrCompChange after storing the statuses.
			Debout.Write(2, "CE_SendVoidLockRequest(chechId={0}) called", checkId);
			var retVal = false;

			List<VoidLock> offlineList;
			try
			{
				var request = CE_BuildVoidLockRequest(checkId, checkEntryId, out offlineList);
				if ((request != null) || (offlineList.Count > 0))
				{
					var response = BraretecCeProcessor.POSVoidLock(request, offlineList);
					if (response != null)
					{
						Debout.Write(2, "CE_SendVoidLockRequest : Updating Void Lock States on check");
						foreach (var voidLock in response.VoidLocks)
						{
							var originalLockCode = CE_FindAssociatedLockCode(checkId, voidLock.CheckEntryId);
							if (originalLockCode != null)
							{
								var requestId = Convert.ToInt32(originalLockCode.RequestID);
								var lockCodeNumber = requestId - checkId;
								var lockCodeStatus = voidLock.StatusBits;
								CE_SetDataOnCheck(checkId, "ceStatus", lockCodeStatus.ToString(), lockCodeNumber);
							}
						}
						CE_UpdateLoyaltyAfterPromoOrCompChange(checkId);
					}
					retVal = true;
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("CE_SendVoidLockRequest", e, "CE_SendVoidLockRequest", 3328);
			}
			Debout.Write(2, "CE_SendVoidLockRequest() returning {0}", retVal);
			return retVal;
		}

		#region Manual and scanned lock code manipulation

		private PromoBarcode[] PromosWithBarcodes
		{
			// Loaded from the front-of-house object on first use and cached for the life of this
			// instance. A null result is fetched again on the next read.
			get
			{
				if (_promosWithBarcode == null)
				{
					_promosWithBarcode = _alohaFOHObj.LoadPromosWithBarcodes();
				}
				return _promosWithBarcode;
			}
		}
		private PromoBarcode[] _promosWithBarcode;

		private PromoBarcode FindBarcodePromo(int PromotionId)
		{
			// Looks up a barcode promo by promotion id. Returns null when none matches or none are
			// loaded. Only promos found here go through lock-code handling in CE_ApplyPromo and
			// CE_DeletePromo.
			PromoBarcode promo = null;
			if ((PromosWithBarcodes != null) && (PromosWithBarcodes.Length > 0))
			{
				promo = Array.Find(PromosWithBarcodes, item => item.Id == PromotionId);
			}
			return promo;
		}

		#region Manual Entry of Lock Code

		/// <summary>
		/// Carries the arguments of CE_ApplyPromo to CE_NotifyActionToTake, which runs later when
		/// the input dialog reports a button.
		/// </summary>
		private class CE_ApplyInfo
		{
			public AlohaActivityHandler ActivityHandler;
			public BaseInputDialog InputDialog;
			public PromoBarcode Promo;
			public string SerialNumber;
			public int ManagerId;
			public int EmployeeId;
			public int QueueId;
			public int TableId;
			public int CheckId;
			public int PromotionId;
			public int PromoId;
			public CE_ApplyInfo()
			{
				ActivityHandler = null;
				InputDialog = null;
				Promo = null;
				SerialNumber = string.Empty;
				ManagerId = 0;
				EmployeeId = 0;
				QueueId = 0;
				TableId = 0;
				CheckId = 0;
				PromotionId = 0;
				PromoId = 0;
			}
		}

		/// <summary>
		/// Only one manual entry is tracked at a time. Opening another input dialog replaces this
		/// reference.
		/// </summary>
		private CE_ApplyInfo CE_CurrentApplyInfo { get; set; }

		/// <summary>
		/// Scanned barcode set by the caller before a promo is applied. An empty value makes
		/// CE_ApplyPromo ask for manual entry.
		/// </summary>
		public string CE_CurrentBarcode { get; set; }

		private bool CE_IsValidSerialNumber(PromoBarcode promo, string serialNumber)
		{
			// Compares as unsigned 64-bit numbers with inclusive bounds: low 1000 and high 1999
			// accept "1000" and "1999" and reject "2000". Non-numeric or negative text throws, is
			// logged, and gives false.
			try
			{
				var lowCode = Convert.ToUInt64(promo.Lowcode);
				var highCode = Convert.ToUInt64(promo.Highcode);
				var sn = Convert.ToUInt64(serialNumber);
				return ((lowCode <= sn) && (sn <= highCode));
			}
			catch (Exception e)
			{
				Debout.WriteException("CE_IsValidSerialNumber", e, "CE_IsValidSerialNumber", 3404);
			}
			return false;
		}

		private void CE_ShowInputDialog(CE_ApplyInfo info)
		{
			// Barcode interception is off while the dialog is open. It is turned back on if the
			// dialog fails to open, or later in CE_CleanUpInputDialog.
			info.ActivityHandler.UnRegisterBarcodeIntercept();
			try
			{
				CE_CurrentApplyInfo = info;
				CE_CurrentApplyInfo.InputDialog = new BaseInputDialog(_AlohaRect, Debout, InputType.IT_BARCODE);
				// Pack URI of an image resource in the LorroVel assembly, shown in the dialog.
				CE_CurrentApplyInfo.InputDialog.BRARETECImage.Source = new System.Windows.Media.Imaging.BitmapImage(
					new Uri("/LorroVel;component/BRARETEC.png", UriKind.Relative));
				CE_CurrentApplyInfo.InputDialog.NotifyActionToTake += CE_NotifyActionToTake;
				CE_CurrentApplyInfo.InputDialog.Show();
			}
			catch (Exception e)
			{
				info.ActivityHandler.RegisterBarcodeIntercept();
				Debout.WriteException("CE_ShowInputDialog", e, "CE_ShowInputDialog", 3423);
			}
		}

		private void CE_CleanUpInputDialog()
		{
			// Detaches the handler, turns barcode interception back on and drops the references.
			// When no dialog is recorded, it does nothing, so a second call has no effect.
			try
			{
				if (CE_CurrentApplyInfo.InputDialog != null)
				{
					CE_CurrentApplyInfo.InputDialog.NotifyActionToTake -= CE_NotifyActionToTake;
					CE_CurrentApplyInfo.ActivityHandler.RegisterBarcodeIntercept();
					CE_CurrentApplyInfo.ActivityHandler = null;
					CE_CurrentApplyInfo.InputDialog = null;
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("CE_ShowInputDialog", e, "CE_CleanUpInputDialog", 3441);
			}
		}

		private void CE_FohDeletePromo(int employeeId, int checkId, int checkEntryId)
		{
			// Deletes the promo on this terminal with _weInitiated raised, so CE_DeletePromo does
			// not answer the deletion with a void-lock request.
			_weInitiated = true;
			_alohaFOHObj.DeletePromo(AtgSettings.Instance.TermNum, employeeId, checkId, checkEntryId);
			_weInitiated = false;
		}

		private void CE_NotifyActionToTake(ButtonClickedType btnClickedType, bool closeDialog)
		{
			// Handles the input dialog's button. For Ok, the serial number is checked in order:
			// empty, outside the promo's range, already on the check, then the lock request. The
			// first failure shows a message (the lock request shows its own) and deletes the
			// promo. Any other button deletes the promo. The dialog is cleaned up in every case.
			try
			{
				if (btnClickedType == ButtonClickedType.Ok)
				{
					if (CE_CurrentApplyInfo != null && CE_CurrentApplyInfo.InputDialog != null)
					{
						CE_EntryMethod = "Manual";
						CE_CurrentApplyInfo.SerialNumber = CE_CurrentApplyInfo.InputDialog.InputValue;

						if (string.IsNullOrEmpty(CE_CurrentApplyInfo.SerialNumber))
						{
							Debout.Write(LogSeverityLevel.Critical, "Invalid Serial Number : No Serial Number was entered in input dialog");
							Debout.Write("Deleting promo {0} from check {1}", CE_CurrentApplyInfo.PromoId, CE_CurrentApplyInfo.CheckId);
							ShowMessageOnAloha("Invalid Serial Number\nNo Serial Number was entered");
							CE_FohDeletePromo(CE_CurrentApplyInfo.ManagerId, CE_CurrentApplyInfo.CheckId, CE_CurrentApplyInfo.PromoId);
						}
						else if (!CE_IsValidSerialNumber(CE_CurrentApplyInfo.Promo, CE_CurrentApplyInfo.SerialNumber))
						{
							Debout.Write(LogSeverityLevel.Warning, "Invalid Serial Number : Serial Number entered is not valid for promo {0} : \"{1}\"",
								CE_CurrentApplyInfo.Promo.Id, CE_CurrentApplyInfo.Promo.Name);
							Debout.Write("Deleting promo {0} from check {1}", CE_CurrentApplyInfo.PromoId, CE_CurrentApplyInfo.CheckId);
							ShowMessageOnAloha("Invalid Serial Number\nSerial Number is out of range");
							CE_FohDeletePromo(CE_CurrentApplyInfo.ManagerId, CE_CurrentApplyInfo.CheckId, CE_CurrentApplyInfo.PromoId);
						}
						else if (CE_IsSerialNumberOnCheck(CE_CurrentApplyInfo.CheckId, CE_CurrentApplyInfo.SerialNumber))
						{
							Debout.Write(LogSeverityLevel.Warning, "Invalid Serial Number : Serial Number {0} is already on check {1}",
								CE_CurrentApplyInfo.SerialNumber, CE_CurrentApplyInfo.CheckId);
							Debout.Write("Deleting promo {0} from check {1}", CE_CurrentApplyInfo.PromoId, CE_CurrentApplyInfo.CheckId);
							var message = string.Format("Invalid Serial Number\nSerial Number {0} is already on check", CE_CurrentApplyInfo.SerialNumber);
							ShowMessageOnAloha(message);
							CE_FohDeletePromo(CE_CurrentApplyInfo.ManagerId, CE_CurrentApplyInfo.CheckId, CE_CurrentApplyInfo.PromoId);
						}
						else
						{
							if (!CE_SendLockCode(CE_CurrentApplyInfo.CheckId, CE_CurrentApplyInfo.PromoId, CE_CurrentApplyInfo.SerialNumber))
							{
								Debout.Write("Deleting promo {0} from check {1}", CE_CurrentApplyInfo.PromoId, CE_CurrentApplyInfo.CheckId);
								CE_FohDeletePromo(CE_CurrentApplyInfo.ManagerId, CE_CurrentApplyInfo.CheckId, CE_CurrentApplyInfo.PromoId);

							}
						}
					}
				}
				else
				{
					if (CE_CurrentApplyInfo != null)
					{
						Debout.Write("Serial Number entry canceled by employee");
						Debout.Write("Deleting promo {0} from check {1}", CE_CurrentApplyInfo.PromoId, CE_CurrentApplyInfo.CheckId);
						CE_FohDeletePromo(CE_CurrentApplyInfo.ManagerId, CE_CurrentApplyInfo.CheckId, CE_CurrentApplyInfo.PromoId);
					}
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("CE_NotifyActionToTake", e, "CE_NotifyActionToTake", 3521);
			}
			CE_CleanUpInputDialog();
		}

		public bool CE_ApplyPromo(AlohaActivityHandler activityHandler, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
		{
			// Validates a barcode promo just added to the check. With a scanned barcode it checks
			// the range and duplicates and sends the lock request, deleting the promo on any
			// failure without a message. Without a barcode it opens the manual input dialog.
			// Returns true for any barcode promo, whatever the outcome. CE_CurrentBarcode is
			// cleared only on the false path.
			try
			{
				var promo = FindBarcodePromo(PromotionId);
				if (promo != null)
				{
					if (!string.IsNullOrEmpty(CE_CurrentBarcode))
					{
						if (!CE_IsValidSerialNumber(promo, CE_CurrentBarcode))
						{
							Debout.Write(LogSeverityLevel.Warning, "Invalid Serial Number : Serial Number {0} is not valid for promo {1} : \"{2}\"",
										 CE_CurrentBarcode, promo.Id, promo.Name);
							Debout.Write("Deleting promo {0} from check {1}", PromoId, CheckId);
							CE_FohDeletePromo(ManagerId, CheckId, PromoId);
						}
						else if (CE_IsSerialNumberOnCheck(CheckId, CE_CurrentBarcode))
						{
							Debout.Write(LogSeverityLevel.Warning, "Invalid Serial Number : Serial Number {0} is already on check {1}",
										CE_CurrentBarcode, CheckId);
							Debout.Write("Deleting promo {0} from check {1}", PromoId, CheckId);
							CE_FohDeletePromo(ManagerId, CheckId, PromoId);
						}
						else
						{
							// Set before sending, because CE_BuildLockCodeRequest copies
							// CE_EntryMethod into the stored lock code.
							CE_EntryMethod = "Scan";
							if (!CE_SendLockCode(CheckId, PromoId, CE_CurrentBarcode))
							{
								Debout.Write(LogSeverityLevel.Warning, "CE_ApplyPromo : Serial Number {0} was not approved", CE_CurrentBarcode);
								Debout.Write("Deleting promo {0} from check {1}", PromoId, CheckId);
								CE_FohDeletePromo(ManagerId, CheckId, PromoId);
							}
						}
					}
					else
					{
						// else prompt for manual entry
						// Need class to hold all these arguments to use only one parameter - local function variable inside event handler is problematic
						var info = new CE_ApplyInfo();
						info.ActivityHandler = activityHandler;
						info.Promo = promo;
						info.ManagerId = ManagerId;
						info.EmployeeId = EmployeeId;
						info.QueueId = QueueId;
						info.TableId = TableId;
						info.CheckId = CheckId;
						info.PromotionId = PromotionId;
						info.PromoId = PromoId;
						CE_ShowInputDialog(info);
					}
					return true;
				}
			}
			catch (Exception e)
			{
					Debout.WriteException("CE_ApplyPromo", e, "CE_ApplyPromo", 3595);
			}
			CE_CurrentBarcode = string.Empty;
			return false;
		}

		public void CE_DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
		{
			try
			{
				// Voids the lock code tied to a barcode promo removed from the check, except while
				// _weInitiated marks a deletion made by this class. PromoId is the check entry id
				// that CE_FindAssociatedLockCode matches.
				if (!_weInitiated)
				{
					var promo = FindBarcodePromo(PromotionId);
					if (promo != null)
					{
						// this is a CE barcode promo that is being deleted not initiated by the server
						CE_SendVoidLockRequest(CheckId, PromoId);
					}
				}
			}
			catch (Exception e)
			{
				Debout.WriteException("CE_DeletePromo", e, "CE_DeletePromo", 3623);
			}
		}

		#endregion

		#endregion

		#endregion
		
		/// <summary>
		/// Value type holding the pending activation's check, seat and subscription item.
		/// ActivateNewCard replaces the field whole. The field's initial instance has check 0, seat
		/// 0 and no subscription item.
		/// </summary>
		private struct LoyaltyActivationDataStruct
        {   
		  public int CheckId { get; set; }
		  public int SeatNumber { get; set; }
		  public SubscriptionItem SubscriptionItem { get; set; }
		}
	}
}
