using System;

namespace DaltaDex
{
	/// <summary>
	/// Type defining the loyalty assignment information that is sent to UI Server. This information
	/// is then put on the proper terminal.
	/// </summary>
	public class LoyaltyAssignmentInfo
	{
		/// <summary>
		/// The id used to identify the member 
		/// </summary>
		public string MemberId { get; set; }

		/// <summary>
		/// Was this assignment made online?
		/// </summary>
		public bool WasOnline { get; set; }

        /// <summary>
        /// Voucher text to print. empty on no text to print.
        /// </summary>
        public string VoucherText { get; set; }

        /// <summary>
        /// The text to print at the head of the check. Empty on no text to print
        /// </summary>
        public string HeadCheckText { get; set; }

        /// <summary>
        /// The text to print at the tail of the check. Empty on no text to print
        /// </summary>
        public string TailCheckText { get; set; }

        /// <summary>
        /// The text to print at the head of the check if the proposal is rejected. Empty on no text to print
        /// </summary>
        public string RejectedHeadCheckText { get; set; }

        /// <summary>
        /// The text to print at the tail of the check if the proposal is rejected. Empty on no text to print
        /// </summary>
        public string RejectedTailCheckText { get; set; }

        /// <summary>
        /// The text showing the member (account) information
        /// </summary>
        public string MemberText { get; set; }

        /// <summary>
        /// Should print the check text and voucher text all up here.
        /// </summary>
        public bool PrintAsVoucher { get; set; }
	} // public class LoyaltyAssignmentInfo
} // namespace DaltaDex
