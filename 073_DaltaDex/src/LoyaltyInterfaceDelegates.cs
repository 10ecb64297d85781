namespace DaltaDex
{
	/// <summary>
	/// Class for handling callback requests and responses.
	/// </summary>
    public class LoyaltyCallbackRequest
    {
		/// <summary>
		/// Not marked Serializable, unlike most types here; adding fields does not affect remoting
		/// by value.
		/// </summary>
		public int TermId { get; set; }

        /// <summary>
        /// A type of LoyaltyCallbackType which represents what kind of information the request contains 
        /// </summary>
        public LoyaltyCallbackType CallbackType { get; set; }

        /// <summary>
        /// The content for the request. It changes depending on the CallbackType. All of the contents of each 
        /// request are strings
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// The content for the request. It changes depending on the CallbackType.  All of the contents of each 
        /// request are strings
        /// </summary>
        public string Body { get; set; }


		public override string ToString()
		{
			return string.Format("LoyaltyCallbackRequest TermId: {0}, CallbackType {1}", TermId, CallbackType.ToString());
		}
    } // public class LoyaltyCallbackRequest

	/// <summary>
	/// Class for handling callback requests and responses.
	/// </summary>
    public class LoyaltyCallbackResponse
    {
        /// <summary>
        /// The result of the callback request.
        /// </summary>
        public bool ApprovalStatus { get; set; }

        /// <summary>
        /// A string that is viewed in the UI.
        /// </summary>
        public string ResponseText { get; set; }



		/// <summary>
		/// ResponseText may be null and then prints as empty.
		/// </summary>
		public override string ToString()
		{
			return string.Format("LoyaltyCallbackResponse ApprovalStatus: {0}, ResponseText: {1}", ApprovalStatus, ResponseText);
		}
    } // public class LoyaltyCallbackResponse
} // namespace DaltaDex
