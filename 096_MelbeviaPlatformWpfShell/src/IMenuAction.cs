namespace Melbevia.Platform.WpfShell
{
    /// <summary>
    /// IMenuAction defines what happens when a menu
    /// item is clicked.
    /// </summary>
    public interface IMenuAction
    {
        /// <summary>
        /// The sender is the control that raised the click; the shell lets the action open or close
        /// applets.
        /// </summary>
        void Invoke(object sender, IShell shell);
    }
}
