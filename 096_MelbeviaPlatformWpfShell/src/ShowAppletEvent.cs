/*
 * Describes a request to show an applet: alias, feature id, redisplay flag, parameter list and
 * moniker id, all freely settable.
 */
using Melbevia.Platform.Collections;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for ShowAppletEvent.
	/// </summary>
	public class ShowAppletEvent : AppEvent
	{
		private string			  m_AppletAlias;
		private string			  m_FeatureId;
		private bool			  m_Redisplay;
		private ParameterList	  m_Parameters;
		private int				  m_MonikerId;

		public ShowAppletEvent()
		{
			// Starts with empty strings, no redisplay, a null parameter list and moniker 0, so
			// readers must allow for Parameters never having been set.
			m_AppletAlias = string.Empty;
			m_FeatureId   = string.Empty;
			m_Redisplay   = false;
			m_Parameters  = null;
			m_MonikerId   = 0;
		}

		public string AppletAlias
		{
			get{ return m_AppletAlias; }
			set{ m_AppletAlias = value; }
		}

		public string FeatureId
		{
			get{ return m_FeatureId; }
			set{ m_FeatureId = value; }
		}

		public bool Redisplay
		{
			get{ return m_Redisplay; }
			set{ m_Redisplay = value; }
		}

		public ParameterList Parameters
		{
			get{ return m_Parameters; }
			set{ m_Parameters = value; }
		}

		public int MonikerId
		{
			get{ return m_MonikerId; }
			set{ m_MonikerId = value; }
		}
	}
}
