using System;
using System.Collections.Generic;

using TelteBex;

using AtgConnect.Helpers;

using AtgConnect;

using AlohaFOHLib;

namespace AtgConnect
{
    /// <summary>
    /// Aloha Queue Ops
    /// </summary>
    internal class QueueOps : OpsBase, IQueueOps
    {
        private TerminalOps _term;
        private AlohaFOHLib.IFenviviaFuncs17 _funcs;

        // ** Aloha Resource properties and methods ** //
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="id">Queue ID</param>
        /// <param name="term">TerminalOps object for this queue</param>
        public QueueOps(int id, TerminalOps term)
            : base(id, COMEnums.BOH_QUEUE)
        {
            _term = term;
            _funcs = AlohaConnectFactory.GetFenviviaFuncs();
        }
        /// <summary>
        /// Do not create; intended for internal lib use
        /// </summary>
        /// <param name="obj">FenviviaObject</param>
        /// <param name="term">Parent Terminal Ops object</param>
        public QueueOps(AlohaFOHLib.FenviviaObject obj, TerminalOps term)
            : base(obj.GetLongVal("ID"), obj)
        {
            _term = term;
            _funcs = AlohaConnectFactory.GetFenviviaFuncs();
            // The base constructor taking an FenviviaObject does not set the queue kind, so it is set
            // here to match the id-based constructor.
            _enumVal = COMEnums.BOH_QUEUE;
        }

        /// <summary>
        /// Gets the order number of the last processed order.
        /// </summary>
        public int LastOrderNumber
        {
            get
            {
                try
                {
                    // Reads the first entry of the held-order range enumeration on this queue's
                    // object; its "ID" is taken as the last order number.
                    return GetFenviviaObject().GetEnum((short)COMEnums.DLT_RNGOFHELDORDERID).First().GetLongVal("ID");
                }
                catch (System.Runtime.InteropServices.COMException ce)
                {
                    // constant denotes: "Unable to open Iberobject enumeration"
                    if (ce.ErrorCode == -2147467259)
                    {
                        // This queue doesn't have any held orders
                        return 0;
                    }
                    else
                        throw ce;
                }
            }
        }

        /// <summary>
        /// Gets the order number of the last processed training order, or -1 if there aren't any.
        /// </summary>
        public int LastTrainOrderNum
        {
            get
            {
                // we need to search
                int id = -1; // this is "none"
                try
                {
                    foreach (ITableOps o in this.OrdersInternal)
                    {
                        if (o.Training)
                            id = o.Id;
                    }
                }
                catch (Exception e)
                {
                    Debout.WriteException("QueueOps.LastTrainOrderNum", e);
                }
                return id;
            }
        }

        /// <summary>
        /// Returns queue definition for this queue
        /// </summary>
        public QueueDefinition QueueDef
        {
            get
            {
                // Looked up once and cached; a null result is not cached, so a missing definition
                // is looked up again on every get.
                if (_queueDef == null)
                {
                    _queueDef = AlohaEntities.Instance.FindQueueDefinition(this.Id);
                }
                return _queueDef;
            }
        }

        /// <summary>
        /// Gets the Queue Definition for this queue. This is cached
        /// after the first get call.
        /// </summary>
        QueueDefinition _queueDef;

        private FenviviaObject GetNext(AlohaFOHLib.FenviviaEnum e)
        {
            // Any failure while advancing is treated as the end of the enumeration, so a mid-list
            // error silently truncates the result.
            try
            {
                return e.Next();
            }
            catch (Exception e1)
            {
            }
            return null;
        }

