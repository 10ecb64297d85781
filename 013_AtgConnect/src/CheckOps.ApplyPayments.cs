/*
 * Applies payments to this check through public overloads that differ in how the card or cash data
 * arrives: a raw card number and expiry, magnetic track data, a gift card, a debit card with PIN
 * block, cash, or a card already saved on the check. Each overload without a ManagerInfo passes
 * null to its manager-aware twin. Card paths take the number and expiry from the track when given
 * one, resolve a tender, and either adjust the amount with ApplyTenderSurcharge and call the POS
 * interface or pass the work to a tender-based overload. After every direct POS call, GetPayments
 * refreshes the check's payment list and FindPayment turns the returned payment id into the
 * Payment handed back; card, debit and saved-card paths then start a thread running
 * PollPaymentComplete with that id, while cash paths do not. Errors caught inside the try blocks
 * come back as an AtgResult instead of an exception.
 */
using System;
using System.Linq;
using System.Threading;

using AlohaFOHLib;


namespace AtgConnect
{
	internal partial class CheckOps : OpsBase, ICheckOps, ISaveTransData, IOpsBase
	{
		#region ICheckOps Members

		/// <summary>
		/// Tender-based card payment with explicit track, authorization code and zip code. It
		/// authorizes the manager, calls IFenviviaFuncs22.ApplyPaymentEx, resolves the Payment from
		/// the returned id and starts polling. The ApplyPaymentEx overload that takes a card number
		/// and zip code ends here after it has chosen a tender.
		/// </summary>
		public AtgResult ApplyPaymentEx(ManagerInfo managerInfo, Tender tend, double amount, double tip, string cardId, string expirationDate, string trackInfo, string authorizationCode, string zipCode, out Payment payment)
		{
			// Card number, track, authorization code and zip code all pass through MaskCardTrack
			// before they reach the trace log, so the raw values are never written by this call.
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyPaymentEx(tender TrackInfo)", managerInfo, tend, amount, tip, TelteBex.Utils.MaskCardTrack(cardId), expirationDate, TelteBex.Utils.MaskCardTrack(trackInfo), TelteBex.Utils.MaskCardTrack(authorizationCode), TelteBex.Utils.MaskCardTrack(zipCode));
			AtgResult result = new AtgResult();
			IFenviviaFuncs22 ifuncs = Helpers.AlohaConnectFactory.GetFenviviaFuncs22();
			IUpiFohUtil upiFohUtil = Helpers.AlohaConnectFactory.GetUpiFohUtil();

			// An out parameter must be assigned on every path, including the catch blocks, so it
			// starts as null and stays null unless FindPayment runs.
			payment = null;
			try
			{
				// Manager authorization runs before the POS call, so if it throws, no payment is
				// applied and control goes straight to a catch block.
				AuthorizeManager(ifuncs, managerInfo);
				// Parameters this path does not use are passed as empty strings and the last one
				// as 0. The returned integer is the payment id used for the lookup and the polling
				// below.
				int paymentId = ifuncs.ApplyPaymentEx(this._terminal.Id, this.Id, tend.Id, amount, tip, cardId, expirationDate, trackInfo, authorizationCode, "", "", "", zipCode, "", 0);

				//OK, this isn't great. We are relying on the fact that GetPayments copies a list of AtgPayment into the Check class in its Payments member. 
				//This allows us to return the proper AtgPayment when the AlohaTGWPayment is completed (notified through BelriLio
				//called by the Aloha object. It looks like AlohaTGWPayment objects are created by Aloha by calling IAlohaActivity::SendMessage - the activityContext object therein
				//contains the payment Id once the payment has been completed. So since we don't get a callback from Aloha on completion of the payment, polling for
				//completion is our only way of detecting this.
				GetPayments();
				// The lookup comes after GetPayments, so it searches the list as it stands right
				// after the apply call, including the new payment id.
				payment = FindPayment(paymentId);

				// The method returns without waiting for this thread. A thread made this way is a
				// foreground thread by default, so it can keep the process alive until
				// PollPaymentComplete ends.
				System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(PollPaymentComplete));
				thread.Start(paymentId);
			}
			catch (System.Runtime.InteropServices.COMException ce)
			{
				// For COM errors the handler writes into the existing result, and control then
				// falls through to the traced return below. Payment stays null if the error came
				// before FindPayment.
				AlohaConnectError.HandleExceptionResult("CheckOps.ApplyPaymentEx(tender TrackInfo)", result, ce);
			}
			catch (System.Exception ex)
			{
				// Any other exception returns a new AtgResult built from it straight away, so the
				// return trace below is skipped on this path.
				AlohaEntities.Debout.WriteException("CheckOps.ApplyPaymentEx(tender TrackInfo)", ex, "ApplyPaymentEx", 2101);
				return new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPaymentEx(tender TrackInfo)", result);
		}

