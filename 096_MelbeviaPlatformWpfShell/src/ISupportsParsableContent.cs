using System.Windows.Controls;


namespace Melbevia.Platform.WpfShell
{
    /// <summary>
    /// Summary description for ISupportsParsableContent.
    /// </summary>
    public interface ISupportsParsableContent
    {
        /// <summary>
        /// Main applet container
        /// </summary>
        Panel ContentContainer { get; }
    }
}
