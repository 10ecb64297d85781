using System.Collections.Generic;

namespace AtgConnect
{
    /// <summary>
    /// Queue contract; the order lists and counters reflect checks added through AddOrder on this
    /// same queue.
    /// </summary>
    public interface IQueueOps : IOpsBase
    {
        /// <summary>
        /// This property is important if you need to use the queue function QueryOrder().
        /// </summary>
        int Id { get; }
        /// <summary>
        /// Number of the last order in the queue, guaranteed to be set.
        /// </summary>
        int LastOrderNumber { get; }
        /// <summary>
        /// Returns the train order number of the last train order 
        /// or AtgConst.QS_ORDER_NUM_NONE if no such order is found
        /// </summary>
        int LastTrainOrderNum { get; }
        /// <summary>
        /// Predicted number of the next order in the queue.
        /// </summary>
        int NextOrderNumber { get; }
        /// <summary>
        /// False if maxOrder number has been reached.
        /// </summary>
        bool AllowNewOrder { get; }
        /// <summary>
        /// This property tells you the number of orders added to the queue since the queue was created.
        /// </summary>
        int NumberOfOrders { get; }
        /// <summary>
        /// Definition of the queue and all its configuration settings.
        /// </summary>
        QueueDefinition QueueDef { get; }
        /// <summary>
        /// Orders are the checks added to the queue.
        /// </summary>
        IList<ITableOps> Orders { get; }
        /// <summary>
        /// Orders are the checks added to the queue that are still open.
        /// </summary>
        IList<ITableOps> OpenOrders { get; }

        /// <summary>
        /// Get an order in the queue based on the order number.
        /// </summary>
        ITableOps GetOrder(int orderId);
        /// <summary>
        /// Get the last order in the queue.
        /// </summary>
        ITableOps GetLastOrder();
        /// <summary>
        /// you must call Terminal.BeginGetCheck() before calling this function.
        /// </summary>
        ITableOps GetOrderByCheckId(int checkId);
        /// <summary>
        /// Call this function to add an order to the queue.  The queue must be the same queue type
        /// that defined the table definition.
        /// </summary>
        AtgResult AddOrder(TableDefinition def, string name, int numGuests, out ITableOps newOrder);
        /// <summary>
        /// Call this function to add an order to the queue.  The queue must allow for an order without
        /// a specific order definition.
        /// </summary>
        AtgResult AddOrder(string name, int numGuests, out ITableOps newOrder);
    }
}
