/*
 * Client-side proxy for one order queue. Plain values come from GetFromServer with a per-type
 * second argument, and order lists come back as TableOpsClient proxies through
 * GetFromServerOpsList. Single-order lookups first fetch a UUID string, then wrap it with
 * GetOpsObject. The two AddOrder overloads post a JObject and copy the reply's "newOrder" field
 * into their out parameter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using TelteBex;
using SyveTix.Http;

namespace MelsaLia
{
    /// <summary>
    /// Client proxy for one order queue on the server. Its members read live server values under
    /// "ATGConnect/QueueOps" and keep nothing between calls.
    /// </summary>
    internal partial class QueueOpsClient : ZallenixConnectOpsClientBase, IQueueOps
    {
        #region Properties
        /// <summary>
        /// The paths below, such as "/Orders", carry no prefix of their own.
        /// </summary>
        public override string ServerUriPrefix { get { return _uriPrefix; } }
        private const string _uriPrefix = "ATGConnect/QueueOps";
        #endregion

        #region Construction
        public QueueOpsClient(MelsaLiaHandler parent,
                               string uuid,
                               IHttpProducer producer,
                               string serverHandlerId,
                               ILogWriter debout)
            : base(parent, uuid, producer, serverHandlerId, debout)
        {
        }
        #endregion

        #region Methods
        public int Id
        {
            get
            {
                // Int members here pass -1 as the second argument to GetFromServer, and
                // AllowNewOrder passes false.
                return GetFromServer<int>("/Id", -1);
            }
        }

        public int LastOrderNumber
        {
            get
            {
                return GetFromServer<int>("/LastOrderNumber", -1);
            }
        }
        public int LastTrainOrderNum
        {
            get
            {
                return GetFromServer<int>("/LastTrainOrderNum", -1);
            }
        }
        /// <summary>
        /// Like the members around them, these three are fetched from the server on each read.
        /// </summary>
        public int NextOrderNumber
        {
            get
            {
                return GetFromServer<int>("/NextOrderNumber", -1);
            }
        }
        public bool AllowNewOrder
        {
            get
            {
                return GetFromServer<bool>("/AllowNewOrder", false);
            }
        }
        public int NumberOfOrders
        {
            get
            {
                return GetFromServer<int>("/NumberOfOrders", -1);
            }
        }
        /// <summary>
        /// The definition is deserialized as a plain value, not a proxy.
        /// </summary>
        public QueueDefinition QueueDef
        {
            get
            {
                return GetFromServer<QueueDefinition>("/QueueDef", null);
            }
        }
        /// <summary>
        /// Orders and OpenOrders differ only in path. Each item is built as a TableOpsClient.
        /// </summary>
        public IList<ITableOps> Orders
        {
            get
            {
                return GetFromServerOpsList<ITableOps, TableOpsClient>("/Orders", null);
            }
        }
        public IList<ITableOps> OpenOrders
        {
            get
            {
                return GetFromServerOpsList<ITableOps, TableOpsClient>("/OpenOrders", null);
            }
        }
        /// <summary>
        /// Two steps: orderId goes in a query collection to fetch the order's UUID, which
        /// GetOpsObject then wraps as a TableOpsClient.
        /// </summary>
        public ITableOps GetOrder(int orderId)
        {
            var qs = new NameValueCollection();
            qs.Add("orderId", orderId.ToString());
            string uuid = GetFromServer<string>("/GetOrder", qs, null);
            return GetOpsObject<TableOpsClient>(uuid);
        }
        /// <summary>
        /// Same two steps as GetOrder, with no query parameters.
        /// </summary>
        public ITableOps GetLastOrder()
        {
            string uuid = GetFromServer<string>("/GetLastOrder", null);
            return GetOpsObject<TableOpsClient>(uuid);
        }
        /// <summary>
        /// This overload adds a serialized TableDefinition and posts to "/AddOrderName". The
        /// overload below omits it and posts to "/AddOrder".
        /// </summary>
        public ZallenixResult AddOrder(TableDefinition def, string name, int numGuests, out ITableOps newOrder)
        {
            // Preset to null, and assigned from the local only after the post returns, so an
            // exception leaves it null.
            newOrder = null;
            try
            {
                var jobj = new JObject();
                jobj["def"] = JToken.FromObject(def);
                jobj["name"] = name;
                jobj["numGuests"] = numGuests;

                var newOrd = default(ITableOps);
                ZallenixResult ret = PostToServerZallenixResultOutOps<ITableOps, TableOpsClient>("/AddOrderName", jobj, "newOrder", out newOrd);
                newOrder = newOrd;

                return ret;
            }
            catch (System.Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        public ZallenixResult AddOrder(string name, int numGuests, out ITableOps newOrder)
        {
            newOrder = null;
            try
            {
                var jobj = new JObject();
                jobj["name"] = name;
                jobj["numGuests"] = numGuests;

                var newOrd = default(ITableOps);
                ZallenixResult ret = PostToServerZallenixResultOutOps<ITableOps, TableOpsClient>("/AddOrder", jobj, "newOrder", out newOrd);
                newOrder = newOrd;

                return ret;
            }
            catch (System.Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        #endregion

        #region Interface Implementations
        #region IOpsBase
        /// <summary>
        /// Exposes the base UUID through the interface.
        /// </summary>
        string AtgConnect.IOpsBase.UUID
        {
            get
            {
                return base.UUID;
            }
        }

        #endregion
        #endregion
    }
}
