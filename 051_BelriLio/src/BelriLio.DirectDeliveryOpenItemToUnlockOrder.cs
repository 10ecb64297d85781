/*
 * Relays terminal activity notifications to every subscriber of the matching event on this
 * BelriLio service. The class derives from MarshalByRefObject, so subscribers can be reached
 * across application domains through remoting. Each public method snapshots its event's delegate
 * list, then calls the subscribers one after another on the caller's thread, passing the arguments
 * through unchanged and logging around each call. A subscriber whose call throws is removed from
 * that event, so it gets no later notifications of that kind, while the remaining subscribers in
 * the same pass are still called. The event fields are the only state these methods read and
 * change.
 */
using System;
using TelteBex;

namespace BelriLio
{
    public partial class BelriLio : MarshalByRefObject,
                                                    IBelriLio.IBelriLio,
                                                    IBelriLio.SybeDorAlohaActivityEvents,
                                                    SybeDorCommon.SybeDorServiceBase
    {
        #region Event Registration

        /// <summary>
        /// OpenItem
        /// </summary>
        public void OpenItem(int termId, int EmployeeId, int EntryId, int ItemId, string Description, double Price)
        {
            // Reading the event into a local first means the null check and the loop below work on
            // one fixed delegate. This holds even if the field is reassigned by a subscribe, an
            // unsubscribe or the removal in the catch block while the loop runs.
            var handlers = OpenItemEvent;

            // A null event means nobody has subscribed, so the method returns without writing any
            // log line and the notification is dropped.
            if (handlers != null)
            {
                // Iterating the invocation list, instead of invoking the multicast delegate once,
                // lets each subscriber be called and handled on its own. With subscribers A, B and
                // C where B throws, A runs, B is logged and removed, C still runs, and the field
                // afterwards holds only A and C.
                foreach (IBelriLio.OpenItemDelegate del in handlers.GetInvocationList())
                {
                    // Target is the object the subscriber's delegate is bound to, so this line
                    // names the receiving client before its call is made.
                    Debout.Write(2, "Invoking OpenItemEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // The call is synchronous: the next subscriber is not reached until this
                        // one returns or throws, so a slow subscriber delays everyone after it in
                        // the list.
                        del.Invoke(termId, EmployeeId, EntryId, ItemId, Description, Price);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        OpenItemEvent -= del;

                        // Only the exception message is logged, without stack trace or inner
                        // exception, and the exception is not rethrown, so the caller of OpenItem
                        // never sees a subscriber's failure.
                        Debout.Write("Exception in OpenItemEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    // Written after the try block, so it follows both a successful call and a
                    // handled failure before the loop moves on.
                    Debout.Write(2, "OpenItemEvent Finished");
                }
            }
        }

        /// <summary>
        /// OpenTable
        /// </summary>
        public void OpenTable(int termId, int EmployeeId, int QueueId, int TableId, int TableDefId, string Name)
        {
            // Same snapshot step as OpenItem: the local holds the delegate as it is now, and the
            // later -= in the catch assigns a new delegate to the field without altering this one.
            var handlers = OpenTableEvent;

            if (handlers != null)
            {
                // GetInvocationList returns a separate array before the first iteration, and each
                // entry is converted to OpenTableDelegate as the foreach reads it.
                foreach (IBelriLio.OpenTableDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking OpenTableEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // The six arguments go out in the order received, so every subscriber sees
                        // the same terminal, employee, queue, table and definition ids and name.
                        del.Invoke(termId, EmployeeId, QueueId, TableId, TableDefId, Name);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        OpenTableEvent -= del;

                        // The subscriber has already been removed above, so this failure will not
                        // repeat for it on later OpenTable calls.
                        Debout.Write("Exception in OpenTableEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    // Reached on the success and failure paths alike; the loop then continues with
                    // the next subscriber in the snapshot.
                    Debout.Write(2, "OpenTableEvent Finished");
                }
            }
        }

        /// <summary>
        /// OrderItems
        /// </summary>
        public void OrderItems(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
        {
            // If OrderItemsEvent has no subscribers, the whole method does nothing.
            var handlers = OrderItemsEvent;

            if (handlers != null)
            {
                // Removing a subscriber inside the loop does not shorten this loop, because it
                // walks the array taken from the snapshot rather than the live field.
                foreach (IBelriLio.OrderItemsDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking OrderItemsEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // A subscriber that throws affects only itself, because the catch below
                        // keeps the exception from leaving OrderItems.
                        del.Invoke(termId, EmployeeId, QueueId, TableId, CheckId, ModeId);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        OrderItemsEvent -= del;

                        Debout.Write("Exception in OrderItemsEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "OrderItemsEvent Finished");
                }
            }
        }

        /// <summary>
        /// PostDeleteComp
        /// </summary>
        public void PostDeleteComp(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            // Subscribers added while the loop below runs are not in this snapshot, so they are
            // first called on the next PostDeleteComp.
            var handlers = PostDeleteCompEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.PostDeleteCompDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking PostDeleteCompEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // Eight integer arguments are forwarded unchanged, with the manager id
                        // ahead of the employee id.
                        del.Invoke(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        PostDeleteCompEvent -= del;

                        // Because -= removes only the last matching entry, a client subscribed
                        // twice with equal delegates loses one subscription per failure and keeps
                        // receiving notifications through the other.
                        Debout.Write("Exception in PostDeleteCompEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "PostDeleteCompEvent Finished");
                }
            }
        }

        /// <summary>
        /// PostDeleteItems
        /// </summary>
        public void PostDeleteItems(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
            // Same relay steps as the methods above, applied to PostDeleteItemsEvent.
            var handlers = PostDeleteItemsEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.PostDeleteItemsDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking PostDeleteItemsEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // All seven arguments are ints passed by position, so their order here
                        // must follow the PostDeleteItemsDelegate parameter order; swapping two
                        // would not be caught by the compiler.
                        del.Invoke(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, ReasonId);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        PostDeleteItemsEvent -= del;

                        Debout.Write("Exception in PostDeleteItemsEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "PostDeleteItemsEvent Finished");
                }
            }
        }

        /// <summary>
        /// PostDeletePromo
        /// </summary>
        public void PostDeletePromo(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            // PostDeletePromo snapshots its own event, so failures here prune only
            // PostDeletePromoEvent and leave the same client subscribed to the other events.
            var handlers = PostDeletePromoEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.PostDeletePromoDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking PostDeletePromoEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // PromotionId and PromoId are two separate values and are forwarded in
                        // this order after the check id.
                        del.Invoke(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        PostDeletePromoEvent -= del;

                        Debout.Write("Exception in PostDeletePromoEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "PostDeletePromoEvent Finished");
                }
            }
        }

        /// <summary>
        /// PreModifyItem
        /// </summary>
        public void PreModifyItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            // Same snapshot, null check and per-subscriber handling as the other relays, applied
            // to PreModifyItemEvent.
            var handlers = PreModifyItemEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.PreModifyItemDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking PreModifyItemEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // EntryId comes last, after the queue, table and check ids, exactly as
                        // received.
                        del.Invoke(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        PreModifyItemEvent -= del;

                        Debout.Write("Exception in PreModifyItemEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "PreModifyItemEvent Finished");
                }
            }
        }

        /// <summary>
        /// ReassignCashDrawer
        /// </summary>
        public void ReassignCashDrawer(int termId, int EmployeeId, int DrawerId)
        {
            // Snapshot of ReassignCashDrawerEvent; an empty event leaves the call with no effect.
            var handlers = ReassignCashDrawerEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.ReassignCashDrawerDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking ReassignCashDrawerEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // Only the terminal, employee and drawer ids are forwarded.
                        del.Invoke(termId, EmployeeId, DrawerId);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        ReassignCashDrawerEvent -= del;

                        Debout.Write("Exception in ReassignCashDrawerEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "ReassignCashDrawerEvent Finished");
                }
            }
        }

        /// <summary>
        /// ReopenCheck
        /// </summary>
        public void ReopenCheck(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            // Snapshot of ReopenCheckEvent taken once for the whole pass.
            var handlers = ReopenCheckEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.ReopenCheckDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking ReopenCheckEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // Five ids are forwarded; nothing here checks that they refer to an
                        // existing check.
                        del.Invoke(termId, EmployeeId, QueueId, TableId, CheckId);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        ReopenCheckEvent -= del;
                        // Logged after the subscriber has been removed, matching the order used by
                        // the other relays.
                        Debout.Write("Exception in ReopenCheckEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "ReopenCheckEvent Finished");
                }
            }
        }

        /// <summary>
        /// RerouteDisplayBoard
        /// </summary>
        public void RerouteDisplayBoard(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
        {
            // Snapshot of RerouteDisplayBoardEvent for this pass.
            var handlers = RerouteDisplayBoardEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.RerouteDisplayBoardDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking RerouteDisplayBoardEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // Nine integers are forwarded. DefaultOrderModeOverride and
                        // CurrentOrderOnly are passed as ints exactly as received, with no check
                        // of their values here.
                        del.Invoke(termId, EmployeeId, QueueId, TableId, CheckId, DisplayBoardID, ControllingTerminalID, DefaultOrderModeOverride, CurrentOrderOnly);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        RerouteDisplayBoardEvent -= del;

                        Debout.Write("Exception in RerouteDisplayBoardEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "RerouteDisplayBoardEvent Finished");
                }
            }
        }

        /// <summary>
        /// SaveTab
        /// </summary>
        public void SaveTab(int termId, int EmployeeId, int TableId, string Name)
        {
            // Snapshot of SaveTabEvent; a null value means no subscribers and no log output.
            var handlers = SaveTabEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.SaveTabDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking SaveTabEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // Name is handed on as received, including a null value, since this method
                        // never reads it.
                        del.Invoke(termId, EmployeeId, TableId, Name);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        SaveTabEvent -= del;

                        Debout.Write("Exception in SaveTabEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "SaveTabEvent Finished");
                }
            }
        }

        /// <summary>
        /// SetMasterTerminal
        /// </summary>
        public void SetMasterTerminal(int termId, int TerminalId)
        {
            // Snapshot of SetMasterTerminalEvent for this pass.
            var handlers = SetMasterTerminalEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.SetMasterTerminalDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking SetMasterTerminalEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // Both arguments are terminal ids: termId comes first, followed by
                        // TerminalId.
                        del.Invoke(termId, TerminalId);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        SetMasterTerminalEvent -= del;

                        Debout.Write("Exception in SetMasterTerminalEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "SetMasterTerminalEvent Finished");
                }
            }
        }

