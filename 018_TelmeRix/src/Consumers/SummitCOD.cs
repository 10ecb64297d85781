/*
 * Drives an order display over a socket by sending the whole current check as a JSON order after
 * every change. Each check ID has its own entry tree and its own counter for order IDs. The add,
 * delete and update handlers change the tree and resend it, while finish and cancel send a final
 * order and then forget the check. Each send waits for a JSON reply and judges it a success only
 * when its type is ACK. Starting an order first sends a claim-control order for this display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using TelteBex;
using TelmeRix.Consumers.Utils;
using TelmeRix.Data;
using TelmeRix.Consumers;

namespace TelmeRix.Consumers
{
    public class SummitCOD : SocketConsumer
    {        

        // MEMBER VARIABLES
        private Dictionary<int, CheckTree> _checkTrees;
        /// <summary>
        /// Last order ID sent for each check; it is removed together with the tree, so a reused
        /// check ID starts again at 1.
        /// </summary>
        private Dictionary<int, int> _codOrderIdTracker;
        /// <summary>
        /// Result of the most recent claim, set in HandleStartOrder.
        /// </summary>
        private bool ControlClaimed = false;
        private int _displayBoardId;
        /// <summary>
        /// {0} is filled with the display ID, giving for example "ClaimControl 3".
        /// </summary>
        const string ORDER_TYPE_CLAIM_CONTROL = "ClaimControl {0}";
        const string ORDER_TYPE_COD_ORDER = "CODOrder";
        const string ORDER_TYPE_END_ORDER = "OrderEnd";
        /// <summary>
        /// Name of the custom log channel that the WriteCustom call in SendMessage writes to.
        /// </summary>
        const string customDebout = "SUMMITCOD";


        public SummitCOD(
            int displayId,
            int termId,
            IDisplayBoardRouter router,
            ITerminalStatusMonitor terminalMonitor,
            IStorageHelper storageHelper,
            ISafeTCPClient client,
            ILogWriter debout)
            : base(displayId, termId, router, terminalMonitor, storageHelper, client, debout)
        {
            _debout.WriteFunctionStart("SummitCOD(ctor)", displayId, termId);
            _displayBoardId = displayId;
            _checkTrees = new Dictionary<int, CheckTree>();
            _codOrderIdTracker = new Dictionary<int, int>();

            // The constructor only reports whether the custom channel is on and how to change it.
            bool customDeboutOn = debout.IsCustomDeboutOn(customDebout);
            debout.Write("SummitCOD custom debout is {0}",
                customDeboutOn ? "ON" : "OFF");
            debout.Write("To change this setting, add or remove {0} to the AtgDeboutConfig.CustomDebouts section of AlohaTransactionGateway.cfg", customDebout);

            _debout.WriteFunctionEnd("SummitCOD(ctor)");
        }


        /// <summary>
        /// Creates an empty tree the first time a check ID is seen, so add, delete and update still
        /// have a tree to work on without a prior start order.
        /// </summary>
        private CheckTree GetCheckTree(int checkId)
        {
            if (!_checkTrees.ContainsKey(checkId))
            {
                _checkTrees.Add(checkId, new CheckTree());
            }

            return _checkTrees[checkId];
        }


        /// <summary>
        /// Starts each check at 0 and returns the incremented value, so the first order for a check
        /// gets 1 and the next gets 2. The claim-control order uses 0 and never touches this
        /// counter.
        /// </summary>
        private int GetNextCODOrderID(int checkId)
        {
            if (!_codOrderIdTracker.ContainsKey(checkId))
            {
                _codOrderIdTracker.Add(checkId, 0);
            }

            return _codOrderIdTracker[checkId] += 1;
        }


        /// <summary>
        /// Serializes the order, sends it, and returns the result of SendToClient, which is given
        /// the lambda below to judge the reply. Inside the lambda, a null stream, a stream that
        /// closes early, any read or parse exception, or a non-ACK type all give false. Exceptions
        /// outside it, such as from serialization or the send call itself, are logged and rethrown.
        /// </summary>
        private bool SendMessage(CODOrder order)
        {
            _debout.WriteFunctionStart(LogLevel.INFO, "SendMessage", order);

            try
            {
                byte[] bytes = order.GetBytes();
                return Client.SendToClient(bytes, stream =>
                    {
                        if (stream == null)
                        {
                            return false;
                        }

                        try
                        {
                            _debout.Write("successEvaluator \\ stream is not null, reading bytes");

                            var sb = new StringBuilder();
                            // Reads in 256-byte chunks until the braces balance, because a single
                            // Read may return only part of the reply.
                            while (!ContainsCompleteJsonMessage(sb))
                            {
                                byte[] responseBuffer = new byte[256];
                                int bytesRead = stream.Read(responseBuffer, 0, responseBuffer.Length);
                                // Zero bytes means the peer closed the connection, so a reply
                                // still missing its closing brace counts as failure.
                                if (bytesRead == 0)
                                {
                                    _debout.Write("successEvaluator \\ stream closed before a complete response was received");
                                    return false;
                                }
                                sb.Append(Encoding.ASCII.GetString(responseBuffer, 0, bytesRead));
                                _debout.Write("successEvaluator \\ {0} bytes read", bytesRead);
                                _debout.WriteCustom(customDebout, string.Format("Bytes Received so far: {0}", sb.ToString()));
                            }

                            string responseString = sb.ToString();
                            _debout.Write("successEvaluator \\ Response string is: " + responseString);

                            // The reply must match CODAcknowledgement; a Type text that names no
                            // AcknowledgementType value makes deserialization throw, and the catch
                            // below then returns false.
                            CODAcknowledgement response = JsonConvert.DeserializeObject<CODAcknowledgement>(responseString);
                            if (response.Type != AcknowledgementType.ACK)
                            {
                                _debout.Write("successEvaluator \\ Response is NAK");
                            }
                            else
                            {
                                _debout.Write("successEvaluator \\ Response is ACK");
                            }
                            return response.Type == AcknowledgementType.ACK;
                        }
                        catch (Exception exception)
                        {
                            _debout.WriteException("Error reading from network stream", exception);
                            return false;
                        }
                    });
            }
            catch (Exception ex)
            {
                _debout.WriteException("SendMessage", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd(LogLevel.INFO, "SendMessage");
            }
        }

        /// <summary>
        /// Counts braces across the whole buffer and reports complete once there is at least one
        /// '{' and an equal number of '}'. A buffer holding {"Type":"ACK" (one open, none closed)
        /// keeps reading, and the closing brace completes it.
        /// </summary>
        private bool ContainsCompleteJsonMessage(StringBuilder sb)
        {
            string json = sb.ToString();
            int openCurlyBraceCount = json.Count(x => x == '{');
            int closeCurlyBraceCount = json.Count(x => x == '}');
            return openCurlyBraceCount > 0 && openCurlyBraceCount == closeCurlyBraceCount;
        }

        /// <summary>
        /// The tree is updated before the order is built, so the order carries the added entry
        /// together with everything already on the check. A NAK is not reported to the caller; only
        /// exceptions propagate, after logging.
        /// </summary>
        protected override void HandleAddItem(int displayId, AddItemDto addItemDto)
        {
            try
            {
                _debout.WriteFunctionStart(LogLevel.INFO, "HandleAddItem", displayId, addItemDto);
                CheckTree currentTree = GetCheckTree(addItemDto.CheckId);
                currentTree.Add(addItemDto.Entry);
                CODOrder order = new CODOrder(GetNextCODOrderID(addItemDto.CheckId), ORDER_TYPE_COD_ORDER, addItemDto, currentTree);

                SendMessage(order);
            }
            catch (Exception ex)
            {
                _debout.WriteException("HandleAddItem", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd("HandleAddItem");
            }
        }

        /// <summary>
        /// Check IDs with no tree are ignored. Otherwise the tree is emptied, so the OrderEnd
        /// message carries no entries, and then the check's tree and counter are dropped. The order
        /// has already copied its entries, so dropping them before sending does not change what is
        /// sent.
        /// </summary>
        protected override void HandleCancelOrder(int displayId, CancelOrderDto cancelOrderDto)
        {
            try
            {
                _debout.WriteFunctionStart(LogLevel.INFO, "HandleCancelOrder", displayId, cancelOrderDto);
                if (_checkTrees.ContainsKey(cancelOrderDto.CheckId))
                {
                    CheckTree currentTree = GetCheckTree(cancelOrderDto.CheckId);
                    currentTree.Children.Clear();
                    CODOrder order = new CODOrder(GetNextCODOrderID(cancelOrderDto.CheckId), ORDER_TYPE_END_ORDER, cancelOrderDto, currentTree);
                    _checkTrees.Remove(cancelOrderDto.CheckId);
                    _codOrderIdTracker.Remove(cancelOrderDto.CheckId);
                    SendMessage(order);
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("HandleCancelOrder", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd("HandleCancelOrder");
            }
        }

        /// <summary>
        /// Same flow as HandleAddItem, with the entry removed from the tree; the full remaining
        /// check is sent.
        /// </summary>
        protected override void HandleDeleteItem(int displayId, DeleteItemDto deleteItemDto)
        {
            try
            {
                _debout.WriteFunctionStart(LogLevel.INFO, "HandleDeleteItem", displayId, deleteItemDto);
                CheckTree currentTree = GetCheckTree(deleteItemDto.CheckId);
                currentTree.Delete(deleteItemDto.Entry);
                CODOrder order = new CODOrder(GetNextCODOrderID(deleteItemDto.CheckId), ORDER_TYPE_COD_ORDER, deleteItemDto, currentTree);

                SendMessage(order);
            }
            catch (Exception ex)
            {
                _debout.WriteException("HandleDeleteItem", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd("HandleDeleteItem");
            }
        }

        /// <summary>
        /// Like HandleCancelOrder but keeps the entries, so the OrderEnd message shows the final
        /// check. Totals are included only when the finish message is a tax-total message.
        /// </summary>
        protected override void HandleFinishOrder(int displayId, FinishOrderDto finishOrderDto)
        {
            try
            {
                _debout.WriteFunctionStart(LogLevel.INFO, "HandleFinishOrder", displayId, finishOrderDto);
                if (_checkTrees.ContainsKey(finishOrderDto.CheckId))
                {
                    CheckTree currentTree = GetCheckTree(finishOrderDto.CheckId);
                    CODOrder order = new CODOrder(GetNextCODOrderID(finishOrderDto.CheckId), ORDER_TYPE_END_ORDER, finishOrderDto, currentTree);
                    _checkTrees.Remove(finishOrderDto.CheckId);
                    _codOrderIdTracker.Remove(finishOrderDto.CheckId);
                    SendMessage(order);
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("HandleFinishOrder", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd("HandleFinishOrder");
            }
        }

        /// <summary>
        /// Claims control first; the start order is sent whatever the claim returned, and
        /// ControlClaimed only records that result.
        /// </summary>
        protected override void HandleStartOrder(int displayId, StartOrderDto startOrderDto)
        {
            try
            {
                _debout.WriteFunctionStart(LogLevel.INFO, "HandleStartOrder", displayId, startOrderDto);
                _debout.Write("Claiming control ...", displayId);
                ControlClaimed = ClaimControl(displayId);
                _debout.Write("Claim control result {0}", ControlClaimed);
                CheckTree currentTree = GetCheckTree(startOrderDto.CheckId);
                // A check seen for the first time gets a fresh tree from GetCheckTree, and the
                // order sent reflects that tree as it stands.
                CODOrder order = new CODOrder(GetNextCODOrderID(startOrderDto.CheckId), ORDER_TYPE_COD_ORDER, startOrderDto, currentTree);

                if (!SendMessage(order))
                {
                    _debout.Write("Start order command failed");
                }
                else
                {
                    _debout.Write("Start order command was successful.");
                }
            }
            catch (Exception ex)
            {
                _debout.WriteException("HandleStartOrder", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd("HandleStartOrder");
            }
        }

        /// <summary>
        /// Replaces the original entry with the changed one in the tree, then sends the whole check
        /// as HandleAddItem does.
        /// </summary>
        protected override void HandleUpdateItem(int displayId, UpdateItemDto updateItemDto)
        {
            try
            {
                _debout.WriteFunctionStart(LogLevel.INFO, "HandleUpdateItem", displayId, updateItemDto);
                CheckTree currentTree = GetCheckTree(updateItemDto.CheckId);
                currentTree.Modify(updateItemDto.OriginalEntry, updateItemDto.ChangedEntry);
                CODOrder order = new CODOrder(GetNextCODOrderID(updateItemDto.CheckId), ORDER_TYPE_COD_ORDER, updateItemDto, currentTree);

                SendMessage(order);
            }
            catch (Exception ex)
            {
                _debout.WriteException("HandleUpdateItem", ex);
                throw;
            }
            finally
            {
                _debout.WriteFunctionEnd("HandleUpdateItem");
            }
        }


        /// <summary>
        /// Accepts only messages routed to the display ID this consumer was built with.
        /// </summary>
        protected override bool CanHandleMessage(RoutedMessageEventArgs msg)
        {
            if (msg.DisplayBoardId != _displayBoardId)
                return false;

            return true;
        }


        /// <summary>
        /// Order ID 0 with no message and no tree, so OrderID is empty and the item list writes no
        /// entries.
        /// </summary>
        private CODOrder GetClaimCODMessage(int displayId)
        {
            const int CLAIM_CONTROL_ORDER_ID = 0;
            var order = new CODOrder(
                CLAIM_CONTROL_ORDER_ID,
                string.Format(ORDER_TYPE_CLAIM_CONTROL, displayId),
                null,
                null
                );
            return order;
        }


        /// <summary>
        /// Returns whatever SendMessage reports for the claim order, so an exception during the
        /// send propagates to HandleStartOrder.
        /// </summary>
        private bool ClaimControl(int displayId)
        {
            return SendMessage(GetClaimCODMessage(displayId));
        }
    }
}
