/*
 * Runs a background worker that takes display board messages raised by the router and hands them,
 * in arrival order, to a derived class. The router's event handler only enqueues and signals. The
 * worker thread waits for the signal, trims the backlog, asks CanHandleMessage, then calls
 * ProcessMessage. Messages handled before the queue next runs empty form one transaction: the
 * first start or item message calls StartTransaction, and FinishTransaction runs when the queue
 * drains or just before a finish or cancel is handled. Dispose stops the worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TelteBex;
using TelmeRix.Data;

namespace TelmeRix.Consumers
{
    public abstract class BaseConsumer : IDisposable
    {
        protected readonly ILogWriter _debout;

        private readonly IDisplayBoardRouter _router;
        /// <summary>
        /// Signalled by AddMessageToQueue and by Dispose to wake the worker while it is blocked in
        /// LoopThroughMessages.
        /// </summary>
        private readonly AutoResetEvent _messageReceived = new AutoResetEvent(false);
        protected readonly ConcurrentQueue<RoutedMessageEventArgs> _messageQueue = new ConcurrentQueue<RoutedMessageEventArgs>();
        private readonly Thread _consumerThread;
        /// <summary>
        /// Check ids whose StartOrder the worker has processed and whose FinishOrder or CancelOrder
        /// it has not yet processed; TrimMessageQueue uses it to keep end messages for orders
        /// already begun.
        /// </summary>
        private readonly IList<int> _startedCheckIds = new List<int>();
        private bool _shutdownRequested;
        /// <summary>
        /// True between a StartTransaction call and its matching FinishTransaction; read and
        /// written only on the worker thread.
        /// </summary>
        private bool _transactionActive;

        protected BaseConsumer(IDisplayBoardRouter router, ILogWriter debout)
        {
            _router = router;
            _debout = debout;
            // The handler runs on whatever thread raises the event, so it only enqueues and
            // signals, and all processing stays on the worker.
            _router.RoutedMessage += AddMessageToQueue;
            // A background thread, so it does not keep the process alive.
            _consumerThread = new Thread(ProcessThread) { IsBackground = true };
            _consumerThread.Start();
        }

        private void AddMessageToQueue(object sender, RoutedMessageEventArgs args)
        {
            _messageQueue.Enqueue(args);
            _messageReceived.Set();
        }

        public virtual void Dispose()
        {
            _shutdownRequested = true;
            _messageReceived.Set();
            // Gives the worker 200 ms to see the flag and exit before it is aborted.
            if (!_consumerThread.Join(200))
            {
                _consumerThread.Abort();
            }
        }

        private void ProcessThread()
        {
            while (true)
            {
                try
                {
                    // A false return means shutdown. Any other exception is logged and the loop
                    // goes on to the next message; the failed message was already dequeued, so it
                    // is not retried.
                    if (!LoopThroughMessages())
                    {
                        break;
                    }
                }
                catch (ThreadAbortException)
                {
                    // catch ThreadAbortException to prevent ProcessThread
                    // from writing this expected abort as an exception
                }
                catch (Exception ex)
                {
                    _debout.WriteException("ProcessThread", ex);
                }
            }
        }

        private bool LoopThroughMessages()
        {
            if (_messageQueue.Count == 0)
            {
                // An empty queue ends the burst of messages, so an open transaction is closed
                // before the worker blocks.
                if (_transactionActive)
                {
                    _transactionActive = false;
                    FinishTransaction();
                }
                _messageReceived.WaitOne();
            }

            // Check if a shutdown has been requested
            if (_shutdownRequested)
            {
                _debout.Write("Shutdown requested, exiting ProcessThread.");
                return false;
            }
            // Trimming can empty the queue; the loop then returns true, and the next pass waits
            // again.
            TrimMessageQueue();
            if (_messageQueue.Count == 0)
            {
                return true;
            }
            var msg = _messageQueue.Dequeue();

            // Messages the derived class rejects are discarded, not requeued.
            if (CanHandleMessage(msg))
            {
                ProcessMessage(msg);
            }
            return true;
        }

        /// <summary>
        /// Drops messages whose check ends later in the backlog. For example, take the backlog
        /// [StartOrder 7, AddItem 7, FinishOrder 7] with 7 not in _startedCheckIds. StartOrder and
        /// AddItem are dropped because FinishOrder 7 follows them, and FinishOrder is dropped
        /// because 7 was never started, so the whole check vanishes. Had 7 already been started,
        /// only FinishOrder 7 would survive. With fewer than two queued messages, nothing is
        /// examined.
        /// </summary>
        private void TrimMessageQueue()
        {
            _messageQueue.Execute(queue =>
            {
                if (_messageQueue.Count <= 1)
                {
                    return;
                }
                var backlog = _messageQueue.ToArray();
                var trimmed = new List<RoutedMessageEventArgs>(backlog.Length);
                for (int i = 0; i < backlog.Length; i++)
                {
                    var m = backlog[i];
                    switch (m.MessageType)
                    {
                        case DisplayBoardMessages.CancelOrder:
                        case DisplayBoardMessages.FinishOrder:

                            if (_startedCheckIds.Contains(m.MessageData.CheckId))
                            {
                                trimmed.Add(m);
                            }
                            continue;
                        default:

                            // Drops this message when its check's end message comes later; the
                            // messages in between are still examined one by one.
                            bool addMessage = IsEndMessageAhead(backlog, m, i);

                            if (addMessage)
                            {
                                trimmed.Add(m);
                            }
                            break;
                    }
                }
                // Nothing was dropped, so the queue is left untouched.
                if(trimmed.Count == backlog.Length)
                {
                    return;
                }

                // Replaces the backlog with only the kept messages.
                _messageQueue.Clear();
                _messageQueue.Enqueue(trimmed);
            });
        }

        /// <summary>
        /// Returns true (keep) unless some CancelOrder or FinishOrder after index i in msgs has the
        /// same check id as msg.
        /// </summary>
        private static bool IsEndMessageAhead(
            RoutedMessageEventArgs[] msgs,
            RoutedMessageEventArgs msg,
            int i)
        {
            bool addMessage = true;
            for (int j = i + 1; j < msgs.Length; j++)
            {
                if (msgs[j].MessageType != DisplayBoardMessages.CancelOrder
                    && msgs[j].MessageType != DisplayBoardMessages.FinishOrder)
                {
                    continue;
                }
                if (msgs[j].MessageData.CheckId != msg.MessageData.CheckId)
                {
                    continue;
                }
                addMessage = false;
                break;
            }
            return addMessage;
        }

        private void StartTransactionIfNecessary()
        {
            if (_transactionActive)
            {
                return;
            }
            _transactionActive = true;
            StartTransaction();
        }

        /// <summary>
        /// Every item message opens a transaction if none is open. CancelOrder and FinishOrder
        /// close the open one before their handler runs, so a derived FinishTransaction sends
        /// pending changes ahead of the end or cancel. Payloads are cast with as, so a payload of
        /// another type reaches the handler as null.
        /// </summary>
        protected virtual void ProcessMessage(RoutedMessageEventArgs msg)
        {
            switch (msg.MessageType)
            {
                case DisplayBoardMessages.AddItem:
                    StartTransactionIfNecessary();
                    HandleAddItem(msg.DisplayBoardId, msg.MessageData as AddItemDto);
                    break;

                case DisplayBoardMessages.CancelOrder:
                    if (_startedCheckIds.Contains(msg.MessageData.CheckId))
                    {
                        _startedCheckIds.Remove(msg.MessageData.CheckId);
                    }
                    if (_transactionActive)
                    {
                        _transactionActive = false;
                        FinishTransaction();
                    }
                    HandleCancelOrder(msg.DisplayBoardId, msg.MessageData as CancelOrderDto);
                    break;

                case DisplayBoardMessages.DeleteItem:
                    StartTransactionIfNecessary();
                    HandleDeleteItem(msg.DisplayBoardId, msg.MessageData as DeleteItemDto);
                    break;

                case DisplayBoardMessages.FinishOrder:
                    if (_startedCheckIds.Contains(msg.MessageData.CheckId))
                    {
                        _startedCheckIds.Remove(msg.MessageData.CheckId);
                    }
                    if (_transactionActive)
                    {
                        _transactionActive = false;
                        FinishTransaction();
                    }
                    HandleFinishOrder(msg.DisplayBoardId, msg.MessageData as FinishOrderDto);
                    break;

                case DisplayBoardMessages.StartOrder:
                    // This is a List, so a repeated StartOrder for the same check adds a second
                    // entry, and a single end message removes only one of them.
                    _startedCheckIds.Add(msg.MessageData.CheckId);
                    if (!_transactionActive)
                    {
                        StartTransaction();
                        _transactionActive = true;
                    }
                    HandleStartOrder(msg.DisplayBoardId, msg.MessageData as StartOrderDto);
                    break;

                case DisplayBoardMessages.UpdateItem:
                    StartTransactionIfNecessary();
                    HandleUpdateItem(msg.DisplayBoardId, msg.MessageData as UpdateItemDto);
                    break;

                default:
                    _debout.Write("Unexpected message type {0}", msg.MessageType);
                    break;
            }
        }

        /// <summary>
        /// Hooks run on the worker thread around each group of messages; both are empty here.
        /// </summary>
        protected virtual void StartTransaction()
        {
        }

        protected virtual void FinishTransaction()
        {
        }

        #region Abstract Methods

        protected abstract void HandleAddItem(int displayId, AddItemDto addItemDto);

        protected abstract void HandleCancelOrder(int displayId, CancelOrderDto cancelOrderDto);

        protected abstract void HandleDeleteItem(int displayId, DeleteItemDto deleteItemDto);

        protected abstract void HandleFinishOrder(int displayId, FinishOrderDto finishOrderDto);

        protected abstract void HandleStartOrder(int displayId, StartOrderDto startOrderDto);

        protected abstract void HandleUpdateItem(int displayId, UpdateItemDto updateItemDto);

        /// <summary>
        /// Called for each dequeued message after trimming; a false result discards the message.
        /// </summary>
        protected abstract bool CanHandleMessage(RoutedMessageEventArgs msg);

        #endregion
    }
}
