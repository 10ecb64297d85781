namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// Allows an application with administrative roles to be notified of an
    /// action/message issued by the remote CommandCenter device
    /// (registry string HKLM\Software\...\CommandCenter\Plugins\[Owner-assigned command center name], 
    /// value "CommandCenterAgentImplementation", type REG_SZ).  De-serialization errors will
    /// cause the entire plugin to be ignored (except on device reboot, at which time 
    /// it MUST be registered successfully before processing starts).  Logic here does not have to
    /// be multi-threaded (it is inherently single threaded).  Deadlocks and serious errors in code MUST
    /// be handled by the application in question.  The base application MUST handle cleanup (unsubscribing
    /// from events, saving any relevant state of in-progress processes).
    /// </summary>
    internal interface ICommandCenterPlugin
    {
        /// <summary>
        /// Called on plugin load with passed-in agent object (cannot be null) to get generic
        /// information about the installation state. OnInitialize and OnShutdown are ONLY called from the same thread.
        /// </summary>
        void OnInitialize(ICommandCenterAgent agent);

        /// <summary>
        /// Called on plugin shutdown.
        /// </summary>
        void OnShutdown();
    }
}