        /// <summary>
        /// SpecialMessage
        /// </summary>
        public void SpecialMessage(int termId, int EmployeeId, int MessageId, string Message)
        {
            // Snapshot of SpecialMessageEvent; subscribers are called in the order they appear in
            // its invocation list.
            var handlers = SpecialMessageEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.SpecialMessageDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking SpecialMessageEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // Message travels untouched alongside MessageId to each subscriber.
                        del.Invoke(termId, EmployeeId, MessageId, Message);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        SpecialMessageEvent -= del;

                        Debout.Write("Exception in SpecialMessageEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "SpecialMessageEvent Finished");
                }
            }
        }

        /// <summary>
        /// SplitCheck
        /// </summary>
        public void SplitCheck(int termId, int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
        {
            // Snapshot of SplitCheckEvent taken before any subscriber runs.
            var handlers = SplitCheckEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.SplitCheckDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking SplitCheckEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // The order here starts with CheckId, TableId, QueueId, the reverse of
                        // OrderItems. It mirrors this method's own parameters, followed by
                        // EmployeeNumber, NumberOfSplits and SplitType.
                        del.Invoke(termId, CheckId, TableId, QueueId, EmployeeNumber, NumberOfSplits, SplitType);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        SplitCheckEvent -= del;

                        Debout.Write("Exception in SplitCheckEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "SplitCheckEvent Finished");
                }
            }
        }

        /// <summary>
        /// StartAddItem
        /// </summary>
        public void StartAddItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
        {
            // Snapshot of StartAddItemEvent; a subscriber removed in this pass is skipped from the
            // next call on.
            var handlers = StartAddItemEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.StartAddItemDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking StartAddItemEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // Eleven values are forwarded, including ItemName and the double
                        // ItemPrice, in the same order as the parameters.
                        del.Invoke(termId, EmployeeId, QueueId, TableId, CheckId, EntryId, ParentEntryId, ModCodeId, ItemId, ItemName, ItemPrice);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        StartAddItemEvent -= del;

                        Debout.Write("Exception in StartAddItemEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "StartAddItemEvent Finished");
                }
            }
        }

        /// <summary>
        /// SystemEventsCalled
        /// </summary>
        public void SystemEventsCalled(IBelriLio.SystemEvent[] events)
        {
            // Snapshot of SystemEventsCalledEvent for this pass.
            var handlers = SystemEventsCalledEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.SystemEventsCalledDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking SystemEventsCalledEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // The same events array reference, null included, goes to every
                        // subscriber. It is not copied by this method.
                        del.Invoke(events);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        SystemEventsCalledEvent -= del;

                        Debout.Write("Exception in SystemEventsCalledEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "SystemEventsCalledEvent Finished");
                }
            }
        }

        /// <summary>
        /// TablesCombined
        /// </summary>
        public void TablesCombined(int sourceTermId, int employeeId, int primaryTableDefId, int sequenceId, int[] tableDefIdList)
        {
            // TablesCombined logs through logWriter instead of Debout and writes no Finished line.
            // Its Invoking line also sits inside the try block.
            var handler = TablesCombinedEvent;

            if (handler != null)
            {

                // Iterates the snapshot's invocation list, so removals in the catch block do not
                // affect which subscribers this pass reaches.
                foreach (IBelriLio.TablesCombinedDelegate del in handler.GetInvocationList())
                {
                    try
                    {
                        // Because this log call is inside the try, an exception from
                        // Target.ToString() or from the write itself is handled like a failed
                        // delivery. The subscriber is then removed without having been invoked.
                        logWriter.Write("Invoking TablesCombinedEvent on: {0}", new object[] { del.Target.ToString() });
                        // tableDefIdList is passed as the same array reference to each subscriber.
                        del.Invoke(sourceTermId, employeeId, primaryTableDefId, sequenceId, tableDefIdList);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        TablesCombinedEvent -= del;

                        // Both failure lines use the error severity level, while the Invoking line
                        // uses the overload without a level.
                        logWriter.Write(LogSeverityLevel.Error, "Exception in event call TablesCombinedEvent: {0}", new object[] { ex.Message });
                        logWriter.Write(LogSeverityLevel.Error, "Likely client disconnected from server");
                    }
                }
            }
        }

        /// <summary>
        /// TablesDetached
        /// </summary>
        public void TablesDetached(int sourceTermId, int employeeId, int oldPrimaryTableDefId, int newPrimaryTableDefId, int sequenceId, int[] tableDefIdList)
        {
            // Same structure as TablesCombined, applied to TablesDetachedEvent.
            var handler = TablesDetachedEvent;

            if (handler != null)
            {
                foreach (IBelriLio.TablesDetachedDelegate del in handler.GetInvocationList())
                {
                    try
                    {
                        // As in TablesCombined, a failure while writing this line counts as a
                        // failed delivery and unsubscribes the target.
                        logWriter.Write("Invoking TablesDetachedEvent on: {0}", new object[] { del.Target.ToString() });
                        // Both the old and the new primary table definition ids are forwarded, old
                        // first, followed by the sequence id and the shared array.
                        del.Invoke(sourceTermId, employeeId, oldPrimaryTableDefId, newPrimaryTableDefId, sequenceId, tableDefIdList);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        TablesDetachedEvent -= del;

                        // Logged after removal at error severity; no later TablesDetached call
                        // reaches this subscriber.
                        logWriter.Write(LogSeverityLevel.Error, "Exception in event call TablesDetachedEvent: {0}", new object[] { ex.Message });
                        logWriter.Write(LogSeverityLevel.Error, "Likely client disconnected from server");
                    }
                }
            }
        }

        /// <summary>
        /// TransferTable
        /// </summary>
        public void TransferTable(int termId, int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
        {
            // Snapshot of TransferTableEvent; this method returns to Debout logging and the
            // Finished line.
            var handlers = TransferTableEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.TransferTableDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking TransferTableEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // FromEmployeeId comes before ToEmployeeId, and IsGetCheck is forwarded as
                        // an int without interpretation.
                        del.Invoke(termId, FromEmployeeId, ToEmployeeId, TableId, NewName, IsGetCheck);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        TransferTableEvent -= del;

                        Debout.Write("Exception in TransferTableEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    Debout.Write(2, "TransferTableEvent Finished");
                }
            }
        }

        /// <summary>
        /// UnlockOrder
        /// </summary>
        public void UnlockOrder(int termId, int TableId)
        {
            // Snapshot of UnlockOrderEvent; with no subscribers, nothing is logged or called.
            var handlers = UnlockOrderEvent;

            if (handlers != null)
            {
                foreach (IBelriLio.UnlockOrderDelegate del in handlers.GetInvocationList())
                {
                    Debout.Write(2, "Invoking UnlockOrderEvent on {0}", new object[] { del.Target.ToString() });

                    try
                    {
                        // Only the terminal and table ids are forwarded.
                        del.Invoke(termId, TableId);
                    }
                    catch (Exception ex)
                    {
                        // Unregister dead client
                        UnlockOrderEvent -= del;

                        Debout.Write("Exception in UnlockOrderEvent call: {0}", new object[] { ex.Message });
                        Debout.Write("Likely client disconnected from server");
                    }

                    // Closes each subscriber's attempt in the log before the loop continues or the
                    // method returns.
                    Debout.Write(2, "UnlockOrderEvent Finished");
                }
            }
        }

        #endregion

    }
}
