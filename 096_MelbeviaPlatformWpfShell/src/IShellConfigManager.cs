using Melbevia.Platform.Collections;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// IShellConfigManager defines uncoupled interface maintaining the connection to the shell configuration
	/// and the server and application context.
	/// </summary>
	public interface IShellConfigManager
	{
		/// <summary>
		/// Read only; set by the implementation.
		/// </summary>
		string CustomerId { get; }
		string ServerAddress { get; }
	}
}
