/*
 * Defines a close event that adds nothing to AppEvent's id and string parameter, and an EventArgs
 * wrapper whose Event stays null unless one is supplied.
 */
namespace Melbevia.Platform.WpfShell
{
  using System;

  public class ApplicationCloseEventArgs : EventArgs
  {
    private ApplicationCloseEvent m_Event;
    
    public ApplicationCloseEventArgs()
    {
      m_Event = null;
    }
    
    public ApplicationCloseEventArgs(ApplicationCloseEvent anEvent)
    {
      Event = anEvent;
    }
    
    public ApplicationCloseEvent Event
    {
      get { return m_Event; }
      set { m_Event = value; }
    }
  }

  public class ApplicationCloseEvent : AppEvent
  {
    public ApplicationCloseEvent()
    {
    }
  }
}
