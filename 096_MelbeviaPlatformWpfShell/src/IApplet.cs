using System;
using System.Windows;
using Melbevia.Platform.Collections;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// IApplet defines a generic interface to an WPF UI unit.
	/// </summary>
	public interface IApplet
	{
		/// <summary>
		/// Startup gives the applet a chance to initialize itself.
		/// </summary>
		/// <param name="shell">A reference to the shell for event handling or.</param>
		/// <param name="appletContext">The logical context for the instance of the container.</param>
		void Startup( IShell shell, IAppletContext appletContext );

		/// <summary>
		/// Callback method for subclasses to implement when the applet has become visible.
		/// </summary>
		/// <param name="firstTime">True if this is the first applet instance.</param>
		void OnAppletShown(bool firstTime);
		
		/// <summary>
		/// Callback method for subclasses to implement when the applet has become hidden.
		/// </summary>
		/// <param name="appletClosing">True if the applet is closing as a result of the IApplet keyword.</param>
		/// <returns>True if the applet should be allowed to close, false otherwise.</returns>
		bool OnAppletHidden(bool appletClosing);
		
		/// <summary>
		/// Gets or sets the parameters passed to this IApplet instance.
		/// </summary>
		ParameterList Parameters{ get; set; }

		/// <summary>
		/// Gets or sets the AppFeature Guid from the application configuration.	
		/// </summary>
		string FeatureId{ get; set; }

		/// <summary>
		/// Gets a more detailed description of the applet, commonly used by a navigation bar for context assistance .
		/// </summary>
		string TaskDescription { get; }

		/// <summary>
		/// Tells derived classes that the application has not created a custom presentation window for this applet instance.
		/// </summary>
		bool HasOwnWindow { get; set; }
	}
}
