/*
 * Provides a set of remotable relay classes, one event each, that a notifying side calls through a
 * Handler method. Each class derives from MarshalByRefObject and opts out of lease expiry. Each
 * handler forwards its arguments unchanged, in the same order, to whatever delegates have
 * subscribed. When nothing has subscribed it does nothing, except in the two PrintXML classes,
 * which copy InXML into OutXML so the caller still gets output. Most parameters are plain ints, so
 * a handler and its delegate line up only by position, and each instance holds nothing but its own
 * subscriber list.
 */
using System;
using Aloha;
using Aloha.Loyalty;

#region SybeDorCustomCaller Implementation

namespace SybeDorAlohaActivityReceiver
{
    /// <summary>
    /// Unlike the other relays, this one always leaves the caller with output. Subscribers write
    /// e.OutXML, and when there are no subscribers the input is echoed back.
    /// </summary>
    public class PrintXMLWrapper : MarshalByRefObject
    {
        /// <summary>
        /// Returning null gives this remoting object an unlimited lease, so a proxy held in another
        /// application domain keeps working however long it sits idle. With the default lease the
        /// object would be released once the lease ran out, and later calls through the proxy would
        /// fail. Every class below repeats this override for the same reason.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        /// <summary>
        /// Subscribers run in the order they were added. Because the argument is passed by ref,
        /// each one sees whatever the previous one left in e, so the last subscriber to set OutXML
        /// decides the result.
        /// </summary>
        public event PrintXMLDelegate PrintXML;
        /// <summary>
        /// e is passed by reference, so whatever a subscriber assigns to e, including a whole new
        /// value, is what the caller holds after this method returns.
        /// </summary>
        public void PrintXMLHandler(ref PrintXMLArgs e)
        {
            // If a subscriber throws, the ones after it are skipped and the exception propagates
            // to whoever called this handler.
            if (this.PrintXML != null)
            {
                this.PrintXML(ref e);
            }
            else
            {
                // With nobody listening, OutXML receives the same value as InXML rather than
                // keeping whatever it held before. For example, an input document comes back as
                // the output unchanged.
                e.OutXML = e.InXML;
            }
        }
    }
}

#endregion
#region IIbProcessParm Implementation

namespace SybeDorAlohaActivityReceiver
{
    /// <summary>
    /// All of the event's data travels in one args object, so adding a field touches only
    /// AcceptDiscountsCompletedArgs and not this relay or its delegate.
    /// </summary>
    public class AcceptDiscountsCompletedWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event AcceptDiscountsCompletedDelegate AcceptDiscountsCompletedEvent;

        /// <summary>
        /// There is no default action here. With no subscribers the call simply returns, and the
        /// caller gets no sign that the notice went unheard.
        /// </summary>
        public void AcceptDiscountsCompletedHandler(AcceptDiscountsCompletedArgs args)
        {
            if (this.AcceptDiscountsCompletedEvent != null)
            {
                this.AcceptDiscountsCompletedEvent(args);
            }
        }
    }

    /// <summary>
    /// Delivers a batch: one call carries an array of SystemEvent values instead of one call per
    /// event.
    /// </summary>
    public class SystemEventsCalledWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event SystemEventsCalledDelegate SystemEventsCalledEvent;

        /// <summary>
        /// events is passed on as received, null or empty included. Any check of its length or
        /// contents is left to the subscribers.
        /// </summary>
        public void SystemEventsCalledHandler(SystemEvent[] events)
        {
            if (SystemEventsCalledEvent != null)
            {
                SystemEventsCalledEvent(events);
            }
        }
    }

    /// <summary>
    /// tableDefIdList is handed to subscribers as the same array reference this method received, so
    /// a subscriber that writes into it changes what later subscribers see.
    /// </summary>
    public class TablesCombinedWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event TablesCombinedDelegate TablesCombinedEvent;

        /// <summary>
        /// The four ints before the list must arrive in the delegate's order: termId, employeeId,
        /// primaryTableDefId, sequenceId. Because all four are int, a swap would compile and
        /// silently mix them up.
        /// </summary>
        public void TablesCombinedHandler(int termId, int employeeId, int primaryTableDefId, int sequenceId, int[] tableDefIdList)
        {
            if (TablesCombinedEvent != null)
            {
                TablesCombinedEvent(termId, employeeId, primaryTableDefId, sequenceId, tableDefIdList);
            }
        }
    }

    /// <summary>
    /// Carries both the old and the new primary table def id. Keep old before new, both in the call
    /// below and in TablesDetachedDelegate, because the compiler cannot tell the two ints apart.
    /// </summary>
    public class TablesDetachedWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event TablesDetachedDelegate TablesDetachedEvent;

        /// <summary>
        /// Same relay rules as TablesCombinedHandler: with no subscriber nothing happens, and the
        /// array is passed on without being copied.
        /// </summary>
        public void TablesDetachedHandler(int termId, int employeeId, int oldPrimaryTableDefId, int newPrimaryTableDefId, int sequenceId, int[] tableDefIdList)
        {
            if (TablesDetachedEvent != null)
            {
                TablesDetachedEvent(termId, employeeId, oldPrimaryTableDefId, newPrimaryTableDefId, sequenceId, tableDefIdList);
            }
        }
    }
}

