/*
 * Implements IUPIClient by forwarding each interface call to a matching public delegate field, so
 * callers can attach handlers one method at a time. A method whose delegate is unset does nothing:
 * string methods return null, ProcessRequest returns its type's default value, and the void
 * methods simply return.
 */
namespace EdcSvr.UpiClient.Interop
{
	[System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class IUPIClient_SinkHelper : IUPIClient
	{
		/// <summary>
		/// Assigning any delegate field makes its method forward to it; setting it back to null
		/// returns that method to the no-op path.
		/// </summary>
		public IUPIClient_GetVersionEventHandler m_GetVersionDelegate;

		public IUPIClient_GetPluginNameEventHandler m_GetPluginNameDelegate;

		public IUPIClient_InitEventHandler m_InitDelegate;

		public IUPIClient_ConfigureEventHandler m_ConfigureDelegate;

		public IUPIClient_ProcessRequestEventHandler m_ProcessRequestDelegate;

		public IUPIClient_ShutDownEventHandler m_ShutDownDelegate;

		public int m_dwCookie;

		public string GetVersion()
		{
			if (m_GetVersionDelegate != null)
			{
				return m_GetVersionDelegate();
			}
			// Returning null instead of throwing lets callers query an instance with no handlers
			// attached.
			return null;
		}

		public string GetPluginName()
		{
			if (m_GetPluginNameDelegate != null)
			{
				return m_GetPluginNameDelegate();
			}
			return null;
		}

		public void Init(EdcUPI callback)
		{
			if (m_InitDelegate != null)
			{
				m_InitDelegate(callback);
			}
		}

		public void Configure()
		{
			if (m_ConfigureDelegate != null)
			{
				m_ConfigureDelegate();
			}
		}

		/// <summary>
		/// syncResponse is passed by ref so the handler's assignment reaches the caller; with no handler it
		/// returns unchanged.
		/// </summary>
		public UPIRESPONSETYPE ProcessRequest(string request, ref string syncResponse)
		{
			if (m_ProcessRequestDelegate != null)
			{
				return m_ProcessRequestDelegate(request, ref syncResponse);
			}
			// syncResponse is left as the caller passed it on this path.
			return default(UPIRESPONSETYPE);
		}

		public void ShutDown()
		{
			if (m_ShutDownDelegate != null)
			{
				m_ShutDownDelegate();
			}
		}

		/// <summary>
		/// Instances can be created only within this assembly.
		/// </summary>
		internal IUPIClient_SinkHelper()
		{
			m_dwCookie = 0;
			m_GetVersionDelegate = null;
			m_GetPluginNameDelegate = null;
			m_InitDelegate = null;
			m_ConfigureDelegate = null;
			m_ProcessRequestDelegate = null;
			m_ShutDownDelegate = null;
		}
	}
}
