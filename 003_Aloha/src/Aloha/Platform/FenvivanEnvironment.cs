using System;

namespace Aloha.Platform
{
	/// <summary>
	/// Environment settings of the platform (ALOHAMULTICASTADDRESS, DEBUGNFS, debug switches...).
	/// </summary>
	public static class FenvivanEnvironment
	{
		/// <summary>
		/// The variable's value, or null when it is not set.
		/// </summary>
		public static string GetEnvironmentVariable(string name)
		{
			return Environment.GetEnvironmentVariable(name);
		}
	}
}
