using System;

namespace Aloha.Platform
{
	/// <summary>
	/// Wraps an exception that ExceptionHandler judged critical, so it stays critical when rethrown.
	/// </summary>
	[Serializable]
	public class CriticalFailureException : Exception
	{
		public CriticalFailureException(string message, Exception innerException)
			: base(message, innerException) { }
	}
}
