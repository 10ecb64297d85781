/*
 * Holds a log writer, terminal operations and a loyalty server API supplied by the caller, and
 * calls FetchVersion once during construction.
 */
using AlohaFOHLib;
using TelteBex;
using AtgConnect;
using SyveTix;
using SybeDorEnterpriseLoyaltyClient;

namespace LoyaltyTerminalSupport
{
    internal class LoyaltyTerminalConnector
    {
        /// <summary>
        /// Stores the three dependencies before calling FetchVersion, so that method can use them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyTerminalConnector(ILogWriter log, ITerminalOps terminalOps, Fenvivia.Ixtafen.Loyalty.Server.Api.ILoyaltyApi api)
        {
            m_log = log;
            m_terminalOps = terminalOps;
            m_api = api;

            FetchVersion();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void FetchVersion()
        {
        }

        ILogWriter m_log;
        ITerminalOps m_terminalOps;
        Fenvivia.Ixtafen.Loyalty.Server.Api.ILoyaltyApi m_api;
    };
}
