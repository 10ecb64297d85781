/*
 * Provider exception for calls made while the connection is not ready.
 */
using Exceptions;

namespace StateExceptions
{
	internal class NotReadyException : ProviderException
	{
		public NotReadyException(string message)
			: base(message)
		{
		}
	}
}
