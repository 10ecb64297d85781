using System;

namespace Aloha.Platform.NetworkFileSystem
{
    /// <summary>
    /// This interface is the first parameter to ICommandCenterPlugin.OnInitialize.  The 
    /// plugin can use this object to gather information about the installation and send 
    /// messages to other apps/devices installed on the device or LAN.
    /// </summary>
    internal interface ICommandCenterAgent
    {
        /// <summary>
        /// Returns the store id (required for all communication messages to remote apps).
        /// </summary>
        string GetStoreId();

        /// <summary>
        /// Returns the last time the device in question connect to CC2.  May return null (health object does not exist, serialization failure, etc).
        /// </summary>
        DateTime? GetLastConnectTime();

        /// <summary>
        /// Allows a plugin to send a message to an AppServerApi (CC2) implementation.  The applicationName MUST belong to 
        /// an approved application or you'll get a null return value back.
        /// </summary>
        string SendAppServerRequest(string applicationName, string request);
    }
}
