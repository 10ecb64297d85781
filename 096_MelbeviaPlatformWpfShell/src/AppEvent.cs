/*
 * Base event holding an integer id and a string parameter; the status-change and close events
 * below derive from it.
 */
namespace Melbevia.Platform.WpfShell
{
  public class AppEvent
  {
    private int m_EventId;
    private string m_StringParameter;
    
    public AppEvent()
    {
    }
    
    public virtual int EventId
    {
      get { return m_EventId; }
      set { m_EventId = value; }
    }
    
    public virtual string StringParameter
    {
      get
      {
        // A null value, whether never set or assigned, is replaced by an empty string and cached.
        if (m_StringParameter == null)
        {
          m_StringParameter = string.Empty;
        }
        
        return m_StringParameter;
      }
      set { m_StringParameter = value; }
    }
  }
}
