/*
 * Defines an applet status-change event, identified by feature id, moniker and change type, and
 * the EventArgs wrapper that carries one to handlers.
 */
namespace Melbevia.Platform.WpfShell
{
  using System;
  
  public class AppletStatusChangeEventArgs : EventArgs
  {
    private AppletStatusChangeEvent m_Event;
    
    /// <summary>
    /// Left null until Event is assigned.
    /// </summary>
    public AppletStatusChangeEventArgs()
    {
      m_Event = null;
    }
    
    public AppletStatusChangeEventArgs(AppletStatusChangeEvent anEvent)
    {
      Event = anEvent;
    }
    
    public AppletStatusChangeEvent Event
    {
      get { return m_Event; }
      set { m_Event = value; }
    }
  }

  public class AppletStatusChangeEvent : AppEvent
  {
    private string m_FeatureId;
    private AppFormMoniker m_Moniker;
    private AppletStatusChangeType m_ChangeType;
    
    public AppletStatusChangeEvent()
    {
      m_FeatureId = string.Empty;
      m_Moniker = null;
      // A new event reports Unknown, an empty feature id and no moniker until the caller fills
      // them in.
      m_ChangeType = AppletStatusChangeType.Unknown;
    }
   
    public AppFormMoniker Moniker
    {
      get { return m_Moniker; }
      set { m_Moniker = value; }
    }
    
    public string FeatureId
    {
      get { return m_FeatureId; }
      set { m_FeatureId = value; }
    }
    
    public AppletStatusChangeType ChangeType
    {
      get { return m_ChangeType; }
      set { m_ChangeType = value; }
    }
  }
}