#endregion
#region SybeDorAlohaActivityReceiver Implementation

namespace SybeDorAlohaActivityReceiver
{
    /// <summary>
    /// Members take the implicit values 0 to 4 in declared order, so
    /// ALOHAACTIVITY_EVENT_END_QUANTITY is 3. Inserting or reordering a member shifts the value of
    /// every member after it, which breaks any code that stores or exchanges these values as
    /// numbers.
    /// </summary>
    public enum ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES
    {
        /// <summary>
        /// Begin and end members form pairs: begin takes the even value and end the next odd one (0
        /// and 1, then 2 and 3). ALOHAACTIVITY_EVENT_ENTER_CLOSE_SCREEN, at 4, has no partner.
        /// </summary>
        ALOHAACTIVITY_EVENT_BEGIN_REPEAT,
        ALOHAACTIVITY_EVENT_END_REPEAT,
        ALOHAACTIVITY_EVENT_BEGIN_QUANTITY,
        ALOHAACTIVITY_EVENT_END_QUANTITY,
        ALOHAACTIVITY_EVENT_ENTER_CLOSE_SCREEN
    };

    /// <summary>
    /// FromTableId comes before ToTableId both in this handler and in AcceptTableDelegate. The
    /// relay depends on that match because both are ints.
    /// </summary>
    public class AcceptTableWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event AcceptTableDelegate AcceptTable;
        public void AcceptTableHandler(int termId, int EmployeeId, int FromTableId, int ToTableId)
        {
            // The if has no braces, so it guards only the single statement after it. A second line
            // added beneath it would run even when there are no subscribers.
            if (this.AcceptTable != null)
            this.AcceptTable(termId, EmployeeId, FromTableId, ToTableId);
        }
    }

    /// <summary>
    /// The six ids narrow from terminal down to EntryId. The same termId, EmployeeId, QueueId,
    /// TableId, CheckId, EntryId sequence recurs in CancelAddItem, ChangeItemSize and
    /// PreModifyItem.
    /// </summary>
    public class AddItemWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event AddItemDelegate AddItem;
        public void AddItemHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            if (this.AddItem != null)
            this.AddItem(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
        }
    }

    /// <summary>
    /// Takes the same four ints as AcceptTable, including the From and To table ids, and relays
    /// them in the same order.
    /// </summary>
    public class AddTabWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event AddTabDelegate AddTab;
        public void AddTabHandler(int termId, int EmployeeId, int FromTableId, int ToTableId)
        {
            if (this.AddTab != null)
            this.AddTab(termId, EmployeeId, FromTableId, ToTableId);
        }
    }

    /// <summary>
    /// ManagerId comes second, ahead of EmployeeId. The apply, adjust and delete relays for
    /// payments, comps and promos share this eight-int layout. Here the last two ints are TenderId
    /// and PaymentId.
    /// </summary>
    public class AdjustPaymentWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event AdjustPaymentDelegate AdjustPayment;
        public void AdjustPaymentHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
            if (this.AdjustPayment != null)
            this.AdjustPayment(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, TenderId, PaymentId);
        }
    }

    /// <summary>
    /// CompTypeId and then CompId close the list. Swapping them would still compile because both
    /// are int, so keep them matched to ApplyCompDelegate.
    /// </summary>
    public class ApplyCompWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event ApplyCompDelegate ApplyComp;
        public void ApplyCompHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            if (this.ApplyComp != null)
            this.ApplyComp(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId);
        }
    }

    /// <summary>
    /// Its parameter list is identical to AdjustPayment's, but as a separate class it keeps its own
    /// subscribers, so a listener on one never hears calls made on the other.
    /// </summary>
    public class ApplyPaymentWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event ApplyPaymentDelegate ApplyPayment;
        public void ApplyPaymentHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
            if (this.ApplyPayment != null)
            this.ApplyPayment(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, TenderId, PaymentId);
        }
    }

    /// <summary>
    /// PromotionId and PromoId are two distinct ids, forwarded in that order. They are not
    /// interchangeable even though both are int.
    /// </summary>
    public class ApplyPromoWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event ApplyPromoDelegate ApplyPromo;
        public void ApplyPromoHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            if (this.ApplyPromo != null)
            this.ApplyPromo(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
        }
    }

    /// <summary>
    /// IsPublic is an int, not a bool, and is forwarded without conversion, so subscribers decide
    /// for themselves how to read its value.
    /// </summary>
    public class AssignCashDrawerWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event AssignCashDrawerDelegate AssignCashDrawer;
        public void AssignCashDrawerHandler(int termId, int EmployeeId, int DrawerId, int IsPublic)
        {
            if (this.AssignCashDrawer != null)
            this.AssignCashDrawer(termId, EmployeeId, DrawerId, IsPublic);
        }
    }

    /// <summary>
    /// Unlike the apply, adjust and delete payment relays, this one carries no manager, employee or
    /// queue id. TransactionType and TransactionResult arrive as raw ints with no mapping applied
    /// here.
    /// </summary>
    public class AuthorizePaymentWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event AuthorizePaymentDelegate AuthorizePayment;
        public void AuthorizePaymentHandler(int termId, int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult)
        {
            if (this.AuthorizePayment != null)
            this.AuthorizePayment(termId, TableId, CheckId, PaymentId, TransactionType, TransactionResult);
        }
    }

    /// <summary>
    /// Mirrors AddItem's argument list exactly, in the same order.
    /// </summary>
    public class CancelAddItemWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event CancelAddItemDelegate CancelAddItem;
        public void CancelAddItemHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            if (this.CancelAddItem != null)
            this.CancelAddItem(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
        }
    }

    /// <summary>
    /// ChangeItemSizeDelegate names its first parameter SourceTermId, while this handler passes
    /// termId into that slot. Binding is by position, so only the order has to agree, not the
    /// names.
    /// </summary>
    public class ChangeItemSizeWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event ChangeItemSizeDelegate ChangeItemSize;
        public void ChangeItemSizeHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            if (this.ChangeItemSize != null)
            this.ChangeItemSize(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
        }
    }
    
    /// <summary>
    /// Two strings travel with the ids. Nothing here checks EmpName or JobName, so null values are
    /// forwarded as null.
    /// </summary>
    public class ClockInWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event ClockInDelegate ClockIn;
        public void ClockInHandler(int termId, int EmployeeId, string EmpName, int JobcodeId, string JobName)
        {
            if (this.ClockIn != null)
            this.ClockIn(termId, EmployeeId, EmpName, JobcodeId, JobName);
        }
    }

    /// <summary>
    /// Unlike ClockIn, this carries no job code or job name: only the terminal, the employee id and
    /// the name.
    /// </summary>
    public class ClockOutWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event ClockOutDelegate ClockOut;
        public void ClockOutHandler(int termId, int EmployeeId, string EmpName)
        {
            if (this.ClockOut != null)
            this.ClockOut(termId, EmployeeId, EmpName);
        }
    }

    /// <summary>
    /// Five ids, down to CheckId. HoldItems, ReopenCheck and UpdateItems take the same five ids in
    /// the same order.
    /// </summary>
    public class CloseCheckWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event CloseCheckDelegate CloseCheck;
        public void CloseCheckHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            if (this.CloseCheck != null)
            this.CloseCheck(termId, EmployeeId, QueueId, TableId, CheckId);
        }
    }

    /// <summary>
    /// The list stops at TableId and has no check id.
    /// </summary>
    public class CloseTableWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event CloseTableDelegate CloseTable;
        public void CloseTableHandler(int termId, int EmployeeId, int QueueId, int TableId)
        {
            if (this.CloseTable != null)
            this.CloseTable(termId, EmployeeId, QueueId, TableId);
        }
    }

    /// <summary>
    /// The source queue, table and check ids come as one block, followed by the destination ids in
    /// the same order. The delegate cannot tell source from destination by type, so this grouping
    /// must be kept exactly.
    /// </summary>
    public class CombineOrderWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event CombineOrderDelegate CombineOrder;
        public void CombineOrderHandler(int termId, int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId)
        {
            if (this.CombineOrder != null)
            this.CombineOrder(termId, EmployeeId, SrcQueueId, SrcTableId, SrcCheckId, DstQueueId, DstTableId, DstCheckId);
        }
    }
    
    /// <summary>
    /// Only three ids are sent: terminal, table and check, with no employee or queue id.
    /// </summary>
    public class CurrentCheckChangedWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event CurrentCheckChangedDelegate CurrentCheckChanged;
        public void CurrentCheckChangedHandler(int termId, int tableId, int checkId)
        {
            if (this.CurrentCheckChanged != null)
                this.CurrentCheckChanged(termId, tableId, checkId);
        }
    }
    
    /// <summary>
    /// Name is forwarded as given. Subscribers that act on it must cope with null or with a value
    /// they do not recognise.
    /// </summary>
    public class CustomActivityWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event CustomActivityDelegate CustomActivity;
        public void CustomActivityHandler(int termId, string Name)
        {
            if (this.CustomActivity != null)
            this.CustomActivity(termId, Name);
        }
    }

    /// <summary>
    /// Takes the same four arguments as AssignCashDrawer, including the int IsPublic.
    /// </summary>
    public class DeassignCashDrawerWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event DeassignCashDrawerDelegate DeassignCashDrawer;
        public void DeassignCashDrawerHandler(int termId, int EmployeeId, int DrawerId, int IsPublic)
        {
            if (this.DeassignCashDrawer != null)
            this.DeassignCashDrawer(termId, EmployeeId, DrawerId, IsPublic);
        }
    }

    /// <summary>
    /// Shares ApplyComp's eight-int layout, ending in CompTypeId and CompId.
    /// </summary>
    public class DeleteCompWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event DeleteCompDelegate DeleteComp;
        public void DeleteCompHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            if (this.DeleteComp != null)
            this.DeleteComp(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId);
        }
    }

    /// <summary>
    /// The list ends in ReasonId and has no EntryId, so one call names a check, not a single item
    /// on it.
    /// </summary>
    public class DeleteItemsWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event DeleteItemsDelegate DeleteItems;
        public void DeleteItemsHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
            if (this.DeleteItems != null)
            this.DeleteItems(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, ReasonId);
        }
    }

    /// <summary>
    /// Uses the same eight-int layout as ApplyPayment and AdjustPayment, with TenderId and
    /// PaymentId last.
    /// </summary>
    public class DeletePaymentWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event DeletePaymentDelegate DeletePayment;
        public void DeletePaymentHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
            if (this.DeletePayment != null)
            this.DeletePayment(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, TenderId, PaymentId);
        }
    }

    /// <summary>
    /// Uses the same layout as ApplyPromo, so PromotionId and PromoId keep their order here too.
    /// </summary>
    public class DeletePromoWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event DeletePromoDelegate DeletePromo;
        public void DeletePromoHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            if (this.DeletePromo != null)
            this.DeletePromo(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
        }
    }

    /// <summary>
    /// isMaster is a real bool, unlike the int flags used elsewhere, so no numeric convention
    /// applies to it.
    /// </summary>
    public class EndOfDayWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event EndOfDayDelegate EndOfDay;
        public void EndOfDayHandler(int termId, bool isMaster)
        {
            if (this.EndOfDay != null)
                this.EndOfDay(termId, isMaster);
        }
    }

    /// <summary>
    /// Passes only the terminal and the screen id. ExitFenviviaScreenDelegate below has the same
    /// shape.
    /// </summary>
    public class EnterFenviviaScreenWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event EnterFenviviaScreenDelegate EnterFenviviaScreen;
        public void EnterFenviviaScreenHandler(int termId, int ScreenId)
        {
            if (this.EnterFenviviaScreen != null)
                this.EnterFenviviaScreen(termId, ScreenId);
        }
  }

    /// <summary>
    /// Its fourth argument is typed with the enum above, so only those named members are meaningful
    /// values.
    /// </summary>
    public class EventNotificationWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event EventNotificationDelegate EventNotification;
        /// <summary>
        /// The last parameter has the same name as the event, so this. is what selects the event in
        /// the body. Without it, the check and the call would refer to the enum argument and the
        /// call would no longer compile.
        /// </summary>
        public void EventNotificationHandler(int termId, int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
        {
            if (this.EventNotification != null)
            this.EventNotification(termId, EmployeeId, TableId, EventNotification);
        }
    }

    /// <summary>
    /// ServerName is forwarded unchanged, null included.
    /// </summary>
    public class FileServerWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event FileServerDelegate FileServer;
        public void FileServerHandler(int termId, string ServerName)
        {
            if (this.FileServer != null)
                this.FileServer(termId, ServerName);
        }
    }

    /// <summary>
    /// Carries nothing but termId.
    /// </summary>
    public class FileServerDownWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event FileServerDownDelegate FileServerDown;
        public void FileServerDownHandler(int termId)
        {
            if (this.FileServerDown != null)
            this.FileServerDown(termId);
        }
    }

    /// <summary>
    /// Takes the same five ids as CloseCheck, in the same order.
    /// </summary>
    public class HoldItemsWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event HoldItemsDelegate HoldItems;
        public void HoldItemsHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            if (this.HoldItems != null)
            this.HoldItems(termId, EmployeeId, QueueId, TableId, CheckId);
        }
    }

    /// <summary>
    /// Sends only the terminal id. Compare SetMasterTerminal, which carries a separate TerminalId
    /// as well.
    /// </summary>
    public class IAmMasterWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event IAmMasterDelegate IAmMaster;
        public void IAmMasterHandler(int termId)
        {
            if (this.IAmMaster != null)
                this.IAmMaster(termId);
        }
    }
}
#endregion
#region IAlohaExtensibility Implementation

