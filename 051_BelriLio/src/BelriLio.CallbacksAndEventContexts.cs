/*
 * Receives point-of-sale callbacks, passes each one first to ServerHandler and then to the
 * delegates subscribed on this instance. For ItemAvailability and
 * OrderScreen_TableCheckSeatChanged, the code runs only when Global.IsLicensed is set. In those
 * two, each subscriber is split out of the multicast delegate and queued as its own work item on
 * threadPool, so the caller does not wait for subscribers. PrintXML works differently: it runs
 * synchronously and chains subscribers so each one edits the XML left by the one before. An empty
 * result from any step cancels the print by returning null, and a subscriber that throws is
 * removed and may cause a new ResetToken. The nested context classes each hold one event's
 * argument values plus the owning BelriLio in Receiver, and call a single delegate, unsubscribing
 * it from Receiver if the call throws.
 */
using System;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Lifetime;
using TelteBex;
using SyveTix;
using Amib.Threading;
using SybeDorAlohaActivityReceiver;

namespace BelriLio
{
    /// <summary>
    /// This partial class is used to pass events asynchronously to the receiving app
    /// </summary>
    public partial class BelriLio : MarshalByRefObject
    {
        //================================================================
        #region Event CallBacks

        #region ItemAvailability

        /// <summary>
        /// Called by the AtgReceiver when an Item Availability update is received
        /// </summary>
        /// <param name="termId"></param>
        /// <param name="itemId"></param>
        /// <param name="itemCount"></param>
        /// <param name="isAvailable"></param>
        /// <param name="timeStamp"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ItemAvailability(int termId, int itemId, int itemCount, bool isAvailable, DateTime timeStamp)
        {
            // When unlicensed, the whole method is skipped: no logging, no ServerHandler call and
            // no subscriber is queued.
            if (Global.IsLicensed)
            {
                logWriter.WriteFunctionStart("ItemAvailability", termId, itemId, itemCount, isAvailable, timeStamp);

                // This try covers the ServerHandler call and the queuing only; the delegates run
                // later on pool threads, so exceptions they throw are not caught here.
                try
                {
                    // ServerHandler is told first, on the caller's thread; if it throws, the catch
                    // below is reached and no subscriber is queued for this update.
                    ServerHandler.ItemAvailability(termId, itemId, itemCount, isAvailable);

                    // The field is null when nothing is subscribed, so GetInvocationList must not
                    // be called without this check.
                    if (itemAvailabilityHandler != null)
                    {
                        logWriter.Write("Handling ItemAvailabilityEvent list");
                        // GetInvocationList returns one entry per subscriber, so each gets its own
                        // work item and a slow or failing subscriber does not hold back the
                        // others; the pool decides the order they actually run in.
                        foreach (ItemAvailabilityDelegate del in itemAvailabilityHandler.GetInvocationList())
                        {
                            // The delegate goes in as the work item's state argument, while the
                            // five values are captured by the lambda; all are value types, so each
                            // work item sees the values as they were at this call.
                            threadPool.QueueWorkItem(plugDelegate => plugDelegate(termId, itemId, itemCount, isAvailable, timeStamp), del);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so the caller returns normally.
                    logWriter.WriteException("ItemAvailabilityEvent", ex);
                }
            
                // Reached both after success and after a caught exception, but only when licensed.
                logWriter.WriteFunctionEnd("ItemAvailabilityEvent");
            }
        }

        #endregion     

        #region OrderScreen_TableCheckSeatChanged

        /// <summary>
        /// NoInlining keeps the JIT from inlining this method into its callers, so it stays a
        /// separate frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OrderScreen_TableCheckSeatChanged(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum)
        {
            // Unlike ItemAvailability there is no try/catch here, so an exception from
            // ServerHandler or from queuing propagates to the caller.
            if (Global.IsLicensed)
            {

                // ServerHandler is told synchronously before any subscriber is queued.
                ServerHandler.OrderScreenTableCheckSeatChanged(SourceTermId, ManagerId, EmployeeId, QueueId, TableId, CheckId, SeatNum);
                if (orderScreenTableCheckSeatChangedHandler != null)
                {
                    // This logs through Debout rather than logWriter.
                    Debout.Write("Handling OrderScreen_TableCheckSeatChanged list");
                    // One work item per subscriber, as in ItemAvailability, so the subscribers run
                    // on pool threads after this method returns.
                    foreach (OrderScreen_TableCheckSeatChangedDelegate del in orderScreenTableCheckSeatChangedHandler.GetInvocationList())
                    {
                        // The seven int arguments are captured by value; the delegate is handed
                        // over as the work item state.
                        threadPool.QueueWorkItem(plugDelegate => plugDelegate(SourceTermId, ManagerId, EmployeeId, QueueId, TableId, CheckId, SeatNum), del);
                    }
                }
            }
        }
        #endregion

        #region PrintXML

        /// <summary>
        /// Called by the Aloha server when an PrintXML event is received
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string PrintXML(int termId, int FOHDocumentType, string xmlIn)
        {
            FOHDocumentTypes FOHtype;

            try
            {
                FOHtype = (FOHDocumentTypes)FOHDocumentType;
            }
            catch (Exception)
            {
                FOHtype = FOHDocumentTypes.Unknown;
            }

            // ServerHandler gets the first pass and its result replaces xmlIn; subscribers only
            // ever see this rewritten XML, never the caller's original.
            xmlIn = ServerHandler.PrintXML(termId, FOHtype, xmlIn);
            // A null or empty result from ServerHandler cancels the print before any subscriber is
            // called.
            if (string.IsNullOrEmpty(xmlIn))
            {
                logWriter.Write("PrintXMLEvent.ServerHandler got null return, canceling print");
                // Null is the cancel signal returned to the caller, whether it came from
                // ServerHandler or a subscriber.
                return (null);
            }

            if (printXmlHandler != null)
            {
                logWriter.Write("Handling PrintXMLEvent list");
                // tempXML carries each subscriber's output to the next one: if ServerHandler
                // returns A and the first subscriber turns it into B, the second subscriber
                // receives B.
                string tempXML = xmlIn;
                // Subscribers run one after another on this thread in invocation-list order,
                // because each needs the previous result; removing a delegate inside the loop is
                // allowed since GetInvocationList returned a separate array.
                foreach (PrintXMLDelegate del in printXmlHandler.GetInvocationList())
                {
                    try
                    {
                        logWriter.Write("Invoking PrintXMLEvent on: {0}", Convert.ToString(del.Target));
                        // A fresh args object is built for each subscriber from the current
                        // tempXML and the mapped document type.
                        var pxmlargs = new PrintXMLArgs(termId, FOHtype, tempXML);

                        // Passed by ref, so the subscriber can set OutXML or replace the whole
                        // args object; either way the result is read from pxmlargs afterwards.
                        del(ref pxmlargs);
                        // OutXML becomes the input for the next subscriber and, after the last
                        // one, the return value.
                        tempXML = pxmlargs.OutXML;
                        // Any subscriber returning null or empty cancels the print at once; later
                        // subscribers are not called.
                        if (string.IsNullOrEmpty(tempXML))
                        {
                            logWriter.Write("PrintXMLEvent got null return, canceling print");
                            return (null);
                        }
                    }
                    catch (SocketException ex)
                    {
                        // The failing subscriber is unsubscribed so later events skip it; tempXML
                        // is left unchanged, so the next subscriber receives the last good XML.
                        PrintXMLEvent -= del;
                        logWriter.Write(LogSeverityLevel.Error, "SocketException in event call PrintXMLArgs: {0}", ex.Message);
                        logWriter.Write(LogSeverityLevel.Error, "Likely client disconnected from server");
                        // The choice is made from the message text: a message starting with "No
                        // connection could be made" leaves ResetToken alone, any other socket
                        // error replaces it.
                        if (ex.Message.StartsWith("No connection could be made")) logWriter.Write("No reset required.");
                        else
                        {
                            logWriter.Write("Reset required.");
                            // ResetToken gets a new Guid value, which differs from any value
                            // stored before.
                            ResetToken = Guid.NewGuid();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any non-socket exception also unsubscribes the delegate and, unlike the
                        // socket case, always replaces ResetToken.
                        PrintXMLEvent -= del;
                        logWriter.Write(LogSeverityLevel.Error, "Exception in event call PrintXMLArgs: {0}", ex.Message);
                        logWriter.Write(LogSeverityLevel.Error, "Likely client disconnected from server");
                        logWriter.Write("Reset required.");
                        ResetToken = Guid.NewGuid();
                    }
                }
                // Returns the output of the last subscriber that completed without throwing, or
                // ServerHandler's output if every subscriber threw.
                return (tempXML);
            }
            logWriter.Write("No PrintXMLEvent subscribers");
            // With no subscribers the ServerHandler result is returned as it is.
            return (xmlIn);
        }
        #endregion
        #endregion

        //================================================================
        #region Event Contexts

        private sealed class AddItemContext
        {
            /// <summary>
            /// Receiver is the BelriLio whose AddItemEvent a failing delegate is removed from; it
            /// must be set before the invoke method runs, or the catch block itself throws a
            /// NullReferenceException.
            /// </summary>
            public BelriLio Receiver;
            /// <summary>
            /// The remaining fields are the event arguments, copied in by whoever fills the context
            /// and passed to the delegate in field order.
            /// </summary>
            public int termId;
            public int EmployeeId;
            public int QueueId;
            public int TableId;
            public int CheckId;
            public int EntryId;

            /// <summary>
            /// The invoke method takes a single delegate, so it can be called once for each entry
            /// of an invocation list using the same context.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeAddItem(AddItemDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking AddItemEvent on {0}", Convert.ToString(del.Target));
                    // Only this one delegate is called, so an exception here affects no other
                    // subscriber.
                    del(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
                }
                catch (Exception ex)
                {
                    // Any exception, not just a disconnect, unsubscribes the delegate for good;
                    // unlike PrintXML, ResetToken is not touched.
                    Receiver.AddItemEvent -= del;
                    Debout.Write("Exception in AddItemEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                // Logged after both success and failure, at Detail level.
                Debout.Write(LogSeverityLevel.Detail, "xxx Finished");
            }
        }

        /// <summary>
        /// Same pattern as AddItemContext: four int arguments for AddTabEvent, and a failing
        /// delegate is removed from Receiver.AddTabEvent.
        /// </summary>
        private sealed class AddTabContext
        {
            public BelriLio Receiver;
            public int termId;
            public int EmployeeId;
            public int FromTableId;
            public int ToTableId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeAddTab(AddTabDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking AddTabEvent on {0}", Convert.ToString(del.Target));
                    // The table pair is passed in From then To order, matching the field order.
                    del(termId, EmployeeId, FromTableId, ToTableId);
                }
                catch (Exception ex)
                {
                    Receiver.AddTabEvent -= del;
                    Debout.Write("Exception in AddTabEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "AddTabEvent Finished");
            }
        }

        /// <summary>
        /// Holds the same four values as AddTabContext but targets AcceptTableEvent and
        /// AcceptTableDelegate.
        /// </summary>
        private sealed class AcceptTableContext
        {
            public BelriLio Receiver;
            public int termId;
            public int EmployeeId;
            public int FromTableId;
            public int ToTableId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeAcceptTable(AcceptTableDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking AcceptTableEvent on {0}", Convert.ToString(del.Target));
                    del(termId, EmployeeId, FromTableId, ToTableId);
                }
                catch (Exception ex)
                {
                    Receiver.AcceptTableEvent -= del;
                    Debout.Write("Exception in AcceptTableEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "AcceptTableEvent Finished");
            }
        }

        /// <summary>
        /// Eight int arguments for AdjustPaymentEvent, including ManagerId ahead of EmployeeId; on
        /// failure the delegate is removed from Receiver.AdjustPaymentEvent.
        /// </summary>
        private sealed class AdjustPaymentContext
        {
            public BelriLio Receiver;
            public int termId;
            public int ManagerId;
            public int EmployeeId;
            public int QueueId;
            public int TableId;
            public int CheckId;
            public int TenderId;
            public int PaymentId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeAdjustPayment(AdjustPaymentDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking AdjustPaymentEvent on {0}", Convert.ToString(del.Target));
                    // The argument order here must match AdjustPaymentDelegate's parameter order,
                    // since the values are all ints and a swap would still compile.
                    del(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, TenderId, PaymentId);
                }
                catch (Exception ex)
                {
                    Receiver.AdjustPaymentEvent -= del;
                    Debout.Write("Exception in AdjustPaymentEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "AdjustPaymentEvent Finished");
            }
        }

        /// <summary>
        /// Carries CompTypeId and CompId in addition to the check's queue, table and check ids;
        /// failures unsubscribe from ApplyCompEvent.
        /// </summary>
        private sealed class ApplyCompContext
        {
            public BelriLio Receiver;
            public int termId;
            public int ManagerId;
            public int EmployeeId;
            public int QueueId;
            public int TableId;
            public int CheckId;
            public int CompTypeId;
            public int CompId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeApplyComp(ApplyCompDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking ApplyCompEvent on {0}", Convert.ToString(del.Target));
                    del(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId);
                }
                catch (Exception ex)
                {
                    Receiver.ApplyCompEvent -= del;
                    Debout.Write("Exception in ApplyCompEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "ApplyCompEvent Finished");
            }
        }

        /// <summary>
        /// Same eight fields as AdjustPaymentContext, but calls ApplyPaymentDelegate and
        /// unsubscribes from ApplyPaymentEvent on failure.
        /// </summary>
        private sealed class ApplyPaymentEventInvoker
        {
            public BelriLio Receiver;
            public int termId;
            public int ManagerId;
            public int EmployeeId;
            public int QueueId;
            public int TableId;
            public int CheckId;
            public int TenderId;
            public int PaymentId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeApplyPayment(ApplyPaymentDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking ApplyPaymentEvent on {0}", Convert.ToString(del.Target));
                    del(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, TenderId, PaymentId);
                }
                catch (Exception ex)
                {
                    Receiver.ApplyPaymentEvent -= del;
                    Debout.Write("Exception in ApplyPaymentEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "ApplyPaymentEvent Finished");
            }
        }

        /// <summary>
        /// Same layout as the payment invokers, with PromotionId and PromoId as the last two
        /// arguments for ApplyPromoEvent.
        /// </summary>
        private sealed class ApplyPromoEventInvoker
        {
            public BelriLio Receiver;
            public int termId;
            public int ManagerId;
            public int EmployeeId;
            public int QueueId;
            public int TableId;
            public int CheckId;
            public int PromotionId;
            public int PromoId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeApplyPromo(ApplyPromoDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking ApplyPromoEvent on {0}", Convert.ToString(del.Target));
                    del(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
                }
                catch (Exception ex)
                {
                    Receiver.ApplyPromoEvent -= del;
                    Debout.Write("Exception in ApplyPromoEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "ApplyPromoEvent Finished");
            }
        }

        /// <summary>
        /// IsPublic is an int, not a bool, and is passed to the delegate unchanged.
        /// </summary>
        private sealed class AssignCashDrawerEventInvoker
        {
            public BelriLio Receiver;
            public int termId;
            public int EmployeeId;
            public int DrawerId;
            public int IsPublic;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeAssignCashDrawer(AssignCashDrawerDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking AssignCashDrawerEvent on {0}", Convert.ToString(del.Target));
                    del(termId, EmployeeId, DrawerId, IsPublic);
                }
                catch (Exception ex)
                {
                    Receiver.AssignCashDrawerEvent -= del;
                    Debout.Write("Exception in AssignCashDrawerEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "AssignCashDrawerEvent Finished");
            }
        }

        /// <summary>
        /// Carries no employee or queue id; the transaction type and result ints are passed through
        /// as they are.
        /// </summary>
        private sealed class AuthorizePaymentEventInvoker
        {
            public BelriLio Receiver;
            public int termId;
            public int TableId;
            public int CheckId;
            public int PaymentId;
            public int TransactionType;
            public int TransactionResult;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeAuthorizePayment(AuthorizePaymentDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking AuthorizePaymentEvent on {0}", Convert.ToString(del.Target));
                    del(termId, TableId, CheckId, PaymentId, TransactionType, TransactionResult);
                }
                catch (Exception ex)
                {
                    Receiver.AuthorizePaymentEvent -= del;
                    Debout.Write("Exception in AuthorizePaymentEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "AuthorizePaymentEvent Finished");
            }
        }

        /// <summary>
        /// Same fields as AddItemContext but routed to CancelAddItemEvent, so the two are
        /// unsubscribed independently.
        /// </summary>
        private sealed class CancelAddItemEventInvoker
        {
            public BelriLio Receiver;
            public int termId;
            public int EmployeeId;
            public int QueueId;
            public int TableId;
            public int CheckId;
            public int EntryId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeCancelAddItem(CancelAddItemDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking CancelAddItemEvent on {0}", Convert.ToString(del.Target));
                    del(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
                }
                catch (Exception ex)
                {
                    Receiver.CancelAddItemEvent -= del;
                    Debout.Write("Exception in CancelAddItemEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "CancelAddItemEvent Finished");
            }
        }

        /// <summary>
        /// Unlike most contexts this one carries strings; EmpName and JobName hold whatever
        /// references were assigned, including null, and are passed on without checks.
        /// </summary>
        private sealed class ClockInEventInvoker
        {
            public BelriLio Receiver;
            public int termId;
            public int EmployeeId;
            public string EmpName;
            public int JobcodeId;
            public string JobName;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeClockIn(ClockInDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking ClockInEvent on {0}", Convert.ToString(del.Target));
                    del(termId, EmployeeId, EmpName, JobcodeId, JobName);
                }
                catch (Exception ex)
                {
                    Receiver.ClockInEvent -= del;
                    Debout.Write("Exception in ClockInEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "ClockInEvent Finished");
            }
        }

        /// <summary>
        /// The smallest context: terminal, employee id and name for ClockOutEvent.
        /// </summary>
        private sealed class ClockOutEventInvoker
        {
            public BelriLio Receiver;
            public int termId;
            public int EmployeeId;
            public string EmpName;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeClockOut(ClockOutDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking ClockOutEvent on {0}", Convert.ToString(del.Target));
                    del(termId, EmployeeId, EmpName);
                }
                catch (Exception ex)
                {
                    Receiver.ClockOutEvent -= del;
                    Debout.Write("Exception in ClockOutEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "ClockOutEvent Finished");
            }
        }

        /// <summary>
        /// The log text here says CloseCheck rather than CloseCheckEvent; the delegate is still
        /// removed from Receiver.CloseCheckEvent on failure.
        /// </summary>
        private sealed class CloseCheckEventInvoker
        {
            public BelriLio Receiver;
            public int termId;
            public int EmployeeId;
            public int QueueId;
            public int TableId;
            public int CheckId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeCloseCheck(CloseCheckDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking CloseCheck on {0}", Convert.ToString(del.Target));
                    del(termId, EmployeeId, QueueId, TableId, CheckId);
                }
                catch (Exception ex)
                {
                    Receiver.CloseCheckEvent -= del;
                    Debout.Write("Exception in CloseCheck event call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "CloseCheck Finished");
            }
        }

        /// <summary>
        /// Four int arguments for CloseTableEvent, with no check id.
        /// </summary>
        private sealed class CloseTableEventInvoker
        {
            public BelriLio Receiver;
            public int termId;
            public int EmployeeId;
            public int QueueId;
            public int TableId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeCloseTable(CloseTableDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking CloseTableEvent on {0}", Convert.ToString(del.Target));
                    del(termId, EmployeeId, QueueId, TableId);
                }
                catch (Exception ex)
                {
                    Receiver.CloseTableEvent -= del;
                    Debout.Write("Exception in CloseTableEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "CloseTableEvent Finished");
            }
        }

        /// <summary>
        /// Holds a source and a destination queue, table and check triple; the delegate receives
        /// all three source ids before the three destination ids.
        /// </summary>
        private sealed class CombineOrderEventInvoker
        {
            public BelriLio Receiver;
            public int termId;
            public int EmployeeId;
            public int SrcQueueId;
            public int SrcTableId;
            public int SrcCheckId;
            public int DstQueueId;
            public int DstTableId;
            public int DstCheckId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void InvokeCombineOrder(CombineOrderDelegate del)
            {
                try
                {
                    Debout.Write(LogSeverityLevel.Detail, "Invoking CombineOrderEvent on {0}", Convert.ToString(del.Target));
                    // All eight values are ints, so only this call's order keeps source and
                    // destination apart.
                    del(termId, EmployeeId, SrcQueueId, SrcTableId, SrcCheckId, DstQueueId, DstTableId, DstCheckId);
                }
                catch (Exception ex)
                {
                    // A failing delegate is dropped from CombineOrderEvent just as in the other
                    // contexts, without a ResetToken change.
                    Receiver.CombineOrderEvent -= del;
                    Debout.Write("Exception in CombineOrderEvent call: {0}", ex.Message);
                    Debout.Write("Likely client disconnected from server");
                }
                Debout.Write(LogSeverityLevel.Detail, "CombineOrderEvent Finished");
            }
        }
        #endregion
    }
}