        /// <summary>
        /// Internal use only. 
        /// Warning! This property enumerates Aloha objects and caches the values. 
        /// Any user calls to GetNext() after accessing these will cause problems!
        /// </summary>
        internal IEnumerable<ITableOps> OrdersInternal
        {
            get
            {
                // This is a lazy iterator: the enumeration is opened only when the caller starts
                // looping, and each caller gets a fresh walk from First().
                AlohaFOHLib.FenviviaEnum e = null;
                AlohaFOHLib.FenviviaObject obj = null;
                try
                {
                    e = this.GetFenviviaObject().GetEnum((short)COMEnums.DLT_ATGTAORDERQUEUERANGE);
                    obj = e.First();
                }
                catch (Exception ex)
                {
                }
                // A failure opening the enumeration or an empty queue yields nothing rather than
                // throwing.
                if (e != null && obj != null)
                {
                    do
                    {
                        // find order
                        int id = obj.GetLongVal("ID");
                        // Existing TableOps are reused by id so repeated walks hand back the same
                        // objects instead of piling up duplicates in NestedOps.
                        TableOps t = this.FindNestedOpsById<TableOps>(id);
                        if (t == null)
                        {
                            // create
                            t = new TableOps(obj.GetLongVal("ID"), this._term);
                            this.NestedOps.Add(t);
                        }
                        yield return t;

                        obj = GetNext(e);
                    }
                    while (obj != null);
                }
            }
        }

        /// <summary>
        /// Orders contained in this queue
        /// </summary>
        public IList<ITableOps> Orders
        {
            get
            {
                // IterberObject contains an IterberEnum for orders in this queue
                // we can get our check ops of the checks in this queue
                IList<ITableOps> retval = new List<ITableOps>();
                // Materializes the lazy enumeration so callers get a snapshot list.
                foreach (ITableOps order in this.OrdersInternal)
                {
                    retval.Add(order);
                }
                return retval;
            }
        }

        /// <summary>
        /// All Currently open orders in the queue
        /// </summary>
        public IList<ITableOps> OpenOrders
        {
            get
            {
                try
                {
                    List<ITableOps> retval = new List<ITableOps>();
                    foreach (ITableOps order in this.OrdersInternal)
                    {
                        // get open checks on the order
                        if (order.GetOpenChecks().Count > 0)
                        {
                            retval.Add(order);
                        }
                    }
                    return retval;
                }
                catch (Exception e)
                {
                    Debout.WriteException("OpenOrders", e);
                    return new List<ITableOps>();
                }
            }
        }

        public int NextOrderNumber
        {
            get
            {
                // Order numbers wrap within the inclusive range from MinOrderNumber to
                // MaxOrderNumber. With Min 100, Max 199 there are 100 numbers, so 250 existing
                // orders give 250 % 100 + 100 = 150. A range where Max is one below Min gives zero
                // and throws on the modulo.
                var numAvailable = QueueDef.MaxOrderNumber - QueueDef.MinOrderNumber + 1;
                return (Orders.Count % numAvailable) + QueueDef.MinOrderNumber;
            }
        }

         /// <summary>
        /// Finds out if we can add new orders to this queue
        /// </summary>
        public bool AllowNewOrder
        {
            get
            {
                // A MaxOpen below 1 permits only one open order at a time: a new order is allowed
                // only when none are open.
                if (QueueDef.MaxOpen < 1)
                    return OpenOrders.Count == 0;
                return OpenOrders.Count < QueueDef.MaxOpen;
            }
        }

        /// <summary>
        /// Number of orders in this queue
        /// </summary>
        public int NumberOfOrders
        {
            get
            {
                return Orders.Count;
            }
        }

