namespace Melbevia.Platform.WpfShell
{
  /// <summary>
  /// This class provides a very basic implementation of IAppletManagerConfiguration.
  /// </summary>
  public abstract class AppletManagerConfiguration : IAppletManagerConfiguration
  {
    #region public abstract AppletConfig[] GetApplets()
    /// <summary>
    /// Returns a list of provides <see cref="AppletConfig"/> objects.
    /// </summary>
    public abstract AppletConfig[] GetApplets();
    #endregion
  }
}
