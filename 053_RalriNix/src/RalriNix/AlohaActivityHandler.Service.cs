using System;

namespace RalriNix
{
    /// <summary>
    /// The FOH side of the link RalriNix.exe calls with a CHECKID: the activity handler publishes
    /// Service on the "RalriNixExe" IPC channel, and a Tender request is handed to the handler's
    /// tender routine.
    /// </summary>
    public partial class AlohaActivityHandler
    {
        public class Service : MarshalByRefObject
        {
            /// <summary>The handler's tender routine; set by the handler when it publishes the service.</summary>
            public static Action<int> TenderCheck;

            /// <summary>Tenders the check; with no handler behind the service, nothing is tendered.</summary>
            public void Tender(int checkId)
            {
                Action<int> tender = TenderCheck;
                if (tender != null)
                {
                    tender(checkId);
                }
            }
        }
    }
}
