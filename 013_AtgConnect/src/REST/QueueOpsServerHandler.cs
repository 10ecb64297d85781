/*
 * Exposes a queue object from the Aloha entity store over REST under the ATGConnect/QueueOps
 * prefix. Each handler takes the identifier captured by its route pattern, resolves it with
 * AlohaEnts.FindOps and casts the result to IQueueOps, so an identifier that resolves to another
 * kind of object fails at the cast. Getters return one property each. The collection and lookup
 * routes return table identifiers rather than objects, and the two POST routes create an order and
 * return its identifier with the result code.
 */
using SyveTix.Http;
using SyveTix.REST;
using INTERCEPTACTIVITYLib;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace AtgConnect.REST
{
  public class QueueOpsServerHandler : AtgConnectServerHandlerBase
  {
    public QueueOpsServerHandler(HttpProducerFactoryBase clientFactory, string handlerId, IAlohaEntities alohaEntities) : base(clientFactory, handlerId, alohaEntities)
    {
    }

    public override string UriPrefix
    {
      get
      {
        return "ATGConnect/QueueOps";
      }
    }

    /// <summary>
    /// The lazy group captures everything between the leading slash and the final /Id, so /q1/Id
    /// gives uuid q1 and /a/b/Id gives a/b.
    /// </summary>
    [RESTHandlerAttribute("^/(.+?)/Id$")]
    public int Id(string uuid)
    {
      IQueueOps ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      return ops.Id;
    }

    [RESTHandlerAttribute("^/(.+?)/LastOrderNumber$")]
    public int LastOrderNumber(string uuid)
    {
      IQueueOps ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      return ops.LastOrderNumber;
    }

    [RESTHandlerAttribute("^/(.+?)/LastTrainOrderNum$")]
    public int LastTrainOrderNum(string uuid)
    {
      IQueueOps ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      return ops.LastTrainOrderNum;
    }

    [RESTHandlerAttribute("^/(.+?)/NextOrderNumber$")]
    public int NextOrderNumber(string uuid)
    {
      IQueueOps ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      return ops.NextOrderNumber;
    }

    [RESTHandlerAttribute("^/(.+?)/AllowNewOrder$")]
    public bool AllowNewOrder(string uuid)
    {
      IQueueOps ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      return ops.AllowNewOrder;
    }

    [RESTHandlerAttribute("^/(.+?)/NumberOfOrders$")]
    public int NumberOfOrders(string uuid)
    {
      IQueueOps ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      return ops.NumberOfOrders;
    }

    [RESTHandlerAttribute("^/(.+?)/QueueDef$")]
    public QueueDefinition QueueDef(string uuid)
    {
      IQueueOps ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      return ops.QueueDef;
    }

    [RESTHandlerAttribute("^/(.+?)/Orders$")]
    public IList<string> Orders(string uuid)
    {
      IQueueOps ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      List<string> result = new List<string>();
      // Each order is reported by its UUID in enumeration order; a queue with no orders yields an
      // empty list, not null.
      foreach (ITableOps item in ops.Orders)
      {
        result.Add(item.UUID);
      }
      return result;
    }

    [RESTHandlerAttribute("^/(.+?)/OpenOrders$")]
    public IList<string> OpenOrders(string uuid)
    {
      IQueueOps ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      List<string> result = new List<string>();
      foreach (ITableOps item in ops.OpenOrders)
      {
        result.Add(item.UUID);
      }
      return result;
    }

    /// <summary>
    /// In the pattern the ? makes the final r optional and .+ needs at least one more character, so
    /// /q1/GetOrder matches with the r taken by .+.
    /// </summary>
    [RESTHandlerAttribute("^/(.+?)/GetOrder?.+$")]
    public string GetOrder(NameValueCollection parameters, string uuid)
    {
      // int.Parse throws when orderId is absent (null) or not an integer, before the queue is
      // looked up.
      int orderId = int.Parse(parameters["orderId"]);
      IQueueOps ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      return ops.GetOrder(orderId).UUID;
    }

    [RESTHandlerAttribute("^/(.+?)/GetLastOrder?.+$")]
    public string GetLastOrder(NameValueCollection parameters, string uuid)
    {
      IQueueOps ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      ITableOps last = ops.GetLastOrder();
      // A queue with no last order yields null rather than an identifier.
      return last == null ? null : last.UUID;
    }

    [RESTHandlerAttribute("^/(.+?)/AddOrderName$", RESTHandlerAttribute.MethodType.POST)]
    public Newtonsoft.Json.Linq.JObject AddOrderName(Newtonsoft.Json.Linq.JObject parameters, string uuid)
    {
      // The def token is converted to a TableDefinition by Json.NET, so its property names must
      // match that type.
      TableDefinition def = parameters["def"].Value<Newtonsoft.Json.Linq.JToken>().ToObject<TableDefinition>();
      string name = parameters["name"].Value<string>();
      int numGuests = parameters["numGuests"].Value<int>();
      ITableOps newOrder;
      var ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      var result = new Newtonsoft.Json.Linq.JObject();
      // AddOrder must run before newOrder is read on the next line, because the out argument is
      // only assigned by that call; the response looks like {AtgResult: ..., newOrder: uuid}.
      result["AtgResult"] = Newtonsoft.Json.Linq.JToken.FromObject(ops.AddOrder(def, name, numGuests, out newOrder));
      result["newOrder"] = newOrder.UUID;
      return result;
    }

    [RESTHandlerAttribute("^/(.+?)/AddOrder$", RESTHandlerAttribute.MethodType.POST)]
    public Newtonsoft.Json.Linq.JObject AddOrder(Newtonsoft.Json.Linq.JObject parameters, string uuid)
    {
      // Same response shape as AddOrderName, but no table definition is supplied, so the other
      // AddOrder overload is called.
      string name = parameters["name"].Value<string>();
      int numGuests = parameters["numGuests"].Value<int>();
      ITableOps newOrder;
      var ops = (IQueueOps)AlohaEnts.FindOps(uuid);
      var result = new Newtonsoft.Json.Linq.JObject();
      result["AtgResult"] = Newtonsoft.Json.Linq.JToken.FromObject(ops.AddOrder(name, numGuests, out newOrder));
      result["newOrder"] = newOrder.UUID;
      return result;
    }
  }
}
