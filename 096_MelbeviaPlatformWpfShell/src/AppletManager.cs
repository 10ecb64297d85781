namespace Melbevia.Platform.WpfShell
{
  using System.Collections;

  using Melbevia.Platform.Configuration;

  /// <summary>
  /// The default applet manager.  Applet managers provide
  /// a common interface for accessing and managing the applet collection.  This 
  /// interface currently only supports read-only functionality.
  /// </summary>
  public class AppletManager : IConfigurable, IAppletManager
  {
    /// <summary>
    /// Keyed by applet alias; the configurators add entries only for aliases not already present.
    /// </summary>
    private IDictionary m_Applets = new Hashtable();

    #region public IDictionary Applets
    /// <summary>
    /// The collection containing the applets.
    /// </summary>
    /// <value>See <see cref="Melbevia.Platform.WpfShell.IAppletManager.Applets"/>.</value>
    public IDictionary Applets
    {
      get { return m_Applets; }
    }
    #endregion
    
    public static readonly AppletManager Instance = new AppletManager();

    #region private AppletManager()
    /// <summary>
    /// Private so that Instance is the only manager.
    /// </summary>
    private AppletManager()
    {
    }
    #endregion
  }
}
