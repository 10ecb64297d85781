using System;

namespace SybeDorCommon
{
    /// <summary>
    /// Base of every object the back-office host publishes over remoting; clients call Ping to
    /// see that they reach the published instance.
    /// </summary>
    public interface SybeDorServiceBase
    {
        Guid Ping();
    }
}