		/// <summary>
		/// Apply a credit card payment to the check.
		/// YOU MUST SPECIFY THE CardType of the Tender to use when applying a Card type payment.
		/// For example:
		/// AlohaConnect.SetCardType(AlohaCard.AmericanExpress)
		/// AlohaConnect.ApplyPayment(myAmount, myTip, myCardNumber, myExpDate)
		/// </summary>
		public AtgResult ApplyPayment(double amount, double tip, string cardId, string expirationDate, out Payment payment)
		{
			// A null ManagerInfo is passed through, and AuthorizeManager then receives that null
			// further down the call chain.
			return ApplyPayment(null, amount, tip, cardId, expirationDate, out payment);
		}
		/// <summary>
		/// Apply a credit card payment to the check.
		/// YOU MUST SPECIFY THE CardType of the Tender to use when applying a Card type payment.
		/// For example:
		/// AlohaConnect.SetCardType(AlohaCard.AmericanExpress)
		/// AlohaConnect.ApplyPayment(myAmount, myTip, myCardNumber, myExpDate)
		/// </summary>
		public AtgResult ApplyPayment(ManagerInfo managerInfo, double amount, double tip, string cardId, string expirationDate, out Payment payment)
		{
			// Only the card number is masked in the trace; amount, tip and expiry are logged as
			// given.
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyPayment(card/exp)", managerInfo, amount, tip, TelteBex.Utils.MaskCreditCardNumber(cardId), expirationDate);
			AtgResult result = new AtgResult();

			payment = null;
			try
			{
				// The card type comes from the card number alone. No track data is involved on
				// this path.
				TelteBex.CardType cardType = TelteBex.Utils.FindCardTypeFromCardNumber(cardId);
				if (cardType == TelteBex.CardType.UNKNOWN)
				{
					// -407 marks a card type that cannot be recognised, unlike the -1 used when a
					// type is known but no tender matches it.
					result.Code = -407;
					result.Message = "Payment Card Type Not Found";
					result.UserMessage = "Payment Card Type Not Found";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(card/exp)", result);
				}
				AlohaEntities.Debout.Write(3, "Found Card Type {0}", cardType);

				Tender tend = null;
				// The first tender whose Cardtype equals the enum's integer value wins, so tender
				// order decides between duplicates. Unlike FindGiftCardTender, this loop does not
				// check Active.
				foreach (Tender tenderCandidate in AlohaEntities.Instance.Tenders)
				{
					if (tenderCandidate.Cardtype == (int)cardType)
					{
						tend = tenderCandidate;
						break;
					}
				}

				if (tend == null)
				{
					AlohaEntities.Debout.Write(TelteBex.LogSeverityLevel.ATG_LOG_SEV_WARNING, "No tender found for card type {0}", cardType);
					result.Code = -1;
					result.Message = "No Tender found for card type " + cardType.ToString();
					result.UserMessage = "Unsupported card type";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(card/exp)", result);
				}

				// The amount is passed by ref, so whatever ApplyTenderSurcharge leaves in it is
				// the amount forwarded on the next line.
				ApplyTenderSurcharge(tend, ref amount);

				// The work passes to the tender-based ApplyPayment overload, with empty strings
				// for the track and authorization code. That overload's result replaces the local
				// one.
				result = ApplyPayment(managerInfo, tend, amount, tip, cardId, expirationDate, "", "", out payment);
			}
			catch (System.Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyPayment(card/exp)", ex, "ApplyPayment", 2156);
				return new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(card/exp)", result);
		}

		/// <summary>
		/// Same as the ApplyPaymentEx overload below, but with no manager; null is forwarded in its
		/// place.
		/// </summary>
		public AtgResult ApplyPaymentEx(double amount, double tip, string cardId, string expirationDate, string zipCode, out Payment payment)
		{
			return ApplyPaymentEx(null, amount, tip, cardId, expirationDate, zipCode, out payment);
		}
		public AtgResult ApplyPaymentEx(ManagerInfo managerInfo, double amount, double tip, string cardId, string expirationDate, string zipCode, out Payment payment)
		{
			// The zip code is logged unmasked here, while the track-based Ex path at the top masks
			// it.
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyPayment(card/exp/zip)", managerInfo, amount, tip, TelteBex.Utils.MaskCreditCardNumber(cardId), expirationDate, zipCode);
			AtgResult result = new AtgResult();

			payment = null;
			try
			{
				// The validation and tender lookup below copy the card-number ApplyPayment path
				// step for step, with the same -407 and -1 codes.
				TelteBex.CardType cardType = TelteBex.Utils.FindCardTypeFromCardNumber(cardId);
				if (cardType == TelteBex.CardType.UNKNOWN)
				{
					result.Code = -407;
					result.Message = "Payment Card Type Not Found";
					result.UserMessage = "Payment Card Type Not Found";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(card/exp/zip)", result);
				}

				Tender tend = null;
				foreach (Tender tenderCandidate in AlohaEntities.Instance.Tenders)
				{
					if (tenderCandidate.Cardtype == (int)cardType)
					{
						tend = tenderCandidate;
						break;
					}
				}

				if (tend == null)
				{
					AlohaEntities.Debout.Write(TelteBex.LogSeverityLevel.ATG_LOG_SEV_WARNING, "No tender found for card type {0}", cardType);
					result.Code = -1;
					result.Message = "No Tender found for card type " + cardType.ToString();
					result.UserMessage = "Unsupported card type";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(card/exp/zip)", result);
				}

				// The surcharge is applied here, before control passes on, so the tender-based
				// ApplyPaymentEx receives the adjusted amount and does not adjust it again.
				ApplyTenderSurcharge(tend, ref amount);

				// Forwards to the tender-based ApplyPaymentEx at the top of the file, with empty
				// track and authorization code, so the zip code reaches the POS call there.
				result = ApplyPaymentEx(managerInfo, tend, amount, tip, cardId, expirationDate, "", "", zipCode, out payment);
			}
			catch (System.Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyPayment(card/exp/zip)", ex, "ApplyPaymentEx", 2211);
				return new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(card/exp/zip)", result);
		}

		/// <summary>
		/// This method will attempt to determine the card Type, and then lookup the matchig tender in the Aloha Payment Methods. 
		/// </summary>
		public AtgResult ApplyPayment(double amount, double tip, string trackInfo, out Payment payment)
		{
			// Track-only entry point without manager authorization; it forwards null as the
			// ManagerInfo.
			return ApplyPayment(null, amount, tip, trackInfo, out payment);
		}
		/// <summary>
		/// This method will attempt to determine the card Type, and then lookup the matchig tender in the Aloha Payment Methods. 
		/// </summary>
		public AtgResult ApplyPayment(ManagerInfo managerInfo, double amount, double tip, string trackInfo, out Payment payment)
		{
			// Reads the card number and expiry from the track, resolves a tender from the card
			// type, adds the surcharge, and calls the older IFenviviaFuncs17 ApplyPayment directly
			// with the full track. This call has no zip code.
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyPayment(trackInfo)", managerInfo, amount, tip, TelteBex.Utils.MaskCardTrack(trackInfo));
			// The interface is obtained before the try block, so anything the factory throws here
			// reaches the caller as an exception instead of becoming an AtgResult.
			IFenviviaFuncs17 ifuncs = Helpers.AlohaConnectFactory.GetFenviviaFuncs();
			AtgResult result = new AtgResult();
			payment = null;
			try
			{
				// Both the card number and the expiry must come out of the track. If either is
				// null or empty the method stops with -1 and "Card could not be read", before any
				// POS call or manager check.
				string cardId = TelteBex.Utils.GetCardNumberFromTrack(trackInfo);
				if (string.IsNullOrEmpty(cardId))
				{
					AlohaEntities.Debout.Write(TelteBex.LogSeverityLevel.ATG_LOG_SEV_WARNING, "CardId was not found");
					result.Code = -1;
					result.Message = "CardId not found from track";
					result.UserMessage = "Card could not be read";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(trackInfo)", result);
				}

				string expDate = TelteBex.Utils.GetExpDateFromTrack(trackInfo);
				if (string.IsNullOrEmpty(expDate))
				{
					AlohaEntities.Debout.Write(TelteBex.LogSeverityLevel.ATG_LOG_SEV_WARNING, "expDate was not found");
					result.Code = -1;
					result.Message = "expDate not found from track";
					result.UserMessage = "Card could not be read";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(trackInfo)", result);
				}
				AlohaEntities.Debout.Write(3, "Expiration Date: {0}", expDate);
				AlohaEntities.Debout.Write("Card number and expiration date found");

				// Type detection uses the number taken from the track. An unknown type gives -407
				// just as in the card-number overloads.
				TelteBex.CardType cardType = TelteBex.Utils.FindCardTypeFromCardNumber(cardId);
				if (cardType == TelteBex.CardType.UNKNOWN)
				{
					result.Code = -407;
					result.Message = "Payment Card Type Not Found";
					result.UserMessage = "Payment Card Type Not Found";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(trackInfo)", result);
				}
				AlohaEntities.Debout.Write(3, "Found Card Type {0}", cardType);

				Tender tend = null;
				foreach (Tender tenderCandidate in AlohaEntities.Instance.Tenders)
				{
					if (tenderCandidate.Cardtype == (int)cardType)
					{
						tend = tenderCandidate;
						break;
					}
				}

				if (tend == null)
				{
					AlohaEntities.Debout.Write(TelteBex.LogSeverityLevel.ATG_LOG_SEV_WARNING, "No tender found for card type {0}", cardType);
					result.Code = -1;
					result.Message = "No Tender found for card type " + cardType.ToString();
					result.UserMessage = "Unsupported card type";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(trackInfo)", result);
				}

				// The surcharge is applied before manager authorization, so a failed authorization
				// still leaves the adjusted amount unused and nothing applied.
				ApplyTenderSurcharge(tend, ref amount);

				AuthorizeManager(ifuncs, managerInfo);

				// The full track is passed along with the parsed card number and expiry. The last
				// argument is left empty.
				int paymentId = ifuncs.ApplyPayment(this._terminal.Id, this.Id, tend.Id, amount, tip, cardId, expDate, trackInfo, "");

				// The refresh must follow the apply call, or FindPayment would search a list that
				// does not yet hold the new payment id.
				GetPayments();
				payment = FindPayment(paymentId);

				// Polling starts only after a payment id came back without an exception. The
				// caller gets the Payment as it was found right after the apply call.
				System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(PollPaymentComplete));
				thread.Start(paymentId);

			}
			catch (System.Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyPayment(trackInfo)", ex, "ApplyPayment", 2306);
				return new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(trackInfo)", result);
		}

		public AtgResult ApplyPaymentEx(double amount, double tip, string trackInfo, string zipCode, out Payment payment)
		{
			// Forwards to the manager-aware track and zip overload with null for the manager.
			return ApplyPaymentEx(null, amount, tip, trackInfo, zipCode, out payment);
		}
		/// <summary>
		/// Track-based variant of the path above that calls IFenviviaFuncs22.ApplyPaymentEx so a
		/// zip code can be sent. Every exception, COM errors included, lands in one catch that
		/// stores the result and still reaches the traced return.
		/// </summary>
		public AtgResult ApplyPaymentEx(ManagerInfo managerInfo, double amount, double tip, string trackInfo, string zipCode, out Payment payment)
		{
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyPaymentEx(trackInfo)", managerInfo, amount, tip, TelteBex.Utils.MaskCardTrack(trackInfo), zipCode);
			AtgResult result = new AtgResult();

			payment = null;
			try
			{
				// Unlike the IFenviviaFuncs17 track overload, the interface is obtained inside the
				// try, so a failure here is returned as an AtgResult.
				IFenviviaFuncs22 ifuncs = Helpers.AlohaConnectFactory.GetFenviviaFuncs22();

				string cardId = TelteBex.Utils.GetCardNumberFromTrack(trackInfo);
				if (string.IsNullOrEmpty(cardId))
				{
					AlohaEntities.Debout.Write(TelteBex.LogSeverityLevel.ATG_LOG_SEV_WARNING, "CardId was not found");
					result.Code = -1;
					result.Message = "CardId not found from track";
					result.UserMessage = "Card could not be read";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPaymentEx(trackInfo)", result);
				}

				string expDate = TelteBex.Utils.GetExpDateFromTrack(trackInfo);
				if (string.IsNullOrEmpty(expDate))
				{
					AlohaEntities.Debout.Write(TelteBex.LogSeverityLevel.ATG_LOG_SEV_WARNING, "expDate was not found");
					result.Code = -1;
					result.Message = "expDate not found from track";
					result.UserMessage = "Card could not be read";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPaymentEx(trackInfo)", result);
				}
				// The expiry is written at trace level 2 here, while the track overload without a
				// zip code uses level 3.
				AlohaEntities.Debout.Write(2, "Expiration Date: {0}", expDate);

				TelteBex.CardType cardType = TelteBex.Utils.FindCardTypeFromCardNumber(cardId);
				if (cardType == TelteBex.CardType.UNKNOWN)
				{
					result.Code = -407;
					result.Message = "Payment Card Type Not Found";
					result.UserMessage = "Payment Card Type Not Found";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(trackInfo)", result);
				}

				Tender tend = null;
				foreach (Tender tenderCandidate in AlohaEntities.Instance.Tenders)
				{
					if (tenderCandidate.Cardtype == (int)cardType)
					{
						tend = tenderCandidate;
						break;
					}
				}

				if (tend == null)
				{
					AlohaEntities.Debout.Write(TelteBex.LogSeverityLevel.ATG_LOG_SEV_WARNING, "No tender found for card type {0}", cardType);
					result.Code = -1;
					result.Message = "No Tender found for card type " + cardType.ToString();
					result.UserMessage = "Unsupported card type";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPayment(trackInfo)", result);
				}

				// The adjusted amount from the surcharge is the one sent to ApplyPaymentEx below.
				ApplyTenderSurcharge(tend, ref amount);

				AlohaEntities.Debout.Write(3, "Card number, expiration date and tender {0} found", tend.Id);

				AuthorizeManager(ifuncs, managerInfo);

				// Starts at 0 and is overwritten by the POS call. It is declared apart from the
				// call so the id can be logged on the next line.
				int paymentId = 0;

				paymentId = ifuncs.ApplyPaymentEx(this._terminal.Id, this.Id, tend.Id, amount, tip, cardId, expDate, trackInfo, "", "", "", "", zipCode, "", 0);
				AlohaEntities.Debout.Write("ApplyPaymentEx(trackInfo) paymentId = {0}", paymentId);

				GetPayments();
				payment = FindPayment(paymentId);
				// FindPayment's result is checked only for logging. A null Payment still leads on
				// to the polling thread, which receives the id whether or not a Payment was found.
				if (payment != null)
				{
					AlohaEntities.Debout.Write("CheckOps ApplyPaymentEx(trackInfo) payment={0}", payment.Name);
				}
				else
				{
					AlohaEntities.Debout.Write("CheckOps ApplyPaymentEx(trackInfo) payment=null");
				}

				System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(PollPaymentComplete));
				thread.Start(paymentId);

			}
			catch (System.Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyPaymentEx(trackInfo)", ex, "ApplyPaymentEx", 2412);
				// Assigning instead of returning lets the traced return at the end run on the
				// error path too.
				result = new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPaymentEx(trackInfo)", result);
		}

		/// <summary>
		/// Returns the first tender in list order that is both Active and a GiftCard, or null when
		/// none qualify. Both gift card overloads use it.
		/// </summary>
		private Tender FindGiftCardTender()
		{
			foreach (Tender tenderCandidate in AlohaEntities.Instance.Tenders)
			{
				if (tenderCandidate.Active && tenderCandidate.GiftCard)
				{
					return tenderCandidate;
				}
			}
			return null;
		}
		public AtgResult ApplyGiftCardPayment(double amount, double tip, string trackInfo, out Payment payment)
		{
			return ApplyGiftCardPayment(null, amount, tip, trackInfo, out payment);
		}
		/// <summary>
		/// Gift card from track data. It needs both the number and the expiry from the track, uses
		/// the first active gift card tender, and forwards the full track. No card type detection
		/// and no surcharge are done here.
		/// </summary>
		public AtgResult ApplyGiftCardPayment(ManagerInfo managerInfo, double amount, double tip, string trackInfo, out Payment payment)
		{
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyGiftCardPayment(trackInfo)", managerInfo, amount, tip, TelteBex.Utils.MaskCardTrack(trackInfo));
			AtgResult result = new AtgResult();
			payment = null;
			try
			{
				string cardId = TelteBex.Utils.GetCardNumberFromTrack(trackInfo);
				if (string.IsNullOrEmpty(cardId))
				{
					AlohaEntities.Debout.Write(TelteBex.LogSeverityLevel.ATG_LOG_SEV_WARNING, "CardId was not found");
					result.Code = -1;
					result.Message = "CardId not found from track";
					result.UserMessage = "Card could not be read";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyGiftCardPayment(trackInfo)", result);
				}

				string expDate = TelteBex.Utils.GetExpDateFromTrack(trackInfo);
				if (string.IsNullOrEmpty(expDate))
				{
					AlohaEntities.Debout.Write(TelteBex.LogSeverityLevel.ATG_LOG_SEV_WARNING, "expDate was not found");
					result.Code = -1;
					result.Message = "expDate not found from track";
					result.UserMessage = "Card could not be read";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyGiftCardPayment(trackInfo)", result);
				}
				AlohaEntities.Debout.Write(2, "Expiration Date: {0}", expDate);

				// Tender choice does not depend on the card number. Any card read here goes to the
				// same first active gift card tender.
				Tender tend = FindGiftCardTender();
				if (tend == null)
				{
					AlohaEntities.Debout.Write(TelteBex.LogSeverityLevel.ATG_LOG_SEV_WARNING, "No active gift card tender found");
					result.Code = -1;
					result.Message = "No active gift card tender found";
					result.UserMessage = "No active gift card tender found";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyGiftCardPayment(trackInfo)", result);
				}
				AlohaEntities.Debout.Write("Card number and expiration date found");

				// Unlike the credit-card track paths, the original trackInfo is forwarded together
				// with the parsed number and expiry.
				result = ApplyPayment(managerInfo, tend, amount, tip, cardId, expDate, trackInfo, "", out payment);
			}
			catch (System.Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyGiftCardPayment(trackInfo)", ex, "ApplyGiftCardPayment", 2487);
				result = new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyGiftCardPayment(trackInfo)", result);
		}
		public AtgResult ApplyGiftCardPayment(double amount, double tip, string cardId, string expirationDate, out Payment payment)
		{
			return ApplyGiftCardPayment(null, amount, tip, cardId, expirationDate, out payment);
		}
		/// <summary>
		/// Gift card from a keyed number and expiry. The number and expiry are not checked here;
		/// they are forwarded as given with an empty track.
		/// </summary>
		public AtgResult ApplyGiftCardPayment(ManagerInfo managerInfo, double amount, double tip, string cardId, string expirationDate, out Payment payment)
		{
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyGiftCardPayment(card/exp)", managerInfo, amount, tip, TelteBex.Utils.MaskCreditCardNumber(cardId), expirationDate);
			AtgResult result = new AtgResult();

			payment = null;
			try
			{
				Tender tend = FindGiftCardTender();

				if (tend == null)
				{
					AlohaEntities.Debout.Write(TelteBex.LogSeverityLevel.ATG_LOG_SEV_WARNING, "No active gift card tender found");
					result.Code = -1;
					result.Message = "No active gift card tender found";
					result.UserMessage = "No active gift card tender found";
					return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyGiftCardPayment(card/exp)", result);
				}
				AlohaEntities.Debout.Write("Card number and expiration date found");

				// The tender-based ApplyPayment does the manager check, the POS call and any
				// polling, and its result is returned as is.
				result = ApplyPayment(managerInfo, tend, amount, tip, cardId, expirationDate, "", "", out payment);
			}
			catch (System.Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyGiftCardPayment(trackInfo)", ex, "ApplyGiftCardPayment", 2524);
				result = new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyGiftCardPayment(card/exp)", result);
		}

		public AtgResult ApplyDebitPayment(double amount, double tip, string trackInfo, string pinBlock, out Payment payment)
		{
			return ApplyDebitPayment(null, amount, tip, trackInfo, pinBlock, out payment);
		}
		/// <summary>
		/// Debit payment that sends the track and PIN block through the UPI helper. It uses the
		/// first tender flagged IsDebit, and authorizes the manager through the IFenviviaFuncs17
		/// interface.
		/// </summary>
		public AtgResult ApplyDebitPayment(ManagerInfo managerInfo, double amount, double tip, string trackInfo, string pinBlock, out Payment payment)
		{
			// The PIN block is passed through MaskCardTrack before tracing, just like the track.
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyDebitPayment", managerInfo, amount, tip, TelteBex.Utils.MaskCardTrack(trackInfo), TelteBex.Utils.MaskCardTrack(pinBlock));
			AtgResult result = new AtgResult();
			IUpiFohUtil upiFohUtil = Helpers.AlohaConnectFactory.GetUpiFohUtil();
			IFenviviaFuncs17 ifuncs = Helpers.AlohaConnectFactory.GetFenviviaFuncs();

			payment = null;
			try
			{
				// If no tender has IsDebit set, tenderId stays 0 and that 0 is what goes to
				// ApplyDebitPayment. No error is returned for this case.
				int tenderId = 0;
				foreach (Tender tenderCandidate in AlohaEntities.Instance.Tenders)
				{
					if (tenderCandidate.IsDebit)
					{
						tenderId = tenderCandidate.Id;
						break;
					}
				}

				AuthorizeManager(ifuncs, managerInfo);

				// Debit payments go through the UPI helper rather than the fenvivia functions, but
				// manager authorization still uses the fenvivia functions.
				int paymentId = upiFohUtil.ApplyDebitPayment(this._terminal.Id, this.Id, tenderId, amount, tip, trackInfo, pinBlock);
				// The returned id is logged before the lookup, so a failed match can be traced
				// back to the id the helper gave.
				AlohaEntities.Debout.Write("CheckOps ApplyDebitPayment paymentId={0}", paymentId);

				GetPayments();
				payment = FindPayment(paymentId);
				if (payment != null)
				{
					AlohaEntities.Debout.Write("CheckOps ApplyDebitPayment payment={0}", payment.Name);
				}
				else
				{
					AlohaEntities.Debout.Write("CheckOps ApplyDebitPayment payment=null");
				}

				// Debit, like the credit-card paths, starts polling for completion, while the cash
				// paths below do not.
				System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(PollPaymentComplete));
				thread.Start(paymentId);

			}
			catch (System.Runtime.InteropServices.COMException ce)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.ApplyDebitPayment", result, ce);
			}
			catch (System.Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyDebitPayment", ex, "ApplyDebitPayment", 2584);
				result = new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyDebitPayment", result);
		}

		public AtgResult ApplyCashPayment(double amount, out Payment payment)
		{
			return ApplyCashPayment(null, amount, out payment);
		}
		/// <summary>
		/// Cash payment of a given amount. It has no tender lookup, no surcharge and no polling
		/// thread, so the Payment from FindPayment is everything the caller receives.
		/// </summary>
		public AtgResult ApplyCashPayment(ManagerInfo managerInfo, double amount, out Payment payment)
		{
			AlohaEntities.Debout.WriteFunctionStart("ApplyCashPayment", managerInfo, amount);
			AtgResult result = new AtgResult();
			payment = null;
			try
			{
				IFenviviaFuncs17 ifuncs = Helpers.AlohaConnectFactory.GetFenviviaFuncs();


				AuthorizeManager(ifuncs, managerInfo);

				// Only the terminal, the check and the amount go to the POS; the cash tender is
				// not chosen here.
				int paymentId = ifuncs.ApplyCashPayment(this._terminal.Id, this.Id, amount);
				GetPayments();
				payment = FindPayment(paymentId);
			}
			catch (System.Runtime.InteropServices.COMException ce)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.ApplyCashPayment", result, ce);
			}
			catch (System.Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyCashPayment", ex, "ApplyCashPayment", 2618);
				return new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>("ApplyCashPayment", result);
		}

		public AtgResult ApplyCashPaymentExact(out Payment payment)
		{
			return ApplyCashPaymentExact(null, out payment);
		}
		/// <summary>
		/// Pays the exact outstanding balance in cash. GetCheckBalance runs first and its result
		/// becomes the method's result, so if its Code is not 0 nothing is applied, the manager
		/// check is skipped, and payment stays null.
		/// </summary>
		public AtgResult ApplyCashPaymentExact(ManagerInfo managerInfo, out Payment payment)
		{
			AlohaEntities.Debout.WriteFunctionStart("ApplyCashPaymentExact", managerInfo);
			AtgResult result = new AtgResult();
			payment = null;
			try
			{
				IFenviviaFuncs17 ifuncs = Helpers.AlohaConnectFactory.GetFenviviaFuncs();
				double balance;

				result = GetCheckBalance(out balance);
				// Manager authorization sits inside this branch, so a failed balance read never
				// asks for authorization.
				if (result.Code == 0)
				{
					AuthorizeManager(ifuncs, managerInfo);
					AlohaEntities.Debout.Write("amount == {0}", balance);
					int paymentId = ifuncs.ApplyCashPayment(this._terminal.Id, this.Id, balance);
					GetPayments();
					payment = FindPayment(paymentId);
				}
			}
			catch (System.Runtime.InteropServices.COMException ce)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.ApplyCashPaymentExact", result, ce);
			}
			catch (System.Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyCashPaymentExact", ex, "ApplyCashPaymentExact", 2660);
				return new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>("ApplyCashPaymentExact", result);
		}

		public AtgResult ApplyCashPaymentNext(out Payment payment)
		{
			return ApplyCashPaymentNext(null, out payment);
		}
		/// <summary>
		/// Pays the balance rounded up to the next whole unit, the same way as the exact cash path
		/// apart from that rounding step.
		/// </summary>
		public AtgResult ApplyCashPaymentNext(ManagerInfo managerInfo, out Payment payment)
		{
			AlohaEntities.Debout.WriteFunctionStart("ApplyCashPaymentNext", managerInfo);
			AtgResult result = new AtgResult();
			payment = null;
			try
			{
				IFenviviaFuncs17 ifuncs = Helpers.AlohaConnectFactory.GetFenviviaFuncs();
				double balance;

				result = GetCheckBalance(out balance);
				if (result.Code == 0)
				{
					AuthorizeManager(ifuncs, managerInfo);
					// Math.Ceiling rounds up, so a balance of 12.35 becomes 13 and 12.00 stays 12.
					// Any amount over the balance is left for the POS to handle.
					balance = Math.Ceiling(balance);
					AlohaEntities.Debout.Write("amount == {0}", balance);
					int paymentId = ifuncs.ApplyCashPayment(this._terminal.Id, this.Id, balance);
					GetPayments();
					payment = FindPayment(paymentId);
				}
			}
			catch (System.Runtime.InteropServices.COMException ce)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.ApplyCashPaymentNext", result, ce);
			}
			catch (System.Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyCashPaymentNext", ex, "ApplyCashPaymentNext", 2702);
				return new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>("ApplyCashPaymentExact", result);
		}

		public AtgResult ApplyPaymentSavedCard(Tender tend, double amount, double tip, out Payment payment)
		{
			return ApplyPaymentSavedCard(null, tend, amount, tip, out payment);
		}
		/// <summary>
		/// Charges a card already stored on the check through the IARadFenviviaFuncs22 API. A null
		/// tender is sent as tender id 0, and the payment is then refreshed, looked up and polled
		/// like the other card paths.
		/// </summary>
		public AtgResult ApplyPaymentSavedCard(ManagerInfo managerInfo, Tender tend, double amount, double tip, out Payment payment)
		{
			AlohaEntities.Debout.WriteFunctionStart(FunctionTracing.Level.Public, "ApplyPaymentSavedCard", managerInfo, tend, amount, tip);

			AtgResult result = new AtgResult();
			IFenviviaFuncs17 ifuncs = Helpers.AlohaConnectFactory.GetFenviviaFuncs();
			// The "as" cast yields null if the returned API object does not implement
			// IARadFenviviaFuncs22. That null then fails at the call inside the try block and is
			// returned as an exception result.
			IARadFenviviaFuncs22 aradApi = Helpers.AlohaConnectFactory.GetARadApi() as IARadFenviviaFuncs22;

			payment = null;
			try
			{
				int tenderId = 0;
				// With no tender given, 0 is forwarded as the tender id.
				if (tend != null)
				{
					tenderId = tend.Id;
				}

				// Authorization uses the IFenviviaFuncs17 interface even though the payment itself
				// goes through the ARad API.
				AuthorizeManager(ifuncs, managerInfo);

				int paymentId = aradApi.ApplyPaymentSavedCard(this._terminal.Id, this.Id, tenderId, amount, tip);
				GetPayments();
				payment = FindPayment(paymentId);

				System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(PollPaymentComplete));
				thread.Start(paymentId);

			}
			catch (System.Runtime.InteropServices.COMException ce)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.ApplyPaymentSavedCard", result, ce);
			}
			catch (System.Exception ex)
			{
				AlohaEntities.Debout.WriteException("CheckOps.ApplyPaymentSavedCard", ex, "ApplyPaymentSavedCard", 2748);
				result = new AtgResult(ex);
			}
			return AlohaEntities.Debout.WriteFunctionReturning<AtgResult>(FunctionTracing.Level.Public, "ApplyPaymentSavedCard", result);
		}

		public AtgResult ApplyPaymentSavedCard(double amount, double tip, out Payment payment)
		{
			// Passes null for both the manager and the tender, so the saved card is charged with
			// tender id 0.
			return ApplyPaymentSavedCard(null, null, amount, tip, out payment);
		}
		public AtgResult ApplyPaymentSavedCard(ManagerInfo managerInfo, double amount, double tip, out Payment payment)
		{
			// Keeps the manager but leaves the tender out, which again sends tender id 0.
			return ApplyPaymentSavedCard(managerInfo, null, amount, tip, out payment);
		}

		/// <summary>
		/// Listed among the ICheckOps members; none of the apply methods above raise it directly.
		/// </summary>
		public event PaymentCompleteDel PaymentComplete;
		#endregion
	}
}
