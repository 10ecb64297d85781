/*
 * Acts as a scripted loyalty host: each incoming XML request string is classified by substring
 * tests on its leading tags and answered with response XML built from the request's identifiers
 * plus the settable properties on this class. Every request and response is also recorded on the
 * shared GenericLoyaltyVM. Activation, Assign and Process requests can first be held back while a
 * queue of configured callbacks is played out one request at a time, each answered by a callback
 * response. When that queue runs dry, the stored original request is dispatched again and only
 * then gets its real answer. A BlockProcessing flag can hold every incoming request in a polling
 * wait until it is cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TelteBex;
using ZallenixGenericLoyaltyClient;
using ZallenixGenericLoyaltyClient.Messages;
using ObdaTia.Core;
using ObdaTia.LoyaltyProviders.Generic.ViewModel;
using Action = ZallenixGenericLoyaltyClient.Messages.Action;

namespace ObdaTia.LoyaltyProviders.Generic
{
	/// <summary>
	/// Implements IMessageHandler so the host loop hands it raw request strings and sends back
	/// whatever string it returns, whether XML or plain error text.
	/// </summary>
	public class GenericLoyaltyMessageHandler : IMessageHandler
	{
		/// <summary>
		/// Settings key whose child keys each describe one promo through a PromoId integer and a
		/// Name string; the constructor reads them into ProcessPromos.
		/// </summary>
		private const string GenericLoyaltyPromoPath = @"ZallenixLoyalty.LoyaltyProviders.ZallenixGenericLoyalty.Client.Promos";

		/// <summary>
		/// Shared view model that receives every logged request, response and error entry; all
		/// Process* methods write to it.
		/// </summary>
		private readonly GenericLoyaltyVM _genericLoyaltyVM;

		/// <summary>
		/// While true, ProcessMesssage sleeps in 100 ms steps before handling anything, so another
		/// caller must clear it for held requests to continue.
		/// </summary>
		private bool _blockProcessing;
		/// <summary>
		/// Raw XML of the request being held while callbacks are sent; null when no callback
		/// sequence is running. It is matched against later requests by exact string equality, so
		/// the replay must be this identical string.
		/// </summary>
		private string _originalMessageXml;
		/// <summary>
		/// Parsed form of _originalMessageXml, handed to each queued callback so it can build its
		/// request from the held message's data.
		/// </summary>
		private BaseMessage _originalMessage;
		/// <summary>
		/// Callbacks still to be sent for the held request, consumed front first, one per incoming
		/// callback response.
		/// </summary>
		private readonly List<GenericLoyaltyCallback> _pendingCallbacks = new List<GenericLoyaltyCallback>();

		/// <summary>
		/// Builds the promo list from settings; the injected view model is kept for logging only.
		/// </summary>
		public GenericLoyaltyMessageHandler(GenericLoyaltyVM genericLoyaltyVM)
		{
			_genericLoyaltyVM = genericLoyaltyVM;

			// Setup process types of promos
			var settings = AtgSettings.Instance;

			// Filling with something because it not sure if ever will be empty
			CurrentProcessPromo = new ProcessPromoVM(0, "None");
			// The "None" entry with Id 0 is added first and selected, so CurrentProcessPromo
			// starts non-null and ProcessProcess adds no discount until another promo is chosen.
			ProcessPromos.Add(CurrentProcessPromo);
			// With no promo settings the list holds only the "None" entry.
			if (settings.ContainsSettingKey(GenericLoyaltyPromoPath))
			{
				var promoPath = settings.GetSettingByKey(GenericLoyaltyPromoPath);

				foreach (var promoKey in promoPath.GetSettingKeys())
				{
					var promo = promoPath.GetSettingByKey(promoKey);
					ProcessPromos.Add(new ProcessPromoVM(promo.GetIntValue("PromoId"), promo.GetStringValue("Name")));
				}
			}
		}

		#region Base Iccd stuff

		/// <summary>
		/// Plain get/set over _blockProcessing; setting it to false is what releases requests
		/// waiting in ProcessMesssage.
		/// </summary>
		public bool BlockProcessing
		{
			get { return _blockProcessing; }
			set { _blockProcessing = value; }
		}

		/// <summary>
		/// Classifies by exact substrings such as "&lt;Request&gt;&lt;Assign&gt;", so whitespace
		/// between the two tags means no match. The tests are independent ifs, not else-ifs, so if
		/// several tags appeared the last matching branch's response would win. Unmatched input
		/// returns "Unknown Message sent to host", and exceptions come back as text rather than
		/// being thrown.
		/// </summary>
		public string ProcessMesssage(string xmlRequest)
		{
			LogHandler.Debout.WriteFunctionStart("ProcessMesssage", xmlRequest);
			var response = "Unknown Message sent to host";

			if (BlockProcessing)
			{
				LogHandler.Debout.Write(LogSeverityLevel.Debug, "Processing is blocked!!");
				// Polls instead of waiting on a signal, so release takes effect within about 100
				// ms of the flag being cleared.
				while (BlockProcessing)
				{
					System.Threading.Thread.Sleep(100);
				}
				LogHandler.Debout.Write("Released processing block");
			}

			try
			{
				// A callback response advances the callback sequence. Example with two Assign
				// callbacks: the Assign request returns callback A's request; the next callback
				// response returns B's; the third finds the queue empty, swaps in the held Assign
				// XML, and drops through to the Assign branch below, where GetCallbackOrResponse
				// sees the match and returns the real Assign response.
				if (xmlRequest.Contains("<Response><Callback>"))
				{
					LogHandler.Debout.Write("ProcessCallbackMessage");
					LogCallbackResponse(xmlRequest);
					// An empty string here means no callbacks remain, which triggers the replay of
					// the held request below.
					response = GetNextPendingCallbackXml();

					// If no request is held, xmlRequest becomes null, the next Contains call
					// throws, and the catch turns that into the error text.
					if (string.IsNullOrEmpty(response))
						xmlRequest = _originalMessageXml;
					else
						return response;
				}

				// Only Activation, Assign and Process go through GetCallbackOrResponse and so can
				// be preceded by callbacks; the other kinds below are answered directly.
				if (xmlRequest.Contains("<Request><LoyaltyActivation>"))
				{
					LogHandler.Debout.Write("ProcessAssignMessage");
					response = GetCallbackOrResponse(xmlRequest, ProcessLoyaltyActivation,
					                                 ActivationCallbacks.GetCallbacks());
				}

				if (xmlRequest.Contains("<Request><Assign>"))
				{
					LogHandler.Debout.Write("ProcessAssignMessage");
					response = GetCallbackOrResponse(xmlRequest, ProcessAssignMessage, AssignCallbacks.GetCallbacks());
				}

				if (xmlRequest.Contains("<Request><BalanceInquiry>"))
				{
					LogHandler.Debout.Write("ProcessBalanceInquiry");
					response = ProcessBalanceInquiry(xmlRequest);
				}

				if (xmlRequest.Contains("<Request><Process>"))
				{
					LogHandler.Debout.Write("ProcessProcess");
					response = GetCallbackOrResponse(xmlRequest, ProcessProcess, ProcessCallbacks.GetCallbacks());
				}

				if (xmlRequest.Contains("<Request><VoidLoyalty>"))
				{
					LogHandler.Debout.Write("ProcessVoidLoyalty");
					response = ProcessVoidLoyalty(xmlRequest);
				}

				if (xmlRequest.Contains("<Request><Finalize>"))
				{
					LogHandler.Debout.Write("ProcessFinalize");
					response = ProcessFinalize(xmlRequest);
				}

				if (xmlRequest.Contains("<Request><FilterAccount>"))
				{
					LogHandler.Debout.Write("ProcessFilterAccount");
					response = ProcessFilterAccount(xmlRequest);
				}

				if (xmlRequest.Contains("<Request><MemberLookup>"))
				{
					LogHandler.Debout.Write("ProcessMemberLookup");
					response = ProcessMemberLookup(xmlRequest);
				}
			}
			catch (Exception ex)
			{
				// Any failure in parsing, building or logging ends here; the caller receives the
				// exception message prefixed with a fixed error phrase.
				LogHandler.Debout.WriteException("ProcessMesssage", ex);
				response = "ProcessMessage Error in host: " + ex.Message;
			}
			finally
			{
				// Runs on every exit path, including the early callback return above, so each
				// call's result is logged once.
				LogHandler.Debout.WriteFunctionReturning("ProcessMesssage", response);
			}

			return response;
		}

		/// <summary>
		/// Parses the request into the message type matching its leading tags, using the same tests
		/// and last-match-wins order as ProcessMesssage; returns null if none match. Used only to
		/// keep the held request for callbacks.
		/// </summary>
		private BaseMessage GetMessageFromXml(string xmlRequest)
		{
			BaseMessage message = null;
			if (xmlRequest.Contains("<Request><LoyaltyActivation>"))
				message = ZallenixGenericLoyaltyClient.Messages.LoyaltyActivation.FromRequestXml(xmlRequest, LogHandler.Debout);

			if (xmlRequest.Contains("<Request><Assign>"))
				message = AssignMessage.FromRequestXml(xmlRequest, LogHandler.Debout);

			if (xmlRequest.Contains("<Request><BalanceInquiry>"))
				message = BalanceInquiryMessage.FromRequestXml(xmlRequest, LogHandler.Debout);

			if (xmlRequest.Contains("<Request><Process>"))
				message = ProcessMessage.FromRequestXml(xmlRequest, LogHandler.Debout);

			if (xmlRequest.Contains("<Request><VoidLoyalty>"))
				message = VoidLoyalty.FromRequestXml(xmlRequest, LogHandler.Debout);

			if (xmlRequest.Contains("<Request><Finalize>"))
				message = FinalizeMessage.FromRequestXml(xmlRequest, LogHandler.Debout);

			if (xmlRequest.Contains("<Request><FilterAccount>"))
				message = FilterAccountMessage.FromRequestXml(xmlRequest, LogHandler.Debout);

			if (xmlRequest.Contains("<Request><MemberLookup>"))
				message = MemberLookupMessage.FromRequestXml(xmlRequest, LogHandler.Debout);

			return message;
		}

		/// <summary>
		/// Parses the callback response only to log its card number and approval status; nothing
		/// from it changes the queue or the held request.
		/// </summary>
		private void LogCallbackResponse(string xmlResponse)
		{
			var responseMessage = ZallenixGenericLoyaltyClient.Messages.CallbackMessage.FromResponseXml(xmlResponse, LogHandler.Debout);

			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Response, xmlResponse,
			                                    "Callback", responseMessage.CardNumber, responseMessage.ApprovalStatus);
		}

		/// <summary>
		/// Removes the front queued callback and builds its request from the held message; returns
		/// null when the queue is empty.
		/// </summary>
		private ZallenixGenericLoyaltyClient.Messages.CallbackMessage GetNextPendingCallback()
		{
			var callback = _pendingCallbacks.Any() ? _pendingCallbacks.First() : null;

			if (callback != null)
			{
				// Removal happens before the request is built, so a throwing GetRequestMessage
				// still drops that callback from the queue.
				_pendingCallbacks.Remove(callback);
				return callback.GetRequestMessage(_originalMessage);
			}

			return null;
		}

		/// <summary>
		/// Returns an empty string rather than null when nothing is pending; ProcessMesssage treats
		/// that empty result as the signal to replay the held request. Each sent callback request
		/// is logged with its type and card number.
		/// </summary>
		private string GetNextPendingCallbackXml()
		{
			var callback = GetNextPendingCallback();
			if (callback == null)
				return string.Empty;

			var requestXml = ZallenixGenericLoyaltyClient.Messages.CallbackMessage.ToRequestXml(callback);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Request, requestXml,
			                                    "Callback", callback.CallbackType, callback.CardNumber);
			return requestXml;
		}

		/// <summary>
		/// Chooses between three paths: a replay of the held request clears the held state and runs
		/// the processor; a new request with configured callbacks is held and the first callback
		/// request is returned; otherwise the processor answers immediately.
		/// </summary>
		private string GetCallbackOrResponse(string xmlRequest, Func<string, string> processor, IEnumerable<GenericLoyaltyCallback> callbacks)
		{
			LogHandler.Debout.WriteFunctionStart("GetCallbackOrResponse", xmlRequest, processor, callbacks.Count());
			var response = string.Empty;

			try
			{
				LogHandler.Debout.Write("_originalMessageXml == {0}", _originalMessage);
				// Matching the held XML means the callback sequence has finished, so the held
				// state is cleared and the real response is produced below.
				if (xmlRequest == _originalMessageXml)
				{
					// this is a callback we already send response, reset context call processor
					LogHandler.Debout.Write("Request equal to original message, reseting and calling processor");
					_originalMessageXml = null;
					_originalMessage = null;
				}
				else
				{
					// Materialises the callbacks once so the Any test and AddRange work on the
					// same snapshot.
					var enumerable = callbacks as GenericLoyaltyCallback[] ?? callbacks.ToArray();
					if (enumerable.Any())
					{
						LogHandler.Debout.Write("Found callbacks to process, returning next callback request");
						// Appends rather than replaces, so callbacks left over from an unfinished
						// sequence stay ahead of these, while the held request is overwritten by
						// this one.
						_pendingCallbacks.AddRange(enumerable);

						_originalMessageXml = xmlRequest;
						_originalMessage = GetMessageFromXml(xmlRequest);
						response = GetNextPendingCallbackXml();
						return response;
					}

					LogHandler.Debout.Write("No Callbacks to process");
				}

				// Reached both for replays and for requests with no callbacks configured.
				response = processor(xmlRequest);
				return response;
			}
			finally
			{
				LogHandler.Debout.WriteFunctionReturning("GetCallbackOrResponse", response);
			}
		}

		#endregion
		#region Loyalty Handler.

		#region Loyalty Handler XML Response Stuff.

		/// <summary>
		/// When false, ProcessLoyaltyActivation returns plain error text instead of response XML;
		/// the request is still logged first.
		/// </summary>
		private bool _returnLoyaltyActivation = true;

		public bool ReturnLoyaltyActivation
		{
			get { return _returnLoyaltyActivation; }
			set { _returnLoyaltyActivation = value; }
		}

		private bool _loyaltyActivationApprovalStatus = true;

		public bool LoyaltyActivationApprovalStatus
		{
			get { return _loyaltyActivationApprovalStatus; }
			set { _loyaltyActivationApprovalStatus = value; }
		}

		/// <summary>
		/// Returned in the activation response in place of the request's card number, unlike the
		/// other handlers, which echo the request's card.
		/// </summary>
		private string _loyaltyActivationCardNumber = "1101000113003509";

		public string LoyaltyActivationCardNumber
		{
			get { return _loyaltyActivationCardNumber; }
			set { _loyaltyActivationCardNumber = value; }
		}

		private double _loyaltyActivationBalance;

		public double LoyaltyActivationBalance
		{
			get { return _loyaltyActivationBalance; }
			set { _loyaltyActivationBalance = value; }
		}

		private string _loyaltyActivationResponseText = "Approved";

		public string LoyaltyActivationResponseText
		{
			get { return _loyaltyActivationResponseText; }
			set { _loyaltyActivationResponseText = value; }
		}

		/// <summary>
		/// Activation callbacks consulted for each LoyaltyActivation request; if any exist, they
		/// are sent before the activation response.
		/// </summary>
		private readonly GenericLoyaltyCallbackCollectionVM _activationCallbacks = new GenericLoyaltyCallbackCollectionVM();

		public GenericLoyaltyCallbackCollectionVM ActivationCallbacks
		{
			get { return _activationCallbacks; }
		}

		/// <summary>
		/// Echoes the terminal, station, transaction, check and POS type identifiers from the
		/// request and fills card, approval, balance and text from this class's properties, then
		/// logs the response under the request's card and check.
		/// </summary>
		private string ProcessLoyaltyActivation(string xmlRequest)
		{
			var originalMessage = ZallenixGenericLoyaltyClient.Messages.LoyaltyActivation.FromRequestXml(xmlRequest, LogHandler.Debout);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Request, xmlRequest,
			                                    "LoyaltyActivation", originalMessage.CardNumber,
			                                    string.Format("CheckId: {0}", originalMessage.CheckId));

			if (!ReturnLoyaltyActivation)
			{
				_genericLoyaltyVM.AddHostMessage(HostMessageVM.HostMessageType.Error, "", "Loyalty Activation Error");
				return "LoyaltyActivation Message Error";
			}

			var message = new ZallenixGenericLoyaltyClient.Messages.LoyaltyActivation
			              	{
			              		TerminalID = originalMessage.TerminalID,
			              		POSStationID = originalMessage.POSStationID,
			              		TransactionID = originalMessage.TransactionID,
			              		POSTransactionID = originalMessage.POSTransactionID,
			              		CheckId = originalMessage.CheckId,
			              		CardNumber = LoyaltyActivationCardNumber,
			              		ApprovalStatus = LoyaltyActivationApprovalStatus,
			              		Balance = LoyaltyActivationBalance,
			              		ResponseText = LoyaltyActivationResponseText,
			              		POSType = originalMessage.POSType,
			              	};

			string responseXml = ZallenixGenericLoyaltyClient.Messages.LoyaltyActivation.ToResponseXml(message);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Response, responseXml,
			                                    "LoyaltyActivation", originalMessage.CardNumber,
			                                    string.Format("CheckId: {0}", originalMessage.CheckId));
			return responseXml;
		}

		/// <summary>
		/// When false, Assign requests get "Assign Message Error" instead of XML.
		/// </summary>
		private bool _returnAssignMessage = true;

		public bool ReturnAssignMessage
		{
			get { return _returnAssignMessage; }
			set { _returnAssignMessage = value; }
		}

		private bool _accountInGoodStanding = true;

		public bool AccountInGoodStanding
		{
			get { return _accountInGoodStanding; }
			set { _accountInGoodStanding = value; }
		}

		private bool _assignApprovalStatus = true;

		public bool AssignApprovalStatus
		{
			get { return _assignApprovalStatus; }
			set { _assignApprovalStatus = value; }
		}

		private string _memberName = "John Doe";

		public string MemberName
		{
			get { return _memberName; }
			set { _memberName = value; }
		}

		private bool _addVoucherText = true;

		public bool AddVoucherText
		{
			get { return _addVoucherText; }
			set { _addVoucherText = value; }
		}

		/// <summary>
		/// Sent verbatim as the voucher text, including the percent-delimited markers, in the
		/// PrintVoucher action of the Assign response.
		/// </summary>
		private string _voucherText = "%PRINT_CENTER%Thank You Loyal Customer!%PRINT_NEWLINE%%PRINT_CENTER%You Rock!";

		public string VoucherText
		{
			get { return _voucherText; }
			set { _voucherText = value; }
		}

		private readonly GenericLoyaltyCallbackCollectionVM _assignCallbacks = new GenericLoyaltyCallbackCollectionVM();

		public GenericLoyaltyCallbackCollectionVM AssignCallbacks
		{
			get { return _assignCallbacks; }
		}

		/// <summary>
		/// Echoes identifiers and the request's card number, sets approval, member name and
		/// standing from properties, and optionally attaches a PrintVoucher action.
		/// </summary>
		private string ProcessAssignMessage(string xmlRequest)
		{
			var originalMessage = AssignMessage.FromRequestXml(xmlRequest, LogHandler.Debout);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Request, xmlRequest,
			                                    "Assign", originalMessage.CardNumber,
			                                    string.Format("CheckId: {0}", originalMessage.CheckId));

			if (!ReturnAssignMessage)
			{
				_genericLoyaltyVM.AddHostMessage(HostMessageVM.HostMessageType.Error, "", "Assign Message Error");
				return "Assign Message Error";
			}

			var message = new AssignMessage
			              	{
			              		TerminalID = originalMessage.TerminalID,
			              		POSStationID = originalMessage.POSStationID,
			              		TransactionID = originalMessage.TransactionID,
			              		POSTransactionID = originalMessage.POSTransactionID,
			              		CheckId = originalMessage.CheckId,
			              		CardNumber = originalMessage.CardNumber,
			              		ApprovalStatus = AssignApprovalStatus,
			              		MemberName = MemberName,
			              		AccountInGoodStanding = _accountInGoodStanding,
			              	};

			// Action sequence numbers start at 1 and increase per action added; with only the
			// voucher action possible here, it always gets 1.
			int sequenceId = 1;
			if (AddVoucherText)
			{
				message.AddAction(new Action
				                  	{
				                  		SequenceID = sequenceId++,
				                  		TypeVal = "PrintVoucher",
				                  		VoucherText = VoucherText,
				                  	});
			}

			string responseXml = AssignMessage.ToResponseXml(message);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Response, responseXml,
			                                    "Assign", originalMessage.CardNumber,
			                                    string.Format("CheckId: {0}", originalMessage.CheckId));
			return responseXml;
		}

		private bool _returnBalanceInquiryMessage = true;

		public bool ReturnBalanceInquiryMessage
		{
			get { return _returnBalanceInquiryMessage; }
			set { _returnBalanceInquiryMessage = value; }
		}

		private double _balance = 1.00;

		public double Balance
		{
			get { return _balance; }
			set { _balance = value; }
		}

		private bool _balanceApprovalStatus = true;

		public bool BalanceApprovalStatus
		{
			get { return _balanceApprovalStatus; }
			set { _balanceApprovalStatus = value; }
		}

		private string _balanceResponseText = "Approved";

		public string BalanceResponseText
		{
			get { return _balanceResponseText; }
			set { _balanceResponseText = value; }
		}

		/// <summary>
		/// Builds a balance response from the request's identifiers and the Balance, approval and
		/// text properties. The response carries no CheckId, although the log entries label it with
		/// the request's CheckId.
		/// </summary>
		private string ProcessBalanceInquiry(string xmlRequest)
		{
			var originalMessage = BalanceInquiryMessage.FromRequestXml(xmlRequest, LogHandler.Debout);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Request, xmlRequest,
			                                    "BalanceInquiry", originalMessage.CardNumber,
			                                    string.Format("CheckId: {0}", originalMessage.CheckId));

			if (!ReturnBalanceInquiryMessage)
			{
				_genericLoyaltyVM.AddHostMessage(HostMessageVM.HostMessageType.Error, "", "BalanceInquiry Error");
				return "BalanceInquiry Error";
			}

			var message = new BalanceInquiryMessage
			              	{
			              		TerminalID = originalMessage.TerminalID,
			              		POSStationID = originalMessage.POSStationID,
			              		TransactionID = originalMessage.TransactionID,
			              		POSTransactionID = originalMessage.POSTransactionID,
			              		CardNumber = originalMessage.CardNumber,
			              		ApprovalStatus = BalanceApprovalStatus,
			              		Balance = Balance,
			              		ResponseText = BalanceResponseText,
			              	};

			string responseXml = BalanceInquiryMessage.ToResponseXml(message);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Response, responseXml,
			                                    "BalanceInquiry", originalMessage.CardNumber,
			                                    string.Format("CheckId: {0}", originalMessage.CheckId));
			return responseXml;
		}

		private bool _returnProcessMessage = true;

		public bool ReturnProcessMessage
		{
			get { return _returnProcessMessage; }
			set { _returnProcessMessage = value; }
		}

		private bool _processApprovalStatus = true;

		public bool ProcessApprovalStatus
		{
			get { return _processApprovalStatus; }
			set { _processApprovalStatus = value; }
		}

		private string _processResponseText = "Approved";

		public string ProcessResponseText
		{
			get { return _processResponseText; }
			set { _processResponseText = value; }
		}

		/// <summary>
		/// Filled by the constructor with the "None" entry followed by the configured promos.
		/// </summary>
		private readonly ObservableCollection<ProcessPromoVM> _processPromos = new ObservableCollection<ProcessPromoVM>();

		public ObservableCollection<ProcessPromoVM> ProcessPromos
		{
			get { return _processPromos; }
		}

		/// <summary>
		/// Its Id decides in ProcessProcess whether a discount action is attached; Id 0 means none.
		/// </summary>
		private ProcessPromoVM _currentProcessPromo;

		public ProcessPromoVM CurrentProcessPromo
		{
			get { return _currentProcessPromo; }
			set { _currentProcessPromo = value; }
		}

		private readonly GenericLoyaltyCallbackCollectionVM _processCallbacks = new GenericLoyaltyCallbackCollectionVM();

		public GenericLoyaltyCallbackCollectionVM ProcessCallbacks
		{
			get { return _processCallbacks; }
		}

		/// <summary>
		/// Answers a Process request with echoed identifiers, the configured approval and text,
		/// and, when a promo is selected, one DiscountItem action.
		/// </summary>
		private string ProcessProcess(string xmlRequest)
		{
			var originalMessage = ProcessMessage.FromRequestXml(xmlRequest, LogHandler.Debout);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Request, xmlRequest,
			                                    "Process", originalMessage.CardNumber,
			                                    string.Format("CheckId: {0}", originalMessage.CheckId));

			if (!ReturnProcessMessage)
			{
				_genericLoyaltyVM.AddHostMessage(HostMessageVM.HostMessageType.Error, "", "Process Error");
				return "Process Error";
			}

			var message = new ProcessMessage
			              	{
			              		TerminalID = originalMessage.TerminalID,
			              		POSStationID = originalMessage.POSStationID,
			              		TransactionID = originalMessage.TransactionID,
			              		POSTransactionID = originalMessage.POSTransactionID,
			              		CheckId = originalMessage.CheckId,
			              		CardNumber = originalMessage.CardNumber,
			              		ApprovalStatus = ProcessApprovalStatus,
			              		ResponseText = ProcessResponseText,
			              	};

			// A promo with Id above 0 discounts the first item of the request; a request with no
			// items makes Items[0] throw, which ProcessMesssage returns as error text. Example:
			// promo Id 5 gives DiscountID "5" and ItemSequenceID equal to the first item's
			// SequenceID.
			if (CurrentProcessPromo.Id > 0)
			{
				Action action = new Action
				                	{
				                		SequenceID = 1,
				                		TypeVal = "DiscountItem",
				                		DiscountID = CurrentProcessPromo.Id.ToString(),
				                		DiscountAmount = CurrentProcessPromo.DiscountAmount.ToString(),
				                		ItemSequenceID = originalMessage.Items[0].SequenceID.ToString(),
				                	};
				message.AddAction(action);
			}

			string responseXml = ProcessMessage.ToResponseXml(message);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Response, responseXml,
			                                    "Process", originalMessage.CardNumber,
			                                    string.Format("CheckId: {0}", originalMessage.CheckId));
			return responseXml;
		}

		private bool _returnVoidLoyaltyMessage = true;

		public bool ReturnVoidLoyaltyMessage
		{
			get { return _returnVoidLoyaltyMessage; }
			set { _returnVoidLoyaltyMessage = value; }
		}

		private bool _voidLoyaltyApprovalStatus = true;

		public bool VoidLoyaltyApprovalStatus
		{
			get { return _voidLoyaltyApprovalStatus; }
			set { _voidLoyaltyApprovalStatus = value; }
		}

		private string _voidLoyaltyResponseText = "Approved";

		public string VoidLoyaltyResponseText
		{
			get { return _voidLoyaltyResponseText; }
			set { _voidLoyaltyResponseText = value; }
		}

		/// <summary>
		/// Same echo-and-configure pattern as the other handlers, applying the void approval status
		/// and text.
		/// </summary>
		private string ProcessVoidLoyalty(string xmlRequest)
		{
			var originalMessage = VoidLoyalty.FromRequestXml(xmlRequest, LogHandler.Debout);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Request, xmlRequest,
			                                    "VoidLoyalty", originalMessage.CardNumber,
			                                    string.Format("CheckId: {0}", originalMessage.CheckId));

			if (!ReturnVoidLoyaltyMessage)
			{
				_genericLoyaltyVM.AddHostMessage(HostMessageVM.HostMessageType.Error, "", "Void Loyalty Error");
				return "Void Loyalty Error";
			}

			var message = new VoidLoyalty
			              	{
			              		TerminalID = originalMessage.TerminalID,
			              		POSStationID = originalMessage.POSStationID,
			              		TransactionID = originalMessage.TransactionID,
			              		POSTransactionID = originalMessage.POSTransactionID,
			              		CheckId = originalMessage.CheckId,
			              		CardNumber = originalMessage.CardNumber,
			              		ApprovalStatus = VoidLoyaltyApprovalStatus,
			              		ResponseText = VoidLoyaltyResponseText,
			              	};

			string responseXml = VoidLoyalty.ToResponseXml(message);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Response, responseXml,
			                                    "VoidLoyalty", originalMessage.CardNumber,
			                                    string.Format("CheckId: {0}", originalMessage.CheckId));
			return responseXml;
		}

		private bool _returnFinalizeMessage = true;

		public bool ReturnFinalizeMessage
		{
			get { return _returnFinalizeMessage; }
			set { _returnFinalizeMessage = value; }
		}

		private bool _finalizeApprovalStatus = true;

		public bool FinalizeApprovalStatus
		{
			get { return _finalizeApprovalStatus; }
			set { _finalizeApprovalStatus = value; }
		}

		private string _finalizeResponseText = "Approved";

		public string FinalizeResponseText
		{
			get { return _finalizeResponseText; }
			set { _finalizeResponseText = value; }
		}

		/// <summary>
		/// Same echo-and-configure pattern, applying the finalize approval status and text.
		/// </summary>
		private string ProcessFinalize(string xmlRequest)
		{
			var originalMessage = FinalizeMessage.FromRequestXml(xmlRequest, LogHandler.Debout);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Request, xmlRequest,
			                                    "Finalize", originalMessage.CardNumber,
			                                    string.Format("CheckId: {0}", originalMessage.CheckId));

			if (!ReturnFinalizeMessage)
			{
				_genericLoyaltyVM.AddHostMessage(HostMessageVM.HostMessageType.Error, "", "Finalize Error");
				return "Finalize Error";
			}

			var message = new FinalizeMessage
			              	{
			              		TerminalID = originalMessage.TerminalID,
			              		POSStationID = originalMessage.POSStationID,
			              		TransactionID = originalMessage.TransactionID,
			              		POSTransactionID = originalMessage.POSTransactionID,
			              		CheckId = originalMessage.CheckId,
			              		CardNumber = originalMessage.CardNumber,
			              		ApprovalStatus = FinalizeApprovalStatus,
			              		ResponseText = FinalizeResponseText,
			              	};

			string responseXml = FinalizeMessage.ToResponseXml(message);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Response, responseXml,
			                                    "Finalize", originalMessage.CardNumber,
			                                    string.Format("CheckId: {0}", originalMessage.CheckId));
			return responseXml;
		}

		/// <summary>
		/// Gates both FilterAccount and MemberLookup, so turning it off makes both return their
		/// error text.
		/// </summary>
		private bool _returnFilterAccountMessage = true;

		public bool ReturnFilterAccountMessage
		{
			get { return _returnFilterAccountMessage; }
			set { _returnFilterAccountMessage = value; }
		}

		/// <summary>
		/// Source of both the account list for FilterAccount and the member list for MemberLookup,
		/// read at response time.
		/// </summary>
		private readonly GenericLoyaltyAccountCollectionVM _accounts = new GenericLoyaltyAccountCollectionVM();

		public GenericLoyaltyAccountCollectionVM Accounts
		{
			get { return _accounts; }
		}

		/// <summary>
		/// Logged without card or check details, since the response carries only echoed identifiers
		/// and the current account list.
		/// </summary>
		private string ProcessFilterAccount(string xmlRequest)
		{
			var originalMessage = FilterAccountMessage.FromRequestXml(xmlRequest, LogHandler.Debout);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Request, xmlRequest,
			                                    @"FilterAccount");

			if (!ReturnFilterAccountMessage)
			{
				_genericLoyaltyVM.AddHostMessage(HostMessageVM.HostMessageType.Error, "", "FilterAccount Error");
				return "FilterAccount Error";
			}

			var accounts = Accounts.GetAccounts();
			var message = new FilterAccountMessage
			              	{
			              		TerminalID = originalMessage.TerminalID,
			              		POSStationID = originalMessage.POSStationID,
			              		TransactionID = originalMessage.TransactionID,
			              		POSTransactionID = originalMessage.POSTransactionID,
			              		Accounts = accounts,
			              	};

			string responseXml = FilterAccountMessage.ToResponseXml(message);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Response, responseXml,
			                                    "FilterAccount");
			return responseXml;
		}

		/// <summary>
		/// Returns the current member list from Accounts with the request's identifiers echoed;
		/// failure is controlled by ReturnFilterAccountMessage, as it has no flag of its own.
		/// </summary>
		private string ProcessMemberLookup(string xmlRequest)
		{
			var originalMessage = MemberLookupMessage.FromRequestXml(xmlRequest, LogHandler.Debout);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Request, xmlRequest,
			                                    @"MemberLookup");

			if (!ReturnFilterAccountMessage)
			{
				_genericLoyaltyVM.AddHostMessage(HostMessageVM.HostMessageType.Error, "", "MemberLookup Error");
				return "MemberLookup Error";
			}

			var members = Accounts.GetMembers();
			var message = new MemberLookupMessage
			              	{
			              		TerminalID = originalMessage.TerminalID,
			              		POSStationID = originalMessage.POSStationID,
			              		TransactionID = originalMessage.TransactionID,
			              		POSTransactionID = originalMessage.POSTransactionID,
			              		Members = members,
			              	};

			string responseXml = MemberLookupMessage.ToResponseXml(message);
			_genericLoyaltyVM.AddHostXMLMessage(HostMessageVM.HostMessageType.Response, responseXml,
			                                    "MemberLookup");
			return responseXml;
		}

		#endregion
		#endregion
	}
}
