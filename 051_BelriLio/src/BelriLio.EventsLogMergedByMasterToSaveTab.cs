/*
 * Exposes eighteen activity events, each backed by its own private delegate field. Every add and
 * remove accessor passes its field by reference to one shared generic helper. The helper rebuilds
 * the invocation list and publishes it with a compare-and-swap retry loop. This lets subscribers
 * on different threads change the same event at the same time without a lock and without losing
 * each other's changes. The events share no other state.
 */
using System;
using System.Threading;

namespace BelriLio {
    public partial class BelriLio : MarshalByRefObject, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents, SybeDorCommon.SybeDorServiceBase {
        /// <summary>
        /// Each field holds the whole invocation list for one event. It is null while nobody is
        /// subscribed, and it becomes null again after the last handler is removed, because
        /// Delegate.Remove returns null when nothing is left. The field is only ever replaced with
        /// a new delegate, never changed in place, so a copy read into a local stays a consistent
        /// snapshot.
        /// </summary>
        private SybeDorAlohaActivityReceiver.LogMergedByMasterDelegate logMergedByMasterHandler;
        private SybeDorAlohaActivityReceiver.LogOutDelegate logOutHandler;
        private SybeDorAlohaActivityReceiver.MasterDownDelegate masterDownHandler;
        private SybeDorAlohaActivityReceiver.ModifyItemDelegate modifyItemHandler;
        private SybeDorAlohaActivityReceiver.NameOrderDelegate nameOrderHandler;
        private SybeDorAlohaActivityReceiver.OpenCheckDelegate openCheckHandler;
        private SybeDorAlohaActivityReceiver.OpenItemDelegate openItemHandler;
        private SybeDorAlohaActivityReceiver.OpenTableDelegate openTableHandler;
        private SybeDorAlohaActivityReceiver.OrderItemsDelegate orderItemsHandler;
        private SybeDorAlohaActivityReceiver.PostDeleteCompDelegate postDeleteCompHandler;
        private SybeDorAlohaActivityReceiver.PostDeleteItemsDelegate postDeleteItemsHandler;
        private SybeDorAlohaActivityReceiver.PostDeletePromoDelegate postDeletePromoHandler;
        private SybeDorAlohaActivityReceiver.PreModifyItemDelegate preModifyItemHandler;
        private SybeDorAlohaActivityReceiver.PrintXMLDelegate printXmlHandler;
        private SybeDorAlohaActivityReceiver.ReassignCashDrawerDelegate reassignCashDrawerHandler;
        private SybeDorAlohaActivityReceiver.ReopenCheckDelegate reopenCheckHandler;
        private SybeDorAlohaActivityReceiver.RerouteDisplayBoardDelegate rerouteDisplayBoardHandler;
        private SybeDorAlohaActivityReceiver.SaveTabDelegate saveTabHandler;

