/*
 * Turns calls from the rest of the program into outbound JSON messages, one route per kind of
 * activity, and hands each one to SendBroadcastEvent, which is inherited from
 * RESTRouterHandlerServer. Apart from PrintXML reading EventProducers, none of these methods reads
 * or writes handler state. Each request is built only from the method's own arguments, so the
 * methods can be called in any order and none depends on another having run first. Arguments are
 * copied into the payload unchecked, so zero, negative or repeated ids go out unchanged. PrintXML
 * does not broadcast once: it walks the producers one by one, passes each the XML returned by the
 * one before, and returns the final text.
 */
using System;
using System.Collections.Generic;
using SyveTix;
using SyveTix.REST;
using SyveTix.Http;
using SybeDorAlohaActivityReceiver;
using System.Net;
using Newtonsoft.Json.Linq;
using TelteBex;

namespace BelriLio
{
    /// <summary>
    /// Publishes point-of-sale activity to subscribed clients. Every event method follows one
    /// pattern: build a JObject, POST it to "/ZALLENIXActivityClient/&lt;route&gt;", and log and
    /// swallow any exception so a failed send never reaches the caller. The JSON key names and
    /// route strings are what clients receive, so renaming either one changes the message contract.
    /// PrintXML is the only method that reads replies.
    /// </summary>
    public partial class ZallenixAlohaActivityRecieverServerHandler : RESTRouterHandlerServer
    {
        /// <summary>
        /// Takes the producer factory that the base class uses for its clients, and passes null as
        /// the base constructor's second argument. The body adds nothing beyond that base call.
        /// </summary>
        public ZallenixAlohaActivityRecieverServerHandler(HttpProducerFactoryBase clientFactory)
            : base(clientFactory, null)
        {

        }

        /// <summary>
        /// This is the route prefix this handler answers under. Outgoing events use the separate
        /// "/ZALLENIXActivityClient/" prefix, so changing this value does not change where events
        /// are sent.
        /// </summary>
        public override string UriPrefix
        {
            // Written without slashes, whereas each outgoing route below starts with a slash and
            // puts the event name after the client prefix.
            get { return "ZALLENIXActivity"; }
        }


        /// <summary>
        /// Sends six ids as JSON integers. The first key is lower-camel "termId" and the rest are
        /// Pascal case, and they are sent exactly as spelled. For example, AddItem(2, 101, 1, 40,
        /// 7, 3) builds
        /// {"termId":2,"EmployeeId":101,"QueueId":1,"TableId":40,"CheckId":7,"EntryId":3}. JObject
        /// keeps insertion order, so the keys appear in the order they are added.
        /// </summary>
        internal void AddItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            // Entry and exit tracing bracket the try block. Because the catch absorbs the
            // exception, the WriteFunctionEnd call below still runs after a failed send.
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.AddItem");

            try
            {
                JObject jsonObj = new JObject();
                // JObject.Add throws ArgumentException when a key is already present. If a key
                // were duplicated, the whole event would be logged as an exception and never sent.
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("EntryId", EntryId);

                // The JObject becomes the request body, and HttpRequest decides how it is
                // serialized. The route segment after the client prefix matches the method name,
                // and for events that share a payload it is the only thing that tells them apart.
                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/AddItem", jsonObj);

                // The inherited broadcast call does the sending. Its result, if any, is not used,
                // so this method cannot tell how many recipients got the event.
                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.AddItem", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.AddItem");

        }

        /// <summary>
        /// Reports a move between two tables with four ints. It sends exactly the same key set as
        /// AcceptTable, so only the route separates the two events for a receiver.
        /// </summary>
        internal void AddTab(int termId, int EmployeeId, int FromTableId, int ToTableId)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.AddTab");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("FromTableId", FromTableId);
                jsonObj.Add("ToTableId", ToTableId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/AddTab", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.AddTab", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.AddTab");
        }

