/*
 * Receives activity notifications as JSON POST requests and turns each one into a .NET event
 * raised on this object, so local code can subscribe to them through the
 * SybeDorAlohaActivityEvents interface. Each handler method is bound to a route by its RESTHandler
 * attribute. It reads named fields from the request body, raises the matching event only if
 * something has subscribed, and returns 204 NoContent on success or 400 BadRequest if any step
 * throws. Two handlers take the raw HttpRequest and deserialize a typed payload from it, and
 * PrintXML returns a result object instead of a status. Every handler logs its start, any
 * exception and its return value through Debout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SybeDorAlohaActivityReceiver;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SyveTix.Http;
using SyveTix.REST;
using System.Net;
using ZallenixTalkToPayment;

namespace BradaVel
{
    #region ZallenixAlohaActivityEventsClientHandler

    /// <summary>
    /// Receiving side of SybeDorAlohaActivityEvents over REST: each incoming POST becomes a
    /// synchronous event raise, SetFenviviaAliveStatus is refused with NotSupportedException, and
    /// Ping answers locally. A handler does not return its status until every subscriber has
    /// returned, so a slow subscriber delays the reply to the sender. Apart from the event fields,
    /// the class holds no state, so the handlers do not depend on each other or on the order in
    /// which requests arrive.
    /// </summary>
    public class ZallenixAlohaActivityEventsClientHandler : RESTRouterHandlerClient, SybeDorAlohaActivityEvents
    {
        #region Constructor

        /// <summary>
        /// Hands both arguments straight to RESTRouterHandlerClient. Nothing else is set up here,
        /// so a handler that fires before anyone subscribes simply finds its event null.
        /// </summary>
        public ZallenixAlohaActivityEventsClientHandler(HttpProducerFactoryBase producerFactory, string serverHandlerId)
            : base(producerFactory, serverHandlerId)
        {
        }

        /// <summary>
        /// Both prefix overrides return fixed strings. UriPrefix is this same text with "Client"
        /// appended, so editing only one of them breaks that shared stem.
        /// </summary>
        public override string ServerUriPrefix { get { return "ZALLENIXActivity"; } }

        public override string UriPrefix { get { return "ZALLENIXActivityClient"; } }


        #endregion

        #region SybeDorAlohaActivityReceiverEvents
        /// <summary>
        /// Present only because the interface requires it. Any call ends in NotSupportedException,
        /// so code that holds this object through SybeDorAlohaActivityEvents must not call it.
        /// </summary>
        public void SetFenviviaAliveStatus(bool aliveFlag, int processID)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each event below is raised by the handler of the same name without the Event suffix. An
        /// event with no subscribers stays null, and its handler then skips the raise but still
        /// reports NoContent. PrintXML is the exception: with no subscribers it echoes its input
        /// back.
        /// </summary>
        public event AddItemDelegate AddItemEvent;
        public event AddTabDelegate AddTabEvent;
        public event AcceptTableDelegate AcceptTableEvent;
        public event AdjustPaymentDelegate AdjustPaymentEvent;
        public event ApplyCompDelegate ApplyCompEvent;
        public event ApplyPaymentDelegate ApplyPaymentEvent;
        public event ApplyPromoDelegate ApplyPromoEvent;
        public event AssignCashDrawerDelegate AssignCashDrawerEvent;
        public event AuthorizePaymentDelegate AuthorizePaymentEvent;
        public event CancelAddItemDelegate CancelAddItemEvent;
        public event ClockInDelegate ClockInEvent;
        public event ClockOutDelegate ClockOutEvent;
        public event CloseCheckDelegate CloseCheckEvent;
        public event CloseTableDelegate CloseTableEvent;
        public event CombineOrderDelegate CombineOrderEvent;
        public event DeassignCashDrawerDelegate DeassignCashDrawerEvent;
        public event DeleteCompDelegate DeleteCompEvent;
        public event DeleteItemsDelegate DeleteItemsEvent;
        public event DeleteLoyaltyMemberDelegate DeleteLoyaltyMemberEvent;
        public event DeletePaymentDelegate DeletePaymentEvent;
        public event DeletePromoDelegate DeletePromoEvent;
        public event EndOfDayDelegate EndOfDayEvent;
        public event EventNotificationDelegate EventNotificationEvent;
        public event FileServerDelegate FileServerEvent;
        public event FileServerDownDelegate FileServerDownEvent;
        public event HoldItemsDelegate HoldItemsEvent;
        public event IAmMasterDelegate IAmMasterEvent;
        public event InitializationCompleteDelegate InitializationCompleteEvent;
        public event LockOrderDelegate LockOrderEvent;
        public event LogInDelegate LogInEvent;
        public event LogMergedByMasterDelegate LogMergedByMasterEvent;
        public event LogOutDelegate LogOutEvent;
        public event MasterDownDelegate MasterDownEvent;
        public event ModifyItemDelegate ModifyItemEvent;
        public event NameOrderDelegate NameOrderEvent;
        public event OpenCheckDelegate OpenCheckEvent;
        public event OpenItemDelegate OpenItemEvent;
        public event OpenTableDelegate OpenTableEvent;
        public event OrderItemsDelegate OrderItemsEvent;
        public event PostDeleteCompDelegate PostDeleteCompEvent;
        public event PostDeleteItemsDelegate PostDeleteItemsEvent;
        public event PostDeletePromoDelegate PostDeletePromoEvent;
        public event PreModifyItemDelegate PreModifyItemEvent;
        public event PrintXMLDelegate PrintXMLEvent;
        public event ReassignCashDrawerDelegate ReassignCashDrawerEvent;
        public event ReopenCheckDelegate ReopenCheckEvent;
        public event RerouteDisplayBoardDelegate RerouteDisplayBoardEvent;
        public event SaveTabDelegate SaveTabEvent;
        public event SetMasterTerminalDelegate SetMasterTerminalEvent;
        public event SpecialMessageDelegate SpecialMessageEvent;
        public event SplitCheckDelegate SplitCheckEvent;
        public event StartAddItemDelegate StartAddItemEvent;
        public event SystemEventsCalledDelegate SystemEventsCalledEvent;
        public event TransferTableDelegate TransferTableEvent;
        public event UnlockOrderDelegate UnlockOrderEvent;
        public event UpdateItemsDelegate UpdateItemsEvent;
        public event ItemAvailabilityDelegate ItemAvailabilityEvent;
        public event TablesCombinedDelegate TablesCombinedEvent;
        public event TablesDetachedDelegate TablesDetachedEvent;
        public event OrderScreen_TableCheckSeatChangedDelegate OrderScreen_TableCheckSeatChangedEvent;
        /// <summary>
        /// Returns Guid.Empty at once without any network call, so every Ping on this object gets
        /// the same answer.
        /// </summary>
        public Guid Ping() { return Guid.Empty; }
        #endregion


        /// <summary>
        /// The route is a regular expression anchored at both ends, so only the exact path
        /// /AddItem, sent with POST, reaches this method. The JSON body arrives as args, already a
        /// JObject.
        /// </summary>
        [RESTHandler("^/AddItem$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode AddItem(JObject args)
        {

            // Start and return tracing wrap every handler. The finally block further down makes
            // sure the return entry is written even after an exception.
            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.AddItem");
            // Starts with the failure value on purpose. The status becomes NoContent only after
            // every field has been read and the event raised, so an exception anywhere on the way
            // leaves 400 BadRequest as the result.
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                // Keys are read one at a time, each with a typed default as the third argument.
                // "termId" starts with a lowercase letter while the other keys are PascalCase, and
                // changing a key string changes which JSON property is read. For the body
                // {"termId":4,"EmployeeId":17,"QueueId":1,"TableId":12,"CheckId":30,"EntryId":5},
                // the event below is raised as (4, 17, 1, 12, 30, 5).
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 entryId = GetJObjectValue(args, "EntryId", 0);
                // The null test skips the raise when nothing has subscribed. The request is still
                // answered with NoContent, so the sender cannot tell a delivered event from one
                // that no subscriber heard.
                if (AddItemEvent != null)
                {
                    // Runs each subscriber synchronously, in the order they subscribed. If one
                    // throws, the later ones are skipped and the exception goes to the catch
                    // below.
                    AddItemEvent(termID, employeeId, queueId, tableId, checkId, entryId);
                }
                // 204 NoContent is reached only when reading and raising both finished without
                // throwing. No value is range-checked, so ids of 0 or below are passed on as they
                // are.
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, not rethrown. The caller sees only the
                // BadRequest status, never the error itself.
                Debout.WriteException("ClientHandler.AddItem", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.AddItem", toReturn); }
            return toReturn;
        }

        /// <summary>
        /// AddTab and AcceptTable read the same four keys and raise events of the same shape. Only
        /// the route and the event that is raised differ.
        /// </summary>
        [RESTHandler("^/AddTab$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode AddTab(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.AddTab");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                // The terminal id comes from "termId", as in most handlers, but is held here as
                // sourceTerminalId. FromTableId and ToTableId are two separate keys, each with 0
                // as its default.
                Int32 sourceTerminalId = GetJObjectValue(args, "termId", 0);
                Int32 employeeID = GetJObjectValue(args, "EmployeeId", 0);
                Int32 fromTableId = GetJObjectValue(args, "FromTableId", 0);
                Int32 toTableId = GetJObjectValue(args, "ToTableId", 0);
                if (AddTabEvent != null)
                {
                    // Arguments are passed in the order terminal, employee, from-table, to-table.
                    // For example, a body with FromTableId 8 and ToTableId 15 reaches subscribers
                    // as (termId, EmployeeId, 8, 15).
                    AddTabEvent(sourceTerminalId, employeeID, fromTableId, toTableId);
                }
                toReturn = HttpStatusCode.NoContent;

            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.AddTab", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.AddTab", toReturn); }
            return toReturn;
        }

        /// <summary>
        /// Same payload as AddTab. A sender that posts to the wrong one of the two routes raises
        /// the other event without any error.
        /// </summary>
        [RESTHandler("^/AcceptTable$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode AcceptTable(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.AcceptTable");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 sourceTerminalId = GetJObjectValue(args, "termId", 0);
                Int32 employeeID = GetJObjectValue(args, "EmployeeId", 0);
                Int32 fromTableId = GetJObjectValue(args, "FromTableId", 0);
                Int32 toTableId = GetJObjectValue(args, "ToTableId", 0);
                if (AcceptTableEvent != null)
                {
                    // Same argument order as AddTabEvent: terminal, employee, from-table,
                    // to-table.
                    AcceptTableEvent(sourceTerminalId, employeeID, fromTableId, toTableId);
                }
                toReturn = HttpStatusCode.NoContent;

            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.AcceptTable", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.AcceptTable", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Shares its eight-value payload with ApplyPayment and DeletePayment: terminal, manager,
        /// employee, queue, table, check, tender and payment ids.
        /// </summary>
        [RESTHandler("^/AdjustPayment$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode AdjustPayment(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.AdjustPayment");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                // The body key is "ManagerId", but the value travels as the approving manager. It
                // is the second argument, after the terminal id and before the employee.
                Int32 approvingManagerId = GetJObjectValue(args, "ManagerId", 0);
                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 tenderId = GetJObjectValue(args, "TenderId", 0);
                Int32 paymentId = GetJObjectValue(args, "PaymentId", 0);
                if (AdjustPaymentEvent != null)
                {
                    // All eight arguments are Int32, so the compiler cannot catch two swapped
                    // values. This argument order is the only thing that ties each value to its
                    // delegate parameter.
                    AdjustPaymentEvent(termID, approvingManagerId, employeeId, queueId, tableId, checkId, tenderId, paymentId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.AdjustPayment", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.AdjustPayment", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Same layout as DeleteComp and PostDeleteComp. After the manager, employee, queue, table
        /// and check ids come two comp-specific ids.
        /// </summary>
        [RESTHandler("^/ApplyComp$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode ApplyComp(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ApplyComp");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 approvingManagerId = GetJObjectValue(args, "ManagerId", 0);
                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                // CompTypeId and CompId are separate keys, read and passed in that order as the
                // seventh and eighth arguments.
                Int32 compTypeId = GetJObjectValue(args, "CompTypeId", 0);
                Int32 compId = GetJObjectValue(args, "CompId", 0);
                if (ApplyCompEvent != null)
                {
                    ApplyCompEvent(termID, approvingManagerId, employeeId, queueId, tableId, checkId, compTypeId, compId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.ApplyComp", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ApplyComp", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Reads exactly the keys AdjustPayment reads and passes them in the same order. Only the
        /// route and the event differ.
        /// </summary>
        [RESTHandler("^/ApplyPayment$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode ApplyPayment(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ApplyPayment");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 approvingManagerId = GetJObjectValue(args, "ManagerId", 0);
                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 tenderId = GetJObjectValue(args, "TenderId", 0);
                Int32 paymentId = GetJObjectValue(args, "PaymentId", 0);
                if (ApplyPaymentEvent != null)
                {
                    // For a body with TenderId 3 and PaymentId 41, subscribers receive 3 and 41 as
                    // the last two of the eight arguments.
                    ApplyPaymentEvent(termID, approvingManagerId, employeeId, queueId, tableId, checkId, tenderId, paymentId);
                }
                toReturn = HttpStatusCode.NoContent;

            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.ApplyPayment", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ApplyPayment", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Reads both "PromotionId" and "PromoId" as two distinct values. DeletePromo and
        /// PostDeletePromo share this whole payload layout.
        /// </summary>
        [RESTHandler("^/ApplyPromo$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode ApplyPromo(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ApplyPromo");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 approvingManagerId = GetJObjectValue(args, "ManagerId", 0);
                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 promotionId = GetJObjectValue(args, "PromotionId", 0);
                // PromoId is read after PromotionId and passed as the final argument, right after
                // it.
                Int32 promoId = GetJObjectValue(args, "PromoId", 0);
                if (ApplyPromoEvent != null)
                {
                    ApplyPromoEvent(termID, approvingManagerId, employeeId, queueId, tableId, checkId, promotionId, promoId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.ApplyPromo", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ApplyPromo", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Same four keys as DeassignCashDrawer: terminal, employee, drawer and the IsPublic flag.
        /// </summary>
        [RESTHandler("^/AssignCashDrawer$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode AssignCashDrawer(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.AssignCashDrawer");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 drawerId = GetJObjectValue(args, "DrawerId", 0);
                // IsPublic is read as an Int32 with default 0 and passed on as a number.
                // EndOfDay's IsMaster, by contrast, is read as a Boolean.
                Int32 isPublic = GetJObjectValue(args, "IsPublic", 0);
                if (AssignCashDrawerEvent != null)
                {
                    AssignCashDrawerEvent(termID, employeeId, drawerId, isPublic);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.AssignCashDrawer", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.AssignCashDrawer", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Has no employee, manager or queue fields. Only table, check and payment ids and two
        /// transaction values follow the terminal id.
        /// </summary>
        [RESTHandler("^/AuthorizePayment$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode AuthorizePayment(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.AuthorizePayment");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);
                
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 paymentId = GetJObjectValue(args, "PaymentId", 0);
                // TransactionType and TransactionResult are passed on as raw integers. This method
                // does not map or check them.
                Int32 transactionType = GetJObjectValue(args, "TransactionType", 0);
                Int32 transactionResult = GetJObjectValue(args, "TransactionResult", 0);
                if (AuthorizePaymentEvent != null)
                {
                    AuthorizePaymentEvent(termID, tableId, checkId, paymentId, transactionType, transactionResult);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.AuthorizePayment", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.AuthorizePayment", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// The payload matches AddItem, ModifyItem and PreModifyItem key for key (employee, queue,
        /// table, check, entry). The only differences are the route and the event that is raised.
        /// </summary>
        [RESTHandler("^/CancelAddItem$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode CancelAddItem(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.CancelAddItem");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 entryId = GetJObjectValue(args, "EntryId", 0);
                if (CancelAddItemEvent != null)
                {
                    // Arguments keep the AddItem order, so a subscriber written for both events
                    // can treat the six integers the same way.
                    CancelAddItemEvent(termID, employeeId, queueId, tableId, checkId, entryId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.CancelAddItem", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.CancelAddItem", toReturn); }
            return toReturn;
        }

        /// <summary>
        /// One of the few handlers that carries text. Both names are read as strings, with
        /// String.Empty as their default.
        /// </summary>
        [RESTHandler("^/ClockIn$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode ClockIn(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ClockIn");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                String empName = GetJObjectValue(args, "EmpName", String.Empty);
                // The key is spelled "JobcodeId" with a lowercase c, while the variable is
                // jobCodeId. A sender must use the key exactly as written here.
                Int32 jobCodeId = GetJObjectValue(args, "JobcodeId", 0);
                String jobName = GetJObjectValue(args, "JobName", String.Empty);
                if (ClockInEvent != null)
                {
                    // Arguments alternate ids and names: terminal, employee id, employee name, job
                    // code id, job name.
                    ClockInEvent(termID, employeeId, empName, jobCodeId, jobName);
                }
                toReturn = HttpStatusCode.NoContent;
               
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.ClockIn", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ClockIn", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// A shorter form of ClockIn: terminal, employee id and name, with no job fields.
        /// </summary>
        [RESTHandler("^/ClockOut$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode ClockOut(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ClockOut");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                String empName = GetJObjectValue(args, "EmpName", String.Empty);

                if (ClockOutEvent != null)
                {
                    // Three arguments only. A body that also holds job keys is accepted, but those
                    // keys are never read.
                    ClockOutEvent(termID, employeeId, empName);
                }
                toReturn = HttpStatusCode.NoContent;
               
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.ClockOut", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ClockOut", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Same five keys as HoldItems, OpenCheck, ReopenCheck and UpdateItems: terminal, employee,
        /// queue, table and check.
        /// </summary>
        [RESTHandler("^/CloseCheck$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode CloseCheck(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.CloseCheck");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                if (CloseCheckEvent != null)
                {
                    // Arguments keep the key order. For example, CheckId 30 on TableId 12 arrives
                    // as the fourth and fifth arguments.
                    CloseCheckEvent(termID, employeeId, queueId, tableId, checkId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.CloseCheck", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.CloseCheck", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// The table-level counterpart of CloseCheck. It stops at TableId and reads no check id.
        /// </summary>
        [RESTHandler("^/CloseTable$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode CloseTable(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.CloseTable");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                if (CloseTableEvent != null)
                {
                    // Four arguments: terminal, employee, queue, table.
                    CloseTableEvent(termID, employeeId, queueId, tableId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.CloseTable", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.CloseTable", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Reads two parallel groups of three, source and destination queue/table/check, so one
        /// request describes both sides of the combine.
        /// </summary>
        [RESTHandler("^/CombineOrder$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode CombineOrder(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.CombineOrder");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 srcQueueID = GetJObjectValue(args, "SrcQueueId", 0);
                Int32 srcTableId = GetJObjectValue(args, "SrcTableId", 0);
                Int32 srcCheckId = GetJObjectValue(args, "SrcCheckId", 0);
                Int32 dstQueueID = GetJObjectValue(args, "DstQueueId", 0);
                Int32 dstTableId = GetJObjectValue(args, "DstTableId", 0);
                Int32 dstCheckId = GetJObjectValue(args, "DstCheckId", 0);
                if (CombineOrderEvent != null)
                {
                    // The source group comes before the destination group. For example, SrcCheckId
                    // 7 and DstCheckId 9 reach subscribers as the fifth and eighth arguments.
                    CombineOrderEvent(termID, employeeId, srcQueueID, srcTableId, srcCheckId, dstQueueID, dstTableId, dstCheckId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.CombineOrder", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.CombineOrder", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Reads the same four keys as AssignCashDrawer, including the integer IsPublic flag.
        /// </summary>
        [RESTHandler("^/DeassignCashDrawer$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode DeassignCashDrawer(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.DeassignCashDrawer");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 drawerId = GetJObjectValue(args, "DrawerId", 0);
                Int32 isPublic = GetJObjectValue(args, "IsPublic", 0);
                if (DeassignCashDrawerEvent != null)
                {
                    // Arguments are terminal, employee, drawer, IsPublic, the same order
                    // AssignCashDrawerEvent uses.
                    DeassignCashDrawerEvent(termID, employeeId, drawerId, isPublic);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.DeassignCashDrawer", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.DeassignCashDrawer", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Same keys and order as ApplyComp. Only the route and the event differ.
        /// </summary>
        [RESTHandler("^/DeleteComp$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode DeleteComp(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.DeleteComp");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 approvingManagerId = GetJObjectValue(args, "ManagerId", 0);
                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 compTypeId = GetJObjectValue(args, "CompTypeId", 0);
                Int32 compId = GetJObjectValue(args, "CompId", 0);
                if (DeleteCompEvent != null)
                {
                    // Eight Int32 arguments. CompTypeId and CompId are the last two.
                    DeleteCompEvent(termID, approvingManagerId, employeeId, queueId, tableId, checkId, compTypeId, compId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.DeleteComp", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.DeleteComp", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Carries a ReasonId after the check id and no per-item ids. PostDeleteItems reads the
        /// same seven keys.
        /// </summary>
        [RESTHandler("^/DeleteItems$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode DeleteItems(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.DeleteItems");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 approvingManagerId = GetJObjectValue(args, "ManagerId", 0);
                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 reasonId = GetJObjectValue(args, "ReasonId", 0);
                if (DeleteItemsEvent != null)
                {
                    // Seven arguments: terminal, manager, employee, queue, table, check, reason.
                    DeleteItemsEvent(termID, approvingManagerId, employeeId, queueId, tableId, checkId, reasonId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.DeleteItems", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.DeleteItems", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Only the terminal, the check and the loyalty card number travel with this event.
        /// </summary>
        [RESTHandler("^/DeleteLoyaltyMember$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode DeleteLoyaltyMember(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.DeleteLoyaltyMember");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                // The card number is read as a String, with String.Empty as its default, and is
                // never converted to a number here.
                String loyaltyCardNumber = GetJObjectValue(args, "LoyaltyCardNumber", String.Empty);

                if (DeleteLoyaltyMemberEvent != null)
                {
                    DeleteLoyaltyMemberEvent(termID, checkId, loyaltyCardNumber);
                }
                toReturn = HttpStatusCode.NoContent;
               
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.DeleteLoyaltyMember", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.DeleteLoyaltyMember", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Same keys and order as AdjustPayment and ApplyPayment.
        /// </summary>
        [RESTHandler("^/DeletePayment$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode DeletePayment(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.DeletePayment");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 approvingManagerId = GetJObjectValue(args, "ManagerId", 0);
                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 tenderId = GetJObjectValue(args, "TenderId", 0);
                Int32 paymentId = GetJObjectValue(args, "PaymentId", 0);
                if (DeletePaymentEvent != null)
                {
                    // Eight Int32 arguments ending in tender id and payment id.
                    DeletePaymentEvent(termID, approvingManagerId, employeeId, queueId, tableId, checkId, tenderId, paymentId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.DeletePayment", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.DeletePayment", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Same keys and order as ApplyPromo, with both PromotionId and PromoId.
        /// </summary>
        [RESTHandler("^/DeletePromo$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode DeletePromo(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.DeletePromo");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 approvingManagerId = GetJObjectValue(args, "ManagerId", 0);
                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 promotionId = GetJObjectValue(args, "PromotionId", 0);
                Int32 promoId = GetJObjectValue(args, "PromoId", 0);
                if (DeletePromoEvent != null)
                {
                    // PromotionId and PromoId are passed as the seventh and eighth arguments.
                    DeletePromoEvent(termID, approvingManagerId, employeeId, queueId, tableId, checkId, promotionId, promoId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.DeletePromo", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.DeletePromo", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Terminal id plus a single Boolean, IsMaster.
        /// </summary>
        [RESTHandler("^/EndOfDay$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode EndOfDay(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.EndOfDay");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                // Read as a Boolean with false as its default. Unlike the integer flags in other
                // handlers, this one is not a number.
                Boolean isMaster = GetJObjectValue(args, "IsMaster", false);
                if (EndOfDayEvent != null)
                {
                    EndOfDayEvent(termID, isMaster);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.EndOfDay", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.EndOfDay", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Terminal, employee and table ids plus one notification code, which is turned into an
        /// enum before it is raised.
        /// </summary>
        [RESTHandler("^/EventNotification$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode EventNotification(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.EventNotification");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                // The integer is cast straight to ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES. C# enum
                // casts do not check membership, so an undefined number such as 999 reaches
                // subscribers as an unnamed enum value, and 0 becomes whichever member has the
                // value 0, if any.
                ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES eventNotification = (ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES)GetJObjectValue(args, "EventNotification", 0);
                if (EventNotificationEvent != null)
                {
                    EventNotificationEvent(termID, employeeId, tableId, eventNotification);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.EventNotification", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.EventNotification", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Terminal id plus one server name string.
        /// </summary>
        [RESTHandler("^/FileServer$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode FileServer(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.FileServer");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                // The key "serverName" starts with a lowercase letter, unlike the "FileServerName"
                // key that LogMergedByMaster reads.
                String serverName = GetJObjectValue(args, "serverName", String.Empty);

                if (FileServerEvent != null)
                {
                    FileServerEvent(termID, serverName);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.FileServer", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.FileServer", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Carries nothing but the terminal id.
        /// </summary>
        [RESTHandler("^/FileServerDown$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode FileServerDown(JObject args)
        {
            
            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.FileServerDown");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);
                if (FileServerDownEvent != null)
                {
                    // termID is the only argument, so subscribers learn nothing here beyond which
                    // terminal id the request carried.
                    FileServerDownEvent(termID);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.FileServerDown", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.FileServerDown", toReturn); }
            return toReturn;
        }

        /// <summary>
        /// Same five keys as CloseCheck and OpenCheck: terminal, employee, queue, table, check.
        /// </summary>
        [RESTHandler("^/HoldItems$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode HoldItems(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.HoldItems");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                if (HoldItemsEvent != null)
                {
                    // Five Int32 arguments in key order.
                    HoldItemsEvent(termID, employeeId, queueId, tableId, checkId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.HoldItems", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.HoldItems", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Like FileServerDown, InitializationComplete and MasterDown, this handler reads only
        /// "termId".
        /// </summary>
        [RESTHandler("^/IAmMaster$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode IAmMaster(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.IAmMaster");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);
                if (IAmMasterEvent != null)
                {
                    // The single argument is the terminal id from the body.
                    IAmMasterEvent(termID);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.IAmMaster", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.IAmMaster", toReturn); }
            return toReturn;
        }

        /// <summary>
        /// Reads only "termId" and raises its event with that one value.
        /// </summary>
        [RESTHandler("^/InitializationComplete$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode InitializationComplete(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.InitializationComplete");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);
                if (InitializationCompleteEvent != null)
                {
                    InitializationCompleteEvent(termID);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.InitializationComplete", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.InitializationComplete", toReturn); }
            return toReturn;
        }

        
        /// <summary>
        /// Pairs with UnlockOrder. Both read only "termId" and "TableId".
        /// </summary>
        [RESTHandler("^/LockOrder$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode LockOrder(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.LockOrder");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                if (LockOrderEvent != null)
                {
                    // Two arguments: terminal, table.
                    LockOrderEvent(termID, tableId);
                }
                toReturn = HttpStatusCode.NoContent;
               
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.LockOrder", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.LockOrder", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Reads the same keys as LogOut: terminal, employee and a Name string.
        /// </summary>
        [RESTHandler("^/LogIn$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode LogIn(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.LogIn");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                String name = GetJObjectValue(args, "Name", String.Empty);
                if (LogInEvent != null)
                {
                    // The name is passed as a string, with String.Empty as its default, after the
                    // employee id.
                    LogInEvent(termID, employeeId, name);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.LogIn", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.LogIn", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Three terminal ids appear here: the sender's from "termId" plus MasterTermId and
        /// MergedTermId from the body. They stay separate all the way into the event.
        /// </summary>
        [RESTHandler("^/LogMergedByMaster$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode LogMergedByMaster(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.LogMergedByMaster");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 masterTermId = GetJObjectValue(args, "MasterTermId", 0);
                Int32 mergedTermId = GetJObjectValue(args, "MergedTermId", 0);
                String fileServerName = GetJObjectValue(args, "FileServerName", String.Empty);
                if (LogMergedByMasterEvent != null)
                {
                    // For example, termId 2, MasterTermId 1 and MergedTermId 3 arrive as (2, 1, 3,
                    // FileServerName).
                    LogMergedByMasterEvent(termID, masterTermId, mergedTermId, fileServerName);
                }
                toReturn = HttpStatusCode.NoContent;
               
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.LogMergedByMaster", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.LogMergedByMaster", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Same keys as LogIn. Only the route and the event differ.
        /// </summary>
        [RESTHandler("^/LogOut$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode LogOut(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.LogOut");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                String name = GetJObjectValue(args, "Name", String.Empty);
                if (LogOutEvent != null)
                {
                    // Terminal, employee id and name, in the same order as LogInEvent.
                    LogOutEvent(termID, employeeId, name);
                }
                toReturn = HttpStatusCode.NoContent;
               
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.LogOut", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.LogOut", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Reads only "termId", the same as IAmMaster.
        /// </summary>
        [RESTHandler("^/MasterDown$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode MasterDown(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.MasterDown");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);
                if (MasterDownEvent != null)
                {
                    // The single argument is the terminal id.
                    MasterDownEvent(termID);
                }
                toReturn = HttpStatusCode.NoContent;
               
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.MasterDown", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.MasterDown", toReturn); }
            return toReturn;
        }

        /// <summary>
        /// Same six keys as AddItem, CancelAddItem and PreModifyItem.
        /// </summary>
        [RESTHandler("^/ModifyItem$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode ModifyItem(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ModifyItem");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 entryId = GetJObjectValue(args, "EntryId", 0);
                if (ModifyItemEvent != null)
                {
                    // Arguments end with the entry id, which follows the check id.
                    ModifyItemEvent(termID, employeeId, queueId, tableId, checkId, entryId);
                }

                toReturn = HttpStatusCode.NoContent;
               
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.ModifyItem", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ModifyItem", toReturn); }
            return toReturn;
        }

        /// <summary>
        /// Reads the check block plus a Name string, but passes them in a different order than it
        /// reads them.
        /// </summary>
        [RESTHandler("^/NameOrder$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode NameOrder(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.NameOrder");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                String name = GetJObjectValue(args, "Name", String.Empty);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                if (NameOrderEvent != null)
                {
                    // The name is passed before checkId, so the check id comes last rather than
                    // closing the id block as it does in most handlers. The delegate order sets
                    // this, not the order of keys in the body.
                    NameOrderEvent(termID, employeeId, queueId, tableId, name, checkId);
                }
                toReturn = HttpStatusCode.NoContent;
               
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.NameOrder", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.NameOrder", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Same five keys as CloseCheck and ReopenCheck.
        /// </summary>
        [RESTHandler("^/OpenCheck$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode OpenCheck(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.OpenCheck");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                if (OpenCheckEvent != null)
                {
                    // Five Int32 arguments: terminal, employee, queue, table, check.
                    OpenCheckEvent(termID, employeeId, queueId, tableId, checkId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.OpenCheck", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.OpenCheck", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// No queue, table or check here. The item is given by EntryId and ItemId, with a free-text
        /// Description and a Double price.
        /// </summary>
        [RESTHandler("^/OpenItem$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode OpenItem(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.OpenItem");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 entryId = GetJObjectValue(args, "EntryId", 0);
                Int32 itemId = GetJObjectValue(args, "ItemId", 0);
                String description = GetJObjectValue(args, "Description", String.Empty);
                // Price is read as a Double with default 0.0. A body value of 12.5 reaches
                // subscribers as 12.5, with no rounding or currency handling here.
                Double price = GetJObjectValue(args, "Price", 0.0);
                if (OpenItemEvent != null)
                {
                    OpenItemEvent(termID, employeeId, entryId, itemId, description, price);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.OpenItem", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.OpenItem", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Reads both TableId and TableDefId, plus a Name string that is passed last.
        /// </summary>
        [RESTHandler("^/OpenTable$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode OpenTable(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.OpenTable");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 tableDefId = GetJObjectValue(args, "TableDefId", 0);
                String name = GetJObjectValue(args, "Name", String.Empty);
                if (OpenTableEvent != null)
                {
                    // Six arguments: terminal, employee, queue, table, table def, name.
                    OpenTableEvent(termID, employeeId, queueId, tableId, tableDefId, name);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.OpenTable", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.OpenTable", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// The check block plus a ModeId, which is passed on as an integer.
        /// </summary>
        [RESTHandler("^/OrderItems$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode OrderItems(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.OrderItems");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 modeId = GetJObjectValue(args, "ModeId", 0);
                if (OrderItemsEvent != null)
                {
                    // ModeId is the sixth and last argument, after the check id.
                    OrderItemsEvent(termID, employeeId, queueId, tableId, checkId, modeId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.OrderItems", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.OrderItems", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Same keys and order as ApplyComp and DeleteComp.
        /// </summary>
        [RESTHandler("^/PostDeleteComp$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode PostDeleteComp(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.PostDeleteComp");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 approvingManagerId = GetJObjectValue(args, "ManagerId", 0);
                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 compTypeId = GetJObjectValue(args, "CompTypeId", 0);
                Int32 compId = GetJObjectValue(args, "CompId", 0);
                if (PostDeleteCompEvent != null)
                {
                    // Eight Int32 arguments. CompTypeId and CompId are the last two.
                    PostDeleteCompEvent(termID, approvingManagerId, employeeId, queueId, tableId, checkId, compTypeId, compId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.PostDeleteComp", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.PostDeleteComp", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Same seven keys as DeleteItems, ending in ReasonId.
        /// </summary>
        [RESTHandler("^/PostDeleteItems$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode PostDeleteItems(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.PostDeleteItems");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 approvingManagerId = GetJObjectValue(args, "ManagerId", 0);
                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 reasonId = GetJObjectValue(args, "ReasonId", 0);
                if (PostDeleteItemsEvent != null)
                {
                    // Seven arguments: terminal, manager, employee, queue, table, check, reason.
                    PostDeleteItemsEvent(termID, approvingManagerId, employeeId, queueId, tableId, checkId, reasonId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.PostDeleteItems", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.PostDeleteItems", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Same keys and order as ApplyPromo and DeletePromo.
        /// </summary>
        [RESTHandler("^/PostDeletePromo$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode PostDeletePromo(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.PostDeletePromo");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 approvingManagerId = GetJObjectValue(args, "ManagerId", 0);
                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 promotionId = GetJObjectValue(args, "PromotionId", 0);
                Int32 promoId = GetJObjectValue(args, "PromoId", 0);
                if (PostDeletePromoEvent != null)
                {
                    // PromotionId and PromoId are passed as the last two of the eight arguments.
                    PostDeletePromoEvent(termID, approvingManagerId, employeeId, queueId, tableId, checkId, promotionId, promoId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.PostDeletePromo", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.PostDeletePromo", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Same six keys as ModifyItem. Only the route and the event differ.
        /// </summary>
        [RESTHandler("^/PreModifyItem$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode PreModifyItem(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.PreModifyItem");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 entryId = GetJObjectValue(args, "EntryId", 0);
                if (PreModifyItemEvent != null)
                {
                    // Six Int32 arguments in key order, ending with the entry id.
                    PreModifyItemEvent(termID, employeeId, queueId, tableId, checkId, entryId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.PreModifyItem", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.PreModifyItem", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Unlike AssignCashDrawer and DeassignCashDrawer, this reads no IsPublic field, so only
        /// three values are passed.
        /// </summary>
        [RESTHandler("^/ReassignCashDrawer$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode ReassignCashDrawer(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ReassignCashDrawer");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 drawerId = GetJObjectValue(args, "DrawerId", 0);
                if (ReassignCashDrawerEvent != null)
                {
                    // Terminal, employee, drawer.
                    ReassignCashDrawerEvent(termID, employeeId, drawerId);
                }
                toReturn = HttpStatusCode.NoContent;
               
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.ReassignCashDrawer", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ReassignCashDrawer", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Same five keys as CloseCheck and OpenCheck.
        /// </summary>
        [RESTHandler("^/ReopenCheck$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode ReopenCheck(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ReopenCheck");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                if (ReopenCheckEvent != null)
                {
                    // Five Int32 arguments in key order.
                    ReopenCheckEvent(termID, employeeId, queueId, tableId, checkId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.ReopenCheck", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ReopenCheck", toReturn); }
            return toReturn;
        }

        /// <summary>
        /// The widest integer payload: the usual check block plus display board, controlling
        /// terminal, a default order mode override and a current-order flag, nine arguments in all.
        /// </summary>
        [RESTHandler("^/RerouteDisplayBoard$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode RerouteDisplayBoard(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.RerouteDisplayBoard");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                // "DisplayBoardID" and "ControllingTerminalID" end in a capital ID, unlike the
                // "Id" ending used elsewhere. The key "DefaultOrderModeOverride" is stored in
                // defaultMode.
                Int32 displayBoardID = GetJObjectValue(args, "DisplayBoardID", 0);
                Int32 controllingTermId = GetJObjectValue(args, "ControllingTerminalID", 0);
                Int32 defaultMode = GetJObjectValue(args, "DefaultOrderModeOverride", 0);
                // CurrentOrderOnly is an Int32 flag, not a Boolean, and is passed on as it is.
                Int32 currentOrderOnly = GetJObjectValue(args, "CurrentOrderOnly", 0);
                if (RerouteDisplayBoardEvent != null)
                {
                    // Nine Int32 arguments. CurrentOrderOnly is the last one, right after the
                    // order mode override.
                    RerouteDisplayBoardEvent(termID, employeeId, queueId, tableId, checkId, displayBoardID, controllingTermId, defaultMode, currentOrderOnly);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.RerouteDisplayBoard", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.RerouteDisplayBoard", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Terminal, employee and table ids plus a Name string. No queue or check id is read.
        /// </summary>
        [RESTHandler("^/SaveTab$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode SaveTab(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.SaveTab");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                String name = GetJObjectValue(args, "Name", String.Empty);
                if (SaveTabEvent != null)
                {
                    // The name is passed last, after the table id.
                    SaveTabEvent(termID, employeeId, tableId, name);
                }
                toReturn = HttpStatusCode.NoContent;
               
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.SaveTab", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.SaveTab", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Reads two terminal ids from two separate keys: termID from "termId" and terminalId from
        /// "TerminalId".
        /// </summary>
        [RESTHandler("^/SetMasterTerminal$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode SetMasterTerminal(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.SetMasterTerminal");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 terminalId = GetJObjectValue(args, "TerminalId", 0);
                if (SetMasterTerminalEvent != null)
                {
                    // Passes the request's own terminal id first and the named terminal second.
                    SetMasterTerminalEvent(termID, terminalId);
                }
                toReturn = HttpStatusCode.NoContent;
               
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.SetMasterTerminal", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.SetMasterTerminal", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Terminal and employee ids plus a numeric MessageId and a Message string.
        /// </summary>
        [RESTHandler("^/SpecialMessage$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode SpecialMessage(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.SpecialMessage");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 messageId = GetJObjectValue(args, "MessageId", 0);
                String message = GetJObjectValue(args, "Message", String.Empty);
                if (SpecialMessageEvent != null)
                {
                    // Arguments are terminal, employee, message id, message text.
                    SpecialMessageEvent(termID, employeeId, messageId, message);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.SpecialMessage", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.SpecialMessage", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Reads the check, table and queue ids plus three split-related integers.
        /// </summary>
        [RESTHandler("^/SplitCheck$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode SplitCheck(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.SplitCheck");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                // The key "EmployeeNumber" is stored in numberOfEmployees.
                Int32 numberOfEmployees = GetJObjectValue(args, "EmployeeNumber", 0);
                Int32 numberOfSplits = GetJObjectValue(args, "NumberOfSplits", 0);
                Int32 splitType = GetJObjectValue(args, "SplitType", 0);
                if (SplitCheckEvent != null)
                {
                    // The argument order is check, table, queue, the reverse of the queue, table,
                    // check order most handlers use, followed by the employee count, the split
                    // count and the split type.
                    SplitCheckEvent(termID, checkId, tableId, queueId, numberOfEmployees, numberOfSplits, splitType);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.SplitCheck", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.SplitCheck", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// The largest payload: on top of AddItem's keys it adds parent entry, modifier code, item
        /// id, item name and a Double price, eleven arguments in all.
        /// </summary>
        [RESTHandler("^/StartAddItem$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode StartAddItem(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.StartAddItem");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                Int32 entryId = GetJObjectValue(args, "EntryId", 0);
                // ParentEntryId and ModCodeId are separate integer keys, each with 0 as its
                // default, read right after EntryId.
                Int32 parentEntryId = GetJObjectValue(args, "ParentEntryId", 0);
                Int32 modCodeId = GetJObjectValue(args, "ModCodeId", 0);
                Int32 itemId = GetJObjectValue(args, "ItemId", 0);
                String itemName = GetJObjectValue(args, "ItemName", String.Empty);
                // ItemPrice is read as a Double with default 0.0. The other monetary value here is
                // OpenItem's Price.
                Double itemPrice = GetJObjectValue(args, "ItemPrice", 0.0);
                if (StartAddItemEvent != null)
                {
                    // The argument order follows the reads. itemName and itemPrice come last,
                    // after the three integer item ids.
                    StartAddItemEvent(termID, employeeId, queueId, tableId, checkId, entryId, parentEntryId, modCodeId, itemId,
                       itemName, itemPrice);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.StartAddItem", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.StartAddItem", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Takes the raw HttpRequest, not a JObject. The body is deserialized in one call as a
        /// List&lt;SystemEvent&gt;.
        /// </summary>
        [RESTHandler("^/SystemEventsCalled$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode SystemEventsCalled(HttpRequest request)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.SystemEventsCalled");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                var systemEventList = request.GetValue<List<SystemEvent>>();
                // List.ToArray copies the elements into a new array, which is what subscribers
                // receive. If GetValue returns null, this line throws and the request ends as
                // BadRequest.
                var systemEvents = systemEventList.ToArray();
                if (SystemEventsCalledEvent != null)
                {
                    SystemEventsCalledEvent(systemEvents);
                }

                toReturn = HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.SystemEventsCalled", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.SystemEventsCalled", toReturn); }
            return toReturn;
        }

        [RESTHandler("^/TablesCombined$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode TablesCombined(JObject args)
        {
            // Debug.WriteLine is compiled only into builds that define DEBUG, so this extra trace
            // line is absent from release builds.
            System.Diagnostics.Debug.WriteLine("ClientHandler.TablesCombined");

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.TablesCombined");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                // Keys here are camelCase ("sourceTermId", "employeeId"), not the
                // "termId"/"EmployeeId" spellings used by most handlers. TablesDetached follows
                // the same style.
                Int32 srcTermID = GetJObjectValue(args, "sourceTermId", 0);

                Int32 employeeId = GetJObjectValue(args, "employeeId", 0);

                Int32 primaryTableDefId = GetJObjectValue(args, "primaryTableDefId", 0);
                Int32 sequenceId = GetJObjectValue(args, "sequenceId", 0);
                // The table list is read straight from the JObject with no default. If the key is
                // missing or the value will not convert to Int32[], the call throws and the catch
                // turns that into BadRequest without raising the event. For example, [3,4,5]
                // arrives as a three-element array.
                Int32[] tableDefIdList = args["tableDefIdList"].Value<JToken>().ToObject<Int32[]>();
                if (TablesCombinedEvent != null)
                {
                    // Arguments are terminal, employee, primary table def, sequence, then the id
                    // array.
                    TablesCombinedEvent(srcTermID, employeeId,
                        primaryTableDefId, sequenceId,
                        tableDefIdList);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.TablesCombined", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.TablesCombined", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// A mirror of TablesCombined that carries both an old and a new primary table def id.
        /// </summary>
        [RESTHandler("^/TablesDetached$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode TablesDetached(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.TablesDetached");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 srcTermID = GetJObjectValue(args, "sourceTermId", 0);

                Int32 employeeId = GetJObjectValue(args, "employeeId", 0);

                // oldPrimaryTableDefId and newPrimaryTableDefId are separate camelCase keys, read
                // in that order.
                Int32 oldPrimaryTableDefId = GetJObjectValue(args, "oldPrimaryTableDefId", 0);
                Int32 newPrimaryTableDefId = GetJObjectValue(args, "newPrimaryTableDefId", 0);
                Int32 sequenceId = GetJObjectValue(args, "sequenceId", 0);
                // Same default-free array read as in TablesCombined. A missing or malformed list
                // ends the request as BadRequest.
                Int32[] tableDefIdList = args["tableDefIdList"].Value<JToken>().ToObject<Int32[]>();
                
                if (TablesDetachedEvent != null)
                {
                    // Six arguments: terminal, employee, old primary, new primary, sequence, id
                    // array.
                    TablesDetachedEvent(srcTermID, employeeId,
                        oldPrimaryTableDefId,  newPrimaryTableDefId, sequenceId,
                        tableDefIdList);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.TablesDetached", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.TablesDetached", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Reads two employee ids, from and to, plus a table, a new name and an integer flag.
        /// </summary>
        [RESTHandler("^/TransferTable$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode TransferTable(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.TransferTable");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 fromEmployeeId = GetJObjectValue(args, "FromEmployeeId", 0);
                Int32 toEmployeeId = GetJObjectValue(args, "ToEmployeeId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                String newName = GetJObjectValue(args, "NewName", String.Empty);
                // IsGetCheck is read as an Int32 with default 0, not as a Boolean.
                Int32 isGetCheck = GetJObjectValue(args, "IsGetCheck", 0);
                if (TransferTableEvent != null)
                {
                    // Arguments are terminal, from-employee, to-employee, table, new name,
                    // IsGetCheck.
                    TransferTableEvent(termID, fromEmployeeId, toEmployeeId, tableId, newName, isGetCheck);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.TransferTable", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.TransferTable", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Pairs with LockOrder and reads the same two keys.
        /// </summary>
        [RESTHandler("^/UnlockOrder$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode UnlockOrder(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.UnlockOrder");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                if (UnlockOrderEvent != null)
                {
                    // Two arguments: terminal, table.
                    UnlockOrderEvent(termID, tableId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.UnlockOrder", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.UnlockOrder", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// Same five keys as CloseCheck and OpenCheck.
        /// </summary>
        [RESTHandler("^/UpdateItems$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode UpdateItems(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.UpdateItems");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);
                Int32 queueId = GetJObjectValue(args, "QueueId", 0);
                Int32 tableId = GetJObjectValue(args, "TableId", 0);
                Int32 checkId = GetJObjectValue(args, "CheckId", 0);
                if (UpdateItemsEvent != null)
                {
                    // Five Int32 arguments in key order.
                    UpdateItemsEvent(termID, employeeId, queueId, tableId, checkId);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.UpdateItems", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.UpdateItems", toReturn); }
            return toReturn;
        }
        /// <summary>
        /// Reads an item's id, count and availability, then adds a timestamp of its own.
        /// </summary>
        [RESTHandler("^/ItemAvailability$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode ItemAvailability(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ItemAvailability");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                // The keys "itemId", "itemCount" and "isAvailable" are all lowercase-first, unlike
                // the PascalCase keys used by most handlers.
                Int32 itemId = GetJObjectValue(args, "itemId", 0);
                Int32 itemCount = GetJObjectValue(args, "itemCount", 0);
                Boolean isAvailable = GetJObjectValue(args, "isAvailable", false);
                if (ItemAvailabilityEvent != null)
                {
                    // The timestamp is DateTime.Now on this machine, taken when the request is
                    // handled, so it is the local time of receipt and not a value sent by the
                    // caller.
                    ItemAvailabilityEvent(termID, itemId, itemCount, isAvailable, DateTime.Now);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.ItemAvailability", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.ItemAvailability", toReturn); }
            return toReturn;
        }

        /// <summary>
        /// The check block with a manager id, plus SeatNum: seven values in all.
        /// </summary>
        [RESTHandler("^/OrderScreen_TableCheckSeatChanged", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode OrderScreen_TableCheckSeatChanged(JObject args)
        {

            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.OrderScreen_TableCheckSeatChanged");
            HttpStatusCode toReturn = HttpStatusCode.BadRequest;
            try
            {
                Int32 termID = GetJObjectValue(args, "termId", 0);

                Int32 approvingManagerId = GetJObjectValue(args, "ManagerId", 0);

                Int32 employeeId = GetJObjectValue(args, "EmployeeId", 0);

                Int32 queueId = GetJObjectValue(args, "QueueId", 0);

                Int32 tableId = GetJObjectValue(args, "TableId", 0);

                Int32 checkId = GetJObjectValue(args, "CheckId", 0);

                Int32 seatNum = GetJObjectValue(args, "SeatNum", 0);

                if (OrderScreen_TableCheckSeatChangedEvent != null)
                {
                    // Seven Int32 arguments. SeatNum is the last one, after the check id.
                    OrderScreen_TableCheckSeatChangedEvent(termID, approvingManagerId, employeeId, queueId, tableId, checkId, seatNum);
                }
                toReturn = HttpStatusCode.NoContent;
                
            }
            catch (Exception ex)
            {
                Debout.WriteException("ClientHandler.OrderScreen_TableCheckSeatChanged", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.OrderScreen_TableCheckSeatChanged", toReturn); }
            return toReturn;

        }
        /// <summary>
        /// The only handler that returns a payload: the PrintXMLArgs object, possibly changed by
        /// subscribers, is the response instead of a status code.
        /// </summary>
        [RESTHandler("^/PrintXML$", RESTHandlerAttribute.MethodType.POST)]
        public PrintXMLArgs PrintXML(HttpRequest request)
        {
            Debout.WriteFunctionStart(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.PrintXML");
            // Stays null unless the whole try block succeeds, so a failure returns null rather
            // than a BadRequest status.
            PrintXMLArgs toReturn = null;
            try
            {
                // Deserializes the whole request body into one PrintXMLArgs. If GetValue returns
                // null, the InXML copy in the else branch throws, and null is returned.
                PrintXMLArgs args = request.GetValue<PrintXMLArgs>();
                if (PrintXMLEvent != null)
                {
                    // Counts the subscribers only for the log line. It does not change how they
                    // are called.
                    int nClients = PrintXMLEvent.GetInvocationList().Length;
                    Debout.Write( "Calling ClientHandler.PrintXML on {0} clients", nClients );
                    // args is passed by ref through a multicast delegate. Every subscriber gets
                    // the same variable, so a change or reassignment made by one is seen by the
                    // next, and whatever the last subscriber leaves is returned.
                    PrintXMLEvent(ref args);
                }
                else
                    args.OutXML = args.InXML;   // if no client listeners, just forward the xml as is back to the server

                // Returns the args the subscribers left behind or, when there were none, the
                // echoed copy.
                toReturn = args;
            }
            catch (Exception ex)
            {
                // On any exception toReturn is still null, so the caller gets null rather than a
                // partly filled args object.
                Debout.WriteException("ClientHandler.PrintXML", ex);
            }
            finally { Debout.WriteFunctionReturning(TraceAlohaDbFunc.ClientHandlerFunc, "ClientHandler.PrintXML", toReturn); }
            return toReturn;
        }
    }
    #endregion
}
