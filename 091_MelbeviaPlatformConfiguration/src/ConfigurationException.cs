/*
 * Configuration error type; the params overload runs the message through string.Format with the
 * arguments before storing it.
 */
using System;

namespace Melbevia.Platform.Configuration
{
	/// <summary>
	/// Summary description for ConfigurationException.
	/// </summary>
	public class ConfigurationException : System.ApplicationException
	{
		public ConfigurationException(string message) : base(message) { }
		public ConfigurationException(string message, params object[] args) : this(string.Format(message, args)) { }
	}
}
