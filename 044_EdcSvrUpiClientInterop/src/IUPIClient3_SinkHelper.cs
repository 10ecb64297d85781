/*
 * Implements IUPIClient3 by forwarding each interface call to a matching public delegate field
 * that outside code assigns. A method whose delegate is null does nothing, or returns a default:
 * null for strings, false for bools, 0 for ints, and the zero value of UPIRESPONSETYPE. Because
 * the fields are public and checked on every call, handlers can be attached or removed at any
 * time. m_dwCookie is only stored here and starts at zero.
 */
using System.Runtime.InteropServices;

namespace EdcSvr.UpiClient.Interop
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach this object only through the interfaces it
    /// implements, not through a generated class interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IUPIClient3_SinkHelper : IUPIClient3
    {
        /// <summary>
        /// Each handler field is optional; a null field makes its method fall back to the default
        /// shown in that method.
        /// </summary>
        public IUPIClient3_GetVersionEventHandler m_GetVersionDelegate;

        public IUPIClient3_GetPluginNameEventHandler m_GetPluginNameDelegate;

        public IUPIClient3_InitEventHandler m_InitDelegate;

        public IUPIClient3_ConfigureEventHandler m_ConfigureDelegate;

        public IUPIClient3_ProcessRequestEventHandler m_ProcessRequestDelegate;

        public IUPIClient3_ShutDownEventHandler m_ShutDownDelegate;

        public IUPIClient3_IsCardTypeSupportedEventHandler m_IsCardTypeSupportedDelegate;

        public IUPIClient3_GetSettlementProcessorIDEventHandler m_GetSettlementProcessorIDDelegate;

        public IUPIClient3_ConfigureWithIndexEventHandler m_ConfigureWithIndexDelegate;

        public IUPIClient3_IsRealtimeReversalRequiredEventHandler m_IsRealtimeReversalRequiredDelegate;

        /// <summary>
        /// No method in this class reads or changes the cookie after the constructor sets it to
        /// zero.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The internal constructor limits creation to this assembly; the explicit nulls only
        /// restate the field defaults.
        /// </summary>
        internal IUPIClient3_SinkHelper()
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
        }

        public string GetVersion()
        {
            if (m_GetVersionDelegate != null)
            {
                return m_GetVersionDelegate();
            }
            // A caller cannot tell a missing handler from a handler that returned null.
            return default(string);
        }

        public string GetPluginName()
        {
            if (m_GetPluginNameDelegate != null)
            {
                return m_GetPluginNameDelegate();
            }
            return default(string);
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

        public UPIRESPONSETYPE ProcessRequest(string request, ref string syncResponse)
        {
            // syncResponse is passed by ref so the handler can replace the caller's string; with no handler
            // it is left unchanged.
            if (m_ProcessRequestDelegate != null)
            {
                return m_ProcessRequestDelegate(request, ref syncResponse);
            }
            // default(UPIRESPONSETYPE) is whatever enum member has the value 0.
            return default(UPIRESPONSETYPE);
        }

        public void ShutDown()
        {
            if (m_ShutDownDelegate != null)
            {
                m_ShutDownDelegate();
            }
        }

        public bool IsCardTypeSupported(int nCardType)
        {
            if (m_IsCardTypeSupportedDelegate != null)
            {
                return m_IsCardTypeSupportedDelegate(nCardType);
            }
            // With no handler, every card type is reported as unsupported.
            return false;
        }

        public int GetSettlementProcessorID(int processorindex)
        {
            if (m_GetSettlementProcessorIDDelegate != null)
            {
                return m_GetSettlementProcessorIDDelegate(processorindex);
            }
            // A result of 0 here is indistinguishable from a handler that returned 0 for that
            // index.
            return 0;
        }

        public void ConfigureWithIndex(int nIndex)
        {
            if (m_ConfigureWithIndexDelegate != null)
            {
                m_ConfigureWithIndexDelegate(nIndex);
            }
        }

        public bool IsRealtimeReversalRequired(int nCardType, int processorindex)
        {
            if (m_IsRealtimeReversalRequiredDelegate != null)
            {
                return m_IsRealtimeReversalRequiredDelegate(nCardType, processorindex);
            }
            // With no handler, for example for card type 3 and processor index 1, no realtime
            // reversal is requested.
            return false;
        }
    }
}
