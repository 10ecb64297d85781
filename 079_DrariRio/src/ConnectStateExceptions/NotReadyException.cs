/*
 * Thrown by EnsureReady while ATG Connect is not ready; catchable as ConnectException.
 */
using ConnectExceptions;

namespace ConnectStateExceptions
{
	internal class NotReadyException : ConnectException
	{
		public NotReadyException (string message) : base (message)
		{
		}
	}
}
