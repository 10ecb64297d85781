using System;

namespace ConnectExceptions
{
	/// <summary>
	/// Exception encapsulating all ATG Connect exceptions
	/// </summary>
	internal partial class ConnectException : Exception
	{
		#region methods

		/// <summary>
		/// Base type for failures raised by the connect provider, so callers can catch one type.
		/// </summary>
		public ConnectException (string message) : base (message)
		{
		}

		/// <summary>
		/// A failed ATG Connect call; the message carries the result's code and text (a null
		/// result reads "null").
		/// </summary>
		public ConnectException (AtgConnect.AtgResult result) : base (result == null ? "null" : result.ToString ())
		{
		}
		#endregion methods
	}
}
