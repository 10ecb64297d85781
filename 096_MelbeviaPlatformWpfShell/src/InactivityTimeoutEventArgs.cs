/*
 * Carries an InactivityTimeoutEvent to InactivityTimeoutEventHandler subscribers; the event is
 * given at construction or set later through Event.
 */
using System;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for InactivityTimeoutEventArgs.
	/// </summary>
	public class InactivityTimeoutEventArgs : EventArgs
	{
		private InactivityTimeoutEvent m_Event;

		public InactivityTimeoutEventArgs()
		{
			m_Event = null;
		}

		public InactivityTimeoutEventArgs( InactivityTimeoutEvent anEvent )
		{
			// Stores the argument through the setter, so a null event is kept as given.
			this.Event = anEvent;
		}

		public InactivityTimeoutEvent Event
		{
			get{ return m_Event; }
			set{ m_Event = value; }
		}
	}
}
