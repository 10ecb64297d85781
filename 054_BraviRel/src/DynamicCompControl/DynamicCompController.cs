/*
 * Runs a dialog where a card number and an amount are entered, checks the amount against
 * per-card-series limits, and submits the request through the dynamic comp remoting interface. The
 * dialog is built on first use and then reused. Its CardNumberEntered event fills the reason list
 * from the first config entry whose CardSeries occurs in the card text. Its AmountEntered event
 * checks the limits, then calls ProcessDynamicCompRequest with the selected reason's Id. The store
 * config is fetched once into _dynamicCompConfig, and both handlers read it there. Exceptions in
 * these methods are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using TelteBex;
using BraviRel;
using AlohaFOHObject = BraviRel.AlohaFOHObject;
using RalreTia;
using DaltaDex;

namespace DynamicCompControl
{
	internal class DynamicCompController
	{
		private AlohaActivityHandler _ActivityHandler;

		private DynamicCompDlg _compDlg;

		private ILogWriter _LogWriter;

		private IDynamicCompInterface iDynCompInterface;

		private DynamicCompConfig[] _dynamicCompConfig;

		private int _checkId;

		private int _terminalId;

		private AlohaFOHObject _alohaFOHObject;

		/// <summary>
		/// The remoting interface is taken once here, and every balance, config and process call
		/// below goes through it.
		/// </summary>
		public DynamicCompController(AlohaActivityHandler ActivityHandler, ILogWriter LogWriter, AlohaFOHObject AlohaFOHObject, int terminalId, int checkId)
		{
			this._ActivityHandler = ActivityHandler;
			this._LogWriter = LogWriter;
			this.SetFohObject(AlohaFOHObject);
			this.SetTerminalId(terminalId);
			this.SetCheckId(checkId);
			this.iDynCompInterface = this._ActivityHandler.GetRemotingInterface().GetDynamicCompInterface();
		}

		/// <summary>
		/// GetDynamicCompDlg returns null when it could not build the dialog, and the message box
		/// is shown instead.
		/// </summary>
		public void ShowDynamicComp(IMagCardHelper args)
		{
			try
			{
				DynamicCompDlg dyndlg = this.GetDynamicCompDlg();
				if (dyndlg != null)
				{
					dyndlg.Show(args);
				}
				else
				{
					this._ActivityHandler.ShowMessageBox("Dynamic Comp is not available at this time. Please contact support", null, null, null, null);
				}
			}
			catch (Exception ex)
			{
				// The exception is logged and swallowed, so the caller is not told that showing
				// the dialog failed.
				this._LogWriter.WriteException("ProcessDynamicComp", ex, "ShowDynamicCompScreen", 52);
			}
		}

		/// <summary>
		/// This undoes the forced-logout subscription that GetDynamicCompDlg makes, and the next
		/// call to GetDynamicCompDlg adds it again.
		/// </summary>
		private void _compDlg_DialogDone(AtgDialogDoneArgs args)
		{
			this._LogWriter.Write("_compDlg_DialogDone called ");
			AlohaActivityHandler alohaActivityHandler = this._ActivityHandler;
			alohaActivityHandler.ExitOnPosForcedLogOut -= new PosForcedLogOut(this._compDlg.PosForcedTimeOut);
		}

		/// <summary>
		/// Uses the first config entry whose CardSeries is a substring of the card number, so a
		/// series such as "6012" matches both "6012999" and "9996012". When the card is empty, the
		/// config is missing, no entry matches or an exception occurs, it returns false with both
		/// outputs left at -1.
		/// </summary>
		private bool GetMaxAmountAndBalancePerTransaction(string cardNumber, out double maxBalancePerCard, out double maxAmountPerTransaction)
		{
			maxBalancePerCard = -1.0;
			maxAmountPerTransaction = -1.0;
			try
			{
				// GetDynamicCompConfig also fills _dynamicCompConfig, and the loop below reads
				// that field directly.
				if (!string.IsNullOrEmpty(cardNumber) && this.GetDynamicCompConfig() != null)
				{
					for (int i = 0; i < this._dynamicCompConfig.Length; i++)
					{
						if (cardNumber.Contains(this._dynamicCompConfig[i].CardSeries))
						{
							maxBalancePerCard = this._dynamicCompConfig[i].MaxBalance;
							maxAmountPerTransaction = this._dynamicCompConfig[i].MaxPerTransaction;
							return true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				this._LogWriter.WriteException("GetMaxAmountPerTransaction", ex, "GetMaxAmountAndBalancePerTransaction", 84);
			}
			return false;
		}

		/// <summary>
		/// Builds and wires the dialog only while _compDlg is null. If an exception happens after
		/// _compDlg is assigned, the partly wired dialog is still kept and returned.
		/// </summary>
		private DynamicCompDlg GetDynamicCompDlg()
		{
			try
			{
				if (this._compDlg == null)
				{
					NumberPadOptions SimNumPadOps = new NumberPadOptions("Dynamic Comp Card", this._ActivityHandler.NumPadBackgroundColor, this._ActivityHandler.NumPadTextColor, this._ActivityHandler.NumPadGradientStart, this._ActivityHandler.NumPadGradientEnd, this._ActivityHandler.LogoFile);
					eFreqMagCardValidater aid = new eFreqMagCardValidater(this._LogWriter, this.GetFohObject(), this.GetTerminalId(), true);
					SimNumPadOps.Label1 = "Card Number :";
					SimNumPadOps.Label2 = "Amount :";
					SimNumPadOps.Default2 = "0.00";
					SimNumPadOps.Type2 = NumberPadOptions.NumberPadTypes.NUMPAD_CURRENCY;
					this._compDlg = new DynamicCompDlg(SimNumPadOps, this._LogWriter, this._ActivityHandler.CreatePeripherals(), aid, this._ActivityHandler);
					this._compDlg.DialogDone += new AtgDialogDoneDel(this._compDlg_DialogDone);
					this._compDlg.HideDontClose = true;
					this._compDlg.ResetTimeoutEvent += new ResetLogOutTimerDelegate(this._ActivityHandler.ResetLogoutTimer);
					this._compDlg.CardNumberEntered += new DynamicCompDlg.ListValues(this._compDlg_CardNumberEntered);
					this._compDlg.AmountEntered += new DynamicCompDlg.ProcessDollarEntered(this._compDlg_AmountEntered);
				}
				AlohaActivityHandler alohaActivityHandler = this._ActivityHandler;
				// The handler is removed before it is added, so repeated calls leave one
				// subscription. Removing a handler that is not attached does nothing, and
				// delegates built from the same target and method compare equal.
				alohaActivityHandler.ExitOnPosForcedLogOut -= new PosForcedLogOut(this._compDlg.PosForcedTimeOut);
				alohaActivityHandler.ExitOnPosForcedLogOut += new PosForcedLogOut(this._compDlg.PosForcedTimeOut);
			}
			catch (Exception ex)
			{
				this._LogWriter.Write("GetDynamicCompDlg() couldn't create the _compDlg Object");
				this._LogWriter.WriteException("GetDynamicCompDlg()", ex, "GetDynamicCompDlg", 149);
			}
			return this._compDlg;
		}

		public int GetCheckId()
		{
			return this._checkId;
		}

		public void SetCheckId(int checkId)
		{
			this._checkId = checkId;
		}

		public int GetTerminalId()
		{
			return this._terminalId;
		}

		public void SetTerminalId(int terminalId)
		{
			this._terminalId = terminalId;
		}

		public AlohaFOHObject GetFohObject()
		{
			return this._alohaFOHObject;
		}

		public void SetFohObject(AlohaFOHObject alohaFOHObject)
		{
			this._alohaFOHObject = alohaFOHObject;
		}

		/// <summary>
		/// The checks run in order: amount &gt; 0, then limits found, then balance plus amount
		/// against MaxBalance, then amount against MaxPerTransaction. For example, with a balance
		/// of 40, a MaxBalance of 50 and an amount of 30, 70 &gt; 50 is rejected. With a balance of
		/// 10, a MaxPerTransaction of 25 and an amount of 30, the total of 40 passes but 30 &gt; 25
		/// is rejected. An empty CardNumber with a positive amount does nothing.
		/// </summary>
		private bool _compDlg_AmountEntered(string CardNumber, double amount, out double balance)
		{
			balance = 0.0;
			try
			{
				this._LogWriter.Write("_compDlg_AmountEntered called ");
				if (amount > 0.0)
				{
					if (!string.IsNullOrEmpty(CardNumber))
					{
						double maxAmountPerTransaction = -1.0;
						double maxBalancePerCard = -1.0;
						// The balance is queried for the CardNumber argument, while the limits and
						// the process call use the dialog's Value1.
						double cardBalance = this.iDynCompInterface.GetDynamicCompBalanceRequest(CardNumber);
						if (!this.GetMaxAmountAndBalancePerTransaction(this.GetDynamicCompDlg().Value1, out maxBalancePerCard, out maxAmountPerTransaction))
						{
							this._ActivityHandler.ShowMessageBox("We were not able to process this transaction. Please try again.", null, null, null, null);
							this._LogWriter.Write(LogSeverityLevel.LOG_WARNING, "We could not get the maxPerTransaction and maxPerBalance.");
						}
						else if (amount + cardBalance > maxBalancePerCard)
						{
							this._ActivityHandler.ShowMessageBox("Amount entered exceeds maximum balance of " + string.Format("${0:0.00}", maxBalancePerCard) + " allowed on this card", null, null, null, null);
							this._LogWriter.Write("Amount entered {0} exceeds maximum balance of {1} allowed on this card", new object[]
							{
								amount,
								maxBalancePerCard
							});
						}
						else if (amount > maxAmountPerTransaction)
						{
							this._ActivityHandler.ShowMessageBox("Amount entered exceeds maximum allowed amount of " + string.Format("${0:0.00}", maxAmountPerTransaction) + " per transaction", null, null, null, null);
							this._LogWriter.Write("Amount entered {0} exceeds maximum allowed amount of {1} per transaction", new object[]
							{
								amount,
								maxAmountPerTransaction
							});
						}
						else
						{
							// ListBoxSelectedData.Id is the ActivationId of the reason picked from
							// the list built by _compDlg_CardNumberEntered.
							DynamicCompProcessResult res = this.iDynCompInterface.ProcessDynamicCompRequest(this.GetDynamicCompDlg().Value1, this.GetDynamicCompDlg().ListBoxSelectedData.Id, amount);
							balance = res.CardBalance;
							// A CardBalance of -1 is treated as failure, and that -1 is still
							// passed back through balance.
							if (res.CardBalance == -1.0)
							{
								this._ActivityHandler.ShowMessageBox("We were not able to process this transaction. Please try again.", null, null, null, null);
								this._LogWriter.Write(LogSeverityLevel.LOG_WARNING, "ProcessDynamicCompRequest call failed.");
							}
							else
							{
								this._ActivityHandler.ShowMessageBox(string.Format("${0:0.00}", res.AmountAdded) + " amount was added to the card " + res.CardNumber, "The new balance is " + string.Format("${0:0.00}", res.CardBalance), null, null, null);
							}
						}
					}
				}
				else
				{
					this._ActivityHandler.ShowMessageBox("The amount entered should be greater than $0.00", null, null, null, null);
					this._LogWriter.Write(LogSeverityLevel.LOG_WARNING, "The amount entered should be greater than $0.00");
				}
			}
			catch (Exception ex)
			{
				this._LogWriter.WriteException("_compDlg_AmountEntered", ex, "_compDlg_AmountEntered", 224);
			}
			// Every path returns false, so the outcome reaches the user only through the message
			// boxes and the balance output.
			return false;
		}

		/// <summary>
		/// A non-null result is cached and never fetched again. A null result is not cached, so the
		/// next call asks the interface again. On an exception it returns null.
		/// </summary>
		private DynamicCompConfig[] GetDynamicCompConfig()
		{
			try
			{
				if (this._dynamicCompConfig == null)
				{
					this._dynamicCompConfig = this.iDynCompInterface.GetDynamicCompConfigForStore();
				}
				return this._dynamicCompConfig;
			}
			catch (Exception ex)
			{
				this._LogWriter.WriteException("GetDynamicCompConfig()", ex, "GetDynamicCompConfig", 242);
			}
			return null;
		}

		/// <summary>
		/// The card text must be longer than 5 characters, so "12345" is rejected. Each CompReason
		/// of the first matching series becomes a ListBoxData with Id from ActivationId and Name
		/// from ActivationReason.
		/// </summary>
		private IList<ListBoxData> _compDlg_CardNumberEntered(string cardLabel)
		{
			IList<ListBoxData> list = new List<ListBoxData>();
			try
			{
				bool isValidCardSeries = false;
				if (!string.IsNullOrEmpty(cardLabel) && cardLabel.Length > 5 && this.GetDynamicCompConfig() != null)
				{
					for (int i = 0; i < this._dynamicCompConfig.Length; i++)
					{
						if (cardLabel.Contains(this._dynamicCompConfig[i].CardSeries))
						{
							isValidCardSeries = true;
							CompReason[] compReasons = this._dynamicCompConfig[i].CompReasons;
							for (int j = 0; j < compReasons.Length; j++)
							{
								ListBoxData data = new ListBoxData
								{
									Id = compReasons[j].ActivationId,
									Name = compReasons[j].ActivationReason
								};
								list.Add(data);
							}
							// A matching series with no reasons shows the setup message and still
							// returns the empty list.
							if (list.Count < 1)
							{
								this._ActivityHandler.ShowMessageBox("Configuration of this card series is not setup correctly on the Loyalty server. Please contact support", null, null, null, null);
								this._LogWriter.Write(LogSeverityLevel.LOG_WARNING, "List of reasons is empty");
							}
							return list;
						}
					}
				}
				// A short or empty label, a missing config or no matching series all end here with
				// an empty list.
				if (!isValidCardSeries)
				{
					this._ActivityHandler.ShowMessageBox("Invalid card series was entered", null, null, null, null);
				}
			}
			catch (Exception ex)
			{
				this._LogWriter.WriteException("_compDlg_CardNumberEntered", ex, "_compDlg_CardNumberEntered", 294);
			}
			return list;
		}
	}
}
