using System;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// AppletType is an enum describing the flavor of AppletManagerConfiguration instances.
	/// </summary>
	[Flags]
	public enum AppletType
	{
		/// <summary>
		/// Visual applets have their own window and gui.
		/// </summary>
		Visual		 = 0,
		
		/// <summary>
		/// NonVisual applets do not have their own gui or window.
		/// </summary>
		NonVisual	 = 1,
		
		/// <summary>
		/// Stateful applets maintain state from prior instances.
		/// </summary>
		Stateful	 = 2,
	}
}
