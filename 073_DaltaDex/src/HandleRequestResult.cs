/*
 * Pairs a handled flag with a message; the parameterless constructor leaves them false and null.
 */
using System;

namespace DaltaDex
{
    [Serializable]
	public class HandleRequestResult
	{
		public bool WasHandled { get; set; }
		public string Message { get; set; }

		public HandleRequestResult(){}

		public HandleRequestResult(bool wasHandled, string message)
		{
			this.WasHandled = wasHandled;
			this.Message = message;
		}
	}
}