namespace SybeDorAlohaActivityReceiver
{
    /// <summary>
    /// Its counterpart, DisableFloatingDashboardByTerminalWrapper, takes only termId and therefore
    /// names no dashboard.
    /// </summary>
    public class ActivateFloatingDashboardByTerminalWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event ActivateFloatingDashboardByTerminalDelegate ActivateFloatingDashboardByTerminal;

        public void ActivateFloatingDashboardByTerminalHandler(int termId, int DashboardId)
        {
            if (this.ActivateFloatingDashboardByTerminal != null)
                this.ActivateFloatingDashboardByTerminal(termId, DashboardId);
        }
    }

    public class DisableFloatingDashboardByTerminalWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event DisableFloatingDashboardByTerminalDelegate DisableFloatingDashboardByTerminal;

        public void DisableFloatingDashboardByTerminalHandler(int termId)
        {
            if (this.DisableFloatingDashboardByTerminal != null)
                this.DisableFloatingDashboardByTerminal(termId);
        }
    }

    /// <summary>
    /// The list ends with a string Name, forwarded as given after the three ids.
    /// </summary>
    public class SaveTabWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event SaveTabDelegate SaveTab;
        public void SaveTabHandler(int termId, int EmployeeId, int TableId, string Name)
        {
            if (this.SaveTab != null)
                this.SaveTab(termId, EmployeeId, TableId, Name);
        }
    }

    /// <summary>
    /// Takes the same two ints, in the same order, as UnlockOrderWrapper.
    /// </summary>
    public class LockOrderWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event LockOrderDelegate LockOrder;
        public void LockOrderHandler(int termId, int TableId)
        {
            if (this.LockOrder != null)
                this.LockOrder(termId, TableId);
        }
    }

    /// <summary>
    /// Uses the same six-int sequence as AddItem, ending in EntryId.
    /// </summary>
    public class PreModifyItemWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event PreModifyItemDelegate PreModifyItem;
        public void PreModifyItemHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            if (this.PreModifyItem != null)
                this.PreModifyItem(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
        }
    }
    
    /// <summary>
    /// Three ints and no IsPublic flag, unlike AssignCashDrawer and DeassignCashDrawer.
    /// </summary>
    public class ReassignCashDrawerWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event ReassignCashDrawerDelegate ReassignCashDrawer;
        public void ReassignCashDrawerHandler(int termId, int EmployeeId, int DrawerId)
        {
            if (this.ReassignCashDrawer != null)
                this.ReassignCashDrawer(termId, EmployeeId, DrawerId);
        }
    }

    /// <summary>
    /// Takes the same five ids as CloseCheck.
    /// </summary>
    public class ReopenCheckWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event ReopenCheckDelegate ReopenCheck;
        public void ReopenCheckHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            if (this.ReopenCheck != null)
                this.ReopenCheck(termId, EmployeeId, QueueId, TableId, CheckId);
        }
    }

    /// <summary>
    /// Nine ints, the longest all-int list here. The trailing DisplayBoardID,
    /// ControllingTerminalID, DefaultOrderModeOverride and CurrentOrderOnly must stay in exactly
    /// this order, since any swap would compile.
    /// </summary>
    public class RerouteDisplayBoardWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event RerouteDisplayBoardDelegate RerouteDisplayBoard;
        public void RerouteDisplayBoardHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
        {
            if (this.RerouteDisplayBoard != null)
                this.RerouteDisplayBoard(termId, EmployeeId, QueueId, TableId, CheckId, DisplayBoardID, ControllingTerminalID, DefaultOrderModeOverride, CurrentOrderOnly);
        }
    }

    /// <summary>
    /// termId and TerminalId are two separate terminal ids, passed first and second.
    /// </summary>
    public class SetMasterTerminalWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event SetMasterTerminalDelegate SetMasterTerminal;
        public void SetMasterTerminalHandler(int termId, int TerminalId)
        {
            if (this.SetMasterTerminal != null)
                this.SetMasterTerminal(termId, TerminalId);
        }
    }

    /// <summary>
    /// MessageId comes before the Message text, and both are forwarded unchanged.
    /// </summary>
    public class SpecialMessageWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event SpecialMessageDelegate SpecialMessage;
        public void SpecialMessageHandler(int termId, int EmployeeId, int MessageId, string Message)
        {
            if (this.SpecialMessage != null)
                this.SpecialMessage(termId, EmployeeId, MessageId, Message);
        }
    }

    /// <summary>
    /// The order differs from the other check relays: CheckId, TableId and QueueId come in reverse,
    /// and the employee comes fourth as EmployeeNumber. Arguments copied from a neighbouring
    /// handler would land in the wrong slots and still compile.
    /// </summary>
    public class SplitCheckWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event SplitCheckDelegate SplitCheck;
        public void SplitCheckHandler(int termId, int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
        {
            if (this.SplitCheck != null)
                this.SplitCheck(termId, CheckId, TableId, QueueId, EmployeeNumber, NumberOfSplits, SplitType);
        }
    }

    /// <summary>
    /// This is the only relay with a double. ItemPrice is passed through as received, with no
    /// rounding. ParentEntryId, ModCodeId and ItemId follow EntryId.
    /// </summary>
    public class StartAddItemWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event StartAddItemDelegate StartAddItem;
        public void StartAddItemHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId,
            int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
        {
            if (this.StartAddItem != null)
                this.StartAddItem(termId, EmployeeId, QueueId, TableId, CheckId, EntryId,
                    ParentEntryId, ModCodeId, ItemId, ItemName, ItemPrice);
        }
    }

    /// <summary>
    /// The event is named TransferTableEvent, so subscribers attach to that name. IsGetCheck is an
    /// int flag forwarded as is.
    /// </summary>
    public class TransferTableWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event TransferTableDelegate TransferTableEvent;
        public void TransferTableHandler(int termId, int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
        {
            if (this.TransferTableEvent != null)
                this.TransferTableEvent(termId, FromEmployeeId, ToEmployeeId, TableId, NewName, IsGetCheck);
        }
    }

    /// <summary>
    /// Has the same two-int shape as LockOrderWrapper.
    /// </summary>
    public class UnlockOrderWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event UnlockOrderDelegate UnlockOrder;
        public void UnlockOrderHandler(int termId, int TableId)
        {
            if (this.UnlockOrder != null)
                this.UnlockOrder(termId, TableId);
        }
    }

    /// <summary>
    /// Takes the same five ids as CloseCheck, in the same order.
    /// </summary>
    public class UpdateItemsWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event UpdateItemsDelegate UpdateItems;
        public void UpdateItemsHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            if (this.UpdateItems != null)
                this.UpdateItems(termId, EmployeeId, QueueId, TableId, CheckId);
        }
    }

    public class TalroNexWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event TalroNexDelegate TalroNex;
        public void TalroNexHandler(string custom, int termId, int empNumber, int tableId, string server)
        {
            if (this.TalroNex != null)
                this.TalroNex(custom, termId, empNumber, tableId, server);
        }
    }

    /// <summary>
    /// Behaves exactly like TablesCombinedWrapper and uses the same delegate type. Being a separate
    /// class, it holds its own subscribers, so a subscriber here does not receive calls made on the
    /// other class.
    /// </summary>
    public class TablesCombinedExtensibilityWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event TablesCombinedDelegate TablesCombinedEvent;
        public void TablesCombinedHandler(int termId, int employeeId, int primaryTableDefId, int sequenceId, int[] tableDefIdList)
        {
            if (TablesCombinedEvent != null)
            {
                TablesCombinedEvent(termId, employeeId, primaryTableDefId, sequenceId, tableDefIdList);
            }
        }
    }

    /// <summary>
    /// Matches TablesDetachedWrapper in behaviour, but keeps a subscriber list of its own.
    /// </summary>
    public class TablesDetachedExtensibilityWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event TablesDetachedDelegate TablesDetachedEvent;
        public void TablesDetachedHandler(int termId, int employeeId, int oldPrimaryTableDefId, int newPrimaryTableDefId, int sequenceId, int[] tableDefIdList)
        {
            if (TablesDetachedEvent != null)
            {
                TablesDetachedEvent(termId, employeeId, oldPrimaryTableDefId, newPrimaryTableDefId, sequenceId, tableDefIdList);
            }
        }
    }

    /// <summary>
    /// Same relay as AcceptDiscountsCompletedWrapper, with a separate subscriber list.
    /// </summary>
    public class AcceptDiscountsCompletedExtensibilityWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event AcceptDiscountsCompletedDelegate AcceptDiscountsCompletedEvent;

        public void AcceptDiscountsCompletedHandler(AcceptDiscountsCompletedArgs args)
        {
            if (this.AcceptDiscountsCompletedEvent != null)
            {
                this.AcceptDiscountsCompletedEvent(args);
            }
        }
    }

    /// <summary>
    /// Same batch relay as SystemEventsCalledWrapper, with a separate subscriber list.
    /// </summary>
    public class SystemEventsCalledExtensibilityWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event SystemEventsCalledDelegate SystemEventsCalledEvent;

        public void SystemEventsCalledHandler(SystemEvent[] events)
        {
            if (SystemEventsCalledEvent != null)
            {
                SystemEventsCalledEvent(events);
            }
        }
    }

    /// <summary>
    /// Uses the same pass-through default as PrintXMLWrapper: with no subscriber, OutXML receives
    /// InXML.
    /// </summary>
    public class PrintXMLExtensibilityWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService() { return null; }

        public event PrintXMLDelegate PrintXML;
        public void PrintXMLHandler(ref PrintXMLArgs e)
        {
            if (this.PrintXML != null)
            {
                this.PrintXML(ref e);
            }
            else
            {
                e.OutXML = e.InXML;
            }
        }
    }
}
#endregion
#region PostDeletePromoWrapper
namespace SybeDorAlohaActivityReceiver
{
  /// <summary>
  /// Declared beside its relay rather than with the delegates below. Its eight-int list matches
  /// DeletePromoDelegate, yet the two are distinct types: a method fits either, but an instance of
  /// one cannot be assigned to the other.
  /// </summary>
  [System.Serializable]
  public delegate void PostDeletePromoDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);

  public class PostDeletePromoWrapper : MarshalByRefObject
  {
    public override object InitializeLifetimeService() { return null; }

    public event PostDeletePromoDelegate PostDeletePromo;
    public void PostDeletePromoHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
    {
      if (this.PostDeletePromo != null)
        this.PostDeletePromo(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
    }
  }
}
#endregion
#region Delegates
namespace SybeDorAlohaActivityReceiver
{
  public delegate void AcceptDiscountsCompletedDelegate(AcceptDiscountsCompletedArgs args);

