using System;

namespace Aloha.Platform
{
	/// <summary>
	/// The level of logging we want to output.
	/// </summary>
	public enum LogLevel
	{
		/// <summary>
		/// All and Off sit at the int extremes so every real level compares between them.
		/// </summary>
		All = Int32.MinValue,
		Debug = 0,
		Info = 1,
		Warning = 2,
		Error = 3,
		SeriousError = 4,
		Off = Int32.MaxValue
	}
}
