using System;
using TelteBex;

namespace BelriLio
{
    partial class BelriLio
    {
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void PostDeleteItems(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
            //prepare server response
            ServerHandler.PostDeleteItems(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, ReasonId);
            //notify all subscribers
            if (postDeleteItemsHandler != null)
            {
                // ServerHandler above runs first, on the caller's thread, before anything is
                // queued. If it throws, the exception goes back to the caller and no subscriber is
                // told of the event. With no subscribers registered, only ServerHandler sees the
                // event and nothing is logged here. The log line is written once per event, not
                // once per subscriber.
                Debout.Write("Handling PostDeleteItemsEvent list");
                // Taking the invocation list instead of invoking the multicast delegate directly
                // gives each subscriber its own work item. A subscriber that throws or blocks then
                // cannot stop the rest. The array is a snapshot, so a subscriber added or removed
                // after this call neither gets nor loses this event.
                Delegate[] delList = postDeleteItemsHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    // Every entry in the list has the handler field's delegate type. The cast
                    // restores the typed signature so the subscriber can be called with the
                    // event's arguments.
                    SybeDorAlohaActivityReceiver.PostDeleteItemsDelegate del =
                                (SybeDorAlohaActivityReceiver.PostDeleteItemsDelegate)thisDel;
                    // The subscriber goes in as the work item's argument rather than being
                    // captured, so each queued item calls exactly the delegate it was queued with.
                    // The explicit Action cast gives the anonymous method a concrete delegate type
                    // for the pool's action-plus-argument overload. Queuing does not wait, so this
                    // method returns to the caller before any subscriber has run. With three
                    // subscribers, three items are queued, and they may run in any order or at the
                    // same time.
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.PostDeleteItemsDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.PostDeleteItemsDelegate d1)
                    {
                        // Exceptions cannot travel back from a pool thread to the caller, so each
                        // subscriber call is wrapped here. A failure is written to the log and
                        // swallowed. If the second of three subscribers throws, the first and
                        // third still run and one exception line is logged.
                        try
                        {
                            // The arguments are this call's own parameters, captured by the
                            // closure. A later event arriving while this item waits in the pool
                            // does not change the values this subscriber receives.
                            d1(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, ReasonId);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void PostDeletePromo(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            //prepare server response
            ServerHandler.PostDeletePromo(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
            //notify all subscribers
            if (postDeletePromoHandler != null)
            {
                // Same relay as PostDeleteItems: ServerHandler first, then one independent work
                // item per subscriber. Both PromotionId and PromoId are relayed, in the order the
                // delegate declares them.
                Debout.Write("Handling PostDeletePromoEvent list");
                Delegate[] delList = postDeletePromoHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.PostDeletePromoDelegate del =
                                (SybeDorAlohaActivityReceiver.PostDeletePromoDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.PostDeletePromoDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.PostDeletePromoDelegate d1)
                    {
                        try
                        {
                            d1(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void PreModifyItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            //prepare server response
            ServerHandler.PreModifyItem(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
            //notify all subscribers
            if (preModifyItemHandler != null)
            {
                // Same relay as PostDeleteItems. Subscribers run after this method has returned,
                // so this notice cannot hold up or cancel the modification on the caller's side.
                Debout.Write("Handling PreModifyItemEvent list");
                Delegate[] delList = preModifyItemHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.PreModifyItemDelegate del =
                                (SybeDorAlohaActivityReceiver.PreModifyItemDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.PreModifyItemDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.PreModifyItemDelegate d1)
                    {
                        try
                        {
                            d1(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void ReassignCashDrawer(int termId, int EmployeeId, int DrawerId)
        {
            //prepare server response
            ServerHandler.ReassignCashDrawer(termId, EmployeeId, DrawerId);
            //notify all subscribers
            if (reassignCashDrawerHandler != null)
            {
                // Same relay as PostDeleteItems. With no subscribers, only ServerHandler is told
                // of the drawer change.
                Debout.Write("Handling ReassignCashDrawerEvent list");
                Delegate[] delList = reassignCashDrawerHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.ReassignCashDrawerDelegate del =
                                (SybeDorAlohaActivityReceiver.ReassignCashDrawerDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.ReassignCashDrawerDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.ReassignCashDrawerDelegate d1)
                    {
                        try
                        {
                            d1(termId, EmployeeId, DrawerId);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void ReopenCheck(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            //prepare server response
            ServerHandler.ReopenCheck(termId, EmployeeId, QueueId, TableId, CheckId);
            //notify all subscribers
            if (reopenCheckHandler != null)
            {
                // Same relay as PostDeleteItems. Each subscriber gets its own work item, and a
                // failure is logged, not rethrown.
                Debout.Write("Handling ReopenCheckEvent list");
                Delegate[] delList = reopenCheckHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.ReopenCheckDelegate del =
                                (SybeDorAlohaActivityReceiver.ReopenCheckDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.ReopenCheckDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.ReopenCheckDelegate d1)
                    {
                        try
                        {
                            d1(termId, EmployeeId, QueueId, TableId, CheckId);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void RerouteDisplayBoard(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
        {
            //prepare server response
            ServerHandler.RerouteDisplayBoard(termId, EmployeeId, QueueId, TableId, CheckId, DisplayBoardID, ControllingTerminalID, DefaultOrderModeOverride, CurrentOrderOnly);
            //notify all subscribers
            if (rerouteDisplayBoardHandler != null)
            {
                // Same relay as PostDeleteItems. CurrentOrderOnly and DefaultOrderModeOverride are
                // ints and are relayed as-is, with no conversion or range check here.
                Debout.Write("Handling RerouteDisplayBoardEvent list");
                Delegate[] delList = rerouteDisplayBoardHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.RerouteDisplayBoardDelegate del =
                                (SybeDorAlohaActivityReceiver.RerouteDisplayBoardDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.RerouteDisplayBoardDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.RerouteDisplayBoardDelegate d1)
                    {
                        try
                        {
                            d1(termId, EmployeeId, QueueId, TableId, CheckId, DisplayBoardID, ControllingTerminalID, DefaultOrderModeOverride, CurrentOrderOnly);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void SaveTab(int termId, int EmployeeId, int TableId, string Name)
        {
            //prepare server response
            ServerHandler.SaveTab(termId, EmployeeId, TableId, Name);
            //notify all subscribers
            if (saveTabHandler != null)
            {
                // Same relay as PostDeleteItems. Name is passed to ServerHandler and to every
                // subscriber as the same string. A null or empty name is not checked here.
                Debout.Write("Handling SaveTabEvent list");
                Delegate[] delList = saveTabHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.SaveTabDelegate del =
                                (SybeDorAlohaActivityReceiver.SaveTabDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.SaveTabDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.SaveTabDelegate d1)
                    {
                        try
                        {
                            d1(termId, EmployeeId, TableId, Name);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void SetMasterTerminal(int termId, int TerminalId)
        {
            //prepare server response
            ServerHandler.SetMasterTerminal(termId, TerminalId);
            //notify all subscribers
            if (setMasterTerminalHandler != null)
            {
                // Same relay as PostDeleteItems. Both the reporting terminal and the new master
                // TerminalId are relayed.
                Debout.Write("Handling SetMasterTerminalEvent list");
                Delegate[] delList = setMasterTerminalHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.SetMasterTerminalDelegate del =
                                (SybeDorAlohaActivityReceiver.SetMasterTerminalDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.SetMasterTerminalDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.SetMasterTerminalDelegate d1)
                    {
                        try
                        {
                            d1(termId, TerminalId);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void SpecialMessage(int termId, int EmployeeId, int MessageId, string Message)
        {
            //prepare server response
            ServerHandler.SpecialMessage(termId, EmployeeId, MessageId, Message);
            //notify all subscribers
            if (specialMessageHandler != null)
            {
                // Same relay as PostDeleteItems. Message is relayed as received. A null or empty
                // text is not checked here.
                Debout.Write("Handling SpecialMessageEvent list");
                Delegate[] delList = specialMessageHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.SpecialMessageDelegate del =
                                (SybeDorAlohaActivityReceiver.SpecialMessageDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.SpecialMessageDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.SpecialMessageDelegate d1)
                    {
                        try
                        {
                            d1(termId, EmployeeId, MessageId, Message);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void SplitCheck(int termId, int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
        {
            //prepare server response
            ServerHandler.SplitCheck(termId, CheckId, TableId, QueueId, EmployeeNumber, NumberOfSplits, SplitType);
            //notify all subscribers
            if (splitCheckHandler != null)
            {
                // Same relay as PostDeleteItems. NumberOfSplits and SplitType are passed through
                // without any range check here, so zero or negative values reach the subscribers
                // unchanged.
                Debout.Write("Handling SplitCheckEvent list");
                Delegate[] delList = splitCheckHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.SplitCheckDelegate del =
                                (SybeDorAlohaActivityReceiver.SplitCheckDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.SplitCheckDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.SplitCheckDelegate d1)
                    {
                        try
                        {
                            // Unlike the other events, SplitCheck's arguments begin with CheckId
                            // before TableId and QueueId. The same order is used for ServerHandler
                            // and the subscribers, so any change must match the delegate's
                            // declared order.
                            d1(termId, CheckId, TableId, QueueId, EmployeeNumber, NumberOfSplits, SplitType);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void StartAddItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
        {
            //prepare server response
            ServerHandler.StartAddItem(termId, EmployeeId, QueueId, TableId, CheckId, EntryId, ParentEntryId, ModCodeId, ItemId, ItemName, ItemPrice);
            //notify all subscribers
            if (startAddItemHandler != null)
            {
                // Same relay as PostDeleteItems. ItemPrice is relayed as the double received, with
                // no rounding, and ItemName is not checked for null here.
                Debout.Write("Handling StartAddItemEvent list");
                Delegate[] delList = startAddItemHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.StartAddItemDelegate del =
                                (SybeDorAlohaActivityReceiver.StartAddItemDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.StartAddItemDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.StartAddItemDelegate d1)
                    {
                        try
                        {
                            d1(termId, EmployeeId, QueueId, TableId, CheckId, EntryId, ParentEntryId, ModCodeId, ItemId, ItemName, ItemPrice);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void SystemEventsCalled(SybeDorAlohaActivityReceiver.SystemEvent[] events)
        {
            //prepare server response
            ServerHandler.SystemEventsCalled(events);
            //notify all subscribers
            if (systemEventsCalledHandler != null)
            {
                // System events arrive as a batch. Each subscriber gets the whole array in a
                // single call, not one call per event.
                Debout.Write("Handling SystemEventsCalledEvent list");
                Delegate[] delList = systemEventsCalledHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.SystemEventsCalledDelegate del =
                                (SybeDorAlohaActivityReceiver.SystemEventsCalledDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.SystemEventsCalledDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.SystemEventsCalledDelegate d1)
                    {
                        try
                        {
                            // The same events array is passed to ServerHandler and to every
                            // subscriber. Nothing here copies it, checks it for null or skips an
                            // empty array, so an empty batch still produces one work item per
                            // subscriber.
                            d1(events);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void TablesCombined(int sourceTermId, int employeeId, int primaryTableDefId, int sequenceId, int[] tableDefIdList)
        {
            //prepare server response
            ServerHandler.TablesCombined(sourceTermId,employeeId,primaryTableDefId,sequenceId,tableDefIdList);
            //notify all subscribers
            if (tablesCombinedHandler != null)
            {
                // Combine and detach events are queued independently, and work items run in no
                // fixed order. A subscriber may therefore handle a TablesDetached before the
                // TablesCombined that arrived first, so sequenceId is the value that carries their
                // order.
                logWriter.Write("Handling TablesCombinedEvent list");
                Delegate[] delList = tablesCombinedHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.TablesCombinedDelegate del =
                                (SybeDorAlohaActivityReceiver.TablesCombinedDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.TablesCombinedDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.TablesCombinedDelegate d1)
                    {
                        try
                        {
                            // The same tableDefIdList reference goes to ServerHandler and to every
                            // subscriber, which may run at the same time. Nothing here copies it,
                            // so a subscriber that changes its elements changes them for the
                            // others. A null or empty list is relayed unchanged.
                            d1(sourceTermId, employeeId, primaryTableDefId, sequenceId, tableDefIdList);
                        }
                        catch (Exception exc)
                        {
                            logWriter.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void TablesDetached(int sourceTermId, int employeeId, int oldPrimaryTableDefId, int newPrimaryTableDefId, int sequenceId, int[] tableDefIdList)
        {
            //prepare server response
            ServerHandler.TablesDetached(sourceTermId,employeeId,oldPrimaryTableDefId,newPrimaryTableDefId,sequenceId,tableDefIdList);
            //notify all subscribers
            if (tablesDetachedHandler != null)
            {
                // Same relay as TablesCombined. Both the old and new primary table ids are passed
                // on so subscribers need not track the previous combine themselves.
                logWriter.Write("Handling TablesDetachedEvent list");
                Delegate[] delList = tablesDetachedHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.TablesDetachedDelegate del =
                                (SybeDorAlohaActivityReceiver.TablesDetachedDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.TablesDetachedDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.TablesDetachedDelegate d1)
                    {
                        try
                        {
                            // As with TablesCombined, the one tableDefIdList reference is shared
                            // by ServerHandler and every subscriber. Nothing here copies it or
                            // checks it for null.
                            d1(sourceTermId, employeeId, oldPrimaryTableDefId, newPrimaryTableDefId, sequenceId, tableDefIdList);
                        }
                        catch (Exception exc)
                        {
                            logWriter.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void TransferTable(int termId, int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
        {
            //prepare server response
            ServerHandler.TransferTable(termId, FromEmployeeId, ToEmployeeId, TableId, NewName, IsGetCheck);
            //notify all subscribers
            if (transferTableHandler != null)
            {
                // Same relay as PostDeleteItems. IsGetCheck stays an int and NewName is relayed
                // without a null check.
                Debout.Write("Handling TransferTableEvent list");
                Delegate[] delList = transferTableHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.TransferTableDelegate del =
                                (SybeDorAlohaActivityReceiver.TransferTableDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.TransferTableDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.TransferTableDelegate d1)
                    {
                        try
                        {
                            d1(termId, FromEmployeeId, ToEmployeeId, TableId, NewName, IsGetCheck);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void UnlockOrder(int termId, int TableId)
        {
            //prepare server response
            ServerHandler.UnlockOrder(termId, TableId);
            //notify all subscribers
            if (unlockOrderHandler != null)
            {
                // Same relay as PostDeleteItems. Only the terminal and table ids are carried.
                Debout.Write("Handling UnlockOrderEvent list");
                Delegate[] delList = unlockOrderHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.UnlockOrderDelegate del =
                                (SybeDorAlohaActivityReceiver.UnlockOrderDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.UnlockOrderDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.UnlockOrderDelegate d1)
                    {
                        try
                        {
                            d1(termId, TableId);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
        //catches and relays specific events
        [System.Runtime.CompilerServices.MethodImpl(
           System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]//turn off inlining for this code so that it's
                                                                         //easier to load into, unload and reload the
                                                                         //dynamic DLL
        //catches and relays specific events
        public void UpdateItems(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            //prepare server response
            ServerHandler.UpdateItems(termId, EmployeeId, QueueId, TableId, CheckId);
            //notify all subscribers
            if (updateItemsHandler != null)
            {
                // Same relay as PostDeleteItems. Each subscriber runs on the pool, so its handling
                // may overlap other events for the same check.
                Debout.Write("Handling UpdateItemsEvent list");
                Delegate[] delList = updateItemsHandler.GetInvocationList();
                foreach (Delegate thisDel in delList)
                {
                    SybeDorAlohaActivityReceiver.UpdateItemsDelegate del =
                                (SybeDorAlohaActivityReceiver.UpdateItemsDelegate)thisDel;
                    threadPool.QueueWorkItem(
                            ((System.Action<SybeDorAlohaActivityReceiver.UpdateItemsDelegate>)
                                    delegate(SybeDorAlohaActivityReceiver.UpdateItemsDelegate d1)
                    {
                        try
                        {
                            d1(termId, EmployeeId, QueueId, TableId, CheckId);
                        }
                        catch (Exception exc)
                        {
                            Debout.Write("Async ReadHandler exception:" + exc);
                        }
                    }), del);
                }
            }
        }
    }
}
