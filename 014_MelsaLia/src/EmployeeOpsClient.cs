/*
 * Client-side proxy for one employee's operations on the server. Each property getter or method
 * sends a request to a relative path such as "/ClockIn" or "/OpenTables" and returns the reply.
 * Reads use GetFromServer for plain values, and GetFromServerOps or GetFromServerOpsList when the
 * reply names server objects, which come back wrapped as TableOpsClient or ShiftOpsClient proxies.
 * Writes build a JObject body and post it through PostToServerZallenixResult or its Out/OutOps
 * variants, which copy a named field of the reply into an out parameter. Table arguments travel as
 * their UUID, while definitions, drawers and similar values are serialized whole with
 * JToken.FromObject.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using TelteBex;
using SyveTix.Http;
using Newtonsoft.Json.Serialization;
using System;

namespace MelsaLia
{
    internal partial class EmployeeOpsClient : ZallenixConnectOpsClientBase, IEmployeeOps
    {
        #region Properties
        /// <summary>
        /// The paths used below carry only their own endpoint name after a slash. This override
        /// supplies the group prefix that sets them apart from the QueueOps and ShiftOps clients.
        /// </summary>
        public override string ServerUriPrefix { get { return _uriPrefix; } }
        private const string _uriPrefix = "ATGConnect/EmployeeOps";
        #endregion

        #region Construction
        /// <summary>
        /// Does no setup of its own; every argument goes to the base, which keeps the UUID returned
        /// by the explicit IOpsBase.UUID below.
        /// </summary>
        public EmployeeOpsClient(MelsaLiaHandler parent,
                               string uuid,
                               IHttpProducer producer,
                               string serverHandlerId,
                               ILogWriter debout)
            : base(parent, uuid, producer, serverHandlerId, debout)
        {
        }
        #endregion


        #region Methods
        #region Authentication and User Session
        /// <summary>
        /// Full employee record from "/Data", with null as the second argument given to
        /// GetFromServer.
        /// </summary>
        public Employee Data
        {
            get
            {
                return GetFromServer<Employee>("/Data", null);
            }
        }

        /// <summary>
        /// Any exception, including one from the request itself, is caught and returned as a failed
        /// ZallenixResult. Callers must check the result rather than expect an exception. The same
        /// holds for every method below that returns ZallenixResult.
        /// </summary>
        public ZallenixResult ClockIn(int jobcodeId)
        {
            try
            {
                // The JSON key string is the only link to the server's field, so renaming a key
                // changes the request even though the C# still compiles.
                var jobj = new JObject();
                jobj["jobcodeId"] = jobcodeId;

                return PostToServerZallenixResult("/ClockIn", jobj);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        /// <summary>
        /// declaredTips is sent as a raw JSON number under its own key, through the same try/catch
        /// pattern as ClockIn.
        /// </summary>
        public ZallenixResult ClockOut(double declaredTips)
        {
            try
            {
                var jobj = new JObject();
                jobj["declaredTips"] = declaredTips;

                return PostToServerZallenixResult("/ClockOut", jobj);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        /// <summary>
        /// Same shape as ClockOut but with its own endpoint and key, "declaredCash", so the two
        /// must not be swapped.
        /// </summary>
        public ZallenixResult CheckOut(double declaredCash)
        {
            try
            {
                var jobj = new JObject();
                jobj["declaredCash"] = declaredCash;

                return PostToServerZallenixResult("/CheckOut", jobj);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        #endregion

        #region Table / Check Access
        /// <summary>
        /// Open Tables are all actual open tables/queues/orders not set aside in Hold or VOID
        /// </summary>
        public IList<ITableOps> OpenTables
        {
            get
            {
                // Each returned item is created as a TableOpsClient and exposed only through
                // ITableOps. OpenTables, TeamTables and SharedTables differ only in the path they
                // read.
                return GetFromServerOpsList<ITableOps, TableOpsClient>("/OpenTables", null);
            }
        }
        /// <summary>
        /// All team tables owned by employee
        /// </summary>
        public IList<ITableOps> TeamTables
        {
            get
            {
                return GetFromServerOpsList<ITableOps, TableOpsClient>("/TeamTables", null);
            }
        }
        /// <summary>
        /// List of shared tables in this location
        /// </summary>
        public IList<ITableOps> SharedTables
        {
            get
            {
                return GetFromServerOpsList<ITableOps, TableOpsClient>("/SharedTables", null);
            }
        }


        public ITableOps FindTable(int tableId)
        {
            // tableId is placed straight into the query string; an int needs no escaping, unlike
            // the string in GetOpenTeamTableByName.
            return GetFromServerOps<ITableOps, TableOpsClient>(string.Format("/FindTable?tableId={0}", tableId), null);
        }
        /// <summary>
        /// Creates a check on the given table and returns it through check when the reply's "check"
        /// field names one.
        /// </summary>
        public ZallenixResult AddCheck(ITableOps table, out ICheckOps check)
        {
            // Assigned first so that every exit, including the catch path, leaves check defined as
            // null unless the post returns normally.
            check = null;
            try
            {
                var jobj = new JObject();
                // The table is identified by its UUID only. A null table throws here, and the
                // catch below turns that into a failed result with no request sent.
                jobj["table"] = table.UUID;

                // The reply goes into a local first and is copied to check only after the call
                // returns, so an exception inside the call cannot leave check half-set.
                var outCheck = default(ICheckOps);
                ZallenixResult ret = PostToServerZallenixResultOutOps<ICheckOps, CheckOpsClient>("/AddCheck", jobj, "check", out outCheck);

                check = outCheck;

                return ret;
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        #endregion

        #region Employee and Org Level
        public Menu EmployeeMenu
        {
            get
            {
                return GetFromServer<Menu>("/EmployeeMenu", null);
            }
        }
        /// <summary>
        /// The second argument here is 0, whereas most int reads below pass -1.
        /// </summary>
        public int EmployeeMenuId
        {
            get
            {
                return GetFromServer<int>("/EmployeeMenuId", 0);
            }
        }
        #endregion

        #region Shifts
        /// <summary>
        /// Takes two steps: a GetFromServer overload with a query collection returns the shift's
        /// UUID as a string, then GetOpsObject wraps that UUID in a ShiftOpsClient. CurrentShift
        /// does the same in one GetFromServerOps call.
        /// </summary>
        public IShiftOps GetShift(int shiftNumber)
        {
            var qs = new NameValueCollection();
            qs.Add("shiftNumber", shiftNumber.ToString());
            string uuid = GetFromServer<string>("/GetShift", qs, null);
            return GetOpsObject<ShiftOpsClient>(uuid);
        }
        public IShiftOps CurrentShift
        {
            get
            {
                return GetFromServerOps<IShiftOps, ShiftOpsClient>("/CurrentShift", null);
            }
        }
        /// <summary>
        /// The state reads from here to Inouttime pass a second argument that depends on the type:
        /// -1 for counts, terminals and times, false for flags, and 0 for TotalSales.
        /// </summary>
        public int NumShifts
        {
            get
            {
                return GetFromServer<int>("/NumShifts", -1);
            }
        }
        public bool LoggedIn
        {
            get
            {
                return GetFromServer<bool>("/LoggedIn", false);
            }
        }
        public int LoginTerminal
        {
            get
            {
                return GetFromServer<int>("/LoginTerminal", -1);
            }
        }
        public bool ClockedIn
        {
            get
            {
                return GetFromServer<bool>("/ClockedIn", false);
            }
        }
        public bool CheckedOut
        {
            get
            {
                return GetFromServer<bool>("/CheckedOut", false);
            }
        }
        public bool Locked
        {
            get
            {
                return GetFromServer<bool>("/Locked", false);
            }
        }
        public int Lockterminal
        {
            get
            {
                return GetFromServer<int>("/Lockterminal", -1);
            }
        }
        /// <summary>
        /// Locktime, TotalIntervalSeconds, TotalOpenSeconds and Inouttime are read as long rather
        /// than int.
        /// </summary>
        public long Locktime
        {
            get
            {
                return GetFromServer<long>("/Locktime", -1);
            }
        }
        public int TotalGuests
        {
            get
            {
                return GetFromServer<int>("/TotalGuests", -1);
            }
        }
        public int TotalChecks
        {
            get
            {
                return GetFromServer<int>("/TotalChecks", -1);
            }
        }
        public double TotalSales
        {
            get
            {
                return GetFromServer<double>("/TotalSales", 0);
            }
        }
        public long TotalIntervalSeconds
        {
            get
            {
                return GetFromServer<long>("/TotalIntervalSeconds", -1);
            }
        }
        public long TotalOpenSeconds
        {
            get
            {
                return GetFromServer<long>("/TotalOpenSeconds", -1);
            }
        }
        public bool OnBreak
        {
            get
            {
                return GetFromServer<bool>("/OnBreak", false);
            }
        }
        public bool OnDelivery
        {
            get
            {
                return GetFromServer<bool>("/OnDelivery", false);
            }
        }
        public long Inouttime
        {
            get
            {
                return GetFromServer<long>("/Inouttime", -1);
            }
        }
        #endregion

        #region Employee Operations
        /// <summary>
        /// Moves a table, given by numeric id, to another employee given by numeric id.
        /// </summary>
        public ZallenixResult TransferTable(int tableId, int toEmployeeId)
        {
            try
            {
                var jobj = new JObject();
                jobj["tableId"] = tableId;
                jobj["toEmployeeId"] = toEmployeeId;

                return PostToServerZallenixResult("/TransferTable", jobj);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
            finally
            {
                // Runs in finally, so the line is logged on success, failure and exception alike.
                // It records an attempt, not an outcome.
                Debout.Write(LogSeverityLevel.Info, "TransferTable table:{0} toEmployee:{1}", tableId, toEmployeeId);
            }
        }
        /// <summary>
        /// Four AcceptTable overloads post to four endpoints: into an existing target, into a new
        /// table, into a table built from a definition, or into a named tab. This one sends both
        /// tables by UUID and returns no table.
        /// </summary>
        public ZallenixResult AcceptTable(ITableOps sourceTable, ITableOps targetTable)
        {
            try
            {
                var jobj = new JObject();
                jobj["sourceTable"] = sourceTable.UUID;
                jobj["targetTable"] = targetTable.UUID;

                return PostToServerZallenixResult("/AcceptTableToTarget", jobj);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
            finally
            {
                Debout.Write(LogSeverityLevel.Info, "AcceptTableToTarget sourceTable:{0} targetTable:{1}", sourceTable.Id, targetTable.Id);
            }
        }
        /// <summary>
        /// Asks the server to accept sourceTable into a new table, which comes back through the
        /// reply's "table" field.
        /// </summary>
        public ZallenixResult AcceptTable(ITableOps sourceTable, out ITableOps targetTable)
        {
            // Preset to null so that the finally block below can tell whether a table came back.
            targetTable = null;
            try
            {
                var jobj = new JObject();
                jobj["sourceTable"] = sourceTable.UUID;

                var outTable = default(ITableOps);
                ZallenixResult ret = PostToServerZallenixResultOutOps<ITableOps, TableOpsClient>("/AcceptTableNewTable", jobj, "table", out outTable);
                targetTable = outTable;

                return ret;
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
            finally
            {
                // targetTable is still null if the post threw or named no table, and is then
                // logged as id 0. For example, a failed accept of table 12 logs "sourceTable:12
                // targetTable:0".
                Debout.Write(LogSeverityLevel.Info, "AcceptTableNewTable sourceTable:{0} targetTable:{1}", sourceTable.Id, targetTable == null ? 0 : targetTable.Id);
            }
        }
        public ZallenixResult AcceptTable(ITableOps sourceTable, TableDefinition tableDefinition, out ITableOps targetTable)
        {
            targetTable = null;
            try
            {
                var jobj = new JObject();
                jobj["sourceTable"] = sourceTable.UUID;
                // The whole definition is serialized into the body, not just an id.
                jobj["tableDefinition"] = JToken.FromObject(tableDefinition);

                var outTable = default(ITableOps);
                ZallenixResult ret = PostToServerZallenixResultOutOps<ITableOps, TableOpsClient>("/AcceptTableTableDef", jobj, "table", out outTable);
                targetTable = outTable;

                return ret;
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
            finally
            {
                Debout.Write(LogSeverityLevel.Info, "AcceptTableTableDef sourceTable:{0} targetTable:{1}", sourceTable.Id, targetTable == null ? 0 : targetTable.Id);
            }
        }
        public ZallenixResult AcceptTable(ITableOps sourceTable, string tabName, out ITableOps targetTable)
        {
            targetTable = null;
            try
            {
                var jobj = new JObject();
                jobj["sourceTable"] = sourceTable.UUID;
                // The tab name goes as a plain string. The reply field read is "table", as in the
                // other AcceptTable overloads.
                jobj["tabName"] = tabName;

                var outTable = default(ITableOps);
                ZallenixResult ret = PostToServerZallenixResultOutOps<ITableOps, TableOpsClient>("/AcceptTableTabName", jobj, "table", out outTable);
                targetTable = outTable;

                return ret;
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
            finally
            {
                Debout.Write(LogSeverityLevel.Info, "AcceptTableTabName sourceTable:{0} targetTable:{1}", sourceTable.Id, targetTable == null ? 0 : targetTable.Id);
            }
        }
        /// <summary>
        /// The manager, drawer and petty-cash account are serialized whole beside the amount and
        /// the printChit flag, and the pattern carries no separate paid-in or paid-out flag.
        /// </summary>
        public ZallenixResult PerformCashDrawerPaidInOut(Employee manager, Drawer drawer, double amount, PettyCash acct, bool printChit)
        {
            try
            {
                var jobj = new JObject();
                jobj["manager"] = JToken.FromObject(manager);
                jobj["drawer"] = JToken.FromObject(drawer);
                jobj["amount"] = amount;
                jobj["acct"] = JToken.FromObject(acct);
                jobj["printChit"] = printChit;

                return PostToServerZallenixResult("/PerformCashDrawerPaidInOut", jobj);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        public ZallenixResult AssignDrawer(int managerId, Drawer drawer, DrawerActions action)
        {
            try
            {
                var jobj = new JObject();
                jobj["managerId"] = managerId;
                jobj["drawer"] = JToken.FromObject(drawer);
                // action is serialized with JToken.FromObject, while HasAccessLevelForFunction
                // casts its enum to int by hand.
                jobj["action"] = JToken.FromObject(action);

                return PostToServerZallenixResult("/AssignDrawer", jobj);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        public ZallenixResult OpenDrawer(Drawer drawer)
        {
            try
            {
                var jobj = new JObject();
                jobj["drawer"] = JToken.FromObject(drawer);

                return PostToServerZallenixResult("/OpenDrawer", jobj);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        public ZallenixResult HasAccessLevelForFunction(ManagerFunctionTypes function, out bool hasAccessLevel)
        {
            // Preset to false, so an exception leaves the caller with no access rather than an
            // unassigned value.
            hasAccessLevel = false;
            try
            {
                var jobj = new JObject();
                // The explicit int cast makes the enum travel as its number.
                jobj["function"] = (int) function;

                // Unlike the table methods, the out parameter is passed straight through, since a
                // bool needs no proxy wrapping.
                return PostToServerZallenixResultOut<bool>("/HasAccessLevelForFunction", jobj, "hasAccessLevel", out hasAccessLevel);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        #endregion

        #region Manager Messaging
        /// <summary>
        /// The IDs returned here are the kind that GetClockInMessages and AcknowledgeClockInMessage
        /// take as uniqueID. uniqueIDs stays null if the call throws.
        /// </summary>
        public ZallenixResult GetPendingClockInMessageIds(int jobCode, out string[] uniqueIDs)
        {
            uniqueIDs = null;
            try
            {
                var jobj = new JObject();
                jobj["jobCode"] = jobCode;

                return PostToServerZallenixResultOut<string[]>("/GetPendingClockInMessageIds", jobj, "uniqueIDs", out uniqueIDs);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        /// <summary>
        /// messages stays null on an exception; it is read from the reply's "messages" field.
        /// </summary>
        public ZallenixResult GetClockInMessages(string uniqueID, out string[] messages)
        {
            messages = null;
            try
            {
                var jobj = new JObject();
                jobj["uniqueID"] = uniqueID;

                return PostToServerZallenixResultOut<string[]>("/GetClockInMessages", jobj, "messages", out messages);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        public ZallenixResult AcknowledgeClockInMessage(string uniqueID)
        {
            try
            {
                var jobj = new JObject();
                jobj["uniqueID"] = uniqueID;

                return PostToServerZallenixResult("/AcknowledgeClockInMessage", jobj);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        #endregion

        #region Other Features
        public ZallenixResult GetCashDropStatus(int termID, int employeeID, out long cashdropstatus)
        {
            // Preset to -1 so that a caught exception leaves a value apart from anything the
            // server is likely to return.
            cashdropstatus = -1;
            try
            {
                var jobj = new JObject();
                jobj["termID"] = termID;
                jobj["employeeID"] = employeeID;

                return PostToServerZallenixResultOut<long>("/GetCashDropStatus", jobj, "cashdropstatus", out cashdropstatus);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }
        /// <summary>
        /// Deserialized directly as a list of TippablePayment values, not wrapped as proxies.
        /// </summary>
        public IList<TippablePayment> TippablePayments
        {
            get
            {
                return GetFromServer<IList<TippablePayment>>("/TippablePayments", null);
            }
        }
        #endregion

        #region Drawer Quarantine Tracking

        public ZallenixResult IsDrawerConfirmationNeeded(out bool needed)
        {
            needed = false;
            try
            {
                // Posts with a null body, since the question needs no arguments.
                return PostToServerZallenixResultOut<bool>("/IsDrawerConfirmationNeeded", null, "needed", out needed);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }

        /// <summary>
        /// accepted is read from the reply's "accepted" field. A successful ZallenixResult alone
        /// does not mean the balance was accepted, and accepted stays false if the call throws.
        /// </summary>
        public ZallenixResult ConfirmDrawerBalance(double balance, out bool accepted)
        {
            accepted = false;
            try
            {
                JObject jobj;
                jobj = new JObject();
                jobj["balance"] = balance;
                return PostToServerZallenixResultOut<bool>("/ConfirmDrawerBalance", jobj, "accepted", out accepted);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }

        #endregion Drawer Quarantine Tracking

        #region Combine/Detach Tables

        public ZallenixResult CombineTables(IList<TableDefinition> tables)
        {
            try
            {
                JObject jobj;
                jobj = new JObject();
                // The whole list is serialized as one JSON array under "tables".
                jobj["tables"] = JToken.FromObject(tables);
                return PostToServerZallenixResult("/CombineTables", jobj);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }

        public ZallenixResult DetachTables(TableDefinition primaryTableToDetach, IList<TableDefinition> remainingGroup)
        {
            try
            {
                JObject jobj;
                jobj = new JObject();
                // The table being split off and the group left behind are sent as two separate
                // fields.
                jobj["primaryTableToDetach"] = JToken.FromObject(primaryTableToDetach);
                jobj["remainingGroup"] = JToken.FromObject(remainingGroup);
                return PostToServerZallenixResult("/DetachTables", jobj);
            }
            catch (Exception exc)
            {
                return new ZallenixResult(exc);
            }
        }

        #endregion

        #region DEPRECATED

        /// <summary>
        /// These lookups embed their argument in the query string through string.Format, as
        /// FindTable does.
        /// </summary>
        public ITableOps GetIncomingTableById(int tableId)
        {
            return GetFromServerOps<ITableOps, TableOpsClient>(string.Format("/GetIncomingTableById?tableId={0}", tableId), null);
        }
        public ITableOps GetOpenTeamTableById(int tableId)
        {
            return GetFromServerOps<ITableOps, TableOpsClient>(string.Format("/GetOpenTeamTableById?tableId={0}", tableId), null);
        }
        public ITableOps GetOpenTeamTableByTableDefinitionId(int tableDefId)
        {
            return GetFromServerOps<ITableOps, TableOpsClient>(string.Format("/GetOpenTeamTableByTableDefinitionId?tableDefId={0}", tableDefId), null);
        }
        public ITableOps GetOpenTeamTableByName(string name)
        {
            // Uri.EscapeDataString keeps spaces and symbols in the name from breaking the query
            // string. A null name makes it throw, and that exception is not caught here.
            return GetFromServerOps<ITableOps, TableOpsClient>(string.Format("/GetOpenTeamTableByName?name={0}", Uri.EscapeDataString(name)), null);
        }
        public IList<int> GetOpenTableIds()
        {
            // Returns bare ids, not proxies.
            return GetFromServer<IList<int>>("/GetOpenTableIds", null);
        }
        #endregion
        #endregion


        #region Interface Implementations
        #region IOpsBase
        /// <summary>
        /// The explicit interface member hands back the base UUID. That same value is what AddCheck
        /// and AcceptTable send as "table" or "sourceTable" when another proxy passes a table of
        /// this kind.
        /// </summary>
        string IOpsBase.UUID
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
