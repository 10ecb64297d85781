/*
 * Holds the state kept for one applet instance: the applet, its moniker and alias, whether it is
 * being shown for the first time, and a modal result. IsFirstTime starts true and ModalResult
 * starts null.
 */
namespace Melbevia.Platform.WpfShell
{
  public class AppletContext : IAppletContext
  {
    private IApplet m_Applet;
    private AppFormMoniker m_AppFormMoniker;
    private string m_AliasName;
    private bool m_IsFirstTime;
    /// <summary>
    /// Nullable so that "no result set" stays distinct from true and false.
    /// </summary>
    private bool? m_ModalResult;
    
    public AppletContext()
    {
      m_IsFirstTime = true;
      m_ModalResult = null;
    }
    
    public IApplet Applet
    {
      get{return m_Applet;}
      set{m_Applet = value;}
    }
    
    public AppFormMoniker Moniker
    {
      get{return m_AppFormMoniker;}
      set{m_AppFormMoniker = value;}
    }
    
    public string AliasName
    {
      get { return m_AliasName; }
      set { m_AliasName = value; }
    }
    
    public bool IsFirstTime
    {
      get{return m_IsFirstTime;}
      set{m_IsFirstTime = value;}
    }
    
    public bool? ModalResult
    {
      get
      {
        return m_ModalResult;
      }
      set
      {
        m_ModalResult = value;
      }
    }
  }
}
