/*
 * Exposes the operations of one terminal object over HTTP. Each handler takes the terminal handle
 * from the request path and resolves it with AlohaEnts.FindOps as an ITerminalOps. It reads its
 * arguments from a JSON body (POST routes) or a query-string collection, then forwards them to the
 * same-named terminal call. Calls with out values are answered with a JObject whose "AtgResult"
 * key holds the serialized status and whose other keys hold the outputs. Table, check, queue and
 * employee ops objects are returned only as UUID strings, and later requests send those strings
 * back so FindOps can resolve them again. That is how Begin/End and Add/Get/Close routes are
 * chained.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using SyveTix.Http;
using SyveTix.REST;
using Newtonsoft.Json;
using System.Collections.Specialized;

namespace AtgConnect.REST
{
    /// <summary>
    /// Every handler resolves its terminal afresh on each request through the inherited AlohaEnts,
    /// so this class keeps no per-terminal state between calls.
    /// </summary>
    public class TerminalOpsServerHandler : AtgConnectServerHandlerBase
    {
        /// <summary>
        /// Passes the producer factory, handler id and entity registry straight to the base; this
        /// class adds no fields of its own.
        /// </summary>
        public TerminalOpsServerHandler(HttpProducerFactoryBase clientFactory, string handlerId, IAlohaEntities alohaEntities)
            : base(clientFactory, handlerId, alohaEntities)
        {
        }

        /// <summary>
        /// Returns a constant, so every instance of this handler reports the same prefix whatever
        /// handlerId it was built with.
        /// </summary>
        public override string UriPrefix
        {
            get { return "ATGConnect/TerminalOps"; }
        }

        /// <summary>
        /// The group (.+?) is lazy but may still include slashes. For "/t1/Data" it captures "t1";
        /// for "/a/b/Data" it widens until "/Data" ends the path, capturing "a/b". The uuid
        /// parameter is the handle looked up below.
        /// </summary>
        [RESTHandler("^/(.+?)/Data$")]
        public Terminal Data(string uuid)
        {
            // The as-cast yields null instead of throwing InvalidCastException when the handle
            // resolves to an ops object that is not an ITerminalOps, such as a table's.
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            // The Terminal value is the whole response; no AtgResult status wraps it.
            return ts.Data;
        }

        [RESTHandler("^/(.+?)/Id$")]
        public int Id(string uuid)
        {
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            return ts.Id;
        }

        /// <summary>
        /// Answers with the logged-in employee's UUID string rather than the employee object, so
        /// the value can serve as a handle in later requests.
        /// </summary>
        [RESTHandler("^/(.+?)/CurrentLoggedInEmployee$")]
        public string CurrentLoggedInEmployee(string uuid)
        {

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            // With nobody logged in, the handler returns null without touching UUID.
            if (ts.CurrentLoggedInEmployee != null)
            {
                return ts.CurrentLoggedInEmployee.UUID;
            }

            return null;

        }

        /// <summary>
        /// POST with a JSON body. The third attribute argument, true, appears only on LogIn,
        /// LogInPassword and LogInReturning; its effect is defined by RESTHandlerAttribute.
        /// </summary>
        [RESTHandler("^/(.+?)/LogIn$", RESTHandlerAttribute.MethodType.POST, true)]
        public AtgResult LogIn(JObject parameters, string uuid)
        {

            // Value<int>() converts the JSON token, so a body of {"manualEmployeeNumber": 105}
            // yields 105. The body is read before the terminal lookup, so a bad body fails before
            // any terminal call.
            int manualEmployeeNumber = parameters["manualEmployeeNumber"].Value<int>();

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            // This overload exposes no employee handle; callers that need one use LogInReturning,
            // which sends the same body.
            return ts.LogIn(manualEmployeeNumber);

        }

        [RESTHandler("^/(.+?)/LogInPassword$", RESTHandlerAttribute.MethodType.POST, true)]
        public AtgResult LogInPassword(JObject parameters, string uuid)
        {



            // The password string is passed on as received, with no trimming or checks here.
            string manualEmployeePassword = parameters["manualEmployeePassword"].Value<string>();

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            return ts.LogInPassword(manualEmployeePassword);

        }

        /// <summary>
        /// Same flow as LogInPassword, with the card data under "magcardPassword"; unlike the
        /// password route, this attribute has no third argument.
        /// </summary>
        [RESTHandler("^/(.+?)/LogInMagcard$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult LogInMagcard(JObject parameters, string uuid)
        {
            string magcardPassword = parameters["magcardPassword"].Value<string>();

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            return ts.LogInMagcard(magcardPassword);

        }

        /// <summary>
        /// Uses the out overload of LogIn so one reply carries both status and employee handle, for
        /// example {"AtgResult": {...}, "emp": "e-42"}.
        /// </summary>
        [RESTHandler("^/(.+?)/LogInReturning$", RESTHandlerAttribute.MethodType.POST, true)]
        public JObject LogInReturning(JObject parameters, string uuid)
        {
            int manualEmployeeNumber = parameters["manualEmployeeNumber"].Value<int>();
            IEmployeeOps employeeOps = null;

            ITerminalOps TerminalOps = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();
            // employeeOps is only set by the LogIn call inside FromObject, so this line has to run
            // before the "emp" line that reads it.
            returnObj["AtgResult"] = JToken.FromObject(TerminalOps.LogIn(manualEmployeeNumber, out employeeOps));
            // A null employeeOps becomes a JSON null through the string-to-JToken conversion, so
            // the "emp" key is present on every reply, with no value when no ops was produced.
            returnObj["emp"] = employeeOps == null ? null : employeeOps.UUID;

            return returnObj;

        }

        /// <summary>
        /// Password counterpart of LogInReturning with identical response keys; its attribute has
        /// no third argument, unlike LogInReturning.
        /// </summary>
        [RESTHandler("^/(.+?)/LogInPasswordReturning$", RESTHandlerAttribute.MethodType.POST)]
        public JObject LogInPasswordReturning(JObject parameters, string uuid)
        {
            string manualEmployeePassword = parameters["manualEmployeePassword"].Value<string>();
            IEmployeeOps employeeOps = null;

            ITerminalOps TerminalOps = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(TerminalOps.LogInPassword(manualEmployeePassword, out employeeOps));
            // Same null rule as LogInReturning: "emp" is a UUID string or a JSON null.
            returnObj["emp"] = employeeOps == null ? null : employeeOps.UUID;

            return returnObj;

        }

        /// <summary>
        /// Magcard counterpart of the returning logins, producing the same {"AtgResult", "emp"}
        /// shape.
        /// </summary>
        [RESTHandler("^/(.+?)/LogInMagcardReturning$", RESTHandlerAttribute.MethodType.POST)]
        public JObject LogInMagcardReturning(JObject parameters, string uuid)
        {
            string magcardPassword = parameters["magcardPassword"].Value<string>();
            IEmployeeOps employeeOps = null;

            ITerminalOps TerminalOps = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();
            returnObj["AtgResult"] = JToken.FromObject(TerminalOps.LogInMagcard(magcardPassword, out employeeOps));
            returnObj["emp"] = employeeOps == null ? null : employeeOps.UUID;

            return returnObj;
        }



        /// <summary>
        /// Takes no body parameters; the terminal handle from the path is the only input.
        /// </summary>
        [RESTHandler("^/(.+?)/LogOut$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult LogOut(string uuid)
        {
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            return ts.LogOut();

        }

        /// <summary>
        /// Deserializes an employee definition, asks the terminal for its ops and returns that ops'
        /// UUID under "emp". CloseEmployeeOps later expects this same string under the body key
        /// "employeeOps".
        /// </summary>
        [RESTHandler("^/(.+?)/GetEmployeeOps$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetEmployeeOps(JObject parameters, string uuid)
        {

            // Value<JToken>() returns the token itself, so ToObject maps the "empDef" JSON
            // properties onto Employee. Under Json.NET defaults, properties Employee lacks are
            // ignored.
            Employee empDef = parameters["empDef"].Value<JToken>().ToObject<Employee>();
            IEmployeeOps employeeOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();
            returnObj["AtgResult"] = JToken.FromObject(ts.GetEmployeeOps(empDef, out employeeOps));
            returnObj["emp"] = employeeOps == null ? null : employeeOps.UUID;

            return returnObj;
        }

        [RESTHandler("^/(.+?)/CloseEmployeeOps$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult CloseEmployeeOps(JObject parameters, string uuid)
        {

            // The employee handle comes from the body key "employeeOps"; the path supplies only
            // the terminal.
            string empOpsUUID = parameters["employeeOps"].Value<string>();
            // Resolved before the terminal with the same as-cast rule: a handle of another ops
            // kind gives null.
            IEmployeeOps employeeOps = AlohaEnts.FindOps(empOpsUUID) as IEmployeeOps;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.CloseEmployeeOps(employeeOps);

        }

        /// <summary>
        /// Unlike the login routes, the reply's "emp" holds the serialized Employee object itself,
        /// not a UUID string.
        /// </summary>
        [RESTHandler("^/(.+?)/GetEmployeePassword$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetEmployeePassword(JObject parameters, string uuid)
        {
            string manualEmployeePassword = parameters["manualEmployeePassword"].Value<string>();
            Employee emp;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            // The status is kept in atgRes so it can be serialized after emp has been written by
            // the same call.
            AtgResult atgRes = ts.GetEmployeePassword(manualEmployeePassword, out emp);

            JObject returnObj = new JObject();
            returnObj["AtgResult"] = JToken.FromObject(atgRes);
            returnObj["emp"] = JToken.FromObject(emp);

            return returnObj;
        }

        /// <summary>
        /// Magcard variant of GetEmployeePassword, with the card data under "magcardPassword" and
        /// the same {"AtgResult", "emp"} reply.
        /// </summary>
        [RESTHandler("^/(.+?)/GetEmployeeMagcard$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetEmployeeMagcard(JObject parameters, string uuid)
        {
            string magcardPassword = parameters["magcardPassword"].Value<string>();
            Employee emp;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            AtgResult atgRes = ts.GetEmployeeMagcard(magcardPassword, out emp);

            JObject returnObj = new JObject();
            returnObj["AtgResult"] = JToken.FromObject(atgRes);
            returnObj["emp"] = JToken.FromObject(emp);

            return returnObj;
        }

        /// <summary>
        /// In "Employees?" the ? makes the final s optional rather than matching a literal question
        /// mark, and .+ needs at least one more character. So "/t1/GetClockedInEmployees?x=1"
        /// matches, and so does "/t1/GetClockedInEmployees", whose s is taken by .+.
        /// </summary>
        [RESTHandler("^/(.+?)/GetClockedInEmployees?.+$")]
        public IList<Employee> GetClockedInEmployees(NameValueCollection parameters, string uuid)
        {
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            // Returns Employee values directly rather than UUID handles.
            return ts.GetClockedInEmployees();
        }

        [RESTHandler("^/(.+?)/ResetTerminal$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult ResetTerminal(JObject parameters, string uuid)
        {

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            return ts.ResetTerminal();
        }

        /// <summary>
        /// Creates a table from the deserialized TableDefinition and guest count. The reply carries
        /// the status and the new ops' UUID under "tableOps", the key that CloseTable, EndGetTable
        /// and CloseTableOps read back.
        /// </summary>
        [RESTHandler("^/(.+?)/AddTable$", RESTHandlerAttribute.MethodType.POST)]
        public JObject AddTable(JObject parameters, string uuid)
        {
            TableDefinition table = parameters["table"].Value<JToken>().ToObject<TableDefinition>();
            // numGuests is passed as given: a body value of 4 reaches AddTable as 4, with no range
            // check in this handler.
            int numGuests = parameters["numGuests"].Value<int>();
            ITableOps tableOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.AddTable(table, numGuests, out tableOps));
            // UUID is read from the out value AddTable set on the line above, so this line depends
            // on that call having run first.
            returnObj["tableOps"] = tableOps.UUID;


            return returnObj;

        }

        /// <summary>
        /// Same as AddTable, with an added "tableDescription" string that selects the four-argument
        /// AddTable overload.
        /// </summary>
        [RESTHandler("^/(.+?)/AddTableDesc$", RESTHandlerAttribute.MethodType.POST)]
        public JObject AddTableDesc(JObject parameters, string uuid)
        {
            TableDefinition table = parameters["table"].Value<JToken>().ToObject<TableDefinition>();
            string tableDescription = parameters["tableDescription"].Value<string>();
            int numGuests = parameters["numGuests"].Value<int>();
            ITableOps tableOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.AddTable(table, tableDescription, numGuests, out tableOps));
            returnObj["tableOps"] = tableOps.UUID;


            return returnObj;

        }

        /// <summary>
        /// The terminal comes from the path and the table from the body's "tableOps" key, which
        /// holds a UUID returned by an Add or Get route.
        /// </summary>
        [RESTHandler("^/(.+?)/CloseTable$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult CloseTable(JObject parameters, string uuid)
        {


            string tblOpsUUID = parameters["tableOps"].Value<string>();

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            ITableOps to = AlohaEnts.FindOps(tblOpsUUID) as ITableOps;

            return ts.CloseTable(to);

        }

        /// <summary>
        /// Opens a tab by name. Its out value is an ITableOps, so tabs and tables share the same
        /// "tableOps" handle key.
        /// </summary>
        [RESTHandler("^/(.+?)/AddTab$", RESTHandlerAttribute.MethodType.POST)]
        public JObject AddTab(JObject parameters, string uuid)
        {
            string tabName = parameters["tabName"].Value<string>();
            ITableOps tableOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.AddTab(tabName, out tableOps));
            returnObj["tableOps"] = tableOps.UUID;

            return returnObj;

        }

        /// <summary>
        /// Guest-count overload of AddTab, reading "tabName" and "numGuests" from the body.
        /// </summary>
        [RESTHandler("^/(.+?)/AddTabGuests$", RESTHandlerAttribute.MethodType.POST)]
        public JObject AddTabGuests(JObject parameters, string uuid)
        {
            string tabName = parameters["tabName"].Value<string>();
            int numGuests = parameters["numGuests"].Value<int>();
            ITableOps tableOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.AddTab(tabName, numGuests, out tableOps));
            returnObj["tableOps"] = tableOps.UUID;

            return returnObj;

        }

        /// <summary>
        /// Calls GetTab instead of AddTab, returning the same {"AtgResult", "tableOps"} shape.
        /// </summary>
        [RESTHandler("^/(.+?)/GetTab$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetTab(JObject parameters, string uuid)
        {
            string tabName = parameters["tabName"].Value<string>();
            ITableOps tableOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetTab(tabName, out tableOps));
            returnObj["tableOps"] = tableOps.UUID;

            return returnObj;
        }

        /// <summary>
        /// Reads the tab handle from "tableOps", the key AddTab, AddTabGuests and GetTab return it
        /// under.
        /// </summary>
        [RESTHandler("^/(.+?)/CloseTab$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult CloseTab(JObject parameters, string uuid)
        {


            string tableOpsUUID = parameters["tableOps"].Value<string>();
            ITableOps tableOps = AlohaEnts.FindOps(tableOpsUUID) as ITableOps;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.CloseTab(tableOps);

        }

        /// <summary>
        /// Mirrors AddTable but calls AddTableLocked; request and response keys are identical, so a
        /// client switches only the route name.
        /// </summary>
        [RESTHandler("^/(.+?)/AddTableLocked$", RESTHandlerAttribute.MethodType.POST)]
        public JObject AddTableLocked(JObject parameters, string uuid)
        {
            TableDefinition table = parameters["table"].Value<JToken>().ToObject<TableDefinition>();
            int numGuests = parameters["numGuests"].Value<int>();
            ITableOps tableOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.AddTableLocked(table, numGuests, out tableOps));
            returnObj["tableOps"] = tableOps.UUID;


            return returnObj;

        }

        /// <summary>
        /// Locked counterpart of AddTableDesc, using the four-argument AddTableLocked overload.
        /// </summary>
        [RESTHandler("^/(.+?)/AddTableLockedDesc$", RESTHandlerAttribute.MethodType.POST)]
        public JObject AddTableLockedDesc(JObject parameters, string uuid)
        {
            TableDefinition table = parameters["table"].Value<JToken>().ToObject<TableDefinition>();
            string tableDescription = parameters["tableDescription"].Value<string>();
            int numGuests = parameters["numGuests"].Value<int>();
            ITableOps tableOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.AddTableLocked(table, tableDescription, numGuests, out tableOps));
            returnObj["tableOps"] = tableOps.UUID;


            return returnObj;

        }

        /// <summary>
        /// Locked counterpart of AddTab, with the same "tabName" body key and "tableOps" reply.
        /// </summary>
        [RESTHandler("^/(.+?)/AddTabLocked$", RESTHandlerAttribute.MethodType.POST)]
        public JObject AddTabLocked(JObject parameters, string uuid)
        {
            string tabName = parameters["tabName"].Value<string>();
            ITableOps tableOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.AddTabLocked(tabName, out tableOps));
            returnObj["tableOps"] = tableOps.UUID;

            return returnObj;

        }

        /// <summary>
        /// Locked counterpart of AddTabGuests.
        /// </summary>
        [RESTHandler("^/(.+?)/AddTabLockedGuests$", RESTHandlerAttribute.MethodType.POST)]
        public JObject AddTabLockedGuests(JObject parameters, string uuid)
        {
            string tabName = parameters["tabName"].Value<string>();
            int numGuests = parameters["numGuests"].Value<int>();
            ITableOps tableOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.AddTabLocked(tabName, numGuests, out tableOps));
            returnObj["tableOps"] = tableOps.UUID;

            return returnObj;

        }

        /// <summary>
        /// Starts a Begin/End sequence by table number and name. The returned "tableOps" handle is
        /// what EndGetTable expects in its body, so a client calls Begin first and End with that
        /// handle afterwards.
        /// </summary>
        [RESTHandler("^/(.+?)/BeginGetTable$", RESTHandlerAttribute.MethodType.POST)]
        public JObject BeginGetTable(JObject parameters, string uuid)
        {
            int tableNum = parameters["tableNum"].Value<int>();
            string tableName = parameters["tableName"].Value<string>();
            ITableOps tableOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            JObject returnObj = new JObject();

            // Uses the three-argument BeginGetTable overload; BeginGetTableId below uses the
            // two-argument one.
            returnObj["AtgResult"] = JToken.FromObject(ts.BeginGetTable(tableNum, tableName, out tableOps));
            returnObj["tableOps"] = tableOps.UUID;

            return returnObj;
        }

        /// <summary>
        /// Id-based entry to the same pair; the body key is "tableId" instead of "tableNum" and
        /// "tableName".
        /// </summary>
        [RESTHandler("^/(.+?)/BeginGetTableId$", RESTHandlerAttribute.MethodType.POST)]
        public JObject BeginGetTableId(JObject parameters, string uuid)
        {
            int tableId = parameters["tableId"].Value<int>();
            ITableOps tableOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.BeginGetTable(tableId, out tableOps));
            returnObj["tableOps"] = tableOps.UUID;

            return returnObj;
        }

        /// <summary>
        /// Accepts the handle returned by either Begin route under "tableOps" and passes the
        /// resolved ITableOps to EndGetTable.
        /// </summary>
        [RESTHandler("^/(.+?)/EndGetTable$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult EndGetTable(JObject parameters, string uuid)
        {
            string tblOpsUUID = parameters["tableOps"].Value<string>();

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            ITableOps to = AlohaEnts.FindOps(tblOpsUUID) as ITableOps;

            return ts.EndGetTable(to);

        }

        /// <summary>
        /// Check counterpart of BeginGetTable. The reply's "checkOps" string is the value
        /// EndGetCheck reads from its body.
        /// </summary>
        [RESTHandler("^/(.+?)/BeginGetCheck$", RESTHandlerAttribute.MethodType.POST)]
        public JObject BeginGetCheck(JObject parameters, string uuid)
        {
            int checkId = parameters["checkId"].Value<int>();
            ICheckOps chkOps = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.BeginGetCheck(checkId, out chkOps));
            returnObj["checkOps"] = chkOps.UUID;

            return returnObj;
        }

        /// <summary>
        /// Resolves the handle returned by BeginGetCheck from the body key "checkOps".
        /// </summary>
        [RESTHandler("^/(.+?)/EndGetCheck$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult EndGetCheck(JObject parameters, string uuid)
        {
            string chkOpsUUID = parameters["checkOps"].Value<string>();

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            ICheckOps chkOps = AlohaEnts.FindOps(chkOpsUUID) as ICheckOps;

            return ts.EndGetCheck(chkOps);

        }

        /// <summary>
        /// Same optional-letter pattern as GetClockedInEmployees, so "/t1/GetAllOpenTables?x=1"
        /// matches. The reply is the string list GetOpsUUIDList builds from the open ITableOps
        /// collection, not table data.
        /// </summary>
        [RESTHandler("^/(.+?)/GetAllOpenTables?.+$")]
        public IList<string> GetAllOpenTables(NameValueCollection parameters, string uuid)
        {
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return GetOpsUUIDList<ITableOps>(ts.GetAllOpenTables());
        }

        /// <summary>
        /// Closed-table counterpart of GetAllOpenTables, returning strings built the same way.
        /// </summary>
        [RESTHandler("^/(.+?)/GetAllClosedTables?.+$")]
        public IList<string> GetAllClosedTables(NameValueCollection parameters, string uuid)
        {
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return GetOpsUUIDList<ITableOps>(ts.GetAllClosedTables());
        }

        /// <summary>
        /// Single-handle form; CloseTableOpsList below passes a list to the overload instead.
        /// </summary>
        [RESTHandler("^/(.+?)/CloseTableOps$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult CloseTableOps(JObject parameters, string uuid)
        {
            string tblOpsUUID = parameters["tableOps"].Value<string>();

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            ITableOps to = AlohaEnts.FindOps(tblOpsUUID) as ITableOps;

            return ts.CloseTableOps(to);

        }

        /// <summary>
        /// The body carries "tables" as a JSON array of handle strings, for example ["a","b"]. Each
        /// is resolved in order, so the list passed on keeps the request's order and length, with a
        /// null entry for any handle whose ops is not an ITableOps.
        /// </summary>
        [RESTHandler("^/(.+?)/CloseTableOpsList$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult CloseTableOpsList(JObject parameters, string uuid)
        {
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            // An empty array yields an empty list, and the list overload is then called with no
            // tables.
            List<string> tblOpsUUID = parameters["tables"].ToObject<List<string>>();
            List<ITableOps> tableOpsArr = new List<ITableOps>();

            foreach(string tableOpsString in tblOpsUUID)
            {
                tableOpsArr.Add(AlohaEnts.FindOps(tableOpsString) as ITableOps);
            }

            return ts.CloseTableOps(tableOpsArr);
        }


        /// <summary>
        /// Returns check handles built by GetOpsUUIDList&lt;ICheckOps&gt;; these strings fit the
        /// "checkOps" body key of CloseCheckOps and EndGetCheck.
        /// </summary>
        [RESTHandler("^/(.+?)/GetAllChecks?.+$")]
        public IList<string> GetAllChecks(NameValueCollection parameters, string uuid)
        {
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return GetOpsUUIDList<ICheckOps>(ts.GetAllChecks());
        }



        /// <summary>
        /// Returns queue handles built by GetOpsUUIDList&lt;IQueueOps&gt;, usable in the "queues"
        /// array of CloseQueueOpsList.
        /// </summary>
        [RESTHandler("^/(.+?)/GetAllQueues?.+$")]
        public IList<string> GetAllQueues(NameValueCollection parameters, string uuid)
        {
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return GetOpsUUIDList<IQueueOps>(ts.GetAllQueues());
        }

        /// <summary>
        /// Looks up a queue by numeric id. The reply key is "queue", while CloseQueueOps reads the
        /// same string from "queueOps", so clients move the value between keys.
        /// </summary>
        [RESTHandler("^/(.+?)/GetQueue$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetQueue(JObject parameters, string uuid)
        {
            int queueId = parameters["queueId"].Value<int>();
            IQueueOps queueOps;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetQueue(queueId, out queueOps));
            returnObj["queue"] = queueOps.UUID;

            return returnObj;
        }

        [RESTHandler("^/(.+?)/CloseQueueOps$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult CloseQueueOps(JObject parameters, string uuid)
        {
            // The queue handle comes from the body's "queueOps" key, not from the path.
            string queueOpsUUID = parameters["queueOps"].Value<string>();
            IQueueOps queueOps = AlohaEnts.FindOps(queueOpsUUID) as IQueueOps;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.CloseQueueOps(queueOps);

        }

        /// <summary>
        /// List form of CloseQueueOps. "queues" is resolved element by element in request order,
        /// with a null entry for any handle that is not an IQueueOps.
        /// </summary>
        [RESTHandler("^/(.+?)/CloseQueueOpsList$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult CloseQueueOpsList(JObject parameters, string uuid)
        {
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;
            List<string> queueOpsUUID = parameters["queues"].ToObject<List<string>>();
            List<IQueueOps> queueOpsArr = new List<IQueueOps>();

            foreach (string queueOpsString in queueOpsUUID)
            {
                queueOpsArr.Add(AlohaEnts.FindOps(queueOpsString) as IQueueOps);
            }

            return ts.CloseQueueOps(queueOpsArr);
        }

        /// <summary>
        /// Returns the Payment as a serialized object under "payment" rather than as a handle.
        /// </summary>
        [RESTHandler("^/(.+?)/GetPayment$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetPayment(JObject parameters, string uuid)
        {
            int paymentId = parameters["paymentId"].Value<int>();
            Payment payment;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetPayment(paymentId, out payment));
            returnObj["payment"] = JToken.FromObject(payment);

            return returnObj;
        }

        /// <summary>
        /// Reads the card data and a JSON boolean "isSwipe". The out string is returned verbatim
        /// under "xmlValue", with no parsing in this handler.
        /// </summary>
        [RESTHandler("^/(.+?)/QueryGiftCardBalance$", RESTHandlerAttribute.MethodType.POST)]
        public JObject QueryGiftCardBalance(JObject parameters, string uuid)
        {
            string giftCardData = parameters["giftCardData"].Value<string>();
            bool isSwipe = parameters["isSwipe"].Value<bool>();

            string xmlValue;
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.QueryGiftCardBalance(giftCardData, isSwipe, out xmlValue));
            returnObj["xmlValue"] = xmlValue;

            return returnObj;
        }

        /// <summary>
        /// Two out values come back side by side: the string under "result" and the int under
        /// "status".
        /// </summary>
        [RESTHandler("^/(.+?)/GetGiftCardActivationStatus$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetGiftCardActivationStatus(JObject parameters, string uuid)
        {
            int giftCardId = parameters["giftCardId"].Value<int>();
            string result;
            int status;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetGiftCardActivationStatus(giftCardId, out result, out status));
            returnObj["result"] = result;
            returnObj["status"] = status;

            return returnObj;
        }

        /// <summary>
        /// Needs no body values; the terminal's out message is returned under "errorMsg".
        /// </summary>
        [RESTHandler("^/(.+?)/GetExtendedEFreqError$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetExtendedEFreqError(JObject parameters, string uuid)
        {
            string errorMsg;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetExtendedEFreqError(out errorMsg));
            returnObj["errorMsg"] = errorMsg;

            return returnObj;
        }

        /// <summary>
        /// The body key is "AccountID" with capital letters; the out string is returned under
        /// "xmlResponse" unchanged.
        /// </summary>
        [RESTHandler("^/(.+?)/PMSInquiry$", RESTHandlerAttribute.MethodType.POST)]
        public JObject PMSInquiry(JObject parameters, string uuid)
        {
            string AccountID = parameters["AccountID"].Value<string>();

            string xmlResponse;
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.PMSInquiry(AccountID, out xmlResponse));
            returnObj["xmlResponse"] = xmlResponse;

            return returnObj;
        }

        /// <summary>
        /// GET route using the optional-letter pattern; the check id comes from the query
        /// collection instead of a JSON body.
        /// </summary>
        [RESTHandler("^/(.+?)/GetCheckEntries?.+$")]
        public IList<Entry> GetCheckEntries(NameValueCollection parameters, string uuid)
        {
            // NameValueCollection returns null for a missing key, and int.Parse then throws
            // ArgumentNullException. "12" parses to 12, while "12.5" throws FormatException.
            int checkId = int.Parse(parameters["checkId"]);
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.GetCheckEntries(checkId);
        }

        /// <summary>
        /// The outs are renamed on the way out: taxedTotal goes to "tax", nonTaxedTotal to
        /// "subtotal" and checkTotal to "total". A taxedTotal of 1.5 is therefore read by clients
        /// as "tax": 1.5.
        /// </summary>
        [RESTHandler("^/(.+?)/GetCheckTotals$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetCheckTotals(JObject parameters, string uuid)
        {
            int checkId = parameters["checkId"].Value<int>();
            double taxedTotal, nonTaxedTotal, checkTotal;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetCheckTotals(checkId, out taxedTotal, out nonTaxedTotal, out checkTotal));
            returnObj["tax"] = taxedTotal;
            returnObj["subtotal"] = nonTaxedTotal;
            returnObj["total"] = checkTotal;

            return returnObj;
        }

        /// <summary>
        /// The balance double is returned under "balance" next to the status.
        /// </summary>
        [RESTHandler("^/(.+?)/GetCheckBalance$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetCheckBalance(JObject parameters, string uuid)
        {
            int checkId = parameters["checkId"].Value<int>();
            double balance;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetCheckBalance(checkId, out balance));
            returnObj["balance"] = balance;

            return returnObj;
        }

        /// <summary>
        /// GET with "checkId" parsed by int.Parse, so it has the same missing-key and format
        /// failures as GetCheckEntries.
        /// </summary>
        [RESTHandler("^/(.+?)/GetCheckPromotions?.+$")]
        public IList<CheckPromotion> GetCheckPromotions(NameValueCollection parameters, string uuid)
        {
            int checkId = int.Parse(parameters["checkId"]);
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.GetCheckPromotions(checkId);
        }

        /// <summary>
        /// Returns the recalled check as a "checkOps" handle, the key CloseCheckOps reads.
        /// </summary>
        [RESTHandler("^/(.+?)/RecallOrder$", RESTHandlerAttribute.MethodType.POST)]
        public JObject RecallOrder(JObject parameters, string uuid)
        {
            int checkId = parameters["checkId"].Value<int>();
            ICheckOps checkOps;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.RecallOrder(checkId, out checkOps));
            returnObj["checkOps"] = checkOps.UUID;

            return returnObj;
        }

        /// <summary>
        /// Adds "managerPassword" to the RecallOrder body and replies with the same "checkOps"
        /// handle.
        /// </summary>
        [RESTHandler("^/(.+?)/RecallOrderMgrPassword$", RESTHandlerAttribute.MethodType.POST)]
        public JObject RecallOrderMgrPassword(JObject parameters, string uuid)
        {
            int checkId = parameters["checkId"].Value<int>();
            string managerPassword = parameters["managerPassword"].Value<string>();
            ICheckOps checkOps;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.RecallOrderMgrPassword(checkId, managerPassword, out checkOps));
            returnObj["checkOps"] = checkOps.UUID;

            return returnObj;
        }

        /// <summary>
        /// Magcard form of the manager recall; note the body key's capitalization,
        /// "managerMagCard".
        /// </summary>
        [RESTHandler("^/(.+?)/RecallOrderMgrMagcard$", RESTHandlerAttribute.MethodType.POST)]
        public JObject RecallOrderMgrMagcard(JObject parameters, string uuid)
        {
            int checkId = parameters["checkId"].Value<int>();
            string managerMagCard = parameters["managerMagCard"].Value<string>();
            ICheckOps checkOps;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.RecallOrderMgrMagcard(checkId, managerMagCard, out checkOps));
            returnObj["checkOps"] = checkOps.UUID;

            return returnObj;
        }

        /// <summary>
        /// Returns an ops handle for an existing check by id, with the same reply shape as
        /// RecallOrder.
        /// </summary>
        [RESTHandler("^/(.+?)/GetCheckOps$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetCheckOps(JObject parameters, string uuid)
        {
            int checkId = parameters["checkId"].Value<int>();
            ICheckOps checkOps;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetCheckOps(checkId, out checkOps));
            returnObj["checkOps"] = checkOps.UUID;

            return returnObj;
        }

        /// <summary>
        /// Resolves the check handle from "checkOps" before the terminal, then hands both to
        /// CloseCheckOps.
        /// </summary>
        [RESTHandler("^/(.+?)/CloseCheckOps$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult CloseCheckOps(JObject parameters, string uuid)
        {
            string checkOpsUUID = parameters["checkOps"].Value<string>();
            ICheckOps checkOps = AlohaEnts.FindOps(checkOpsUUID) as ICheckOps;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.CloseCheckOps(checkOps);

        }

        /// <summary>
        /// Passes the "xmlString" body value through unchanged; no content checks happen in this
        /// handler.
        /// </summary>
        [RESTHandler("^/(.+?)/PrintXMLString$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult PrintXMLString(JObject parameters, string uuid)
        {
            string xmlString = parameters["xmlString"].Value<string>();

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.PrintXMLString(xmlString);

        }

        [RESTHandler("^/(.+?)/SetObjectAttribute$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult SetObjectAttribute(JObject parameters, string uuid)
        {
            // The int is cast straight to the enum. C# accepts any int here, so a value of 9999
            // passes even if no enum member has that value.
            TelteBex.COMEnums objectClassId = (TelteBex.COMEnums)parameters["objectClassId"].Value<int>();
            int objectId = parameters["objectId"].Value<int>();
            string name = parameters["name"].Value<string>();
            string value = parameters["value"].Value<string>();

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.SetObjectAttribute(objectClassId, objectId, name, value);

        }

        /// <summary>
        /// Same keys as SetObjectAttribute minus "value"; the attribute's current value comes back
        /// under "value".
        /// </summary>
        [RESTHandler("^/(.+?)/GetObjectAttribute$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetObjectAttribute(JObject parameters, string uuid)
        {
            TelteBex.COMEnums objectClassId = (TelteBex.COMEnums)parameters["objectClassId"].Value<int>();
            int objectId = parameters["objectId"].Value<int>();
            string name = parameters["name"].Value<string>();
            string value;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetObjectAttribute(objectClassId, objectId, name, out value));
            returnObj["value"] = value;

            return returnObj;
        }

        [RESTHandler("^/(.+?)/GetDrawersAssignedToEmployee$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetDrawersAssignedToEmployee(JObject parameters, string uuid)
        {
            // The "employee" object is deserialized by property name into an Employee; the drawers
            // out list is serialized under "drawers".
            Employee employee = parameters["employee"].Value<JToken>().ToObject<Employee>();
            IList<Drawer> drawers = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetDrawersAssignedToEmployee(employee, out drawers));
            returnObj["drawers"] = JToken.FromObject(drawers);

            return returnObj;
        }

        [RESTHandler("^/(.+?)/GetEmployeesAssignedToDrawer$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetEmployeesAssignedToDrawer(JObject parameters, string uuid)
        {
            // Reverse lookup of GetDrawersAssignedToEmployee: a Drawer is read from "drawer" and
            // the employee list comes back under "employees".
            Drawer drawer = parameters["drawer"].Value<JToken>().ToObject<Drawer>();
            IList<Employee> employees = null;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetEmployeesAssignedToDrawer(drawer, out employees));
            returnObj["employees"] = JToken.FromObject(employees);

            return returnObj;
        }

        [RESTHandler("^/(.+?)/BeginManagerConfirmationDialogForFunction$", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult BeginManagerConfirmationDialogForFunction(JObject parameters, string uuid)
        {
            string message = parameters["message"].Value<string>();
            // The "function" number is cast to ManagerFunctionTypes with the same any-int rule as
            // objectClassId in SetObjectAttribute.
            TelteBex.ManagerFunctionTypes function = (TelteBex.ManagerFunctionTypes)parameters["function"].Value<int>();
            IManagerConfirmationDialogCallback callback = parameters["callback"].Value<IManagerConfirmationDialogCallback>();

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.BeginManagerConfirmationDialogForFunction(message, function, callback);
        }

        [RESTHandler("^/(.+?)/GetMagCardRequirement$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetMagCardRequirement(JObject parameters, string uuid)
        {
            // The only output is this bool, returned under "magCardRequirementState"; no body
            // values are read.
            bool magCardRequirementState;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetMagCardRequirement(out magCardRequirementState));
            returnObj["magCardRequirementState"] = magCardRequirementState;


            return returnObj;
        }

        /// <summary>
        /// In "FindTable?" the ? makes the final e optional, and .+ needs one more character, so
        /// "/t1/FindTable?tableId=7" matches and looks up table 7. The table's UUID is the whole
        /// response, with no AtgResult.
        /// </summary>
        [RESTHandler("^/(.+?)/FindTable?.+$")]
        public string FindTable(NameValueCollection parameters, string uuid)
        {
            int tableId = int.Parse(parameters["tableId"]);
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.FindTable(tableId).UUID;
        }

        /// <summary>
        /// Same as FindTable but calls FindOpenTable. "/t1/FindOpenTable?..." cannot match the
        /// FindTable pattern, because that pattern needs "/FindTabl" directly after a slash.
        /// </summary>
        [RESTHandler("^/(.+?)/FindOpenTable?.+$")]
        public string FindOpenTable(NameValueCollection parameters, string uuid)
        {
            int tableId = int.Parse(parameters["tableId"]);
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.FindOpenTable(tableId).UUID;
        }

        [RESTHandler("^/(.+?)/IsTableOpen$", RESTHandlerAttribute.MethodType.POST)]
        public JObject IsTableOpen(JObject parameters, string uuid)
        {
            // tableDef is deserialized from "tableDef"; the bool out is returned under "result".
            TableDefinition tableDef = parameters["tableDef"].Value<JToken>().ToObject<TableDefinition>();
            bool result;
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.IsTableOpen(tableDef, out result));
            returnObj["result"] = result;

            return returnObj;
        }

        /// <summary>
        /// Returns a JObject holding only "AtgResult", keeping the JSON-object reply shape even
        /// without an out value.
        /// </summary>
        [RESTHandler("^/(.+?)/ChangeCurrentlySelectedSeat$", RESTHandlerAttribute.MethodType.POST)]
        public JObject ChangeCurrentlySelectedSeat(JObject parameters, string uuid)
        {
            int seatIndex = parameters["seatIndex"].Value<int>();

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();
            returnObj["AtgResult"] = JToken.FromObject(ts.ChangeCurrentlySelectedSeat(seatIndex));

            return returnObj;
        }

        /// <summary>
        /// This pattern lacks the $ anchor, so any path that starts with "/t1/ResetLogoutTimer"
        /// matches, including one with a suffix.
        /// </summary>
        [RESTHandler("^/(.+?)/ResetLogoutTimer", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult ResetLogoutTimer(string uuid)
        {
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.ResetLogoutTimer();
        }

        /// <summary>
        /// GET with no query parameters; returns CombinedTableGroup values directly.
        /// </summary>
        [RESTHandler("^/(.+?)/CombinedTableGroups$")]
        public IList<CombinedTableGroup> CombinedTableGroups(string uuid)
        {
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.CombinedTableGroups();
        }

        /// <summary>
        /// Also unanchored at the end, like ResetLogoutTimer; the template name is passed as
        /// received.
        /// </summary>
        [RESTHandler("^/(.+?)/PrintCustomReport", RESTHandlerAttribute.MethodType.POST)]
        public AtgResult PrintCustomReport(JObject parameters, string uuid)
        {
            string templateName = parameters["templateName"].Value<string>();

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            return ts.PrintCustomReport(templateName);
        }

        [RESTHandler("^/(.+?)/GetTenderSurcharge$", RESTHandlerAttribute.MethodType.POST)]
        public JObject GetTenderSurcharge(JObject parameters, string uuid)
        {
            int tenderId = parameters["tenderId"].Value<int>();
            // Value<double>() accepts a JSON number such as 20 or 20.5; the computed surcharge
            // comes back under "surcharge".
            double amount = parameters["amount"].Value<double>();
            double surcharge;

            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            JObject returnObj = new JObject();

            returnObj["AtgResult"] = JToken.FromObject(ts.GetTenderSurcharge(tenderId, amount, out surcharge));
            returnObj["surcharge"] = surcharge;

            return returnObj;
        }

        /// <summary>
        /// No $ and no query part in the pattern, so
        /// "/t1/GetOpenTablesBySearchString?nameOrNumber=5&amp;isPartialSearch=true&amp;includeTabs=false&amp;includeTables=true"
        /// matches by prefix.
        /// </summary>
        [RESTHandler("^/(.+?)/GetOpenTablesBySearchString")]
        public IList<string> GetOpenTablesBySearchString(NameValueCollection parameters, string uuid)
        {
            ITerminalOps ts = AlohaEnts.FindOps(uuid) as ITerminalOps;

            // Get returns null for a missing key, and that null is passed on as the search text.
            string nameOrNumber = parameters.Get("nameOrNumber");
            // bool.Parse ignores case, so "true" and "False" both work. "1" throws
            // FormatException, and a missing key throws ArgumentNullException before the search
            // runs.
            bool isPartialSearch = bool.Parse(parameters.Get("isPartialSearch"));
            bool includeTabs = bool.Parse(parameters.Get("includeTabs"));
            bool includeTables = bool.Parse(parameters.Get("includeTables"));

            // The matching open tables are returned as the strings GetOpsUUIDList builds, the same
            // form as GetAllOpenTables.
            return GetOpsUUIDList<ITableOps>(ts.GetOpenTablesBySearchString(nameOrNumber, isPartialSearch, includeTabs, includeTables));
        }
    }
}
