/*
 * A formatted consumer that translates commands with DelphiFormatter. When a transaction that had
 * item changes closes, it follows the change commands with an order-total packet.
 */
using TelteBex;
using TelmeRix.Consumers.Utils;
using TelmeRix.Data;

namespace TelmeRix.Consumers
{
    public class Delphi : FormattedMessageConsumer
    {
        public Delphi(int displayId, int termId, IDisplayBoardRouter router, ITerminalStatusMonitor terminalStatusMonitor, IStorageHelper storageHelper, ISafeTCPClient client, ILogWriter debout, bool enableConsolidation = false)
            : base(displayId, termId, router, terminalStatusMonitor, storageHelper, client, debout, new DelphiFormatter(debout.ProvidePrefixWriter("Format")), enableConsolidation)
        {
            
        }

        protected override void FinishTransaction()
        {
            base.FinishTransaction();
            if(_taxTotalDtoForTransaction != null)
            {
                var packet = DelphiFormatter.GetOrderTotalPacket(_taxTotalDtoForTransaction);
                SendRecord(packet);
            }
        }

        /// <summary>
        /// Sends without waiting for a reply and always reports success, so the cancel-and-retry
        /// path in HandleStartOrder is never taken here.
        /// </summary>
        protected override bool SendRecord(byte[] record)
        {
            Client.SendToClient(record);
            return true;
        }
    }
}
