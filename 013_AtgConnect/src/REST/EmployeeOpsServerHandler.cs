/*
 * Exposes the operations of one employee object over REST, with one handler method per route.
 * Every method takes the uuid captured by its route pattern, resolves it through
 * AlohaEnts.FindOps, casts the result to IEmployeeOps with as, and forwards the call, so nothing
 * is kept between requests. Read-only routes take only the uuid or query values from a
 * NameValueCollection, while POST routes read their arguments from a JObject body. Table, shift
 * and check lookups answer with the found object's UUID string rather than the object. Calls that
 * have an out value wrap the AtgResult and that value together in one JObject.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Newtonsoft.Json.Linq;
using SyveTix.Http;
using SyveTix.REST;

namespace AtgConnect.REST
{
    /// <summary>
    /// Holds no fields of its own; all shared state is reached through the AlohaEnts member of the
    /// base class, so every request looks its employee up again.
    /// </summary>
    public class EmployeeOpsServerHandler : AtgConnectServerHandlerBase
    {
        /// <summary>
        /// Hands all three arguments unchanged to the base constructor.
        /// </summary>
        public EmployeeOpsServerHandler(HttpProducerFactoryBase clientFactory, string handlerId, IAlohaEntities alohaEntities) : base(clientFactory, handlerId, alohaEntities) { }

        /// <summary>
        /// Constant prefix reported through the overridden base property; it has no slash at either
        /// end, while every route pattern below starts with ^/.
        /// </summary>
        public override string UriPrefix { get { return "ATGConnect/EmployeeOps"; } }

        /// <summary>
        /// The lazy group (.+?) keeps growing until the fixed tail and $ can match, so /abc/Data
        /// captures abc and /a/b/Data captures a/b; the same rule holds for every route in this
        /// class.
        /// </summary>
        [RESTHandler("^/(.+?)/Data$")]
        public Employee Data(string uuid)
        {
            // If FindOps returns something that is not an IEmployeeOps, as yields null and the
            // member access on the next line throws NullReferenceException; every handler here
            // follows this lookup-then-call shape.
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.Data;
        }

        [RESTHandler("^/(.+?)/ClockIn$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult ClockIn(JObject parameters, string uuid)
        {
            // jobcodeId is read from the body as an int and is the only argument passed on to
            // ClockIn.
            var jobcodeId = parameters["jobcodeId"].Value<int>();
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.ClockIn(jobcodeId);
        }

        [RESTHandler("^/(.+?)/ClockOut$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult ClockOut(JObject parameters, string uuid)
        {
            // declaredTips is read as a double and passed straight through with no range check
            // here, so zero or a negative amount reaches ClockOut unchanged.
            var declaredTips = parameters["declaredTips"].Value<double>();
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.ClockOut(declaredTips);
        }

        [RESTHandler("^/(.+?)/CheckOut$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult CheckOut(JObject parameters, string uuid)
        {
            // Same shape as ClockOut, but the body key is declaredCash and the call goes to
            // CheckOut.
            var declaredCash = parameters["declaredCash"].Value<double>();
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.CheckOut(declaredCash);
        }

        [RESTHandler("^/(.+?)/OpenTables$")]
        public IList<string> OpenTables(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            // Builds a new list of UUID strings in the order OpenTables enumerates; an employee
            // with no open tables yields an empty list. For two tables with UUIDs t1 and t2 the
            // response is [t1, t2].
            var tables = new List<string>();
            foreach (var o in ops.OpenTables)
            {
                tables.Add(o.UUID);
            }
            return tables;
        }

        [RESTHandler("^/(.+?)/TeamTables$")]
        public IList<string> TeamTables(string uuid)
        {
            // Same projection to UUID strings as OpenTables, over TeamTables.
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var tables = new List<string>();
            foreach (var o in ops.TeamTables)
            {
                tables.Add(o.UUID);
            }
            return tables;
        }

        [RESTHandler("^/(.+?)/SharedTables$")]
        public IList<string> SharedTables(string uuid)
        {
            // Same projection to UUID strings as OpenTables, over SharedTables.
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var tables = new List<string>();
            foreach (var o in ops.SharedTables)
            {
                tables.Add(o.UUID);
            }
            return tables;
        }

        /// <summary>
        /// In this pattern ? is a regex quantifier that makes the preceding e optional, not a
        /// literal question mark, and .+ needs at least one further character;
        /// /x/FindTable?tableId=5 matches with x captured. The other patterns ending in ?.+$ work
        /// the same way.
        /// </summary>
        [RESTHandler("^/(.+?)/FindTable?.+$")]
        public string FindTable(NameValueCollection parameters, string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            // Get returns null when tableId is absent, and int.Parse then throws
            // ArgumentNullException; a non-numeric value throws FormatException. With tableId=12
            // the call asks FindTable for table 12 and answers with that table's UUID.
            var tableId = int.Parse(parameters.Get("tableId"));
            return ops.FindTable(tableId).UUID;
        }

        [RESTHandler("^/(.+?)/AddCheck$", RESTHandlerAttribute.MethodType.POST)]
        public JObject AddCheck(JObject parameters, string uuid)
        {
            // The body key table holds a table UUID string, which goes through the same FindOps
            // lookup as the employee and is cast to ITableOps.
            var tableId = parameters["table"].Value<string>();
            var tableOps = AlohaEnts.FindOps(tableId) as ITableOps;

            ICheckOps checkOps;
            var empOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var jResults = new JObject();
            // checkOps is assigned only by this AddCheck call, so it must run before the next line
            // reads it; the result goes through JToken.FromObject so it can sit in the same object
            // as the plain UUID, giving a response like {"AtgResult": {...}, "check": "<check
            // uuid>"}.
            jResults["AtgResult"] = JToken.FromObject(empOps.AddCheck(tableOps, out checkOps));
            jResults["check"] = checkOps.UUID;
            return jResults;
        }

        [RESTHandler("^/(.+?)/EmployeeMenu$")]
        public Menu EmployeeMenu(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.EmployeeMenu;
        }

        [RESTHandler("^/(.+?)/GetShift?.+$")]
        public string GetShift(NameValueCollection parameters, string uuid)
        {
            // The indexer and Get return the same value, so parsing behaves as in FindTable: a
            // missing or non-numeric shiftNumber throws, and the answer is the UUID of the shift
            // found.
            var shiftNumber = int.Parse(parameters["shiftNumber"]);
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.GetShift(shiftNumber).UUID;
        }

        [RESTHandler("^/(.+?)/CurrentShift$")]
        public string CurrentShift(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            // CurrentShift is dereferenced directly for its UUID.
            return ops.CurrentShift.UUID;
        }

        /// <summary>
        /// This route and each following one up to Inouttime return one property of the employee
        /// ops unchanged; the handler caches nothing, so each request reflects the property's value
        /// at that moment.
        /// </summary>
        [RESTHandler("^/(.+?)/NumShifts$")]
        public int NumShifts(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.NumShifts;
        }

        [RESTHandler("^/(.+?)/LoggedIn$")]
        public bool LoggedIn(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.LoggedIn;
        }

        [RESTHandler("^/(.+?)/LoginTerminal$")]
        public int LoginTerminal(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.LoginTerminal;
        }

        [RESTHandler("^/(.+?)/ClockedIn$")]
        public bool ClockedIn(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.ClockedIn;
        }

        [RESTHandler("^/(.+?)/CheckedOut$")]
        public bool CheckedOut(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.CheckedOut;
        }

        [RESTHandler("^/(.+?)/Locked$")]
        public bool Locked(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.Locked;
        }

        [RESTHandler("^/(.+?)/Lockterminal$")]
        public int Lockterminal(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.Lockterminal;
        }

        [RESTHandler("^/(.+?)/Locktime$")]
        public long Locktime(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.Locktime;
        }

        [RESTHandler("^/(.+?)/TotalGuests$")]
        public int TotalGuests(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.TotalGuests;
        }

        [RESTHandler("^/(.+?)/TotalChecks$")]
        public int TotalChecks(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.TotalChecks;
        }

        [RESTHandler("^/(.+?)/TotalSales$")]
        public double TotalSales(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.TotalSales;
        }

        [RESTHandler("^/(.+?)/TotalIntervalSeconds$")]
        public long TotalIntervalSeconds(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.TotalIntervalSeconds;
        }

        [RESTHandler("^/(.+?)/TotalOpenSeconds$")]
        public long TotalOpenSeconds(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.TotalOpenSeconds;
        }

        [RESTHandler("^/(.+?)/OnBreak$")]
        public bool OnBreak(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.OnBreak;
        }

        [RESTHandler("^/(.+?)/OnDelivery$")]
        public bool OnDelivery(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.OnDelivery;
        }

        [RESTHandler("^/(.+?)/Inouttime$")]
        public long Inouttime(string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.Inouttime;
        }

        [RESTHandler("^/(.+?)/TransferTable$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult TransferTable(JObject parameters, string uuid)
        {
            // Both ids are integers here, unlike the AcceptTable routes below, which name tables
            // by UUID string.
            var tableId = parameters["tableId"].Value<int>();
            var toEmployeeId = parameters["toEmployeeId"].Value<int>();
            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            // The log entry is written before the transfer runs, so it appears even when
            // TransferTable throws.
            Debout.Write(TelteBex.LogSeverityLevel.Info, "TransferTable table:{0} employee:{1}", tableId, toEmployeeId);
            return employeeOps.TransferTable(tableId, toEmployeeId);
        }

        [RESTHandler("^/(.+?)/AcceptTableToTarget$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult AcceptTableToTarget(JObject parameters, string uuid)
        {
            // Source and target are table UUIDs; each is resolved with FindOps and cast to
            // ITableOps, so one that does not resolve to a table becomes null.
            var sourceTableID = parameters["sourceTable"].Value<string>();
            var targetTableID = parameters["targetTable"].Value<string>();
            var sourceTable = AlohaEnts.FindOps(sourceTableID) as ITableOps;
            var targetTable = AlohaEnts.FindOps(targetTableID) as ITableOps;
            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            // A null table is logged as id 0 so that building the log line does not throw; the
            // null itself is still passed on to AcceptTable.
            Debout.Write(TelteBex.LogSeverityLevel.Info, "AcceptTableToTarget sourceTable:{0} targetTable:{1}",
                        sourceTable == null ? 0 : sourceTable.Id, targetTable == null ? 0 : targetTable.Id);
            return employeeOps.AcceptTable(sourceTable,targetTable);
        }

        [RESTHandler("^/(.+?)/AcceptTableNewTable$", RESTHandlerAttribute.MethodType.POST)]
        public JObject AcceptTableNewTable(JObject parameters, string uuid) 
        {
            var sourceTableID = parameters["sourceTable"].Value<string>();
            var sourceTable = AlohaEnts.FindOps(sourceTableID) as ITableOps;
            ITableOps targetTable;
            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var jResults = new JObject();
            // This overload supplies the target table through its out parameter; its UUID is
            // returned under table beside the serialized AtgResult, and logging comes after the
            // call because it needs the target's Id.
            jResults["AtgResult"] = JToken.FromObject(employeeOps.AcceptTable(sourceTable, out targetTable));
            jResults["table"] = targetTable.UUID;
            Debout.Write(TelteBex.LogSeverityLevel.Info, "AcceptTableNewTable sourceTable:{0} targetTable:{1}", 
                        sourceTable == null ? 0 : sourceTable.Id, targetTable.Id);

            return jResults;
        }

        [RESTHandler("^/(.+?)/AcceptTableTableDef$", RESTHandlerAttribute.MethodType.POST)] 
        public JObject AcceptTableTableDef(JObject parameters, string uuid) 
        {
            var sourceTableID = parameters["sourceTable"].Value<string>();
            var sourceTable = AlohaEnts.FindOps(sourceTableID) as ITableOps;
            // tableDefinition is a nested JSON object converted into a TableDefinition; the four
            // AcceptTable routes differ only in the overload they pick: an existing target, none,
            // a definition, or a tab name.
            var tableDef = parameters["tableDefinition"].Value<JToken>().ToObject<TableDefinition>();
            ITableOps targetTable;
            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var jResults = new JObject();
            jResults["AtgResult"] = JToken.FromObject(employeeOps.AcceptTable(sourceTable, tableDef, out targetTable));
            jResults["table"] = targetTable.UUID;
            Debout.Write(TelteBex.LogSeverityLevel.Info, "AcceptTableTableDef sourceTable:{0} targetTable:{1}", 
                        sourceTable == null ? 0 : sourceTable.Id, targetTable.Id);

            return jResults;
        }

        [RESTHandler("^/(.+?)/AcceptTableTabName$", RESTHandlerAttribute.MethodType.POST)]
        public JObject AcceptTableTabName(JObject parameters, string uuid) 
        {
            var sourceTableID = parameters["sourceTable"].Value<string>();
            // tabName is read as a plain string and handed to the tab-name overload of
            // AcceptTable, which again returns the target through an out parameter.
            var tabName = parameters["tabName"].Value<string>();
            var sourceTable = AlohaEnts.FindOps(sourceTableID) as ITableOps;
            ITableOps targetTable;
            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var jResults = new JObject();
            jResults["AtgResult"] = JToken.FromObject(employeeOps.AcceptTable(sourceTable, tabName, out targetTable));
            jResults["table"] = targetTable.UUID;
            Debout.Write(TelteBex.LogSeverityLevel.Info, "AcceptTableTabName sourceTable:{0} targetTable:{1}", 
                        sourceTable == null ? 0 : sourceTable.Id, targetTable.Id);

            return jResults;
        }

        [RESTHandler("^/(.+?)/PerformCashDrawerPaidInOut$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult PerformCashDrawerPaidInOut(JObject parameters, string uuid)
        {
            // The manager is deserialized as a whole Employee object from the body rather than
            // looked up by id; the drawer and the petty-cash account are deserialized the same way
            // before all five values go to PerformCashDrawerPaidInOut.
            var manager = parameters["manager"].Value<JToken>().ToObject<Employee>();
            var dwr = parameters["drawer"].Value<JToken>().ToObject<Drawer>();
            var amount = parameters["amount"].Value<double>();
            var acct = parameters["acct"].Value<JToken>().ToObject<PettyCash>();
            var printChit = parameters["printChit"].Value<bool>();

            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return employeeOps.PerformCashDrawerPaidInOut(manager, dwr,amount,acct,printChit);
        }
        
        [RESTHandler("^/(.+?)/AssignDrawer$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult AssignDrawer(JObject parameters, string uuid)
        {
            // Unlike the paid-in/out route, the manager is identified here only by an integer id.
            var managerId =  parameters["managerId"].Value<int>();
            var drawer =  parameters["drawer"].Value<JToken>().ToObject<Drawer>();
            // Json.NET converts the action token to the DrawerActions enum, taking either a member
            // name as a string or its number.
            var action = parameters["action"].Value<JToken>().ToObject<TelteBex.DrawerActions>();

            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return employeeOps.AssignDrawer(managerId, drawer, action);
        }

        [RESTHandler("^/(.+?)/OpenDrawer$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult OpenDrawer(JObject parameters, string uuid)
        {
            var drawer = parameters["drawer"].Value<JToken>().ToObject<Drawer>();
            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return employeeOps.OpenDrawer(drawer);
        }

        [RESTHandler("^/(.+?)/HasAccessLevelForFunction$", RESTHandlerAttribute.MethodType.POST)]
        public JObject HasAccessLevelForFunction(JObject parameters, string uuid)
        {
            // The integer is cast straight to ManagerFunctionTypes; C# does not check the value,
            // so a number with no named member reaches HasAccessLevelForFunction as is.
            var function = (TelteBex.ManagerFunctionTypes)parameters["function"].Value<int>();
            bool hasAccessLevel;
            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var jResults = new JObject();
            jResults["AtgResult"] = JToken.FromObject(employeeOps.HasAccessLevelForFunction(function, out hasAccessLevel));
            // hasAccessLevel holds a value only once the call has assigned it, and the response
            // carries both, as in {"AtgResult": {...}, "hasAccessLevel": false}.
            jResults["hasAccessLevel"] = hasAccessLevel;
            return jResults;
        }

        [RESTHandler("^/(.+?)/GetPendingClockInMessageIds$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetPendingClockInMessageIds(JObject parameters, string uuid)
        {
            var jobCode = parameters["jobCode"].Value<int>();
            string[] uniqueIDs;
            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var jResults = new JObject();
            // The ids come back as strings, the same type as the uniqueID key that
            // GetClockInMessages and AcknowledgeClockInMessage read from their bodies.
            jResults["AtgResult"] = JToken.FromObject(employeeOps.GetPendingClockInMessageIds(jobCode,out uniqueIDs));
            jResults["uniqueIDs"] = JToken.FromObject(uniqueIDs);
            return jResults;
        }

        [RESTHandler("^/(.+?)/GetClockInMessages$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetClockInMessages(JObject parameters, string uuid)
        {
            var uniqueID = parameters["uniqueID"].Value<string>();
            string[] messages;
            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var jResults = new JObject();
            // The messages array is filled by the call's out parameter and serialized next to the
            // AtgResult.
            jResults["AtgResult"] = JToken.FromObject(employeeOps.GetClockInMessages(uniqueID,out messages));
            jResults["messages"] = JToken.FromObject(messages);
            return jResults;
        }

        [RESTHandler("^/(.+?)/AcknowledgeClockInMessage$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult AcknowledgeClockInMessage(JObject parameters, string uuid)
        {
            var uniqueID = parameters["uniqueID"].Value<string>();
            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            // Only the single uniqueID string is taken from the body and passed on.
            return employeeOps.AcknowledgeClockInMessage(uniqueID);
        }

        [RESTHandler("^/(.+?)/GetCashDropStatus$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetCashDropStatus(JObject parameters, string uuid)
        {
            // Terminal and employee ids are both sent explicitly in the body, in addition to the
            // employee named by the route uuid, and all go to GetCashDropStatus together.
            var termId = parameters["termID"].Value<int>();
            var empId = parameters["employeeID"].Value<int>();
            long status;

            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var jResults = new JObject();
            jResults["AtgResult"] = JToken.FromObject(employeeOps.GetCashDropStatus(termId, empId, out status));
            // The long status is written under the lower-case key cashdropstatus, while the
            // request keys are termID and employeeID.
            jResults["cashdropstatus"] = status;
            return jResults;
        }

        [RESTHandler("^/(.+?)/TippablePayments$")]
        public IList<TippablePayment> TippablePayments(string uuid)
        {
            // The list of TippablePayment objects is returned exactly as the employee ops supplies
            // it, with no projection to UUIDs.
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.TippablePayments;
        }

        [RESTHandler("^/(.+?)/IsDrawerConfirmationNeeded$", RESTHandlerAttribute.MethodType.POST)]
        public JObject IsDrawerConfirmationNeeded(JObject parameters, string uuid)
        {
            bool needed;
            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var jResults = new JObject();
            // The out flag needed is set by this call and is returned next to the serialized
            // AtgResult.
            jResults["AtgResult"] = JToken.FromObject(employeeOps.IsDrawerConfirmationNeeded(out needed));
            jResults["needed"] = needed;

            return jResults;
        }

        [RESTHandler("^/(.+?)/ConfirmDrawerBalance$", RESTHandlerAttribute.MethodType.POST)]
        public JObject ConfirmDrawerBalance(JObject parameters, string uuid)
        {
            var balance = parameters["balance"].Value<double>();
            bool accepted;
            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var jResults = new JObject();
            // balance is read as a double; the response pairs the AtgResult with the accepted flag
            // set by the call.
            jResults["AtgResult"] = JToken.FromObject(employeeOps.ConfirmDrawerBalance(balance, out accepted));
            jResults["accepted"] = accepted;

            return jResults;
        }

        [RESTHandler("^/(.+?)/CombineTables$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult CombineTables(JObject parameters, string uuid)
        {
            // ToObject is called on the token itself, without Value<JToken>(), and Json.NET fills
            // the IList<TableDefinition> with a List, so the tables key must hold a JSON array.
            var tableDefinitions = parameters["tables"].ToObject<IList<TableDefinition>>();

            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return employeeOps.CombineTables(tableDefinitions);
        }

        [RESTHandler("^/(.+?)/DetachTables$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult DetachTables(JObject parameters, string uuid)
        {
            // primaryTableToDetach is one definition and remainingGroup an array of definitions,
            // both converted the same way as in CombineTables.
            var primaryTableToDetach = parameters["primaryTableToDetach"].ToObject<TableDefinition>();
            var remainingGroup = parameters["remainingGroup"].ToObject<IList<TableDefinition>>();

            var employeeOps = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return employeeOps.DetachTables(primaryTableToDetach, remainingGroup);
        }
        
        [RESTHandler("^/(.+?)/GetIncomingTableById?.+$")]
        public string GetIncomingTableById(NameValueCollection parameters, string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            // Parsing follows the same rules as FindTable: a missing or non-numeric tableId throws
            // before the lookup.
            var tableId = int.Parse(parameters.Get("tableId"));
            return ops.GetIncomingTableById(tableId).UUID;
        }

        [RESTHandler("^/(.+?)/GetOpenTeamTableById?.+$")]
        public string GetOpenTeamTableById(NameValueCollection parameters, string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            var tableId = int.Parse(parameters.Get("tableId"));
            return ops.GetOpenTeamTableById(tableId).UUID;
        }

        [RESTHandler("^/(.+?)/GetOpenTeamTableByTableDefinitionId?.+$")]
        public string GetOpenTeamTableByTableDefinitionId(NameValueCollection parameters, string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            // The query key here is tableDefId, not tableId, and it is parsed with the same
            // int.Parse rules.
            var tableDefId = int.Parse(parameters.Get("tableDefId"));
            return ops.GetOpenTeamTableByTableDefinitionId(tableDefId).UUID;
        }
        
        [RESTHandler("^/(.+?)/GetOpenTeamTableByName?.+$")]
        public string GetOpenTeamTableByName(NameValueCollection parameters, string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            // name is passed as given, and is null when the query has no name key.
            var name = parameters.Get("name");
            return ops.GetOpenTeamTableByName(name).UUID;
        }

        /// <summary>
        /// This pattern has no ?.+ tail, so it matches only the bare route name; the id list is
        /// returned as supplied.
        /// </summary>
        [RESTHandler("^/(.+?)/GetOpenTableIds$")]
        public IList<int> GetOpenTableIds(NameValueCollection parameters, string uuid)
        {
            var ops = AlohaEnts.FindOps(uuid) as IEmployeeOps;
            return ops.GetOpenTableIds();
        }
    }
}