        /// <summary>
        /// The add accessor passes true and remove passes false. The ref argument must name this
        /// event's own field, since the helper has no other way to tell the events apart.
        /// </summary>
        public event SybeDorAlohaActivityReceiver.LogMergedByMasterDelegate LogMergedByMasterEvent {
            add { ChangeHandler(ref logMergedByMasterHandler, value, true); }
            remove { ChangeHandler(ref logMergedByMasterHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.LogOutDelegate LogOutEvent {
            add { ChangeHandler(ref logOutHandler, value, true); }
            remove { ChangeHandler(ref logOutHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.MasterDownDelegate MasterDownEvent {
            add { ChangeHandler(ref masterDownHandler, value, true); }
            remove { ChangeHandler(ref masterDownHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.ModifyItemDelegate ModifyItemEvent {
            add { ChangeHandler(ref modifyItemHandler, value, true); }
            remove { ChangeHandler(ref modifyItemHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.NameOrderDelegate NameOrderEvent {
            add { ChangeHandler(ref nameOrderHandler, value, true); }
            remove { ChangeHandler(ref nameOrderHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.OpenCheckDelegate OpenCheckEvent {
            add { ChangeHandler(ref openCheckHandler, value, true); }
            remove { ChangeHandler(ref openCheckHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.OpenItemDelegate OpenItemEvent {
            add { ChangeHandler(ref openItemHandler, value, true); }
            remove { ChangeHandler(ref openItemHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.OpenTableDelegate OpenTableEvent {
            add { ChangeHandler(ref openTableHandler, value, true); }
            remove { ChangeHandler(ref openTableHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.OrderItemsDelegate OrderItemsEvent {
            add { ChangeHandler(ref orderItemsHandler, value, true); }
            remove { ChangeHandler(ref orderItemsHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.PostDeleteCompDelegate PostDeleteCompEvent {
            add { ChangeHandler(ref postDeleteCompHandler, value, true); }
            remove { ChangeHandler(ref postDeleteCompHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.PostDeleteItemsDelegate PostDeleteItemsEvent {
            add { ChangeHandler(ref postDeleteItemsHandler, value, true); }
            remove { ChangeHandler(ref postDeleteItemsHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.PostDeletePromoDelegate PostDeletePromoEvent {
            add { ChangeHandler(ref postDeletePromoHandler, value, true); }
            remove { ChangeHandler(ref postDeletePromoHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.PreModifyItemDelegate PreModifyItemEvent {
            add { ChangeHandler(ref preModifyItemHandler, value, true); }
            remove { ChangeHandler(ref preModifyItemHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.PrintXMLDelegate PrintXMLEvent {
            add { ChangeHandler(ref printXmlHandler, value, true); }
            remove { ChangeHandler(ref printXmlHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.ReassignCashDrawerDelegate ReassignCashDrawerEvent {
            add { ChangeHandler(ref reassignCashDrawerHandler, value, true); }
            remove { ChangeHandler(ref reassignCashDrawerHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.ReopenCheckDelegate ReopenCheckEvent {
            add { ChangeHandler(ref reopenCheckHandler, value, true); }
            remove { ChangeHandler(ref reopenCheckHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.RerouteDisplayBoardDelegate RerouteDisplayBoardEvent {
            add { ChangeHandler(ref rerouteDisplayBoardHandler, value, true); }
            remove { ChangeHandler(ref rerouteDisplayBoardHandler, value, false); }
        }
        public event SybeDorAlohaActivityReceiver.SaveTabDelegate SaveTabEvent {
            add { ChangeHandler(ref saveTabHandler, value, true); }
            remove { ChangeHandler(ref saveTabHandler, value, false); }
        }

        /// <summary>
        /// Needs the class constraint because Interlocked.CompareExchange&lt;T&gt; only accepts
        /// reference types. The round trip through object lets the Delegate result be cast back to
        /// the event's own delegate type.
        /// </summary>
        private static void ChangeHandler<T>(ref T handler, T value, bool add) where T : class {
            // The field is read once before the loop. Later attempts reuse the value that
            // CompareExchange handed back instead of reading the field again.
            T current = handler;
            T previous;
            do {
                previous = current;
                // Combine appends value to the end of the list, and with a null list it returns
                // just value. A null value leaves the list as it was. Adding the same handler
                // twice makes it run twice. Remove takes out only its last occurrence, so removing
                // h1 from [h1, h2, h1] leaves [h1, h2]. Removing a handler that is not subscribed
                // leaves the list unchanged.
                Delegate changed = add
                    ? Delegate.Combine(previous as Delegate, value as Delegate)
                    : Delegate.Remove(previous as Delegate, value as Delegate);
                // The swap only happens if the field still holds previous, and CompareExchange
                // returns whatever it actually found. Suppose thread A reads null, then thread B
                // stores h1 before A swaps. A's swap finds h1, so current differs from previous
                // and the loop runs again, combining h1 with A's handler. This way B's
                // subscription is not overwritten.
                current = Interlocked.CompareExchange(ref handler, (T)(object)changed, previous);
            } while (!ReferenceEquals(current, previous));
        }
    }
}