  [System.Serializable]
  public delegate void AcceptTableDelegate(int termId, int EmployeeId, int FromTableId, int ToTableId);

  [System.Serializable]
  public delegate void ActivateFloatingDashboardByTerminalDelegate(int termId, int DashboardId);

  [System.Serializable]
  public delegate void AddItemDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);

  [System.Serializable]
  public delegate void AddTabDelegate(int termId, int EmployeeId, int FromTableId, int ToTableId);

  [System.Serializable]
  public delegate void AdjustPaymentDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);

  [System.Serializable]
  public delegate void ApplyCompDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);

  [System.Serializable]
  public delegate void ApplyPaymentDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);

  [System.Serializable]
  public delegate void ApplyPromoDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);

  [System.Serializable]
  public delegate void AssignCashDrawerDelegate(int termId, int EmployeeId, int DrawerId, int IsPublic);

  /// <summary>
  /// The first parameter is a free-form string set by the caller. The order custom, termId,
  /// empNumber, tableId, server must stay in step with TalroNexHandler.
  /// </summary>
  public delegate void TalroNexDelegate(string custom, int termId, int empNumber, int tableId, string server);

  [System.Serializable]
  public delegate void AuthorizePaymentDelegate(int termId, int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult);

  [System.Serializable]
  public delegate void CancelAddItemDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);

  [System.Serializable]
  public delegate void ChangeItemSizeDelegate(int SourceTermId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);

  [System.Serializable]
  public delegate void ClockInDelegate(int termId, int EmployeeId, string EmpName, int JobcodeId, string JobName);

  [System.Serializable]
  public delegate void ClockOutDelegate(int termId, int EmployeeId, string EmpName);

  [System.Serializable]
  public delegate void CloseCheckDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId);

  [System.Serializable]
  public delegate void CloseTableDelegate(int termId, int EmployeeId, int QueueId, int TableId);

  [System.Serializable]
  public delegate void CombineOrderDelegate(int termId, int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId);

  [System.Serializable]
  public delegate void CurrentCheckChangedDelegate(int termId, int tableId, int checkId);

  [System.Serializable]
  public delegate void CustomActivityDelegate(int termId, string Name);

  [System.Serializable]
  public delegate void DeassignCashDrawerDelegate(int termId, int EmployeeId, int DrawerId, int IsPublic);

  [System.Serializable]
  public delegate void DeleteCompDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);

  [System.Serializable]
  public delegate void DeleteItemsDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId);

  /// <summary>
  /// LoyaltyCardNumber is a string rather than an int, so leading zeros and non-digit characters
  /// survive as given.
  /// </summary>
  [System.Serializable]
  public delegate void DeleteLoyaltyMemberDelegate(int termId, int CheckId, string LoyaltyCardNumber);

  [System.Serializable]
  public delegate void DeletePaymentDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);

  [System.Serializable]
  public delegate void DeletePromoDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);

  [System.Serializable]
  public delegate void DisableFloatingDashboardByTerminalDelegate(int termId);

  [System.Serializable]
  public delegate void EndOfDayDelegate(int termId, bool isMaster);

  [System.Serializable]
  public delegate void EnterFenviviaScreenDelegate(int termId, int ScreenId);

  /// <summary>
  /// The fourth parameter uses the enum declared above, so its valid values are the members
  /// numbered 0 to 4 there.
  /// </summary>
  [System.Serializable]
  public delegate void EventNotificationDelegate(int termId, int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification);

  /// <summary>
  /// Has the same shape as EnterFenviviaScreenDelegate: a terminal id followed by a screen id.
  /// </summary>
  [System.Serializable]
  public delegate void ExitFenviviaScreenDelegate(int termId, int ScreenId);

  [System.Serializable]
  public delegate void FileServerDelegate(int termId, string ServerName);

  [System.Serializable]
  public delegate void FileServerDownDelegate(int termId);

  [System.Serializable]
  public delegate void HoldItemsDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId);

  [System.Serializable]
  public delegate void IAmMasterDelegate(int termId);
}
#endregion
