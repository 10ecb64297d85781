/*
 * Wraps a ShowAppletEvent for ShowAppletEventHandler subscribers.
 */
using System;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for ShowAppletEventArgs.
	/// </summary>
	public class ShowAppletEventArgs : EventArgs
	{
		private ShowAppletEvent m_Event;

		public ShowAppletEventArgs()
		{
			// Event stays null until set; the other constructor stores its argument through the
			// property.
			m_Event = null;
		}

		public ShowAppletEventArgs( ShowAppletEvent anEvent )
		{
			this.Event = anEvent;
		}

		public ShowAppletEvent Event
		{
			get{ return m_Event; }
			set{ m_Event = value; }
		}
	}
}
