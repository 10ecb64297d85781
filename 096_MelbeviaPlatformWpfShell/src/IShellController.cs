/*
 * Declares the shell controller contract: one Startup call and settable slots for the applet
 * container, modal container and window types, managers, discovery broker, beep switch and
 * inactivity timeout.
 */
using System;
using Melbevia.Platform.Collections;
using Melbevia.Platform.Configuration;
using Melbevia.Platform.Localization;
using Melbevia.Platform.Runtime;
using Melbevia.Platform.Xml;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// IShellController defines an logical system controller for an application.
	/// </summary>
	public interface IShellController
	{
		void Startup();
		
		IAppletContainer AppletContainer { get; set; }

		/// <summary>
		/// Holds a Type rather than an instance.
		/// </summary>
		Type ModalContainerType { get; set; }

		Type AppletWindowType { get; set; }

		IAppletManager AppletManager { get; set; }

		ITextManager TextManager { get; set; }

		IDiscoveryBroker DiscoveryBroker { get; set; }

		bool EnableBeep { get; set; }

		int InactivityTimeoutSeconds { get; set; }
	}
}
