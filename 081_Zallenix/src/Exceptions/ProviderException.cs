/*
 * Provider failure exception, built from a plain message or from an AtgResult's message.
 */
using System;

namespace Exceptions
{
	internal partial class ProviderException : Exception
	{
		public ProviderException(string message)
			: base(message)
		{
		}

		public ProviderException(AtgConnect.AtgResult result)
			: base(result.Message)
		{
		}
	}
}
