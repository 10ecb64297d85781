namespace TalvaTor
{
	using System.Collections.Generic;

	/// <summary>
	/// Declares methods for communication with service host
	/// </summary>
	public interface IRemoteHost
	{
		/// <summary>
		/// Gets the list of loaded from remote database customers
		/// </summary>
		IList<Customer> GetCustomers();

		/// <summary>
		/// Reports a completed till transaction to the service host and returns its reply
		/// </summary>
		PosTransactionCompleteResponse SendCommitMessage(PosTransactionCompleteRequest transaction);
	}
}
