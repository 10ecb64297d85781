/*
 * Declares a parameterless change delegate and a read-only connection contract: type, online
 * status, name and handler id.
 */
using System;

namespace TalbeZo.Connections
{
    public delegate void ConnectionChangedDelegate();

    public interface IConnectionBase
    {
        Type ConnectionType { get; }

        bool IsOnline { get; }

        string Name { get; }

        string HandlerId { get; }
    }
}
