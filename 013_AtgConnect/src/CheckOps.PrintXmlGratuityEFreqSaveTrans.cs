/*
 * Reads and writes data on one check of the point-of-sale system through COM interfaces that
 * AlohaConnectFactory hands out, using the terminal and check ids held by this object. Each public
 * method wraps a single remote call in the same pattern: it logs entry through Debout, sends COM
 * errors to AlohaConnectError.HandleExceptionResult, turns other exceptions into a failed
 * AtgResult, and logs the returned result. GetPrintCheck subscribes to the print-XML event, starts
 * a print and then blocks on _printEv until Instance_PrintXML stores the XML in _printXmlstring
 * and signals. Instance_PrintXML_NewId edits outgoing print XML using newPrinterId and signals
 * _printToPrinter. The SaveTrans family stores typed values as string attributes on the check, and
 * SaveLongString splits long text across numbered keys under a header key.
 */
namespace AtgConnect
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Security.Cryptography;
	using System.Text;
	using System.Threading;

	using TelteBex;

	using AtgConnect.Helpers;

	using AtgConnect;

	using AlohaFOHLib;

	using SybeDorAlohaActivityReceiver;

	#endregion

	internal partial class CheckOps : OpsBase, ICheckOps
	{
		/// <summary>
		/// Object class number passed to every attribute read and write and stored in every batched
		/// key-value pair, so each attribute is attached to the check identified by Id.
		/// </summary>
		private const int OBJ_CHECK = (int)ObjectClassEnum.check;

		#region GetPrintCheck

		/// <summary>
		/// Print-XML handler that points the print at newPrinterId when that field is nonzero and
		/// otherwise copies the XML through unchanged. The finally block clears newPrinterId and
		/// sets _printToPrinter even when rewriting throws. The override is therefore used for one
		/// print only, and whoever waits on _printToPrinter is always released.
		/// </summary>
		private void Instance_PrintXML_NewId(ref PrintXMLArgs args)
		{
			Debout.WriteFunctionStart(MethodBase.GetCurrentMethod().Name, new object[] { args });

			try
			{
				Debout.Write("newPrinterId == {0}", newPrinterId);
				// if there is no id assigned, just use arguments straight
				if (newPrinterId != 0)
				{
					// recreate xml with printer id
					string inXML = args.InXML;
					Debout.Write("inXML == {0}", inXML);
					// For example, a newPrinterId of 7 gives "<PRINTER>7</PRINTER>".
					string newPrinterElement = "<PRINTER>" + newPrinterId.ToString() + "</PRINTER>";
					Debout.Write("newPrinterElement == {0}", newPrinterElement);

					if (inXML.Contains("<PRINTER>"))
					{
						// There is already a printer element; replace it
						Debout.Write("Replacing Printer element in xml");
						// The lazy .+? stops at the nearest closing tag, so each printer element
						// is replaced on its own. It needs at least one character and does not
						// cross line breaks. If the tag is present but the pattern does not match,
						// OutXML ends up equal to InXML.
						var regexObj = new System.Text.RegularExpressions.Regex(@"<PRINTER>.+?</PRINTER>");
						args.OutXML = regexObj.Replace(inXML, newPrinterElement);
					}
					else
					{
						// Add Printer element
						Debout.Write("Adding printerID {0} to xml", newPrinterId);
						// String.Replace inserts the element after every "<PRINT>" opening tag. If
						// there is no such tag, OutXML ends up identical to InXML.
						args.OutXML = inXML.Replace("<PRINT>", "<PRINT>" + newPrinterElement);
					}
					Debout.Write("args.OutXML == {0}", args.OutXML);
				}
				else
				{
					// No printer id: pass the xml through unchanged
					Debout.Write("No printer id set, skipping");
					args.OutXML = args.InXML;
				}
			}
			catch (Exception ex)
			{
				// A failure is only logged. args.OutXML keeps whatever it held before the step
				// that threw.
				Debout.WriteException("Instance_PrintXML_NewId", ex, MethodBase.GetCurrentMethod().Name, 3570);
			}
			finally
			{
				// Resetting the field here makes the printer override apply to a single print.
				newPrinterId = 0;
				_printToPrinter.Set();
			}

			Debout.WriteFunctionEnd(MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// Gets the XML the system produces when it prints this check. It attaches handlers, asks
		/// for a print, and then waits for Instance_PrintXML to deliver the XML. On a timeout or an
		/// error, xmlValue stays null and the returned result carries the failure.
		/// </summary>
		public AtgResult GetPrintCheck(out string xmlValue)
		{
			Debout.WriteFunctionStart(WriteLevel.Action, MethodBase.GetCurrentMethod().Name);

			xmlValue = null;
			AtgResult result = new AtgResult();
			IFenviviaFuncs6 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

			// A new wrapper for each call means the finally block detaches exactly the handlers
			// this call attached.
			PrintXMLWrapper _printXMLWrapper = new PrintXMLWrapper();

			try
			{
				// lets use a sync event to make it wait till we can get the xml we want
				_printEv = new AutoResetEvent(false);

				((SybeDorAlohaActivityEvents)AlohaActivityHandler.ActivityConnection.Remote).PrintXMLEvent += _printXMLWrapper.PrintXMLHandler;
				// Both handlers must be attached before PrintCheck runs; an event raised during
				// the call would otherwise be lost.
				_printXMLWrapper.PrintXML += Instance_PrintXML;          // pick out check info

				Debout.Write("GetPrintCheck event handler set, Calling Print");

				// The XML does not come back from this call. It arrives later through
				// PrintXMLEvent, and Instance_PrintXML signals _printEv when it does.
				fenviviaFuncs.PrintCheck(_terminal.Id, this.Id);

				// wait for prtcheck event
				int waitTime = 5000;
				// The wait defaults to 5000 ms. It can be overridden by the integer
				// GetPrintCheckWaitTime in the AtgConnect settings group.
				if (AtgSettings.Instance.ContainsSettingKey("AtgConnect"))
				{
					waitTime = AtgSettings.Instance.GetSettingByKey("AtgConnect").GetIntValue("GetPrintCheckWaitTime", waitTime);
				}
				Debout.Write("GetPrintCheck print called, waiting for {0}", waitTime);

				// A return of WaitTimeout means the handler did not signal in time. The
				// TimeoutException thrown here is caught by the general handler below and becomes
				// a failed result.
				if (WaitHandle.WaitAny(new WaitHandle[] { _printEv }, waitTime) == WaitHandle.WaitTimeout)
				{
					Debout.Write("GetPrintCheck Timeout reached");
					throw (new TimeoutException());
				}

				Debout.Write("GetPrintCheck Wait done, got result");
				// Instance_PrintXML writes _printXmlstring before it calls Set, so after the wait
				// returns this field holds the captured XML.
				xmlValue = _printXmlstring;
			}
			catch (COMException comException)
			{
				// A COM failure is passed to HandleExceptionResult with the result object, and
				// that object is what the method returns. Any other exception replaces result with
				// one built from the exception.
				AlohaConnectError.HandleExceptionResult("CheckOps.GetPrintCheck", result, comException);
			}
			catch (Exception exception)
			{
				Debout.WriteException("CheckOps.GetPrintCheck", exception, MethodBase.GetCurrentMethod().Name, 3625);
				result = new AtgResult(exception);
			}
			finally
			{
				((SybeDorAlohaActivityEvents)AlohaActivityHandler.ActivityConnection.Remote).PrintXMLEvent -= _printXMLWrapper.PrintXMLHandler;
				_printXMLWrapper.PrintXML -= Instance_PrintXML;

				// The handlers are detached before the event is closed and nulled. A later print
				// event therefore cannot reach Instance_PrintXML and call Set on a disposed or
				// null handle.
				if (_printEv != null)
				{
					_printEv.Close();
					_printEv = null;
				}
			}

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, result);
		}

		/// <summary>
		/// Captures the incoming XML for GetPrintCheck. It stores the string before signalling, so
		/// the waiting thread reads the new value, and it leaves args.OutXML unchanged.
		/// </summary>
		private void Instance_PrintXML(ref PrintXMLArgs args)
		{
			_printXmlstring = args.InXML;
			_printEv.Set();
			Debout.Write("GetPrintCheck Event Handler Called");
		}
		#endregion GetPrintCheck

		#region SetTaxExempt
		/// <summary>
		/// Marks the check as tax exempt or clears the exemption for the given tax id at this
		/// terminal. The tax id is masked in the log.
		/// </summary>
		public AtgResult SetTaxExempt(string taxId, bool exempt)
		{
			Debout.WriteFunctionStart(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, new object[] { Utils.MaskCardTrack(taxId), exempt });

			AtgResult result = new AtgResult();
			IFenviviaFuncs13 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

			try
			{
				fenviviaFuncs.TaxExemptCheck(_terminal.Id, Id, taxId, exempt);
			}
			catch (COMException comException)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.SetTaxExempt", result, comException);
			}
			catch (Exception exception)
			{
				Debout.WriteException("CheckOps.SetTaxExempt", exception, MethodBase.GetCurrentMethod().Name, 3665);
				result = new AtgResult(exception);
			}

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, result);
		}
		#endregion

		#region SaleGiftCard
        /// <summary>
        /// Sells a gift card item on this check and returns the new gift card id through
        /// giftCardId. If the factory has no IFenviviaGiftCardActivation, no call is made,
        /// giftCardId stays 0 and the result has code -1. Card data is masked before logging.
        /// </summary>
        public AtgResult SaleGiftCard(int itemId, string giftCardData, bool isSwipe, double amount, out int giftCardId)
        {
            Debout.WriteFunctionStart(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, new object[] { itemId, Utils.MaskCardTrack(giftCardData), isSwipe, amount });

            giftCardId = 0;
            AtgResult result = new AtgResult();
            IFenviviaGiftCardActivation fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncsGC();

            try
            {
                if (fenviviaFuncs != null)
                {
                    giftCardId = fenviviaFuncs.SaleGiftCard(this._terminal.Id, this.TableId, this.Id, itemId, giftCardData, isSwipe, amount);
                }
                else
                {
                    result = new AtgResult(-1, "Fenvivia does not implement IFenviviaGiftCardActivation interface", "Wrong Fenvivia Version");
                }
            }
            catch (COMException comException)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.SaleGiftCard", result, comException);
            }
            catch (Exception exception)
            {
                Debout.WriteException("CheckOps.SaleGiftCard", exception, MethodBase.GetCurrentMethod().Name, 3696);
                result = new AtgResult(exception);
            }

            return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, result);
        }

        /// <summary>
        /// Voids the gift card entry entryId on this check and table at the current terminal.
        /// </summary>
        public AtgResult VoidGiftCard(int entryId)
        {
            Debout.WriteFunctionStart(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, new object[] { entryId });

            AtgResult result = new AtgResult();
            IFenviviaGiftCardActivation fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncsGC();

            try
            {
                fenviviaFuncs.VoidGiftCard(this._terminal.Id, this.TableId, this.Id, entryId);
            }
            catch (COMException comException)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.VoidGiftCard", result, comException);
            }
            catch (Exception exception)
            {
                Debout.WriteException("CheckOps.VoidGiftCard", exception, MethodBase.GetCurrentMethod().Name, 3718);
                result = new AtgResult(exception);
            }

            return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, result);
        }
		#endregion

        // Gratuities
        #region Gratuities
        public AtgResult AddGratuity(double gratuityPercent)
        {
            Debout.WriteFunctionStart(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, new object[] { gratuityPercent });

            AtgResult result = new AtgResult();
            // The rad API is cast to IARadApi10 before use. A non-COM exception returns straight
            // from its catch block, so no exit log entry is written on that path.
            IARadApi10 fenviviaFuncs = AlohaConnectFactory.GetARadApi() as IARadApi10;
            
            try
            {
                fenviviaFuncs.AddGratuity(_terminal.Id, this.Id, gratuityPercent);
            }
            catch (COMException comException)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.AddGratuity", result, comException);
            }
            catch (Exception exception)
            {
                Debout.WriteException("CheckOps.AddGratuity", exception, MethodBase.GetCurrentMethod().Name, 3739);
                return new AtgResult(exception);
            }

            return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, result);
        }

        /// <summary>
        /// Removes the gratuity without a manager, by passing null to the overload below.
        /// </summary>
        public AtgResult DeleteGratuity()
        {
            return DeleteGratuity((ManagerInfo)null);
        }

        /// <summary>
        /// Calls AuthorizeManager with the given manager info first and then clears the gratuity.
        /// The result returned is the one from AddGratuity.
        /// </summary>
        public AtgResult DeleteGratuity(ManagerInfo managerInfo)
        {
            var fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
            this.AuthorizeManager(fenviviaFuncs, managerInfo);

            // Removing the gratuity is expressed as setting a gratuity of 0 percent.
            return this.AddGratuity(0);
        }
        #endregion

		#region eFrequency
		// eFrequency
		public AtgResult AssignEFreqMember(string eFreqMemberId, string eFreqTrackInfo, int mgrIdOverrideMaxChecks, int mgrIdOverrideMagCardOnly, int mgrIdOverrideSeriesUse)
		{
			// Both the member id and the track data are masked before logging.
			Debout.WriteFunctionStart(WriteLevel.Action, MethodBase.GetCurrentMethod().Name,
				new object[] { Utils.MaskCardTrack(eFreqMemberId), Utils.MaskCardTrack(eFreqTrackInfo), mgrIdOverrideMaxChecks, mgrIdOverrideMagCardOnly, mgrIdOverrideSeriesUse });

			AtgResult result = new AtgResult();
			IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
			try
			{
				// Sends the terminal, the id of the employee logged in there, the table, the
				// check, the member data and three manager ids that override limits on the
				// assignment.
				fenviviaFuncs.AssignEFreqMember(_terminal.Id, _terminal.CurrentLoggedInEmployee.Data.Id, this.TableId, this.Id, eFreqMemberId, eFreqTrackInfo, mgrIdOverrideMaxChecks, mgrIdOverrideMagCardOnly, mgrIdOverrideSeriesUse);
			}
			catch (COMException comException)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.AssignEFreqMember", result, comException);
			}
			catch (Exception exception)
			{
				Debout.WriteException("CheckOps.AssignEFreqMember", exception, MethodBase.GetCurrentMethod().Name, 3776);
				result = new AtgResult(exception);
			}

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, result);
		}

		/// <summary>
		/// Reads the eFrequency status of this check. status stays 0 when the call fails, so
		/// callers should check the result before trusting the value.
		/// </summary>
		public AtgResult GetEFreqStatus(out int status)
		{
			Debout.WriteFunctionStart(WriteLevel.Action, MethodBase.GetCurrentMethod().Name);

			status = 0;
			AtgResult result = new AtgResult();
			IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
			try
			{
				status = fenviviaFuncs.GetEFreqStatus(_terminal.Id, this.Id);
			}
			catch (COMException comException)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.GetEFreqStatus", result, comException);
			}
			catch (Exception exception)
			{
				Debout.WriteException("CheckOps.GetEFreqStatus", exception, MethodBase.GetCurrentMethod().Name, 3799);
				result = new AtgResult(exception);
			}

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, result);
		}

		/// <summary>
		/// Unassign, Reassign and Delete follow one shape: terminal, logged-in employee, table and
		/// check, with the outcome reported only through the result.
		/// </summary>
		public AtgResult UnassignEFreqMember()
		{
			Debout.WriteFunctionStart(WriteLevel.Action, MethodBase.GetCurrentMethod().Name);

			AtgResult result = new AtgResult();
			IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
			try
			{
				fenviviaFuncs.UnassignEFreqMember(_terminal.Id, _terminal.CurrentLoggedInEmployee.Data.Id, this.TableId, this.Id);
			}
			catch (COMException comException)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.UnassignEFreqMember", result, comException);
			}
			catch (Exception exception)
			{
				Debout.WriteException("CheckOps.UnassignEFreqMember", exception, MethodBase.GetCurrentMethod().Name, 3822);
				result = new AtgResult(exception);
			}

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, result);
		}

		public AtgResult ReassignEFreqMember()
		{
			Debout.WriteFunctionStart(WriteLevel.Action, MethodBase.GetCurrentMethod().Name);

			AtgResult result = new AtgResult();
			IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
			try
			{
				fenviviaFuncs.ReassignEFreqMember(_terminal.Id, _terminal.CurrentLoggedInEmployee.Data.Id, this.TableId, this.Id);
			}
			catch (COMException comException)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.ReassignEFreqMember", result, comException);
			}
			catch (Exception exception)
			{
				Debout.WriteException("CheckOps.ReassignEFreqMember", exception, MethodBase.GetCurrentMethod().Name, 3845);
				result = new AtgResult(exception);
			}

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, result);
		}

		public AtgResult DeleteEFreqMember()
		{
			Debout.WriteFunctionStart(WriteLevel.Action, MethodBase.GetCurrentMethod().Name);

			AtgResult result = new AtgResult();
			IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
			try
			{
				fenviviaFuncs.DeleteEFreqMember(_terminal.Id, _terminal.CurrentLoggedInEmployee.Data.Id, this.TableId, this.Id);
			}
			catch (COMException comException)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.DeleteEFreqMember", result, comException);
			}
			catch (Exception exception)
			{
				Debout.WriteException("CheckOps.DeleteEFreqMember", exception, MethodBase.GetCurrentMethod().Name, 3868);
				result = new AtgResult(exception);
			}

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, result);
		}
		#endregion

		#region ApplySpecialMessage
		// Special Message
		public AtgResult ApplySpecialMessage(Entry entry, string message)
		{
			Debout.WriteFunctionStart(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, new object[] { entry, message });

			int entryIdOfSpecialMessage = 0;
			// This overload calls the one below and discards the new entry id, so the call is
			// logged at both levels.
			AtgResult result = ApplySpecialMessage(entry, message, out entryIdOfSpecialMessage);

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, result);
		}

		/// <summary>
		/// Attaches message to the given entry on this check and returns the entry id of the
		/// created message through entryIdOfSpecialMessage. That id stays 0 when the call fails.
		/// </summary>
		public AtgResult ApplySpecialMessage(Entry entry, string message, out int entryIdOfSpecialMessage)
		{
			Debout.WriteFunctionStart(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, new object[] { entry, message });

			AtgResult result = new AtgResult();
			entryIdOfSpecialMessage = 0;
			IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
			try
			{
				entryIdOfSpecialMessage = fenviviaFuncs.ApplySpecialMessage(_terminal.Id, this.Id, entry.Id, message);
				Debout.Write(WriteLevel.Action, "ApplySpecialMessage - entryIdofSpecialMessage={0} ", entryIdOfSpecialMessage);
			}
			catch (COMException comException)
			{
				AlohaConnectError.HandleExceptionResult("CheckOps.ApplySpecialMessage", result, comException);
			}
			catch (Exception exception)
			{
				Debout.WriteException("CheckOps.ApplySpecialMessage", exception, MethodBase.GetCurrentMethod().Name, 3902);
				result = new AtgResult(exception);
			}

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Action, MethodBase.GetCurrentMethod().Name, result);
		}
		#endregion

		#region SaveTrans / RestoreTrans
		// Save & Restore Check item
		public AtgResult SaveTrans(string key, int value)
		{
			// Skips the write when the stored text parses to the same integer. A stored "05" with
			// value 5 is skipped. A stored "abc" or a missing key leads to a write.
			Debout.WriteFunctionStart(WriteLevel.Data, "SaveTrans(int)", new object[] { key, value });

			AtgResult result = new AtgResult();

			try
			{
				IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

				// Check if the value has already been saved for the check
				bool bIsSaved = false;
				string strSavedValue = fenviviaFuncs.GetObjectAttribute(OBJ_CHECK, this.Id, key);
				if (!string.IsNullOrEmpty(strSavedValue))
				{
					int iSavedValue;
					if (int.TryParse(strSavedValue, out iSavedValue))
					{
						// If value is the same, skip it
						if (iSavedValue == value)
						{
							bIsSaved = true;
						}
					}
				}

				// Skip Save if it has been saved already for the check
				if (!bIsSaved)
				{
					fenviviaFuncs.SetObjectAttribute(OBJ_CHECK, this.Id, key, value.ToString());
				}
			}
			catch (Exception exception)
			{
				Debout.WriteException("SaveTrans(int)", exception, MethodBase.GetCurrentMethod().Name, 3940);
				result = new AtgResult(exception);
			}

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Data, "SaveTrans(int)", result);
		}

		/// <summary>
		/// The flag is stored as "True" or "False" and is always written, with no read-before-write
		/// check.
		/// </summary>
		public AtgResult SaveTrans(string key, bool value)
		{
			Debout.WriteFunctionStart(WriteLevel.Data, "SaveTrans(bool)", new object[] { key, value });

			AtgResult result = new AtgResult();
			try
			{
				IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
				fenviviaFuncs.SetObjectAttribute(OBJ_CHECK, this.Id, key, value.ToString());
			}
			catch (Exception exception)
			{
				Debout.WriteException(WriteLevel.Data, "SaveTrans(bool)", exception);
				result = new AtgResult(exception);
			}

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Data, "SaveTrans(bool)", result);
		}

		public AtgResult SaveTrans(string key, string value)
		{
			Debout.WriteFunctionStart(WriteLevel.Data, "SaveTrans(string)", new object[] { key, value });

			AtgResult result = new AtgResult();
			try
			{
				IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

				// A null value is stored as an empty string, so the attribute is written rather
				// than skipped.
				if (value == null)
					value = string.Empty;
				fenviviaFuncs.SetObjectAttribute(OBJ_CHECK, this.Id, key, value);
			}
			catch (Exception exception)
			{
				Debout.WriteException("SaveTrans(string)", exception, MethodBase.GetCurrentMethod().Name, 4020);
				result = new AtgResult(exception);
			}

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Data, "SaveTrans(string)", result);
		}

		public AtgResult SaveTrans(string key, double value)
		{
			Debout.WriteFunctionStart(WriteLevel.Data, "SaveTrans(double)", new object[] { key, value });

			AtgResult result = new AtgResult();
			try
			{
				IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
				// double.ToString uses the current culture, so 1.5 may be stored as "1,5" under a
				// comma-decimal culture.
				fenviviaFuncs.SetObjectAttribute(OBJ_CHECK, this.Id, key, value.ToString());
			}
			catch (Exception exception)
			{
				Debout.WriteException("SaveTrans(double)", exception, MethodBase.GetCurrentMethod().Name, 4058);
				result = new AtgResult(exception);
			}

			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Data, "SaveTrans(double)", result);
		}

		public AtgResult SaveTrans(string key, DateTime? value)
		{
			Debout.WriteFunctionStart(WriteLevel.Data, "SaveTrans(DateTime)", new object[] { key, value });

			AtgResult result = new AtgResult();
			try
			{
				IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
				// A null DateTime? becomes an empty string through Nullable ToString. Non-null
				// values are formatted in the current culture.
				fenviviaFuncs.SetObjectAttribute(OBJ_CHECK, this.Id, key, value.ToString());
			}
			catch (Exception exception)
			{
				Debout.WriteException("SaveTrans(DateTime)", exception, MethodBase.GetCurrentMethod().Name, 4103);
				result = new AtgResult(exception);
			}
			return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Data, "SaveTrans(DateTime)", result);
		}

		/// <summary>
		/// Stores a string of any length across attributes keyBase001, keyBase002 and so on, each
		/// at most MAX_OBJECT_ATTRIBUTE_VALUE characters. Key keyBase000 holds a header of the form
		/// "count:md5hex". The write is skipped when the header's hash already matches the value.
		/// </summary>
		public AtgResult SaveLongString(string keyBase, string value)
		{
			Debout.WriteFunctionStart(WriteLevel.Data, MethodBase.GetCurrentMethod().Name, new object[] { keyBase, value });

			AtgResult result = new AtgResult();

            try
            {
                // Default pause between chunk writes is 500 ms on the FenviviaFuncs path. The
                // "SaveLongStringInterval" setting overrides it.
                int interval = 500;
                if (AtgSettings.Instance.ContainsSettingKey("AtgConnect"))
                {
                    interval = AtgSettings.Instance.GetSettingByKey("AtgConnect").GetIntValue("SaveLongStringInterval", interval);
                }

                // max 9 chars for keyBase to allow counter to have 3 chars
                if (keyBase.Length > 9)
                {
                    // The counter is formatted with three digits, so keys are at most 12
                    // characters. A 10-character keyBase is rejected with code -1 before anything
                    // is read.
                    result = new AtgResult(-1, "keyBase too long", "Base Storeage key too long");
                    return Debout.WriteFunctionReturning<AtgResult>(MethodBase.GetCurrentMethod().Name, result);
                }

                IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

                // Check if the value has already been saved for the check
                string firstKey = string.Format("{0}{1:000}", keyBase, 0);
                bool bIsSaved = false;
                // Only the header key is read. The chunks themselves are never compared.
                string currentValue = fenviviaFuncs.GetObjectAttribute(OBJ_CHECK, this.Id, firstKey);
                // A null value gets past this check and reaches getMd5Hash below. There GetBytes
                // throws, so the method returns a failed result.
                if (string.IsNullOrEmpty(currentValue) && (string.IsNullOrEmpty(value)))
                {
                    bIsSaved = true;
                }

                string hashOfValue = getMd5Hash(value);
                if (!string.IsNullOrEmpty(currentValue))
                {
                    // The header is expected to be "count:hash" and only the hash after the first
                    // colon is compared. An empty value with an existing header is rewritten as
                    // zero chunks with header "0:<hash of empty>".
                    string[] tokens = currentValue.Split(':');
                    if (string.Compare(hashOfValue, tokens[1]) == 0)
                    {
                        bIsSaved = true;
                    }
                }
                // Skip Save if it has been saved already for the check
                if (!bIsSaved)
                {
                    // The batched path is used when the rad API supports IARadObjectAttribute and
                    // _bUseFastObjectAttribute is set. All chunks go out in one call and the
                    // header is written after them.
                    IARadObjectAttribute radApi = AlohaConnectFactory.GetARadApi() as IARadObjectAttribute;
                    if (radApi != null && _bUseFastObjectAttribute)
                    {
                        Debout.Write(WriteLevel.Data, "Using IARadObjectAttribute for long string.");

                        // create a list of kvps to call SetObjectAttributes in one call.
                        int chunk = -1;
                        List<IKeyValuePair> attributes = new List<IKeyValuePair>();
                        // With a limit of 4 and a 10-character value, chunks 0, 1 and 2 take
                        // [0,4), [4,8) and [8,10) under keys 001 to 003. The loop then exits with
                        // chunk equal to 3, the count.
                        while (((++chunk) * MAX_OBJECT_ATTRIBUTE_VALUE) < value.Length)
                        {
                            IKeyValuePair kvp = new IKeyValuePair();
                            // Every pair carries an empty Guid string, the object class for checks
                            // and this check's id.
                            kvp.m_Guid = Guid.Empty.ToString();
                            kvp.m_ObjectClass = OBJ_CHECK;
                            kvp.m_ObjectId = this.Id;
                            // The comparison is strict, so a final chunk that exactly fills the
                            // limit takes the tail branch, which yields the same characters.
                            if (((chunk) * MAX_OBJECT_ATTRIBUTE_VALUE + MAX_OBJECT_ATTRIBUTE_VALUE) < value.Length)
                            {
                                kvp.m_Value = value.Substring((chunk) * MAX_OBJECT_ATTRIBUTE_VALUE, MAX_OBJECT_ATTRIBUTE_VALUE);
                            }
                            else
                            {
                                kvp.m_Value = value.Substring((chunk) * MAX_OBJECT_ATTRIBUTE_VALUE);
                            }

                            kvp.m_Key = string.Format("{0}{1:000}", keyBase, chunk + 1);

                            Debout.Write(WriteLevel.Detail, "key = {0}, chunk = {1}", kvp.m_Key, kvp.m_Value);
                            attributes.Add(kvp);
                        }
                        IKeyValuePair[] multiValues = attributes.ToArray();
                        radApi.SetObjectAttributes(_terminal.Id, ref multiValues);

                        // The first item will be special since it will contain the chunk count
                        firstKey = string.Format("{0}{1:000}", keyBase, 0);
                        // After the loop, chunk equals the number of chunks written, and that is
                        // the count stored in the header.
                        string firstValue = string.Format("{0}:{1}", chunk, hashOfValue);
                        fenviviaFuncs.SetObjectAttribute(OBJ_CHECK, this.Id, firstKey, firstValue);
                    }
                    else
                    {
                        Debout.Write(WriteLevel.Data, "Using FenviviaFuncs for long string");

                        // The slower path runs on a new thread and pauses interval ms after each
                        // chunk. The method returns success before these writes finish. Failures
                        // on the thread are only logged, and the old header stays in place until
                        // the new one is written last.
                        System.Threading.ThreadStart starter = () =>
                        {
                            try
                            {
                                int chunk = -1;
                                while (((++chunk) * MAX_OBJECT_ATTRIBUTE_VALUE) < value.Length)
                                {
                                    string currentChunk;
                                    if (((chunk) * MAX_OBJECT_ATTRIBUTE_VALUE + MAX_OBJECT_ATTRIBUTE_VALUE) < value.Length)
                                    {
                                        currentChunk = value.Substring((chunk) * MAX_OBJECT_ATTRIBUTE_VALUE, MAX_OBJECT_ATTRIBUTE_VALUE);
                                    }
                                    else
                                    {
                                        currentChunk = value.Substring((chunk) * MAX_OBJECT_ATTRIBUTE_VALUE);
                                    }

                                    string key = string.Format("{0}{1:000}", keyBase, chunk + 1);

                                    Debout.Write(WriteLevel.Detail, "key = {0}, chunk = {1}", key, currentChunk);
                                    fenviviaFuncs.SetObjectAttribute(OBJ_CHECK, this.Id, key, currentChunk);

                                    // The pause also follows the final chunk, so the header is
                                    // written at least interval ms after it.
                                    System.Threading.Thread.Sleep(interval);
                                }

                                // The first item will be special since it will contain the chunk count
                                firstKey = string.Format("{0}{1:000}", keyBase, 0);
                                string firstValue = string.Format("{0}:{1}", chunk, hashOfValue);
                                fenviviaFuncs.SetObjectAttribute(OBJ_CHECK, this.Id, firstKey, firstValue);
                            }
                            catch (Exception exception)
                            {
                                Debout.WriteException("SaveLongString.writeThread", exception, "SaveLongString", 4244);
                            }
                            finally
                            {
                                Debout.Write(WriteLevel.Data, "Finished writing data for keyBase: {0}", keyBase);
                            }
                        };


                        // The thread is not joined. As a foreground thread by default, it keeps
                        // the process alive until its writes end.
                        System.Threading.Thread t = new System.Threading.Thread(starter);
                        t.Start();
                    }
                }
            }
            catch (Exception exception)
            {
                Debout.WriteException("SaveLongString", exception, MethodBase.GetCurrentMethod().Name, 4258);
                result = new AtgResult(exception);
            }

            return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Data, MethodBase.GetCurrentMethod().Name, result);
        }

        /// <summary>
        /// Saves a batch of typed items. On the batched path, long strings are saved at once
        /// through SaveLongString and all other items go out in one SetObjectAttributes call at the
        /// end. A failing long string returns before any other item in the batch is written. On the
        /// per-item path, items are saved in order, items before a failure stay written, and
        /// unlisted types are skipped.
        /// </summary>
        public AtgResult SaveTransItems(TransDataItem[] items)
        {
            Debout.WriteFunctionStart(WriteLevel.Data, MethodBase.GetCurrentMethod().Name);

            AtgResult result = new AtgResult();

            try
            {
 
                IARadObjectAttribute radApi = AlohaConnectFactory.GetARadApi() as IARadObjectAttribute;
                // An empty items array still sends an empty batch on this path, while the per-item
                // path makes no call.
                if (radApi != null && _bUseFastObjectAttribute)
                {
                    Debout.Write(WriteLevel.Data, "Using IARadObjectAttribute for SaveTransItems.");

                    // create a list of kvps to call SetObjectAttributes in one call.
                    List<IKeyValuePair> attributes = new List<IKeyValuePair>();
                    foreach (var item in items)
                    {
                        // Long strings need the chunked layout, so they are written straight away,
                        // ahead of the batch.
                        if (item.DataType == TransDataItemType.LongString)
                        {
                            result = SaveLongString(item.Key, item.StringValue());
                            if (result.Code != 0)
                            {
                                // stop and and return status
                                return result;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        Debout.Write(WriteLevel.Detail, "Adding chunk for key {0}, {1}", item.Key, item.Data);
                        IKeyValuePair kvp = new IKeyValuePair();
                        kvp.m_Guid = Guid.Empty.ToString();
                        kvp.m_ObjectClass = OBJ_CHECK;
                        kvp.m_ObjectId = this.Id;
                        kvp.m_Value = item.StringValue();
                        kvp.m_Key = item.Key;
                        attributes.Add(kvp);

                    }
                    IKeyValuePair[] multiValues = attributes.ToArray();
                    radApi.SetObjectAttributes(_terminal.Id, ref multiValues);
                }
                else
                {
                    Debout.Write(WriteLevel.Data, "Using FenviviaFuncs for SaveTransItems");

                    foreach (var item in items)
                    {
                        // Each case stops at the first non-zero code and returns that item's
                        // result.
                        switch (item.DataType)
                        {
                            case TransDataItemType.Int:
                                result = SaveTrans(item.Key, item.IntValue());
                                if (result.Code != 0)
                                {
                                    // stop and and return status
                                    return result;
                                }
                                break;
                            case TransDataItemType.StringValue:
                                result = SaveTrans(item.Key, item.StringValue());
                                if (result.Code != 0)
                                {
                                    // stop and and return status
                                    return result;
                                }
                                break;
                            case TransDataItemType.LongString:
                                result = SaveLongString(item.Key, item.StringValue());
                                if (result.Code != 0)
                                {
                                    // stop and and return status
                                    return result;
                                }
                                break;
                            case TransDataItemType.Bool:
                                result = SaveTrans(item.Key, item.BoolValue());
                                if (result.Code != 0)
                                {
                                    // stop and and return status
                                    return result;
                                }
                                break;
                            case TransDataItemType.Double:
                                result = SaveTrans(item.Key, item.DoubleValue());
                                if (result.Code != 0)
                                {
                                    // stop and and return status
                                    return result;
                                }
                                break;
                            case TransDataItemType.DateTime:
                                result = SaveTrans(item.Key, item.DateTimeValue());
                                if (result.Code != 0)
                                {
                                    // stop and and return status
                                    return result;
                                }
                                break;
                        }
                    }

                }
            }
            catch (Exception exception)
            {
                Debout.WriteException("SaveTransItems", exception, MethodBase.GetCurrentMethod().Name, 4376);
                result = new AtgResult(exception);
            }
            finally
            {
                // Logging in finally also covers the early returns inside the loops, because
                // result is assigned before each return.
                Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Data, MethodBase.GetCurrentMethod().Name, result);
            }

            // After a full per-item loop this holds the result of the last item saved, or the
            // initial success result for an empty array.
            return result;
        }

        /// <summary>
        /// Hashes the bytes of input in Encoding.Default, so the same text can hash differently on
        /// machines with different code pages. The output is 32 lowercase hex characters.
        /// </summary>
        private static string getMd5Hash(string input)
        {
            MD5 md5Hash = MD5.Create();
            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.Default.GetBytes(input));
            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();
            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" gives two lowercase hex digits with a leading zero, so a byte of 10 becomes
                // "0a".
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Reads an integer saved by SaveTrans. A missing or empty attribute gives code 1 "Value
        /// Not set" with value 0. A non-numeric value such as "True" makes Convert.ToInt32 throw,
        /// which the catch turns into a failed result.
        /// </summary>
        public AtgResult RestoreTrans(string key, out int value)
        {
            value = 0;

            Debout.WriteFunctionStart(WriteLevel.Data, "RestoreTrans(int)", new object[] { key });

            AtgResult result = new AtgResult();
            try
            {
                IFenviviaFuncs4 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                string strValue = fenviviaFuncs.GetObjectAttribute(OBJ_CHECK, this.Id, key);
                if (!string.IsNullOrEmpty(strValue))
                {
                    value = Convert.ToInt32(strValue);
                }
                else
                {
                    result = new AtgResult(1, "Value Not set", "Value Not Set");
                }
            }
            catch (Exception exception)
            {
                Debout.WriteException(WriteLevel.Data, "RestoreTrans(int)", exception);
                result = new AtgResult(exception);
            }

            return Debout.WriteFunctionReturning<AtgResult>(WriteLevel.Data, "RestoreTrans(int)", result);
        }
        #endregion
	}
}