        /// <summary>
        /// Same four-key payload as AddTab under its own route. Unlike most methods here, its entry
        /// trace also receives the four argument values, so the log shows which terminal, employee
        /// and tables were involved.
        /// </summary>
        internal void AcceptTable(int termId, int EmployeeId, int FromTableId, int ToTableId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.AcceptTable", termId, EmployeeId, FromTableId, ToTableId);
            
            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("FromTableId", FromTableId);
                jsonObj.Add("ToTableId", ToTableId);
                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/AcceptTable", jsonObj);
                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.AcceptTable", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.AcceptTable");

        }

        /// <summary>
        /// Carries both ManagerId and EmployeeId, plus queue, table and check, and then the tender
        /// and payment ids. ApplyPayment and DeletePayment send the same eight keys in the same
        /// order, so a receiver must use the route, not the body, to know which of the three
        /// happened.
        /// </summary>
        internal void AdjustPayment(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.AdjustPayment");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("ManagerId", ManagerId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("TenderId", TenderId);
                jsonObj.Add("PaymentId", PaymentId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/AdjustPayment", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.AdjustPayment", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.AdjustPayment");
        }

        /// <summary>
        /// Eight ints with CompTypeId and CompId last. DeleteComp and PostDeleteComp reuse this
        /// exact layout under their own routes.
        /// </summary>
        internal void ApplyComp(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.ApplyComp");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("ManagerId", ManagerId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("CompTypeId", CompTypeId);
                jsonObj.Add("CompId", CompId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/ApplyComp", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.ApplyComp", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.ApplyComp");

        }

        /// <summary>
        /// Same eight keys as AdjustPayment. Every argument is an int, so swapping two at a call
        /// site compiles without complaint and sends, say, a TableId under the CheckId key. Keep
        /// caller argument order aligned with this parameter list.
        /// </summary>
        internal void ApplyPayment(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.ApplyPayment");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("ManagerId", ManagerId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("TenderId", TenderId);
                jsonObj.Add("PaymentId", PaymentId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/ApplyPayment", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.ApplyPayment", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.ApplyPayment");
        }

        /// <summary>
        /// Carries two separate ids, PromotionId and PromoId, both sent as given. DeletePromo and
        /// PostDeletePromo use the same layout.
        /// </summary>
        internal void ApplyPromo(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.ApplyPromo");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("ManagerId", ManagerId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("PromotionId", PromotionId);
                jsonObj.Add("PromoId", PromoId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/ApplyPromo", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.ApplyPromo", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.ApplyPromo");
        }

        /// <summary>
        /// IsPublic is an int, not a bool, so it goes out as a JSON number such as 0 or 1.
        /// EndOfDay's IsMaster goes out as JSON true or false, so a receiver reading both must
        /// handle both shapes.
        /// </summary>
        internal void AssignCashDrawer(int termId, int EmployeeId, int DrawerId, int IsPublic)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.AssignCashDrawer");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("DrawerId", DrawerId);
                jsonObj.Add("IsPublic", IsPublic);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/AssignCashDrawer", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.AssignCashDrawer", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.AssignCashDrawer");
        }

        /// <summary>
        /// Sends no EmployeeId or QueueId. TransactionType and TransactionResult are plain ints
        /// passed through as numbers, and nothing here interprets or checks them.
        /// </summary>
        internal void AuthorizePayment(int termId, int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.AuthorizePayment");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("PaymentId", PaymentId);
                jsonObj.Add("TransactionType", TransactionType);
                jsonObj.Add("TransactionResult", TransactionResult);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/AuthorizePayment", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.AuthorizePayment", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.AuthorizePayment");
        }

        /// <summary>
        /// Same six keys as AddItem, ModifyItem and PreModifyItem. Only the route marks this one as
        /// a cancellation.
        /// </summary>
        internal void CancelAddItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.CancelAddItem");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("EntryId", EntryId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/CancelAddItem", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.CancelAddItem", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.CancelAddItem");

        }

        /// <summary>
        /// Mixes ints and strings: EmpName and JobName go out as JSON strings, copied without
        /// trimming or length checks.
        /// </summary>
        internal void ClockIn(int termId, int EmployeeId, string EmpName, int JobcodeId, string JobName)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.ClockIn");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("EmpName", EmpName);
                jsonObj.Add("JobcodeId", JobcodeId);
                jsonObj.Add("JobName", JobName);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/ClockIn", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.ClockIn", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.ClockIn");

        }

        /// <summary>
        /// Three fields, the subset of ClockIn without the job code and job name.
        /// </summary>
        internal void ClockOut(int termId, int EmployeeId, string EmpName)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.ClockOut");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("EmpName", EmpName);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/ClockOut", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.ClockOut", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.ClockOut");
        }

        /// <summary>
        /// Five-id check location, the same layout that OpenCheck, ReopenCheck, HoldItems and
        /// UpdateItems send.
        /// </summary>
        internal void CloseCheck(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.CloseCheck");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/CloseCheck", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.CloseCheck", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.CloseCheck");

        }

        /// <summary>
        /// Table-level event with four keys and no CheckId.
        /// </summary>
        internal void CloseTable(int termId, int EmployeeId, int QueueId, int TableId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.CloseTable");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/CloseTable", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.CloseTable", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.CloseTable");
        }

        /// <summary>
        /// Int32 is the same type as int, so this builds the same kind of payload as the others.
        /// The Src and Dst triples give queue, table and check for each side. For example,
        /// combining check 7 on table 40 into check 9 on table 41 sends SrcTableId 40, SrcCheckId
        /// 7, DstTableId 41 and DstCheckId 9.
        /// </summary>
        internal void CombineOrder(Int32 termId, Int32 EmployeeId, Int32 SrcQueueId, Int32 SrcTableId, Int32 SrcCheckId, Int32 DstQueueId, Int32 DstTableId, Int32 DstCheckId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.CombineOrder");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("SrcQueueId", SrcQueueId);
                jsonObj.Add("SrcTableId", SrcTableId);
                jsonObj.Add("SrcCheckId", SrcCheckId);
                jsonObj.Add("DstQueueId", DstQueueId);
                jsonObj.Add("DstTableId", DstTableId);
                jsonObj.Add("DstCheckId", DstCheckId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/CombineOrder", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.CombineOrder", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.CombineOrder");

        }

        /// <summary>
        /// Mirror of AssignCashDrawer, with the same four keys and IsPublic still sent as a number.
        /// </summary>
        internal void DeassignCashDrawer(int termId, int EmployeeId, int DrawerId, int IsPublic)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.DeassignCashDrawer");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("DrawerId", DrawerId);
                jsonObj.Add("IsPublic", IsPublic);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/DeassignCashDrawer", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.DeassignCashDrawer", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.DeassignCashDrawer");

        }

        /// <summary>
        /// Its body is identical to ApplyComp and PostDeleteComp; the three differ only by route.
        /// </summary>
        internal void DeleteComp(int  termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.DeleteComp");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("ManagerId", ManagerId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("CompTypeId", CompTypeId);
                jsonObj.Add("CompId", CompId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/DeleteComp", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.DeleteComp", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.DeleteComp");

        }

        /// <summary>
        /// Seven keys, with ReasonId last. PostDeleteItems sends the same layout under its own
        /// route.
        /// </summary>
        internal void DeleteItems(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.DeleteItems");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("ManagerId", ManagerId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("ReasonId", ReasonId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/DeleteItems", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.DeleteItems", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.DeleteItems");
        }

        /// <summary>
        /// Sends only the terminal, the check and LoyaltyCardNumber, which is placed in the body as
        /// the string given.
        /// </summary>
        internal void DeleteLoyaltyMember(int  termId, int  CheckId, string LoyaltyCardNumber)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.DeleteLoyaltyMember");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("LoyaltyCardNumber", LoyaltyCardNumber);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/DeleteLoyaltyMember", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.DeleteLoyaltyMember", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.DeleteLoyaltyMember");
        }

        /// <summary>
        /// Third use of the eight-key payment layout it shares with AdjustPayment and ApplyPayment.
        /// </summary>
        internal void DeletePayment(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.DeletePayment");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("ManagerId", ManagerId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("TenderId", TenderId);
                jsonObj.Add("PaymentId", PaymentId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/DeletePayment", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.DeletePayment", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.DeletePayment");
        }

        /// <summary>
        /// Same layout as ApplyPromo and PostDeletePromo; the route marks it as a deletion.
        /// </summary>
        internal void DeletePromo(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.DeletePromo");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("ManagerId", ManagerId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("PromotionId", PromotionId);
                jsonObj.Add("PromoId", PromoId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/DeletePromo", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.DeletePromo", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.DeletePromo");
        }

        /// <summary>
        /// IsMaster is a C# bool and becomes a JSON true or false, not a number.
        /// </summary>
        internal void EndOfDay(int termId, bool IsMaster)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.EndOfDay");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("IsMaster", IsMaster);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/EndOfDay", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.EndOfDay", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.EndOfDay");
        }

        /// <summary>
        /// The enum argument is cast to its integer value when added, so receivers see a number,
        /// not the member name.
        /// </summary>
        internal void EventNotification(int termId, int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.EventNotification");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("TableId", TableId);
                // The Int32 cast fixes the wire value to the member's numeric value. Renumbering
                // members of ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES would change what clients
                // receive even though this line stays the same.
                jsonObj.Add("EventNotification", (Int32) EventNotification);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/EventNotification", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.EventNotification", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.EventNotification");        
        }

        /// <summary>
        /// Uses the lower-camel key "serverName", while LogMergedByMaster sends a server name under
        /// "FileServerName". Receivers must read each one under its own key.
        /// </summary>
        internal void FileServer(int termId, string serverName)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.FileServer");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("serverName", serverName);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/FileServer", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.FileServer", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.FileServer");        
        }

        /// <summary>
        /// The body holds only termId. IAmMaster, InitializationComplete and MasterDown send the
        /// same one-key shape, so again the route carries all the meaning.
        /// </summary>
        internal void FileServerDown(int termId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.FileServerDown");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/FileServerDown", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.FileServerDown", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.FileServerDown");
        }

        /// <summary>
        /// Same five-id check location as OpenCheck and CloseCheck.
        /// </summary>
        internal void HoldItems(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.HoldItems");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/HoldItems", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.HoldItems", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.HoldItems");
        }

        /// <summary>
        /// Single-key body, {"termId": n}, telling receivers which terminal sent it.
        /// </summary>
        internal void IAmMaster(int termId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.IAmMaster");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/IAmMaster", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.IAmMaster", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.IAmMaster");
        }

        /// <summary>
        /// Single-key body like IAmMaster and MasterDown. Nothing stops it being called more than
        /// once, and each call sends another event.
        /// </summary>
        internal void InitializationComplete(int termId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.InitializationComplete");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/InitializationComplete", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.InitializationComplete", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.InitializationComplete");
        }

        /// <summary>
        /// Two keys, termId and TableId. UnlockOrder sends the same pair, so a receiver tracking
        /// locks depends on the route and on the order in which the two events arrive.
        /// </summary>
        internal void LockOrder(int termId, int TableId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.LockOrder");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("TableId", TableId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/LockOrder", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.LockOrder", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.LockOrder");
        }

        /// <summary>
        /// Name is a string sent next to the two ints. LogOut sends the same three keys.
        /// </summary>
        internal void LogIn(int termId, int EmployeeId, string Name)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.LogIn");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("Name", Name);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/LogIn", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.LogIn", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.LogIn");
        }

        /// <summary>
        /// Carries three terminal numbers as separate keys: the sending termId, MasterTermId and
        /// MergedTermId. They are sent as given even when a caller passes the same value to more
        /// than one. FileServerName goes out as a string.
        /// </summary>
        internal void LogMergedByMaster(Int32 termId, Int32 MasterTermId, Int32 MergedTermId, string FileServerName)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.LogMergedByMaster");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("MasterTermId", MasterTermId);
                jsonObj.Add("MergedTermId", MergedTermId);
                jsonObj.Add("FileServerName", FileServerName);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/LogMergedByMaster", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.LogMergedByMaster", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.LogMergedByMaster");
        }

        /// <summary>
        /// Same three keys as LogIn; only the route differs.
        /// </summary>
        internal void LogOut(int termId, int EmployeeId, string Name)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.LogOut");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("Name", Name);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/LogOut", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.LogOut", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.LogOut");
        }

        /// <summary>
        /// Single-key body. The route alone signals the event, since the payload matches
        /// IAmMaster's.
        /// </summary>
        internal void MasterDown(int termId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.MasterDown");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/MasterDown", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.MasterDown", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.MasterDown");
        }

        /// <summary>
        /// Same six keys as PreModifyItem. A receiver that sees both can pair them by matching
        /// termId, CheckId and EntryId.
        /// </summary>
        internal void ModifyItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.ModifyItem");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("EntryId", EntryId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/ModifyItem", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.ModifyItem", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.ModifyItem");
        }

        /// <summary>
        /// The parameter list puts Name before CheckId, and keys are added in parameter order, so
        /// "Name" comes before "CheckId" in this body. A caller passing ids positionally must put
        /// the string fifth.
        /// </summary>
        internal void NameOrder(int termId, int EmployeeId, int QueueId, int TableId, string Name, int CheckId)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.NameOrder");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("Name", Name);
                jsonObj.Add("CheckId", CheckId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/NameOrder", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.NameOrder", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.NameOrder");
        }

        /// <summary>
        /// Five-id check location shared with CloseCheck and ReopenCheck.
        /// </summary>
        internal void OpenCheck(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.OpenCheck");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/OpenCheck", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.OpenCheck", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.OpenCheck");
        }

        /// <summary>
        /// Description and Price travel with the ids. Price is a Double and goes out as a JSON
        /// number, with no rounding or currency formatting done here.
        /// </summary>
        internal void OpenItem(Int32 termId, Int32 EmployeeId, Int32 EntryId, Int32 ItemId, string Description, Double Price)
        {
            
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.OpenItem");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("EntryId", EntryId);
                jsonObj.Add("ItemId", ItemId);
                jsonObj.Add("Description", Description);
                jsonObj.Add("Price", (double)Price);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/OpenItem", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.OpenItem", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.OpenItem");
        }

        /// <summary>
        /// Sends both TableId and TableDefId, plus the table's Name string, as six keys.
        /// </summary>
        internal void OpenTable(int termId, int EmployeeId, int QueueId, int TableId, int TableDefId, string Name)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.OpenTable");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("TableDefId", TableDefId);
                jsonObj.Add("Name", Name);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/OpenTable", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.OpenTable", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.OpenTable");
        }

        /// <summary>
        /// Adds ModeId to the five-id check location used by OpenCheck.
        /// </summary>
        internal void OrderItems(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.OrderItems");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("ModeId", ModeId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/OrderItems", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.OrderItems", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.OrderItems");
        }

        /// <summary>
        /// Same eight keys as ApplyComp and DeleteComp under its own route.
        /// </summary>
        internal void PostDeleteComp(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.PostDeleteComp");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("ManagerId", ManagerId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("CompTypeId", CompTypeId);
                jsonObj.Add("CompId", CompId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/PostDeleteComp", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.PostDeleteComp", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.PostDeleteComp");
        }

        /// <summary>
        /// Same seven keys as DeleteItems; receivers tell them apart by route.
        /// </summary>
        internal void PostDeleteItems(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.PostDeleteItems");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("ManagerId", ManagerId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("ReasonId", ReasonId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/PostDeleteItems", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.PostDeleteItems", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.PostDeleteItems");
        }

        /// <summary>
        /// Same eight keys as ApplyPromo and DeletePromo under its own route.
        /// </summary>
        internal void PostDeletePromo(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.PostDeletePromo");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("ManagerId", ManagerId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("PromotionId", PromotionId);
                jsonObj.Add("PromoId", PromoId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/PostDeletePromo", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.PostDeletePromo", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.PostDeletePromo");
        }

        /// <summary>
        /// Same six keys as ModifyItem and AddItem.
        /// </summary>
        internal void PreModifyItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.PreModifyItem");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("EntryId", EntryId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/PreModifyItem", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.PreModifyItem", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.PreModifyItem");
        }

        /// <summary>
        /// Unlike AssignCashDrawer and DeassignCashDrawer, it carries no IsPublic key, only termId,
        /// EmployeeId and DrawerId.
        /// </summary>
        internal void ReassignCashDrawer(int termId, int EmployeeId, int DrawerId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.ReassignCashDrawer");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("DrawerId", DrawerId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/ReassignCashDrawer", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.ReassignCashDrawer", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.ReassignCashDrawer");

        }

        /// <summary>
        /// Same five keys as OpenCheck and CloseCheck.
        /// </summary>
        internal void ReopenCheck(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.ReopenCheck");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/ReopenCheck", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.ReopenCheck", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.ReopenCheck");
        }

        /// <summary>
        /// Nine ints, the widest all-int payload here. DisplayBoardID and ControllingTerminalID end
        /// in upper-case "ID", unlike the "Id" used elsewhere, and are sent as written.
        /// CurrentOrderOnly and DefaultOrderModeOverride are ints passed through unchanged.
        /// </summary>
        internal void RerouteDisplayBoard(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.RerouteDisplayBoard");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("DisplayBoardID", DisplayBoardID);
                jsonObj.Add("ControllingTerminalID", ControllingTerminalID);
                jsonObj.Add("DefaultOrderModeOverride", DefaultOrderModeOverride);
                jsonObj.Add("CurrentOrderOnly", CurrentOrderOnly);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/RerouteDisplayBoard", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.RerouteDisplayBoard", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.RerouteDisplayBoard");
            
        }

        /// <summary>
        /// Four keys, with Name sent as a string. Unlike AddTab, it carries a single TableId.
        /// </summary>
        internal void SaveTab(int termId, int EmployeeId, int TableId, string Name)
        {
            
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.SaveTab");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("Name", Name);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/SaveTab", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.SaveTab", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.SaveTab");
        }

        /// <summary>
        /// Sends termId for the reporting terminal and TerminalId for the terminal named, as two
        /// separate keys.
        /// </summary>
        internal void SetMasterTerminal(int termId, int TerminalId)
        {
           
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.SetMasterTerminal");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("TerminalId", TerminalId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/SetMasterTerminal", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.SetMasterTerminal", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.SetMasterTerminal");
        }

        /// <summary>
        /// MessageId and the Message text travel together; the text is copied as given.
        /// </summary>
        internal void SpecialMessage(int termId, int EmployeeId, int MessageId, string Message)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.SpecialMessage");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("MessageId", MessageId);
                jsonObj.Add("Message", Message);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/SpecialMessage", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.SpecialMessage", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.SpecialMessage");
        }

        /// <summary>
        /// Parameters run CheckId, TableId, QueueId, the reverse of most methods here, and the
        /// employee goes out under "EmployeeNumber". A caller copying an argument list from another
        /// method must reorder it. NumberOfSplits and SplitType are sent as given, with zero or
        /// negative values unchecked.
        /// </summary>
        internal void SplitCheck(int termId, int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
        {
            
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.SplitCheck");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("EmployeeNumber", EmployeeNumber);
                jsonObj.Add("NumberOfSplits", NumberOfSplits);
                jsonObj.Add("SplitType", SplitType);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/SplitCheck", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.SplitCheck", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.SplitCheck");
        }

        /// <summary>
        /// The largest payload, eleven fields including ParentEntryId, ModCodeId, ItemName and
        /// ItemPrice. For example, StartAddItem(2, 101, 1, 40, 7, 3, 0, 0, 555, "Soup", 4.5) sends
        /// ItemId 555, ItemName "Soup" and ItemPrice 4.5 along with the location ids.
        /// </summary>
        internal void StartAddItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
        {
            
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.StartAddItem");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("EntryId", EntryId);
                jsonObj.Add("ParentEntryId", ParentEntryId);
                jsonObj.Add("ModCodeId", ModCodeId);
                jsonObj.Add("ItemId", ItemId);
                jsonObj.Add("ItemName", ItemName);
                jsonObj.Add("ItemPrice", (double)ItemPrice);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/StartAddItem", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.StartAddItem", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.StartAddItem");
        }
        
        /// <summary>
        /// Unlike the other event methods, its body is a List of SystemEvent objects, not a keyed
        /// JObject. A null evts makes the List constructor throw ArgumentNullException, which is
        /// logged and nothing is sent. An empty array still sends a request with an empty list.
        /// </summary>
        internal void SystemEventsCalled(SystemEvent[] evts)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.SystemEventsCalled");
            
            try
            {
                // The List constructor copies the array's element references into a new list, so
                // later changes to the array do not affect the request.
                List<SystemEvent> list = new List<SystemEvent>(evts);
                // No termId is attached to this event, unlike every JObject-based one in this
                // class.
                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/SystemEventsCalled", list);
                this.SendBroadcastEvent(httpRequest);
            }
            catch(Exception e)
            {
                Debout.WriteException("ServerHandler.SystemEventsCalled", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.SystemEventsCalled");
        }

        /// <summary>
        /// Keys are lower camel throughout, and "sourceTermId" takes the place of the "termId" used
        /// elsewhere. A receiver reading termId from this event finds no such key.
        /// </summary>
        internal void TablesCombined(int sourceTermId, int employeeId, int primaryTableDefId, int sequenceId, int[] tableDefIdList)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.TablesCombined");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("sourceTermId", sourceTermId);
                jsonObj.Add("employeeId", employeeId);
                jsonObj.Add("primaryTableDefId", primaryTableDefId);
                jsonObj.Add("sequenceId", sequenceId);
                // JToken.FromObject turns the int array into a JSON array in element order; {4, 7,
                // 9} becomes [4,7,9], with duplicates and order kept as given.
                jsonObj.Add("tableDefIdList", JToken.FromObject(tableDefIdList));

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/TablesCombined", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.TablesCombined", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.TablesCombined");   
        }

        /// <summary>
        /// Same shape as TablesCombined, plus both the old and the new primary table definition
        /// ids.
        /// </summary>
        internal void TablesDetached(int sourceTermId, int employeeId, int oldPrimaryTableDefId, int newPrimaryTableDefId, int sequenceId, int[] tableDefIdList)
        {
            
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.TablesDetached");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("sourceTermId", sourceTermId);
                jsonObj.Add("employeeId", employeeId);
                jsonObj.Add("oldPrimaryTableDefId", oldPrimaryTableDefId);
                jsonObj.Add("newPrimaryTableDefId", newPrimaryTableDefId);
                jsonObj.Add("sequenceId", sequenceId);
                // Serialized the same way as in TablesCombined, so the detached tables arrive as a
                // JSON array.
                jsonObj.Add("tableDefIdList", JToken.FromObject(tableDefIdList));

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/TablesDetached", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.TablesDetached", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.TablesDetached");
        }

        /// <summary>
        /// Carries the giving and receiving employees, the table, NewName and IsGetCheck, which is
        /// an int. Its entry trace receives all six arguments, NewName included.
        /// </summary>
        internal void TransferTable(int termId, int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.TransferTable", termId, FromEmployeeId, ToEmployeeId, TableId, NewName, IsGetCheck);
            
            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("FromEmployeeId", FromEmployeeId);
                jsonObj.Add("ToEmployeeId", ToEmployeeId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("NewName", NewName);
                jsonObj.Add("IsGetCheck", IsGetCheck);
                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/TransferTable", jsonObj);
                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.TransferTable", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.TransferTable");

        }

        /// <summary>
        /// Same two keys as LockOrder, sent under the unlock route.
        /// </summary>
        internal void UnlockOrder(int termId, int TableId)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.UnlockOrder");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("TableId", TableId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/UnlockOrder", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.UnlockOrder", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.UnlockOrder");

        }

        /// <summary>
        /// Five-id check location, the same keys as HoldItems.
        /// </summary>
        internal void UpdateItems(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {

            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.UpdateItems");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/UpdateItems", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.UpdateItems", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.UpdateItems");
        }

        /// <summary>
        /// The method name has no underscore, but the route and the log tags use
        /// "OrderScreen_TableCheckSeatChanged". Renaming the method leaves the wire format alone,
        /// while editing the route string changes what receivers must match. SeatNum is sent as an
        /// int.
        /// </summary>
        internal void OrderScreenTableCheckSeatChanged(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.OrderScreen_TableCheckSeatChanged");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("ManagerId", ManagerId);
                jsonObj.Add("EmployeeId", EmployeeId);
                jsonObj.Add("QueueId", QueueId);
                jsonObj.Add("TableId", TableId);
                jsonObj.Add("CheckId", CheckId);
                jsonObj.Add("SeatNum", SeatNum);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/OrderScreen_TableCheckSeatChanged", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.OrderScreen_TableCheckSeatChanged", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.OrderScreen_TableCheckSeatChanged");
        }

        /// <summary>
        /// Lower-camel keys; isAvailable goes out as JSON true or false and itemCount as a number.
        /// </summary>
        internal void ItemAvailability(int termId, int itemId, int itemCount, bool isAvailable)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.ItemAvailability");

            try
            {
                JObject jsonObj = new JObject();
                jsonObj.Add("termId", termId);
                jsonObj.Add("itemId", itemId);
                jsonObj.Add("itemCount", itemCount);
                jsonObj.Add("isAvailable", isAvailable);

                HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/ItemAvailability", jsonObj);

                this.SendBroadcastEvent(httpRequest);
            }
            catch (Exception e)
            {
                Debout.WriteException("ServerHandler.ItemAvailability", e);
            }

            Debout.WriteFunctionEnd(Debout.TraceLevelType.ALL, "ServerHandler.ItemAvailability");
        }

        /// <summary>
        /// Runs xmlIn through each producer in turn and returns the result. Each producer gets the
        /// XML produced by the one before. A producer that answers OK replaces the text with its
        /// OutXML, and any other status leaves the text as it was. If the text becomes null or
        /// empty, the loop stops and that empty value is returned. With no producers the loop body
        /// never runs and xmlIn comes back unchanged.
        /// </summary>
        internal string PrintXML(int termId, FOHDocumentTypes fohDocumentType, string xmlIn)
        {
            Debout.WriteFunctionStart(Debout.TraceLevelType.ALL, "ServerHandler.PrintXML");
            // Seeded with the input so the finally trace has a value on every path, including an
            // early failure.
            string xmlOut = xmlIn;
            try
            {
                // Working copy passed from producer to producer. With two producers, if the first
                // returns OK with "<a/>", the second is sent "<a/>"; if the second then answers
                // with a non-OK status, "<a/>" is the result.
                string xmlWip = xmlIn;
                // Producers are asked one at a time with direct requests, not through the
                // broadcast path, because each reply is needed before the next request can be
                // built.
                foreach (RESTClientEventProducer producer in this.EventProducers)
                {
                    // Because each producer has its own try, a failed send, a bad cast or an
                    // unreadable reply from one producer is logged and the loop moves on with the
                    // XML unchanged.
                    try
                    {
                        // A new args object is built for each producer and carries the current
                        // working text, not the original input.
                        PrintXMLArgs args = new PrintXMLArgs(termId, fohDocumentType, xmlWip);
                        
                        HttpRequest httpRequest = new HttpRequest("POST", "/ZALLENIXActivityClient/PrintXML", args);
                        
                        // The response is read before the loop continues, so producers are handled
                        // strictly in sequence.
                        HttpResponse httpResponse = producer.Producer.SendHttpRequest(httpRequest);

                        // Logs the consumer address, the request's RawUrl and the returned status
                        // at DEBUG level for each producer.
                        Debout.Write(Debout.TraceLevelType.DEBUG, "SentBroadcastEvent for {0}{1} returned {2}",
                            producer.Producer.ConsumerAddress, httpRequest.RawUrl, httpResponse.StatusCode);

                        // Only an exact OK counts as a reply. Any other status keeps xmlWip, so
                        // that producer is treated as leaving the document as it was.
                        if (httpResponse.StatusCode == HttpStatusCode.OK)
                        {
                            // If the response is not an HttpBody or its body cannot be read as
                            // PrintXMLArgs, the exception goes to the inner catch and xmlWip keeps
                            // its previous value. A null OutXML in a valid reply is stored and
                            // then trips the empty check below.
                            PrintXMLArgs responseBody = ((HttpBody)httpResponse).GetValue<PrintXMLArgs>();
                            xmlWip = responseBody.OutXML;
                        }

                        // Checked after each producer whatever its status. So an empty xmlIn whose
                        // first producer answers non-OK also stops the loop here and returns
                        // empty.
                        if (String.IsNullOrEmpty(xmlWip))
                        {
                            // On suppression the working value is copied into xmlOut.
                            xmlOut = xmlWip;
                            // Breaking skips any remaining producers; they are never asked about
                            // an empty document.
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        // This tag differs from the method's own, so finding PrintXML failures in
                        // the log means searching for both tags.
                        Debout.WriteException("RESTHandlerBase.SentBroadcastEvent.PrintXML", e);
                    }
                }
                // After a break this stores the same empty value again. After a full pass it takes
                // the result left by the last producer.
                xmlOut = xmlWip;
            }
            catch (Exception ex)
            {
                // Reached only for failures outside the per-producer block, such as reading
                // EventProducers. The result falls back to the untouched input, dropping any
                // changes producers had already made.
                Debout.WriteException("ServerHandler.PrintXML", ex);
                xmlOut = xmlIn;
            }
            finally
            {
                // Traces the value actually returned, on both the success path and the failure
                // path.
                Debout.WriteFunctionReturning(Debout.TraceLevelType.ALL, "ServerHandler.PrintXML", xmlOut);
            }

            return xmlOut;
        }
    }
}
