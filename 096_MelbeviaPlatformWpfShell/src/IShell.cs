using System.Windows;
using Melbevia.Platform.Collections;
using Melbevia.Platform.Logging;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// IShell defines an interface to a generic application window frame container.
	/// </summary>
	public interface IShell
	{
        /// <summary>
        /// Used by subscriber to turn off any event handling for
        /// Application Close event.
        /// </summary>
        bool DisableApplicationClose { get; set; }

        /// <summary>
        /// Locates an IAppletContext in the AppletHost's collection; if it exists it is shown; if it doesn't, it is instantiated, initialized, and shown.
        /// </summary>
        /// <param name="appletAlias">The alias used to look up the IAppletContext.</param>
        /// <param name="featureId">The AppFeature instance for the applet.</param>
        /// <param name="parameters">Parameter list which will be passed to the Applet.</param>
        /// <returns>True if the applet is instatiated and shown, false otherwise.</returns>
        bool OnShowApplet(string appletAlias, string featureId, ParameterList parameters);

		/// <summary>
		/// Locates the currently visible applet and calls its OnAppletHidden, then sets it's window's Visibility to Hidden.
		/// </summary>
		/// <returns>True if the applet is hidden, false otherwise.</returns>
		bool OnCloseApplet();
		
		/// <summary>
		/// Locates an IAppletContext in the AppletHost's collection and assumes it; if it exists
		/// it is shown; if it doesn't, it is instantiated, initialized, and shown.
		/// </summary>
		/// <param name="appletAlias">The alias used to look up the IAppletContext.</param>
		/// <returns>
		/// if the calling applet is owned by its own presentation window,
		/// this method returns false, otherwise true.</returns>
		IAppletContext OnShowModalApplet( string appletAlias );	// Search by alias name...

        /// <summary>
		/// Locates an IAppletContext in the AppletHost's collection and assumes it; if it exists
		/// it is shown; if it doesn't, it is instantiated, initialized, and shown.
		/// </summary>
		/// <param name="appletAlias">The alias used to look up the IAppletContext.</param>
        /// <param name="featureId">The AppFeature instance for the applet.</param>
        /// <param name="parameters">Parameter list which will be passed to the Applet.</param>
		/// <returns>
		/// if the calling applet is owned by its own presentation window,
		/// this method returns false, otherwise true.</returns>
		IAppletContext OnShowModalApplet( string appletAlias, string featureId, ParameterList parameters ); // Search by alias name...

        /// <summary>
        /// Locates an applet's context through the FormInstanceStack.Peek method
        /// then shows it.
        /// </summary>
        /// <param name="instance">The form instance of the applet to redisplay.</param>
        bool OnRedisplayApplet( FormFeatureInstance instance );

        /// <summary>
        /// Closes the current application and fires an event to notify any
        /// registered listener's.  It's typically called when the close window
        /// button of the AppletHostWindow is clicked.
        /// </summary>
        bool OnApplicationClose();

        /// <summary>
        /// Locates an IAppletContext in the AppletHost's collection; if it exists it is returned.
        /// </summary>
        /// <param name="appletAlias">The alias used to look up the IAppletContext.</param>
        IAppletContext RetrieveAppletByAlias(string appletAlias);

        /// <summary>
        /// Locates an IAppletContext in the AppletHost's collection; if it exists it is returned.
        /// </summary>
        /// <param name="appletAlias">The alias used to look up the IAppletContext.</param>
        /// <param name="featureId">The AppFeature instance for the applet.</param>
        /// <param name="parameters">Parameter list which will be passed to the Applet.</param>
        IAppletContext RetrieveAppletByAlias(string appletAlias, string featureId, ParameterList parameters);

        /// <summary>
        /// Returns an AppletHost collection member with a matching <b>AppFormMoniker</b>, or null.
        /// </summary>
        IAppletContext RetrieveAppletByMoniker( AppFormMoniker moniker );

        /// <summary>
        /// Gets the currently displayed applet.
        /// </summary>
        /// <returns>The active applet.</returns>
        IAppletContext RetrieveActiveApplet();

        /// <summary>
        /// Accesses an IAppletContext from the AppletHost's collection and removes it.
        /// </summary>
        /// <param name="appletContext">The IAppletContext to remove.</param>
        void RemoveApplet(IAppletContext appletContext);        

		/// <summary>
		/// Defines the method signature for an interface responsible for presenting applets.
		/// </summary>
		event ShowAppletEventHandler ShowAppletEvent;

		/// <summary>
		/// Defines the method signature for an interface responsible for removing applets.
		/// </summary>
		event AppletStatusChangeEventHandler CloseAppletEvent;
		
		/// <summary>
		///  Defines the method signature for an interface responsible for changing applet states.
		/// </summary>
		event AppletStatusChangeEventHandler AppletStatusChangeEvent;
		
		/// <summary>
		/// Defines the method signature for an interface responsible for closing the application.
		/// </summary>
		event ApplicationCloseEventHandler ApplicationCloseEvent;

		/// <summary>
		/// Defines the method signature for an interface respunsible for closing the application after no activity detected.
		/// </summary>
		event InactivityTimeoutEventHandler InactivityTimeoutEvent;
		
		/// <summary>
		/// Shows the wait cursor.
		/// </summary>
		void ShowWaitCursor();

		/// <summary>
		/// Ensures the cursor gets reset to its default, arrow-like glyph after an applet is displayed.
		/// </summary>
		void ShowDefaultCursor();

		/// <summary>
		/// Plays a beep sound.
		/// </summary>
		/// <param name="frequency">frequency.</param>
		/// <param name="duration">duration.</param>
		void Beep( int frequency, int duration );

		/// <summary>
		/// Standard beep.
		/// </summary>
		void Beep();

		/// <summary>
		/// Gets or sets whether automated testing is under way.
		/// </summary>
		bool PerformingAutomatedTest
		{
			// Lets code skip interactive steps such as beeps during automated tests.
			get;
			set;
		}
	}
}
