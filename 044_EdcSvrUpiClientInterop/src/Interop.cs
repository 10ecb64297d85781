/*
 * Forwards calls made through two interfaces to delegates that other code assigns to public
 * fields. Each sink method checks its delegate field and, if it is set, invokes it with the same
 * arguments and returns its result. If the field is null, the method does nothing or returns a
 * fixed default. Each sink also carries an integer cookie field that its constructor sets to zero.
 * The constructors are internal, so only code in this assembly can create the sinks, but any code
 * can set their delegates.
 */
namespace EdcSvr.UpiClient.Interop
{
  using System.Resources;
  using System.Runtime.InteropServices;
  using Microsoft.Win32;

  [TypeLibType(TypeLibTypeFlags.FHidden)]
  [ClassInterface(ClassInterfaceType.None)]
  public sealed class IEdcSettleInfo_SinkHelper : IEdcSettleInfo
  {
    /// <summary>
    /// While this is null, ISettleInfo returns without doing anything.
    /// </summary>
    public IEdcSettleInfo_ISettleInfoEventHandler m_ISettleInfoDelegate;
    public int m_dwCookie;

    public void ISettleInfo()
    {
      if(m_ISettleInfoDelegate != null)
        m_ISettleInfoDelegate();
    }

    internal IEdcSettleInfo_SinkHelper()
    {
      m_dwCookie = 0;
      m_ISettleInfoDelegate = null;
    }
  }

  [TypeLibType(TypeLibTypeFlags.FHidden)]
  [ClassInterface(ClassInterfaceType.None)]
  public sealed class IUPIClient2_SinkHelper : IUPIClient2
  {
    /// <summary>
    /// Each delegate backs the interface method with the same stem. A null delegate makes its
    /// method return null, false, 0 or the default value, or simply return for void methods.
    /// </summary>
    public IUPIClient2_GetVersionEventHandler m_GetVersionDelegate;
    public IUPIClient2_GetPluginNameEventHandler m_GetPluginNameDelegate;
    public IUPIClient2_InitEventHandler m_InitDelegate;
    public IUPIClient2_ConfigureEventHandler m_ConfigureDelegate;
    public IUPIClient2_ProcessRequestEventHandler m_ProcessRequestDelegate;
    public IUPIClient2_ShutDownEventHandler m_ShutDownDelegate;
    public IUPIClient2_IsCardTypeSupportedEventHandler m_IsCardTypeSupportedDelegate;
    public IUPIClient2_GetSettlementProcessorIDEventHandler m_GetSettlementProcessorIDDelegate;
    public IUPIClient2_ConfigureWithIndexEventHandler m_ConfigureWithIndexDelegate;
    public int m_dwCookie;

    public string GetVersion()
    {
if(m_GetVersionDelegate != null)
return m_GetVersionDelegate();
return null;
    }
    public string GetPluginName()
    {
if(m_GetPluginNameDelegate != null)
return m_GetPluginNameDelegate();
return null;
    }
    public void Init(EdcSvr.UpiClient.Interop.EdcUPI callback)
    {
      if(m_InitDelegate != null)
        m_InitDelegate(callback);
    }
    public void Configure()
    {
      if(m_ConfigureDelegate != null)
        m_ConfigureDelegate();
    }
    public EdcSvr.UpiClient.Interop.UPIRESPONSETYPE ProcessRequest(string request, ref string syncResponse)
    {
      // syncResponse is passed by ref, so the handler's changes reach the caller; with no handler syncResponse is
      // left unchanged.
      if(m_ProcessRequestDelegate != null)
return m_ProcessRequestDelegate(request, ref syncResponse);
// With no handler the caller gets the default value of UPIRESPONSETYPE.
UPIRESPONSETYPE ret = default(UPIRESPONSETYPE);
return ret;
    }
    public void ShutDown()
    {
      if(m_ShutDownDelegate != null)
        m_ShutDownDelegate();
    }
    public bool IsCardTypeSupported(int nCardType)
    {
if(m_IsCardTypeSupportedDelegate != null)
return m_IsCardTypeSupportedDelegate(nCardType);
// With no handler every card type is reported as unsupported.
return false;
    }
    public int GetSettlementProcessorID(int processorindex)
    {
if(m_GetSettlementProcessorIDDelegate != null)
return m_GetSettlementProcessorIDDelegate(processorindex);
// With no handler the processor ID is 0 for any processorindex.
return 0;
    }
    public void ConfigureWithIndex(int nIndex)
    {
      if(m_ConfigureWithIndexDelegate != null)
        m_ConfigureWithIndexDelegate(nIndex);
    }

    internal IUPIClient2_SinkHelper()
    {
      // The cookie starts at zero and nothing in these classes changes it; code outside them can
      // set it through the public field.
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
    }
  }
}
