/*
 * Forwards terminal operations to a remote server over HTTP. Each method packs its arguments into
 * a JObject body, or into a query string for several GET reads, and sends it to a path under
 * ServerUriPrefix. It then unpacks the reply. Plain values come back through the base Out helpers,
 * read from one named key of the reply. Objects that live on the server come back as proxy classes
 * (EmployeeOpsClient, TableOpsClient, CheckOpsClient, QueueOpsClient), and the Close and End calls
 * later name them again by UUID. Out parameters are given null, false, 0.0 or -1 before each
 * request, so a caught exception returns with those values in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using SyveTix.Http;
using TelteBex;

using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;


namespace MelsaLia
{
    /// <summary>
    /// Client proxy for one remote terminal: each member sends one HTTP request under
    /// ServerUriPrefix and turns the JSON reply into values or further ops proxies. Most calls that
    /// return ZallenixResult catch every exception and hand it back wrapped in a ZallenixResult, so
    /// callers test the result code rather than catching.
    /// </summary>
    partial class TerminalOpsClient: ZallenixConnectOpsClientBase, ITerminalOps   // not public
    {
        /// <summary>
        /// Every path used below, such as "/LogIn", is sent under this prefix, so changing it moves
        /// all of this class's endpoints together.
        /// </summary>
        public override string ServerUriPrefix { get { return "ATGConnect/TerminalOps"; } }

        /// <summary>
        /// All arguments go straight to the base class; this class declares no fields of its own.
        /// </summary>
        public TerminalOpsClient (
              MelsaLiaHandler parent
            , string uuid
            , IHttpProducer producer
            , string serverHandlerId
            , ILogWriter debout 
                )
            : base (parent, uuid, producer, serverHandlerId, debout)
        {

        }

        ////////////////////////////////////////////////
        // Properties
        //
        public Terminal Data { get { return GetFromServer<Terminal>("/Data", null); } }
        /// <summary>
        /// Each read of these properties issues a new request; nothing is cached in this class. The
        /// second argument has the property's type (-1 for Id, null for the others) and is handed
        /// to the base helper with the path. The getters have no try/catch, so failures are
        /// whatever that helper does with them.
        /// </summary>
        public int Id { get { return GetFromServer<int>("/Id", -1); } }
        public IEmployeeOps CurrentLoggedInEmployee { 
            // The second type argument picks the proxy class the helper builds from the reply, so
            // callers get an IEmployeeOps handle rather than an Employee value.
            get { return GetFromServerOps<IEmployeeOps, EmployeeOpsClient>("/CurrentLoggedInEmployee", null); } 
        }


        ////////////////////////////////////////////////
        // Functions
        //

        public ZallenixResult LogIn (int manualEmployeeNumber)
        {
            // Overloads cannot share a path here, so each parameter set has its own endpoint: this
            // one posts to "/LogIn", and the out overload posts to "/LogInReturning". The number
            // travels as a JSON integer under "manualEmployeeNumber".
            try
            {
                JObject param = new JObject ();
                param["manualEmployeeNumber"] = manualEmployeeNumber;
                // The login posts, and the GetEmployeePassword and GetEmployeeMagcard lookups,
                // pass an extra true to the base helper; the table, check and close posts below
                // leave it out.
                return PostToServerZallenixResult ("/LogIn", param, true);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The password is placed in the body as given; nothing here hashes or encodes it beyond
        /// normal JSON string escaping.
        /// </summary>
        public ZallenixResult LogInPassword (string manualEmployeePassword)
        {
            try
            {
                JObject param = new JObject ();
                param["manualEmployeePassword"] = manualEmployeePassword;
                return PostToServerZallenixResult ("/LogInPassword", param, true);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// A null card string becomes a JSON null token in the body rather than an exception at
        /// this point.
        /// </summary>
        public ZallenixResult LogInMagcard (string magcardPassword)
        {
            try
            {
                JObject param = new JObject ();
                param["magcardPassword"] = magcardPassword;
                return PostToServerZallenixResult ("/LogInMagcard", param, true);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }
        
        /// <summary>
        /// Sends the same body as LogIn(int), but the Returning endpoint also hands back the
        /// employee, which the helper wraps as an EmployeeOpsClient read from the reply key "emp".
        /// </summary>
        public ZallenixResult LogIn (int manualEmployeeNumber, out IEmployeeOps emp)
        {
            // C# requires an out parameter to be assigned on every path, including the catch
            // below, so it is cleared before the try; a caught exception therefore leaves emp
            // null.
            emp = null;
            try
            {
                JObject param = new JObject ();
                param["manualEmployeeNumber"] = manualEmployeeNumber;
                return PostToServerZallenixResultOutOps<IEmployeeOps, EmployeeOpsClient> ( "/LogInReturning", param, true, "emp", out emp);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Password counterpart of the returning LogIn, posted to "/LogInPasswordReturning" with
        /// the same "emp" reply key.
        /// </summary>
        public ZallenixResult LogInPassword (string manualEmployeePassword, out IEmployeeOps emp)
        {
            emp = null;
            try
            {
                JObject param = new JObject ();
                param["manualEmployeePassword"] = manualEmployeePassword;
                return PostToServerZallenixResultOutOps<IEmployeeOps, EmployeeOpsClient> ("/LogInPasswordReturning", param, true, "emp", out emp);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Mag-card counterpart of the returning LogIn, posted to "/LogInMagcardReturning".
        /// </summary>
        public ZallenixResult LogInMagcard(string magcardPassword, out IEmployeeOps emp) 
        {
            emp = null;
            try
            {
                JObject param = new JObject ();
                param["magcardPassword"] = magcardPassword;
                return PostToServerZallenixResultOutOps<IEmployeeOps, EmployeeOpsClient> ("/LogInMagcardReturning", param, true, "emp", out emp);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Sends a null body, so no employee is named in the request.
        /// </summary>
        public ZallenixResult LogOut ()
        {
            try
            {
                return PostToServerZallenixResult ("/LogOut", null);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The whole Employee is serialized with JToken.FromObject, so every property the
        /// serializer writes travels in the body, not just an id.
        /// </summary>
        public ZallenixResult GetEmployeeOps (Employee empDef, out IEmployeeOps emp)
        {
            emp = null;
            try
            {
                JObject param = new JObject ();
                param["empDef"] = JToken.FromObject (empDef);
                return PostToServerZallenixResultOutOps<IEmployeeOps, EmployeeOpsClient> ("/GetEmployeeOps", param, "emp", out emp);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Only the proxy's UUID is sent; that is how the server finds the object an earlier call
        /// handed out. A null employeeOps throws on the UUID read, and the catch returns that
        /// exception as a ZallenixResult.
        /// </summary>
        public ZallenixResult CloseEmployeeOps (IEmployeeOps employeeOps)
        {
            try
            {
                JObject param = new JObject ();
                param["employeeOps"] = employeeOps.UUID;
                return PostToServerZallenixResult ("/CloseEmployeeOps", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }
        
        /// <summary>
        /// Unlike the returning LogInPassword, this deserializes a plain Employee value from the
        /// "emp" key rather than building an ops proxy.
        /// </summary>
        public ZallenixResult GetEmployeePassword (string manualEmployeePassword, out Employee emp)
        {
            emp = null;
            try
            {
                JObject param = new JObject ();
                param["manualEmployeePassword"] = manualEmployeePassword;
                return PostToServerZallenixResultOut<Employee> ("/GetEmployeePassword", param, true, "emp", out emp);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Mag-card counterpart of GetEmployeePassword, with the same "emp" key and true flag.
        /// </summary>
        public ZallenixResult GetEmployeeMagcard(string magcardPassword, out Employee emp)
        {
            emp = null;
            try
            {
                JObject param = new JObject ();
                param["magcardPassword"] = magcardPassword;
                return PostToServerZallenixResultOut<Employee> ("/GetEmployeeMagcard", param, true, "emp", out emp);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// This is a list read with no try/catch and no result code. Its failures follow the base
        /// GetFromServer behaviour, and null is passed as the last argument.
        /// </summary>
        public IList<Employee> GetClockedInEmployees ()
        {
            return GetFromServer <IList<Employee>> ("/GetClockedInEmployees", null);
        }

        /// <summary>
        /// Sends a null body; the outcome is only the returned result code.
        /// </summary>
        public ZallenixResult ResetTerminal()
        {
            try
            {
                return PostToServerZallenixResult ("/ResetTerminal", null);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// This does not use the OutOps helper. It reads the "tableOps" reply key as a string name
        /// and then builds the proxy itself with GetOpsObject.
        /// </summary>
        public ZallenixResult AddTable(TableDefinition table, int numGuests, out ITableOps tableOps)
        {
            tableOps = null;
            try
            {
                string remoteObjectName;
                JObject param = new JObject ();
                param["table"] = JToken.FromObject (table);
                param["numGuests"] = numGuests;
                ZallenixResult result = PostToServerZallenixResultOut<string> ("/AddTable", param, "tableOps", out remoteObjectName);
                // GetOpsObject runs whatever code the result carries, using the name the helper
                // left in remoteObjectName. The result is then returned unchanged, so callers
                // check its code before trusting tableOps. If GetOpsObject throws, the server's
                // result is replaced by the wrapped exception.
                tableOps = GetOpsObject<TableOpsClient> (remoteObjectName);  
                return result;     
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Same two-step path as the other AddTable, with tableDescription added to the body and
        /// posted to "/AddTableDesc".
        /// </summary>
        public ZallenixResult AddTable(TableDefinition table, string tableDescription, int numGuests, out ITableOps tableOps)
        {
            tableOps = null;
            try
            {
                string remoteObjectName;
                JObject param = new JObject ();
                param["table"] = JToken.FromObject (table);
                param["tableDescription"] = tableDescription;
                param["numGuests"] = numGuests;
                ZallenixResult  result = PostToServerZallenixResultOut<string> ("/AddTableDesc", param, "tableOps", out remoteObjectName);
                tableOps = GetOpsObject<TableOpsClient> (remoteObjectName); 
                return result;
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// CloseTable, CloseTab and CloseTableOps all send the proxy UUID under "tableOps". Only
        /// the endpoint differs, so the server decides how each one differs.
        /// </summary>
        public ZallenixResult CloseTable(ITableOps tableOps)
        {
            try
            {
                JObject param = new JObject ();
                param["tableOps"] = tableOps.UUID;
                return PostToServerZallenixResult ("/CloseTable", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Tabs are named by a string instead of a TableDefinition but come back as the same
        /// ITableOps proxy, built directly by the OutOps helper.
        /// </summary>
        public ZallenixResult AddTab(string tabName, out ITableOps tableOps)
        {
            tableOps = null;
            try
            {
                JObject param = new JObject ();
                param["tabName"] = tabName;
                return PostToServerZallenixResultOutOps< ITableOps, TableOpsClient> ("/AddTab", param, "tableOps", out tableOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The numGuests overload goes to its own endpoint, "/AddTabGuests", because paths are not
        /// shared between overloads.
        /// </summary>
        public ZallenixResult AddTab(string tabName, int numGuests, out ITableOps tableOps)
        {
            tableOps = null;
            try
            {
                JObject param = new JObject ();
                param["tabName"] = tabName;
                param["numGuests"] = numGuests;
                return PostToServerZallenixResultOutOps< ITableOps, TableOpsClient> ("/AddTabGuests", param, "tableOps", out tableOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Looks up an existing tab by name and returns its proxy under the "tableOps" key, the
        /// same as AddTab.
        /// </summary>
        public ZallenixResult GetTab(string tabName, out ITableOps tableOps)
        {
            tableOps = null;
            try
            {
                JObject param = new JObject ();
                param["tabName"] = tabName;
                return PostToServerZallenixResultOutOps<ITableOps, TableOpsClient> ("/GetTab", param, "tableOps", out tableOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Sends the tab proxy's UUID under the "tableOps" key, the same body shape as CloseTable.
        /// </summary>
        public ZallenixResult CloseTab(ITableOps tableOps)
        {
            try
            {
                JObject param = new JObject ();
                param["tableOps"] = tableOps.UUID;
                return PostToServerZallenixResult ("/CloseTab", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The Locked variants match AddTable and AddTab parameter for parameter but post to
        /// separate "Locked" endpoints. They build the proxy with the OutOps helper rather than
        /// through GetOpsObject.
        /// </summary>
        public ZallenixResult AddTableLocked(TableDefinition table, int numGuests, out ITableOps tableOps)
        {
            tableOps = null;
            try
            {
                JObject param = new JObject ();
                param["table"] = JToken.FromObject (table);
                param["numGuests"] = numGuests;
                // AtgConnect.ITableOps is the same interface the other methods name as ITableOps
                // through the using directive.
                return PostToServerZallenixResultOutOps<AtgConnect.ITableOps, TableOpsClient> ("/AddTableLocked", param, "tableOps", out tableOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Adds tableDescription to the body and posts to "/AddTableLockedDesc".
        /// </summary>
        public ZallenixResult AddTableLocked(TableDefinition table, string tableDescription, int numGuests, out ITableOps tableOps)
        {
            tableOps = null;
            try
            {
                JObject param = new JObject ();
                param["table"] = JToken.FromObject (table);
                param["tableDescription"] = tableDescription;
                param["numGuests"] = numGuests;
                return PostToServerZallenixResultOutOps<AtgConnect.ITableOps, TableOpsClient> ("/AddTableLockedDesc", param, "tableOps", out tableOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Locked counterpart of AddTab(string), posted to "/AddTabLocked".
        /// </summary>
        public ZallenixResult AddTabLocked(string tabName, out ITableOps tableOps)
        {
            tableOps = null;
            try
            {
                JObject param = new JObject ();
                param["tabName"] = tabName;
                return PostToServerZallenixResultOutOps< ITableOps, TableOpsClient> ("/AddTabLocked", param, "tableOps", out tableOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Locked counterpart of AddTab with guests, posted to "/AddTabLockedGuests".
        /// </summary>
        public ZallenixResult AddTabLocked(string tabName, int numGuests, out ITableOps tableOps)
        {
            tableOps = null;
            try
            {
                JObject param = new JObject ();
                param["tabName"] = tabName;
                param["numGuests"] = numGuests;
                return PostToServerZallenixResultOutOps< ITableOps, TableOpsClient> ("/AddTabLockedGuests", param, "tableOps", out tableOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Sends table number and name together in one body. The proxy comes back under "tableOps",
        /// and EndGetTable later sends that proxy's UUID back.
        /// </summary>
        public ZallenixResult BeginGetTable(int tableNum, string tableName, out ITableOps tableOps)
        {
            tableOps = null;
            try
            {
                JObject param = new JObject ();
                param["tableNum"] = tableNum;
                param["tableName"] = tableName;
                return PostToServerZallenixResultOutOps<ITableOps, TableOpsClient> ("/BeginGetTable", param, "tableOps", out tableOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The id-based lookup uses its own endpoint, "/BeginGetTableId", since the int overload
        /// cannot share "/BeginGetTable".
        /// </summary>
        public ZallenixResult BeginGetTable(int tableId, out ITableOps tableOps)
        {
            tableOps = null;
            try
            {
                JObject param = new JObject ();
                param["tableId"] = tableId;
                return PostToServerZallenixResultOutOps<ITableOps, TableOpsClient> ("/BeginGetTableId", param, "tableOps", out tableOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Pairs with either BeginGetTable overload and names the table only by the UUID of the
        /// proxy those returned.
        /// </summary>
        public ZallenixResult EndGetTable(ITableOps tableOps)
        {
            try
            {
                JObject param = new JObject ();
                param["tableOps"] = tableOps.UUID;
                return PostToServerZallenixResult ("/EndGetTable", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The check proxy returned here is what EndGetCheck later identifies by UUID.
        /// </summary>
        public ZallenixResult BeginGetCheck(int checkId, out ICheckOps checkOps)
        {
            checkOps = null;
            try
            {
                JObject param = new JObject ();
                param["checkId"] = checkId;
                return PostToServerZallenixResultOutOps<ICheckOps, CheckOpsClient> ("/BeginGetCheck", param, "checkOps", out checkOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// A null checkOps throws on the UUID read and comes back as a wrapped exception, not a
        /// server reply.
        /// </summary>
        public ZallenixResult EndGetCheck(ICheckOps checkOps)
        {
            try
            {
                JObject param = new JObject ();
                param["checkOps"] = checkOps.UUID;
                return PostToServerZallenixResult ("/EndGetCheck", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Each element of the reply is wrapped as a TableOpsClient proxy, so the list holds
        /// handles to server objects rather than table data.
        /// </summary>
        public IList<ITableOps> GetAllOpenTables()
        {
            return GetFromServerOpsList<ITableOps, TableOpsClient> ( "/GetAllOpenTables", null);
        }

        /// <summary>
        /// Same proxy wrapping as GetAllOpenTables, against the closed-table endpoint.
        /// </summary>
        public IList<ITableOps> GetAllClosedTables()
        {
            return GetFromServerOpsList<ITableOps, TableOpsClient> ("/GetAllClosedTables", null);
        }

        /// <summary>
        /// Releases one table proxy by UUID; the list overload below does the same for many in one
        /// request.
        /// </summary>
        public ZallenixResult CloseTableOps(ITableOps tableOps)
        {
            try
            {
                JObject param = new JObject ();
                param["tableOps"] = tableOps.UUID;
                return PostToServerZallenixResult ("/CloseTableOps", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Collects UUIDs in list order and sends them as one JSON string array under "tables", so
        /// a single request covers every proxy. For three proxies the body is {"tables": [u1, u2,
        /// u3]}. An empty list sends an empty array. A null list or null element throws inside the
        /// try and returns as a ZallenixResult.
        /// </summary>
        public ZallenixResult CloseTableOps(IList<ITableOps> tables)
        {
            try
            {
                JObject param = new JObject ();
                // The capacity is set to tables.Count because exactly one UUID is added per
                // element.
                List <string> uuidList = new List <string> (tables.Count);
                foreach (ITableOps to in tables) { uuidList.Add (to.UUID); }
                param["tables"] = JToken.FromObject (uuidList);
                return PostToServerZallenixResult ("/CloseTableOpsList", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Every element becomes a CheckOpsClient proxy, not a Check value.
        /// </summary>
        public IList<ICheckOps> GetAllChecks()
        {
            return GetFromServerOpsList<AtgConnect.ICheckOps, CheckOpsClient> ("/GetAllChecks", null);
        }

        /// <summary>
        /// Every element becomes a QueueOpsClient proxy.
        /// </summary>
        public IList<IQueueOps> GetAllQueues()
        {
            return GetFromServerOpsList<IQueueOps, QueueOpsClient> ( "/GetAllQueues", null);
        }

        /// <summary>
        /// The queue proxy comes back under the reply key "queue", not "queueOps".
        /// </summary>
        public ZallenixResult GetQueue(int queueId, out IQueueOps queue)
        {
            queue = null;
            try
            {
                JObject param = new JObject ();
                param["queueId"] = queueId;
                return PostToServerZallenixResultOutOps<IQueueOps, QueueOpsClient> ("/GetQueue", param, "queue", out queue);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Sends the queue proxy's UUID under "queueOps".
        /// </summary>
        public ZallenixResult CloseQueueOps(IQueueOps queueOps)
        {
            try
            {
                JObject param = new JObject ();
                param["queueOps"] = queueOps.UUID;
                return PostToServerZallenixResult ("/CloseQueueOps", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Queue counterpart of the list CloseTableOps, sending a string array under "queues" to
        /// "/CloseQueueOpsList".
        /// </summary>
        public ZallenixResult CloseQueueOps(IList<IQueueOps> queues)
        {
            try
            {
                JObject param = new JObject ();
                List<string> uuidList = new List<string> (queues.Count);

                // UUIDs keep the order of the input list.
                foreach (IQueueOps qo in queues) { uuidList.Add (qo.UUID); }

                param["queues"] = JToken.FromObject (uuidList);
                return PostToServerZallenixResult ("/CloseQueueOpsList", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Payment is deserialized as a value from the "payment" key, not wrapped as a proxy.
        /// </summary>
        public ZallenixResult GetPayment(int paymentId, out Payment payment)
        {
            payment = null;
            try
            {
                JObject param = new JObject ();
                param["paymentId"] = paymentId;
                return PostToServerZallenixResultOut<Payment> ("/GetPayment", param, "payment", out payment);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// isSwipe goes as a JSON boolean beside the raw card data. The balance is returned as the
        /// unparsed string found under "xmlValue".
        /// </summary>
        public ZallenixResult QueryGiftCardBalance(string giftCardData, bool isSwipe, out string xmlValue)
        {
            xmlValue = null;
            try
            {
                JObject param = new JObject ();
                param["giftCardData"] = giftCardData;
                param["isSwipe"] = isSwipe;
                return PostToServerZallenixResultOut<string> ("/QueryGiftCardBalance", param, "xmlValue", out xmlValue);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The status starts at -1 rather than 0, so an untouched value is not confused with a real
        /// status of 0.
        /// </summary>
        public ZallenixResult GetGiftCardActivationStatus(int giftCardId, out string result, out int status)
        {
            result = null;
            status = -1;
            try
            {
                JObject param = new JObject ();
                param["giftCardId"] = giftCardId;
                // PostToServer<JObject> is used directly because the Out helpers read one reply
                // key and this reply carries two values besides the result.
                JObject resp = PostToServer<JObject> ("/GetGiftCardActivationStatus", param);
                // The reply carries the status under "AtgResult"; the out values are read only
                // when Code is 0, so on any other code the caller gets null and -1 as set above.
                ZallenixResult zallenixResult = resp["AtgResult"].ToObject<ZallenixResult> ();
                if (zallenixResult.Code == 0)
                {
                    // A missing key makes this line or the next throw, and the caller gets the
                    // wrapped exception. If "result" was already read before "status" failed,
                    // result keeps that string.
                    result = resp["result"].Value<string> ();
                    status = resp["status"].Value<int> ();
                }
                return zallenixResult;
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Sends a null body; the text comes back under "errorMsg".
        /// </summary>
        public ZallenixResult GetExtendedEFreqError(out string errorMsg)
        {
            errorMsg = null;
            try
            {
                return PostToServerZallenixResultOut<string> ("/GetExtendedEFreqError", null, "errorMsg", out errorMsg);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The body key "AccountID" keeps the parameter's capitalisation; the reply string is read
        /// from "xmlResponse" without parsing.
        /// </summary>
        public ZallenixResult PMSInquiry(string AccountID , out string xmlResponse )
        {
            xmlResponse = null;
            try
            {
                JObject param = new JObject ();
                param["AccountID"] = AccountID;
                return PostToServerZallenixResultOut<string> ("/PMSInquiry", param, "xmlResponse", out xmlResponse);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }            
        }



        /// <summary>
        /// This read uses GET with checkId in the query string rather than a JSON body, so checkId
        /// 42 is sent as checkId=42.
        /// </summary>
        public IList<Entry> GetCheckEntries(int checkId)
        {
            NameValueCollection qs = new NameValueCollection ();
            qs.Add ("checkId", checkId.ToString ());
            return GetFromServer<IList<Entry>> ("/GetCheckEntries", qs, null);
        }

        /// <summary>
        /// Uses the same manual unpacking as GetGiftCardActivationStatus, for three doubles. On a
        /// nonzero Code all three stay 0.0, so a zero total alone does not show success.
        /// </summary>
        public ZallenixResult GetCheckTotals(int checkId, out double tax, out double subtotal, out double total)
        {
            tax = 0.0;            
            subtotal = 0.0;
            total = 0.0;
            try
            {
                JObject param = new JObject ();
                param["checkId"] = checkId;
                JObject resp = PostToServer<JObject> ("/GetCheckTotals", param);
                // A reply without an "AtgResult" key makes this line throw, and the caller
                // receives the wrapped exception instead of the server's own result.
                ZallenixResult result = resp["AtgResult"].ToObject<ZallenixResult> ();
                if (result.Code == 0)
                {
                    tax = resp["tax"].Value<double> ();
                    subtotal = resp["subtotal"].Value<double> ();
                    total = resp["total"].Value<double> ();                   
                }
                return result;
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// balance stays 0.0 when an exception is caught, so the result code is the only sign of
        /// failure.
        /// </summary>
        public ZallenixResult GetCheckBalance(int checkId, out double balance)
        {
            balance = 0.0;
            try
            {
                JObject param = new JObject ();
                param["checkId"] = checkId;
                return PostToServerZallenixResultOut<double> ("/GetCheckBalance", param, "balance", out balance);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Same query-string GET as GetCheckEntries, deserialized as a list of CheckPromotion
        /// values.
        /// </summary>
        public IList<CheckPromotion> GetCheckPromotions(int checkId)
        {
            NameValueCollection qs = new NameValueCollection ();
            qs.Add ("checkId", checkId.ToString ());
            return GetFromServer<IList<CheckPromotion>> ("/GetCheckPromotions", qs, null);
        }

        /// <summary>
        /// The three RecallOrder calls differ only in the manager credential added to the body and
        /// the endpoint. Each returns a CheckOpsClient proxy under "checkOps".
        /// </summary>
        public ZallenixResult RecallOrder(int checkId, out ICheckOps checkOps)
        {
            checkOps = null;
            try
            {
                JObject param = new JObject ();
                param["checkId"] = checkId;
                return PostToServerZallenixResultOutOps<ICheckOps, CheckOpsClient> ("/RecallOrder", param, "checkOps", out checkOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The manager password travels in the body beside checkId, under "managerPassword".
        /// </summary>
        public ZallenixResult RecallOrderMgrPassword(int checkId, string managerPassword, out ICheckOps checkOps)
        {
            checkOps = null;
            try
            {
                JObject param = new JObject ();
                param["checkId"] = checkId;
                param["managerPassword"] = managerPassword;
                return PostToServerZallenixResultOutOps<ICheckOps, CheckOpsClient> ("/RecallOrderMgrPassword", param, "checkOps", out checkOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The body key is "managerMagCard", with a capital C, unlike the "magcardPassword" key the
        /// login calls use.
        /// </summary>
        public ZallenixResult RecallOrderMgrMagcard(int checkId, string managerMagCard, out ICheckOps checkOps)
        {
            checkOps = null;
            try
            {
                JObject param = new JObject ();
                param["checkId"] = checkId;
                param["managerMagCard"] = managerMagCard;
                return PostToServerZallenixResultOutOps<ICheckOps, CheckOpsClient> ("/RecallOrderMgrMagcard", param, "checkOps", out checkOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }
        
        /// <summary>
        /// Returns a check proxy like BeginGetCheck, but posts to the separate "/GetCheckOps"
        /// endpoint.
        /// </summary>
        public ZallenixResult GetCheckOps(int checkId, out ICheckOps checkOps)
        {
            checkOps = null;
            try
            {
                JObject param = new JObject ();
                param["checkId"] = checkId;
                return PostToServerZallenixResultOutOps<ICheckOps, CheckOpsClient> ("/GetCheckOps", param, "checkOps", out checkOps);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Sends the check proxy's UUID under "checkOps".
        /// </summary>
        public ZallenixResult CloseCheckOps(ICheckOps checkOps)
        {
            try
            {
                JObject param = new JObject ();
                param["checkOps"] = checkOps.UUID;
                return PostToServerZallenixResult ("/CloseCheckOps", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The XML goes as an ordinary JSON string escaped by the serializer; nothing here checks
        /// that it is well formed.
        /// </summary>
        public ZallenixResult PrintXMLString(string xmlString)
        {
            try
            {
                JObject param = new JObject ();
                param["xmlString"] = xmlString;
                return PostToServerZallenixResult ("/PrintXMLString", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The enum is cast to int, so the server gets the numeric class id rather than a name. The
        /// value is sent as a string whatever the attribute's type.
        /// </summary>
        public ZallenixResult SetObjectAttribute (COMEnums objectClassId, int objectId, string name, string value)
        {
            try
            {
                JObject param = new JObject ();
                param["objectClassId"] = (int) objectClassId;
                param["objectId"] = objectId;
                param["name"] = name;
                param["value"] = value;
                return PostToServerZallenixResult ("/SetObjectAttribute", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The body matches SetObjectAttribute without "value"; the attribute comes back as a
        /// string under "value".
        /// </summary>
        public ZallenixResult GetObjectAttribute(TelteBex.COMEnums objectClassId, int objectId, string name, out string value)
        {
            value = null;
            try
            {
                JObject param = new JObject ();
                param["objectClassId"] = (int) objectClassId;
                param["objectId"] = objectId;
                param["name"] = name;              
                return PostToServerZallenixResultOut<string> ("/GetObjectAttribute", param, "value", out value);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// Serializes the full Employee with JToken.FromObject; the drawers come back as a
        /// deserialized list under "drawers".
        /// </summary>
        public ZallenixResult GetDrawersAssignedToEmployee(Employee employee, out IList<Drawer> drawers)
        {
            drawers = null;
            try
            {
                JObject param = new JObject ();
                param["employee"] = JToken.FromObject (employee);
                return PostToServerZallenixResultOut < IList<Drawer>> ("/GetDrawersAssignedToEmployee", param, "drawers", out drawers);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }
        
        /// <summary>
        /// The mirror of GetDrawersAssignedToEmployee, serializing a Drawer and reading
        /// "employees".
        /// </summary>
        public ZallenixResult GetEmployeesAssignedToDrawer(Drawer drawer, out IList<Employee> employees)
        {
            employees = null;
            try
            {
                JObject param = new JObject ();
                param["drawer"] = JToken.FromObject (drawer);
                return PostToServerZallenixResultOut < IList<Employee>> ("/GetEmployeesAssignedToDrawer", param, "employees", out employees);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }
      
        /// <summary>
        /// Makes no request: every call returns code -1 with the "Not Supported" text, and none of
        /// the parameters are read.
        /// </summary>
        public ZallenixResult BeginManagerConfirmationDialogForFunction (string message, ManagerFunctionTypes function, IManagerConfirmationDialogCallback callback)
        {
            try
            {
                return new ZallenixResult (-1, "Not Supported", "Not Supported", false);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// The flag starts false, so a caught exception looks like "not required" unless the result
        /// code is checked.
        /// </summary>
        public ZallenixResult GetMagCardRequirement(out bool magCardRequirementState)
        {
            magCardRequirementState = false;
            try
            {
                return PostToServerZallenixResultOut<bool> ("/GetMagCardRequirement", null, "magCardRequirementState", out magCardRequirementState);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// No try/catch and no result code: the name is fetched by GET and passed to GetOpsObject.
        /// What an unknown id yields depends on how those base helpers handle the null given as the
        /// last argument.
        /// </summary>
        public ITableOps FindTable(int tableId)
        {
            NameValueCollection qs = new NameValueCollection ();
            qs.Add ("tableId", tableId.ToString ());
            string remoteObjectName = GetFromServer<string> ("/FindTable", qs, null);
            return GetOpsObject<TableOpsClient> (remoteObjectName);
        }

        /// <summary>
        /// Same two-step lookup as FindTable, against the open-table endpoint.
        /// </summary>
        public ITableOps FindOpenTable(int tableId)
        {
            NameValueCollection qs = new NameValueCollection ();
            qs.Add ("tableId", tableId.ToString ());
            string remoteObjectName = GetFromServer<string> ("/FindOpenTable", qs, null);
            return GetOpsObject<TableOpsClient> (remoteObjectName);
        }

        /// <summary>
        /// result starts false, so a failed call and a closed table both leave false; only the
        /// returned code tells them apart.
        /// </summary>
        public ZallenixResult IsTableOpen(TableDefinition tableDef, out bool result)
        {
            result = false;

            try
            {
                JObject param = new JObject ();
                param["tableDef"] = JToken.FromObject (tableDef);
                return PostToServerZallenixResultOut<bool> ("/IsTableOpen", param, "result", out result);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// seatIndex is sent as a JSON integer.
        /// </summary>
        public ZallenixResult ChangeCurrentlySelectedSeat(int seatIndex)
        {
            try
            {
                JObject param = new JObject ();
                param["seatIndex"] = JToken.FromObject (seatIndex);
                return PostToServerZallenixResult ("/ChangeCurrentlySelectedSeat", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        public ZallenixResult ResetLogoutTimer()
        {
            // Unlike the other calls, this one has no try/catch, so a transport exception reaches
            // the caller instead of coming back as a ZallenixResult.
            return PostToServerZallenixResult ("/ResetLogoutTimer", null);
        }

        /// <summary>
        /// A list read with no result code; it is deserialized as CombinedTableGroup values.
        /// </summary>
        public IList<CombinedTableGroup> CombinedTableGroups()
        {
            return GetFromServer<IList<CombinedTableGroup>> ("/CombinedTableGroups", null);
        }

        /// <summary>
        /// Only the template name is sent; the outcome is the returned result code.
        /// </summary>
        public ZallenixResult PrintCustomReport(string templateName)
        {
            try
            {
                JObject param = new JObject ();
                param["templateName"] = JToken.FromObject (templateName);
                return PostToServerZallenixResult ("/PrintCustomReport", param);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// amount goes as a JSON number. The surcharge comes back under "surcharge" and stays 0.0
        /// if an exception is caught.
        /// </summary>
        public ZallenixResult GetTenderSurcharge(int tenderId, double amount, out double surcharge)
        {
            surcharge = 0.0;
            try
            {
                JObject param = new JObject ();
                param["tenderId"] = JToken.FromObject (tenderId);
                param["amount"] = JToken.FromObject (amount);
                return PostToServerZallenixResultOut<double> ("/GetTenderSurcharge", param, "surcharge", out surcharge);
            }
            catch (Exception ex) { return new ZallenixResult (ex); }
        }

        /// <summary>
        /// All four values go in the query string, and bool.ToString gives "True" or "False". A
        /// partial search for "12" over tabs only sends nameOrNumber=12, isPartialSearch=True,
        /// includeTabs=True, includeTables=False.
        /// </summary>
        public IList<ITableOps> GetOpenTablesBySearchString(string nameOrNumber, bool isPartialSearch, bool includeTabs, bool includeTables)
        {
            NameValueCollection qs = new NameValueCollection ();
            qs.Add ("nameOrNumber", nameOrNumber);
            qs.Add ("isPartialSearch", isPartialSearch.ToString ());
            qs.Add ("includeTabs", includeTabs.ToString ());
            qs.Add ("includeTables", includeTables.ToString ());
            return GetFromServerOpsList<ITableOps, TableOpsClient> ("/GetOpenTablesBySearchString", qs, null);
        }

        /// <summary>
        /// Explicit interface implementation. Code holding an IOpsBase, such as the Close methods
        /// reading UUID from a proxy, gets the base class's UUID through it.
        /// </summary>
        string IOpsBase.UUID { get { return base.UUID; } }


    }
}
