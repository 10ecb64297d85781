using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace DaltaDex
{
    /// <summary>
    /// Class to encapsulate the transaction info
    /// </summary>
	[Serializable]
	public class eFreqTransactionData
	{
		/// <summary>
		/// These events are fired through the Send methods below, which drop any handler that
		/// throws.
		/// </summary>
		public event ProposedRewardsDelegate ProposedRewardsEvent;

        public event AssignCompleteDelegate AssignCompleteEvent;

        public event AssignAbortDelegate AssignAbortEvent;

		public TransactionStatus Status { get; set; }
		public string RejectReason { get; set; }
		public int TermId; // This had to be moved from the Ffi class, because the Ffi class MethodArgs is not Serializable
		public string CardNumber;
		public string MagCard;
		public DateTime DateOfBusiness;
        public uint CheckID;
        public bool IsClaimID;

		/// <summary>
		/// Dictionaries are not XML-serializable, so vouchers are excluded from XML output; keys
		/// are expected in upper case, as GetVouchersIncluding looks them up with ToUpper.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, List<string>> VouchersToPrint { get; set; }
		
		public string AssignmentVoucherText { get; set; }

		public int CheckCloseType;

		public double GiftCardTenderAmount;

		public string CheckTextToPrint { get; set; }

        public string CheckTextToPrintClaimId { get; set; }

        public bool DiscountsApplied { get; set; }

        public bool Redeem { get; set; }

		/// <summary>
		/// Not serialized
		/// </summary>
		[XmlIgnore]
		public IntPtr CallbackParam; // should not be marshalled
		public int TransactionID;

		// Used to determine that the transaction should not be processed
		public bool IsOfflineTransaction { get; set; }

		/// <summary>An offline transaction already stored as an offline check.</summary>
		public bool IsOfflineComplete { get { return IsOfflineTransaction && Status == TransactionStatus.OfflineCheck; } }

		/// <summary>
		/// Time in seconds to wait for user to accept a proposal
		/// </summary>
		public int WaitTimeForAccept;

		public int ManagerOverrideForManualCardEntry { get; set; }
		public int ManagerOverrideForMaxVisits { get; set; }
		public int ManagerOverrideForSeriesCardUse { get; set; }
		public eFreqCheckDetail CheckDetailInfo;
		public bool UserInterfaceAllowed { get; set; }
		public uint TableID;
		public int EmployeeID;
		public string MemberText { get; set; }
		public int AssignmentID;

		/// <summary>
		/// Is this a gift card that is load stored value instead of active sales based
		/// </summary>
		public bool IsStoredValueGC { get; set; }

        // Quick Service
        public bool IsQS { get; set; }

		public eFreqTransactionData()
		{
			VouchersToPrint = new Dictionary<string, List<string>>();
		}

		/// <summary>
		/// Handlers run in order until one returns true; later handlers are then skipped. Returns
		/// false when there are no handlers.
		/// </summary>
		public bool SendProposedRewardsEvent(ProposedRewardsArgs proposedArgs)
		{
		    var proposedHandled = false;
			if (ProposedRewardsEvent != null)
			{
                var invocationList = ProposedRewardsEvent.GetInvocationList();
                if (invocationList != null)
                {
                    foreach (var d in invocationList)
                    {
                        var dlgt = (ProposedRewardsDelegate)d;
                        try
                        {
                            proposedHandled = dlgt(proposedArgs);
                            if (proposedHandled)
                                break;
                        }
                        catch (Exception)
                        {
                            // A handler that throws is unsubscribed so it is not called again; the
                            // loop continues with the snapshot taken above.
                            ProposedRewardsEvent -= dlgt;
                        }
                    }
                }
			} // if (ProposedRewardsEvent != null)
			return proposedHandled;
		} // public bool SendProposedRewardsEvent(ProposedRewardsArgs proposedArgs)

		public void SendAssignCompleteEvent(AssignCompleteArgs assignCompArgs)
		{
			if (AssignCompleteEvent != null)
			{
                var invocationList = AssignCompleteEvent.GetInvocationList();
                if (invocationList != null)
                {
                    foreach (var d in invocationList)
                    {
                        var dlgt = (AssignCompleteDelegate)d;
                        try
                        {
                            dlgt(assignCompArgs);
                        }
                        catch (Exception)
                        {
                            AssignCompleteEvent -= dlgt;
                        }
                    }
                }
			} // if (AssignCompleteEvent != null)
		} // public void SendAssignCompleteEvent(AssignCompleteArgs assignCompArgs)

		public void SendAssignAbortEvent(AssignAbortArgs assignAbArgs)
		{
			if (AssignAbortEvent != null)
			{
                var invocationList = AssignAbortEvent.GetInvocationList();
                if (invocationList != null)
                {
                    foreach (var d in invocationList)
                    {
                        var dlgt = (AssignAbortDelegate)d;
                        try
                        {
                            dlgt(assignAbArgs);
                        }
                        catch (Exception)
                        {
                            AssignAbortEvent -= dlgt;
                        }
                    }
                }
			} // if (AssignAbortEvent != null)
		} // public void SendAssignAbortEvent(AssignAbortArgs assignAbArgs)

		/// <summary>
		/// Builds a "checkId|card" crumb, e.g. 42 and "123" give "42|123". A null card number
		/// becomes an empty string, giving "42|".
		/// </summary>
		public static string GetCheckIdCardNum(uint checkId, string cardNumber)
		{
			if (string.IsNullOrEmpty(cardNumber))
				cardNumber = string.Empty;

			// The crumb is only a string, so we have to convert the number (uint) to text
			// The cardNumber is a free-form text field, so have to encode it, along with the number
			// Encode with number | to separate card number

			return string.Format("{0}|{1}", checkId, cardNumber);
		}

		public static string GetCheckIdCardNum(int checkId, string cardNumber)
		{
			// The cast reinterprets negative ids: -1 becomes 4294967295.
			return GetCheckIdCardNum((uint)checkId, cardNumber);
		}

		/// <summary>
		/// Precondition: crumb must not be null, must contain '|', and must start with a valid
		/// uint, or this throws. Only the text between the first and second '|' is returned as the
		/// card number.
		/// </summary>
		public static void SplitCheckIdCardNum(string crumb, out uint checkId, out string cardNumber)
		{
			checkId = 0;
			cardNumber = string.Empty;

			// The crumb is only a string, so we have to decode the number (uint) from the text
			// The cardNumber is a free-form text field, so have to decode from text, along with the number
			// Decode with number | to separate card number
			string[] values = crumb.Split('|');
			checkId = Convert.ToUInt32(values[0]);
			cardNumber = values[1];
		}

		/// <summary>
		/// Ids are matched in upper case; unknown ids contribute nothing, and the result is
		/// evaluated lazily on each enumeration.
		/// </summary>
		public IEnumerable<string> GetVouchersIncluding(IEnumerable<string> voucherIds)
		{
			return voucherIds.SelectMany(x =>
			{
				if (VouchersToPrint.ContainsKey(x.ToUpper()))
					return VouchersToPrint[x.ToUpper()];
				else
					return Enumerable.Empty<string>();
			})
			.Where(x => !string.IsNullOrEmpty(x))
			.Select(RemoveVoucherTag)
			.Select(RemovePrintTag);
		}

		private string RemovePrintTag(string arg)
		{
			if (arg.StartsWith("<PRINT>"))
			{
				// Strips "<PRINT>" (7 chars) and an 8-char closing tag, e.g. "<PRINT>ab</PRINT>"
				// becomes "ab". Assumes the closing tag is present.
				return arg.Substring(7, arg.Length - 15);
			}
			else
			{
				return arg;
			}
		}

		private string RemoveVoucherTag(string s)
		{
			// Strips "<VOUCHERS>" (10 chars) and the 11-char "</VOUCHERS>".
			if (s.StartsWith("<VOUCHERS>"))
				return s.Substring(10, s.Length - 21);
			else
				return s;
		}

		/// <summary>
		/// Keys are compared exactly here, without the upper-casing done in GetVouchersIncluding.
		/// The assignment voucher always comes first.
		/// </summary>
		public string GetVouchersExcluding(IEnumerable<string> voucherIds)
		{
			return CombineVouchers(new[] { AssignmentVoucherText }.Concat(
			  VouchersToPrint.Keys.Except(voucherIds).SelectMany(x => VouchersToPrint[x])));
		}

		public string GetVoucherTextToPrint()
		{
			return CombineVouchers(new[] { AssignmentVoucherText }.Concat(
				VouchersToPrint.Values.SelectMany(x => x)));
		}

		/// <summary>
		/// Skips null or empty entries and removes a "&lt;VOUCHERS&gt;" wrapper before appending;
		/// no separator is added between vouchers.
		/// </summary>
		private static string CombineVouchers(IEnumerable<string> vouchersToCombine)
		{
			StringBuilder builder = new StringBuilder();
			foreach (string voucher in vouchersToCombine)
			{
				if (!string.IsNullOrEmpty(voucher))
				{
					string voucherText = voucher;
					if (voucher.StartsWith("<VOUCHERS>"))
						voucherText = voucher.Substring(10, voucher.Length - 21);
					builder.Append(voucherText);
				}
			}
			return builder.ToString();
		}
	} // public class eFreqTransactionData
} // namespace DaltaDex
