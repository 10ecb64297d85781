using System;

namespace Aloha.Platform
{
	/// <summary>
	/// Reads switches from the process command line. A switch is written "/name", "/name=value" or
	/// "/name:value"; names compare without case.
	/// </summary>
	public static class CommandLine
	{
		/// <summary>
		/// True when the switch is on the command line, with or without a value.
		/// </summary>
		public static bool Find(string name)
		{
			return FindArgument(name) != null;
		}

		/// <summary>
		/// The value given to the switch, "" for a switch without a value, or null when it is absent.
		/// </summary>
		public static string GetParameter(string name)
		{
			string arg = FindArgument(name);
			if (arg == null || arg.Length == name.Length)
			{
				return arg == null ? null : String.Empty;
			}
			return arg.Substring(name.Length + 1);
		}

		private static string FindArgument(string name)
		{
			string[] args = Environment.GetCommandLineArgs();
			// The first entry is the program itself.
			for (int i = 1; i < args.Length; i++)
			{
				string arg = args[i];
				if (arg.StartsWith(name, StringComparison.OrdinalIgnoreCase) &&
					(arg.Length == name.Length || arg[name.Length] == '=' || arg[name.Length] == ':'))
				{
					return arg;
				}
			}
			return null;
		}
	}
}
