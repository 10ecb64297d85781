/*
 * Carries an AtgResult, so code that catches it can read Result.
 */
using System;
using AtgConnect;

namespace IxtaRo.OfflineManagement
{
	public class AtgConnectException : Exception
	{
		public AtgResult Result { get; private set; }

		public AtgConnectException(AtgResult result)
		{
			Result = result;
		}
	}
}