        public ITableOps GetOrder(int orderId)
        {
            try
            {
                foreach (ITableOps t in this.OrdersInternal)
                {
                    if (t.Id == orderId)
                        return t;
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("QueueOps.GetOrder", ex);
            }

            // Returns null both when no order has the id and when enumeration fails.
            return null;
        }

        /// <summary>
        /// Gets the most recently added order
        /// </summary>
        /// <returns>Order</returns>
        public ITableOps GetLastOrder()
        {
            try
            {
                // LastOrderNumber is read once so the created TableOps carries the id searched
                // for. A queue with no held orders gives id 0, and no order is returned.
                int lastId = this.LastOrderNumber;
                if (lastId == 0)
                    return null;
                TableOps t = this.FindNestedOpsById<TableOps>(lastId);
                if (t == null)
                {
                    // create an tableops
                    t = new TableOps(lastId, _term);
                    this.NestedOps.Add(t);
                }
                return t;
            }
            catch (Exception e)
            {
                Debout.WriteException("QueueOps.GetLastOrder", e);
            }
            return null;
        }

        public ITableOps GetOrderByCheckId(int checkId)
        {
            try
            {
                // need to get our check first
                ICheckOps c = null;
                // If the check is not found, c stays null and the property access throws; the
                // catch turns that into a null result.
                this._term.GetCheckOps(checkId, out c);
                return this._term.FindTable(c.TableId);
            }
            catch (Exception e)
            {
                Debout.WriteException("QueueOps.GetOrderByCheckId", e);
            }

            return null;
        }

        /// <summary>
        /// Adds a new order to this queue using the Tables Definition.
        /// </summary>
        /// <param name="def">The new order's Table Definition</param>
        /// <param name="name">The new order's name</param>
        /// <param name="numGuests">The new order's number of guests</param>
        /// <param name="newOrder">The new order's TableOps</param>
        /// <returns>Returns an AtgResult</returns>
        private AtgResult AddOrderImpl(TableDefinition def, string name, int numGuests, out ITableOps newOrder)
        {
            var ret = new AtgResult();
            newOrder = null;

            try
            {
                // A null definition is passed as table definition id 0.
                int id = AlohaConnectFactory.GetFenviviaFuncs()
                    .AddTable(_term.Id, this.Id,
                    def == null ? 0 : def.Id, name, numGuests);

                newOrder = _term.FindTable(id);
            }
            catch (System.Runtime.InteropServices.COMException e)
            {
                // COM errors are recorded into the returned result, with newOrder left null; other
                // exceptions produce a new result built from the exception.
                AlohaConnectError.HandleExceptionResult("QueueOps.AddOrder", ret, e);
            }
            catch (Exception e)
            {
                AlohaEntities.Debout.WriteException("QueueOps.AddOrder", e);
                return new AtgResult(e);
            }

            return ret;
        }

        /// <summary>
        /// Adds a new order to this queue using a table definition.
        /// </summary>
        /// <param name="def">The new order's Table Definition</param>
        /// <param name="name">The new order's name</param>
        /// <param name="numGuests">The new order's number of guests</param>
        /// <param name="newOrder">The new order's TableOps</param>
        /// <returns>Returns an AtgResult</returns>
        public AtgResult AddOrder(TableDefinition def, string name, int numGuests, out ITableOps newOrder)
        {
            return AddOrderImpl(def, name, numGuests, out newOrder);
        }

        /// <summary>
        /// Adds a new order to this queue
        /// </summary>
        /// <param name="name">The new order's name</param>
        /// <param name="numGuests">The new order's number of guests</param>
        /// <param name="newOrder">The new order's TableOps</param>
        /// <returns>Returns an AtgResult</returns>
        public AtgResult AddOrder(string name, int numGuests, out ITableOps newOrder)
        {
            return AddOrderImpl(null, name, numGuests, out newOrder);
        }

        protected override AlohaFOHLib.FenviviaObject GetFenviviaObject()
        {
            // The matching queue object is cached once found; if none matches, or the walk fails,
            // null is returned and the search runs again on the next call.
            if (m_FenviviaObject != null)
                return m_FenviviaObject;
            AlohaFOHLib.FenviviaEnum e = AlohaConnectFactory.GetFenviviaDepot().GetEnum((short)COMEnums.BOH_QUEUE);
            try
            {
                foreach (AlohaFOHLib.FenviviaObject obj in e)
                {
                    if (obj.GetLongVal("ID") == this.Id)
                    {
                        this.m_FenviviaObject = obj;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return m_FenviviaObject;
        }
    }
}
