using System;

namespace DaltaDex
{
	/// <summary>
	/// Container class for activation data.
	/// </summary>
	[Serializable]
	public class ActivationData : ICloneable
	{
		/// <summary>
		/// The default TimeStamp is local time at construction, not UTC.
		/// </summary>
		public DateTime			TimeStamp		{ get; set; }
		public ActivationState	ActivationState	{ get; set; }
		public string			TransactionID	{ get; set; }
		public double			Amount			{ get; set; }

        /// <summary>
        /// Initialize empty structure
        /// </summary>
        public ActivationData()
        {
			TimeStamp		= DateTime.Now;
			ActivationState	= ActivationState.Invalid;
			TransactionID	= string.Empty;
			Amount			= 0.0;
        }

        /// <summary>
		/// Initialize with specified data
		/// </summary>
		/// <param name="timeStamp">Time stamp of the transaction attempt</param>
		/// <param name="transactionState">The state of the transaction</param>
		/// <param name="transactionId">The id of the transaction</param>
		/// <param name="amount">Transaction attempted amount, if any</param>
		public ActivationData(DateTime timeStamp, ActivationState transactionState, string transactionId, double amount)
        {
			TimeStamp		= timeStamp;
			ActivationState	= transactionState;
			TransactionID	= transactionId;
			Amount			= amount;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copy"></param>
        public ActivationData(ActivationData copy)
        {
			TimeStamp		= copy.TimeStamp;
			ActivationState	= copy.ActivationState;
			TransactionID	= copy.TransactionID;
			Amount			= copy.Amount;
        }

		#region ICloneable Members

		/// <summary>
		/// A fresh copy; all members are values or immutable strings, so the clone shares no
		/// mutable state.
		/// </summary>
		public object Clone()
		{
			return new ActivationData(this);
		}

		#endregion
	}
}
