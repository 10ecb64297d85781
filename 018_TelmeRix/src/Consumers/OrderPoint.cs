/*
 * Publishes order changes to a REST service instead of a socket. Start, add, delete and update
 * messages each feed the same OrderPointOrderTracker and raise an event carrying its Data. A
 * finish raises an end event with that data, and a cancel raises one with only a terminal id and a
 * check id. Login and logout events are forwarded to the service. The transaction hooks keep
 * BaseConsumer's empty versions, so each message is published as soon as it is handled.
 */
using TelteBex;
using SyveTix.Http;
using SyveTix.REST;
using TelmeRix.Consumers.Utils;
using TelmeRix.Data;

namespace TelmeRix.Consumers
{
    public class OrderPoint : BaseConsumer
    {
        private readonly int _displayId;

        private readonly OrderPointRestService _orderPointServer;
        /// <summary>
        /// A single tracker serves every check this consumer sees; neither the finish nor the
        /// cancel handler resets it.
        /// </summary>
        private readonly OrderPointOrderTracker _tracker = new OrderPointOrderTracker();

        public OrderPoint(int displayId, int termId, AtgRestServer server, HttpProducerFactory producer, ILoginTracker loginTracker, IDisplayBoardRouter router, ILogWriter debout)
            : base(router, debout)
        {
            _displayId = displayId;
            _orderPointServer = new OrderPointRestService(producer, termId);
            server.RegisterHandler(_orderPointServer);
            // Forwards the id from each login and logout to the service as an event.
            loginTracker.Login += id => _orderPointServer.RaiseLogInEvent(id);
            loginTracker.Logout += id => _orderPointServer.RaiseLogOutEvent(id);

        }

        #region Implementation of BaseConsumer

        protected override void HandleAddItem(int displayId, AddItemDto addItemDto)
        {
            _debout.WriteFunctionStart("HandleAddItem", displayId, addItemDto);

            _tracker.Update(addItemDto);
            _orderPointServer.RaiseUpdateOrderEvent(_tracker.Data);
            
            _debout.WriteFunctionEnd("HandleAddItem");
        }

        protected override void HandleCancelOrder(int displayId, CancelOrderDto cancelOrderDto)
        {
            _debout.WriteFunctionStart("HandleCancelOrder", displayId, cancelOrderDto);
            // Uses the term id carried by the message, not the one given to the service's
            // constructor.
            _orderPointServer.RaiseCancelOrderEvent(cancelOrderDto.TermId, cancelOrderDto.CheckId);
            _debout.WriteFunctionEnd("HandleCancelOrder");
        }

        protected override void HandleDeleteItem(int displayId, DeleteItemDto deleteItemDto)
        {
            _debout.WriteFunctionStart("HandleDeleteItem", displayId, deleteItemDto);

            _tracker.Update(deleteItemDto);
            _orderPointServer.RaiseUpdateOrderEvent(_tracker.Data);

            _debout.WriteFunctionEnd("HandleDeleteItem");
        }

        protected override void HandleFinishOrder(int displayId, FinishOrderDto finishOrderDto)
        {
            _debout.WriteFunctionStart("HandleFinishOrder", displayId, finishOrderDto);

            // The tracker is not updated with the finish message, so the end event carries the
            // state left by the last start or item message.
            _orderPointServer.RaiseEndOrderEvent(_tracker.Data);

            _debout.WriteFunctionEnd("HandleFinishOrder");
        }

        protected override void HandleStartOrder(int displayId, StartOrderDto startOrderDto)
        {
            _debout.WriteFunctionStart("HandleOrderStart", displayId, startOrderDto);

            _tracker.Update(startOrderDto);
            _orderPointServer.RaiseStartOrderEvent(_tracker.Data);

            _debout.WriteFunctionEnd("HandleOrderStart");
        }

        protected override void HandleUpdateItem(int displayId, UpdateItemDto updateItemDto)
        {
            _debout.WriteFunctionStart("HandleUpdateItem", displayId, updateItemDto);

            _tracker.Update(updateItemDto);
            _orderPointServer.RaiseUpdateOrderEvent(_tracker.Data);

            _debout.WriteFunctionEnd("HandleUpdateItem");
        }

        #endregion

        /// <summary>
        /// Filters only on board id; unlike SocketConsumer, it adds no connection condition.
        /// </summary>
        protected override bool CanHandleMessage(RoutedMessageEventArgs msg)
        {
            return _displayId == msg.DisplayBoardId;
        }
    }
}
