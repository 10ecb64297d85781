/*
 * Adapts two COM interfaces, IEdcStatus and IUPIClient4, to .NET delegates. Each interface method
 * on a sink helper checks the public delegate field that matches it. If a delegate is assigned,
 * the method calls it with the same arguments and passes its result back. If none is assigned, a
 * void method does nothing and a method with a result returns a fixed fallback: null for strings,
 * false for flags, 0 for the processor ID, and the default enum value for ProcessRequest. The
 * constructors are internal, so only code in this assembly creates a helper; it then fills in the
 * handler fields, which start null.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace EdcSvr.UpiClient.Interop
{
	#region "IEdcStatus_SinkHelper object/interface"

	/// <summary>
	/// FHidden hides this type from type-library browsers. ClassInterfaceType.None stops a class
	/// interface from being generated, so COM callers reach the object only through IEdcStatus.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class IEdcStatus_SinkHelper : IEdcStatus
	{
        /// <summary>
        /// Each field backs the interface method with the matching name. The fields are public so
        /// the creating code can attach or replace a handler, and a null field turns that method
        /// into a no-op.
        /// </summary>
        public IEdcStatus_IStatusEventHandler m_IStatusDelegate;
        public IEdcStatus_IStatusPosEventHandler m_IStatusPosDelegate;
        public IEdcStatus_IDisplayEventHandler m_IDisplayDelegate;
        public IEdcStatus_ISevereErrorEventHandler m_ISevereErrorDelegate;
        public IEdcStatus_IServerShutdownWarnEventHandler m_IServerShutdownWarnDelegate;
        public IEdcStatus_IClientLoginStatusEventHandler m_IClientLoginStatusDelegate;


		public int m_dwCookie;

		public void IStatus()
		{
            if (m_IStatusDelegate != null)
            {
                m_IStatusDelegate();
            }
		}

		public void IStatusPos()
		{
            if (m_IStatusPosDelegate != null)
            {
                m_IStatusPosDelegate();
            }
		}

		public void IDisplay()
		{
            if (m_IDisplayDelegate != null)
            {
                m_IDisplayDelegate();
            }
		}

		/// <summary>
		/// The error code from the COM caller is passed through unchanged, and this class gives it
		/// no meaning.
		/// </summary>
		public void ISevereError(int nError)
		{
            if (m_ISevereErrorDelegate != null)
            {
                m_ISevereErrorDelegate(nError);
            }
		}

		public void IServerShutdownWarn()
		{
            if (m_IServerShutdownWarnDelegate != null)
            {
                m_IServerShutdownWarnDelegate();
            }
		}

		/// <summary>
		/// The client count is forwarded exactly as received, with no range check.
		/// </summary>
		public void IClientLoginStatus(int nConnectedClients)
		{
            if (m_IClientLoginStatusDelegate != null)
            {
                m_IClientLoginStatusDelegate(nConnectedClients);
            }
		}


		#region "Constructor"

		/// <summary>
		/// Every field is cleared explicitly, which matches the runtime's own zero-initialisation.
		/// A new helper therefore answers every callback with its no-handler behaviour until
		/// handlers are assigned.
		/// </summary>
		internal IEdcStatus_SinkHelper()
		{
			m_dwCookie = 0;
            m_IStatusDelegate = null;
            m_IStatusPosDelegate = null;
            m_IDisplayDelegate = null;
            m_ISevereErrorDelegate = null;
            m_IServerShutdownWarnDelegate = null;
            m_IClientLoginStatusDelegate = null;
        }

		#endregion

	}
	#endregion

	#region "IUPIClient4_SinkHelper object/interface"

	/// <summary>
	/// Uses the same attributes and delegate pattern as IEdcStatus_SinkHelper, but most IUPIClient4
	/// methods return a value, so each one needs a fallback for when its handler is missing.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class IUPIClient4_SinkHelper : IUPIClient4
	{
        public IUPIClient4_GetVersionEventHandler m_GetVersionDelegate;
        public IUPIClient4_GetPluginNameEventHandler m_GetPluginNameDelegate;
        public IUPIClient4_InitEventHandler m_InitDelegate;
        public IUPIClient4_ConfigureEventHandler m_ConfigureDelegate;
        public IUPIClient4_ProcessRequestEventHandler m_ProcessRequestDelegate;
        public IUPIClient4_ShutDownEventHandler m_ShutDownDelegate;
        public IUPIClient4_IsCardTypeSupportedEventHandler m_IsCardTypeSupportedDelegate;
        public IUPIClient4_GetSettlementProcessorIDEventHandler m_GetSettlementProcessorIDDelegate;
        public IUPIClient4_ConfigureWithIndexEventHandler m_ConfigureWithIndexDelegate;
        public IUPIClient4_IsRealtimeReversalRequiredEventHandler m_IsRealtimeReversalRequiredDelegate;
        public IUPIClient4_RequiresUniquePosTerminalIdForSettlementEventHandler m_RequiresUniquePosTerminalIdForSettlementDelegate;

		public int m_dwCookie;

		/// <summary>
		/// With no handler the caller gets null, not an empty string.
		/// </summary>
		public string GetVersion()
		{
            if (m_GetVersionDelegate != null)
            {
                return m_GetVersionDelegate();
            }
            else
            {
                return null;
            }
		}

		public string GetPluginName()
		{
            if (m_GetPluginNameDelegate != null)
            {
                return m_GetPluginNameDelegate();
            }
            else
            {
                return null;
            }
		}

		/// <summary>
		/// The EdcUPI callback object is handed to the handler as it is; without a handler it is
		/// dropped and not stored here.
		/// </summary>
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

		public UPIRESPONSETYPE ProcessRequest(string request, ref string syncResponse)
		{
            if (m_ProcessRequestDelegate != null)
            {
                // syncResponse is passed by ref so a value the handler assigns flows back to the COM
                // caller; with no handler it is returned unchanged.
                return m_ProcessRequestDelegate(request,ref syncResponse);
            }
            else
            {
                // default(UPIRESPONSETYPE) is the enum value 0, whatever member name that value
                // carries.
                return default(UPIRESPONSETYPE);
            }
		}

		public void ShutDown()
		{
            if (m_ShutDownDelegate != null)
            {
                m_ShutDownDelegate();
            }
		}

		/// <summary>
		/// With no handler, every card type is reported as unsupported.
		/// </summary>
		public bool IsCardTypeSupported(int nCardType)
		{
            if (m_IsCardTypeSupportedDelegate != null)
            {
                return m_IsCardTypeSupportedDelegate( nCardType);
            }
            else
            {
                return false;
            }
		}

		/// <summary>
		/// The same 0 comes back when no handler exists and when a handler itself answers 0, so a
		/// caller cannot tell these two cases apart.
		/// </summary>
		public int GetSettlementProcessorID(int processorindex)
		{
            if (m_GetSettlementProcessorIDDelegate != null)
            {
                return m_GetSettlementProcessorIDDelegate(processorindex);
            }
            else
            {
                return 0;
            }
		}

		public void ConfigureWithIndex(int nIndex)
		{
            if (m_ConfigureWithIndexDelegate != null)
            {
                m_ConfigureWithIndexDelegate( nIndex);
            }
		}

		/// <summary>
		/// Both arguments go to the handler in the same order; with no handler, no real-time
		/// reversal is reported as required.
		/// </summary>
		public bool IsRealtimeReversalRequired(int nCardType, int processorindex)
		{
            if (m_IsRealtimeReversalRequiredDelegate != null)
            {
                return m_IsRealtimeReversalRequiredDelegate(nCardType, processorindex);
            }
            else
            {
                return false;
            }
		}

		/// <summary>
		/// With no handler, a shared POS terminal ID is treated as acceptable for every processor
		/// index.
		/// </summary>
		public bool RequiresUniquePosTerminalIdForSettlement(int processorindex)
		{
            if (m_RequiresUniquePosTerminalIdForSettlementDelegate != null)
            {
                return m_RequiresUniquePosTerminalIdForSettlementDelegate(processorindex);
            }
            else
            {
                return false;
            }
		}


		#region "Constructor"

		/// <summary>
		/// Clears the cookie and all eleven handler fields, so a fresh helper returns the fallback
		/// values until its delegates are set.
		/// </summary>
		internal IUPIClient4_SinkHelper()
		{
			m_dwCookie = 0;
            m_GetVersionDelegate = null;
            m_GetPluginNameDelegate = null;
            m_InitDelegate = null;
            m_ConfigureDelegate = null;
            m_ProcessRequestDelegate = null;
            m_ShutDownDelegate = null;
            m_IsCardTypeSupportedDelegate = null;
            m_GetSettlementProcessorIDDelegate = null;
            m_ConfigureWithIndexDelegate = null;
            m_IsRealtimeReversalRequiredDelegate = null;
            m_RequiresUniquePosTerminalIdForSettlementDelegate = null;
          }

		#endregion

	}
	#endregion

}
