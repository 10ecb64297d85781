/*
 * A formatted consumer that translates commands with MireViaFormatter. It passes ACK to the client
 * with every record and returns the client's result, so a failed start triggers the
 * cancel-and-retry path.
 */
using TelteBex;
using TelmeRix.Consumers.Utils;
using TelmeRix.Data;

namespace TelmeRix.Consumers
{
    public class MireVia : FormattedMessageConsumer
    {
        public MireVia(int displayId, int termId, IDisplayBoardRouter router, ITerminalStatusMonitor terminalMonitor, IStorageHelper storageHelper, ISafeTCPClient client, ILogWriter debout, bool enableConsolidation = false)
            : base(displayId, termId, router, terminalMonitor, storageHelper, client, debout, new MireViaFormatter(debout.ProvidePrefixWriter("Format")), enableConsolidation)
        {
            _debout.WriteFunctionStart("MireVia(ctor)", displayId, termId);
            _debout.WriteFunctionEnd("MireVia(ctor)");
        }

        protected override bool SendRecord(byte[] record)
        {
            return Client.SendToClient(record, ACK);
        }
    }
}
