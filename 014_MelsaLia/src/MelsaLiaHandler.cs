/*
 * Answers IAlohaEntities calls by sending HTTP requests to a remote REST service and turning the
 * replies into entity objects, and also serves two inbound POST routes that pass server
 * notifications on as .NET events. Most lookups are single GetFromServer calls: either a whole
 * collection, or a Find method that sends one id as a query variable. Commands go through
 * PostToServer, whose void form requires a 204 reply and whose generic form requires a 200 reply;
 * the PostToServerZallenixResult wrappers sit on top of it and turn failures into a result object.
 * Objects the server names by uuid are built by GetOpsObject, which keeps one child client per
 * uuid in the shared Children map, so repeated lookups return the same instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using Newtonsoft.Json.Linq;

using SyveTix.Http;
using SyveTix.REST;

using AtgConnect;
using ZallenixResult = AtgConnect.AtgResult;
using AtgConnect.ErrorCodes;
using AtgConnect.UserMessages;

namespace MelsaLia
{
	/// <summary>
	/// Acts as a REST router client for outgoing calls and as a REST handler for the two
	/// notification routes. All shared state lives in the base class: the Producer that sends
	/// requests, the Children map of per-uuid child clients, and the Debout log.
	/// </summary>
	public class MelsaLiaHandler : RESTRouterHandlerClient, IAlohaEntities, SybeDorCommon.SybeDorServiceBase
	{
		#region Constructors
		
		public MelsaLiaHandler(HttpProducerFactoryBase producerFactory, String serverHanderId) :
			base(producerFactory, serverHanderId)	{}
		#endregion


		#region Helper Methods
		/// <summary>
		/// Returns the child client for a server-side object uuid, creating it on first use. Later
		/// calls with the same uuid return that same cached instance.
		/// </summary>
		protected T GetOpsObject<T>(String uuid)
			where T : ZallenixConnectOpsClientBase
		{
			// Null or empty uuids map to null rather than to a cached child. A server reply
			// without a uuid therefore gives callers a null object.
			if(String.IsNullOrEmpty(uuid)) {
				return null;
			}
			
			// The new child is built through its constructor taking (parent, uuid, Producer,
			// ServerHandlerId, Debout), so every U must expose that signature. Only the first
			// caller's type U is used for a given uuid.
			if(!Children.ContainsKey(uuid))
				Children.Add(uuid, (RESTRouterChildClient)Activator.CreateInstance(typeof(T), this, uuid, Producer, ServerHandlerId, Debout));

			// The `as` cast yields null instead of throwing when the cached child for this uuid
			// was created with a different type than T.
			return Children[uuid] as T;
		}
		
		/// <summary>
		/// Fetches a list of uuids from getURI and maps each one through GetOpsObject, keeping the
		/// server's order. For example, ["a","b"] becomes two child clients, and a second call
		/// returns the same two instances.
		/// </summary>
		protected IList<T> GetFromServerOpsList<T, U>(String getURI, IList<T> defaultValue)
			where T : class, IOpsBase
			where U : ZallenixConnectOpsClientBase
		{
			IList<String> uuidList = GetFromServer<IList<String>>(getURI, null);
			// A null list falls back to defaultValue. An empty list still produces a new empty
			// list, so callers can tell "no reply" from "no items".
			if(uuidList == null) {
				return defaultValue;
			}
			
			List<T> opsList = new List<T>();
			foreach(String uuid in uuidList) {
				// A uuid whose child is not a T, or an empty uuid, adds a null entry, so the
				// result can hold nulls.
				opsList.Add(GetOpsObject<U>(uuid) as T);
			}
			
			return opsList;
		}
		
		/// <summary>
		/// Plain-body form; the request is sent without encryption.
		/// </summary>
		protected ZallenixResult PostToServerZallenixResult(String postURI, JObject param)
		{
			return PostToServerZallenixResult(postURI, param, false);
		}

		/// <summary>
		/// Transport and deserialization failures are caught and folded into a ZallenixResult, so
		/// this overload never throws to callers.
		/// </summary>
		protected ZallenixResult PostToServerZallenixResult(String postURI, JObject param, Boolean encryptData)
		{
			ZallenixResult result = new ZallenixResult();
			try {
				result = PostToServer<ZallenixResult>(postURI, param, encryptData);
			} catch(Exception e) {
				Debout.WriteException("PostToServerZallenixResult", e, "PostToServerZallenixResult");
				// The caught exception becomes the result, so callers check result.Code instead of
				// catching.
				result = new ZallenixResult(e);
			}
			return result;
		}
		
		/// <summary>
		/// Unencrypted form of the out-value call below.
		/// </summary>
		protected ZallenixResult PostToServerZallenixResultOut<T>(String postURI, JObject param, String outParamName, out T outVal)
		{
			return PostToServerZallenixResultOut(postURI, param, false, outParamName, out outVal);
		}

		/// <summary>
		/// Posts a command and reads both a status and a typed payload from one JSON reply. outVal
		/// keeps default(T) unless the status is Success and the payload reads without error.
		/// </summary>
		protected ZallenixResult PostToServerZallenixResultOut<T>(String postURI, JObject param, Boolean encryptData, String outParamName, out T outVal)
		{
			ZallenixResult result = new ZallenixResult();
			outVal = default(T);
			
			try {
				JObject response;
				// With no param, the bodiless PostToServer<T> overload is used, so encryptData has
				// no effect in that case.
				if(param != null) {
					response = PostToServer<JObject>(postURI, param, encryptData);
				} else {
					response = PostToServer<JObject>(postURI);
				}
		
				// The reply carries the status under "AtgResult" and the payload under
				// outParamName. A missing "AtgResult" key throws here and is turned into an
				// error result by the catch below, so callers always get a result object.
				result = response["AtgResult"].ToObject<ZallenixResult>();
				
				// The payload is only read on success, so a failed command leaves outVal at
				// default(T) even when the reply carries the key.
				if(result.Code == AtgConnect.ErrorCodes.ErrorCode.Success) {
					// When outParamName is absent, val is null and the Type check throws. The
					// catch then turns the whole call into an error result, even though the status
					// said Success.
					JToken val = response[outParamName];
					
					// Objects and arrays are deserialised with ToObject. Scalars such as a string
					// uuid or a number use Value<T>. For example, {"uuid":"x1"} read as String
					// gives "x1".
					if(val.Type == JTokenType.Object) {
						outVal = val.ToObject<T>();

					} else if(val.Type == JTokenType.Array) {
						outVal = val.ToObject<T>();

					} else {
						// Value<T> converts a primitive token. If T is a complex type and the
						// token is a scalar, the conversion throws and the catch below reports it.
						outVal = val.Value<T>();
					}
				}
			} catch(Exception e) {
				Debout.WriteException("PostToServerZallenixResult<T>", e, "PostToServerZallenixResultOut");
				result = new ZallenixResult(e);
			}
			return result;
		}
		
		/// <summary>
		/// Unencrypted form of the uuid-to-child-client call below.
		/// </summary>
		protected ZallenixResult PostToServerZallenixResultOutOps<T, U>(String postURI, JObject param, String outParamName, out T outVal)
			where T : class, IOpsBase
			where U : ZallenixConnectOpsClientBase
		{
			return PostToServerZallenixResultOutOps<T, U>(postURI, param, false, outParamName, out outVal);
		}

		/// <summary>
		/// Reads a uuid string from outParamName and turns it into a cached child client. Transport
		/// and parse errors come back in the result, as with PostToServerZallenixResultOut.
		/// </summary>
		protected ZallenixResult PostToServerZallenixResultOutOps<T, U>(String postURI, JObject param, Boolean encryptData, String outParamName, out T outVal)
			where T : class, IOpsBase
			where U : ZallenixConnectOpsClientBase
		{
			outVal = null;
			String uuid;
			
			ZallenixResult result = PostToServerZallenixResultOut<String>(postURI, param, encryptData, outParamName, out uuid);
			// Even on Success, outVal can be null: an empty uuid, or a cached child of another
			// type, gives null from GetOpsObject.
			if(result.Code == AtgConnect.ErrorCodes.ErrorCode.Success) {
				outVal = GetOpsObject<U>(uuid) as T;
			}
			return result;
		}

		/// <summary>
		/// Fire-and-forget command with no body.
		/// </summary>
		protected void PostToServer(String postURI)
		{
			PostToServer(postURI, (JObject)null, false);
		}
		
		protected void PostToServer(String postURI, JObject param)
		{
			PostToServer(postURI, param, false);
		}

		/// <summary>
		/// Sends a POST whose reply must be 204 No Content. Any other status, even 200 OK, throws a
		/// RESTException with that status code.
		/// </summary>
		protected void PostToServer(String postURI, JObject param, Boolean encryptData)
		{
			HttpRequest request = null;
			
			// A null param sends a POST with no body, and encryptData is not used then.
			if(param == null) {
				request = new HttpRequest("POST", GetServerUrl(postURI));
			} else {
				request = new HttpRequest("POST", GetServerUrl(postURI), param, encryptData);
			}
			
			HttpResponse response = Producer.SendHttpRequest(request);
			if(response.StatusCode != HttpStatusCode.NoContent) {
				throw new RESTException(response.StatusCode);
			}
		}
		
		/// <summary>
		/// Bodyless POST that expects a value back.
		/// </summary>
		protected T PostToServer<T>(String postURI)
		{
			return PostToServer<T>(postURI, (JObject)null, false);
		}
		
		protected T PostToServer<T>(String postURI, JObject param)
		{
			return PostToServer<T>(postURI, param, false);
		}

		/// <summary>
		/// Sends a POST whose reply must be 200 OK, and deserialises its body into T. Any other
		/// status, including 204, throws a RESTException, so commands that return nothing must use
		/// the void overload.
		/// </summary>
		protected T PostToServer<T>(String postURI, JObject param, Boolean encryptData)
		{
			HttpRequest request = null;
			
			if(param == null) {
				request = new HttpRequest("POST", GetServerUrl(postURI));
			} else {
				request = new HttpRequest("POST", GetServerUrl(postURI), param, encryptData);
			}
			
			HttpResponse response = Producer.SendHttpRequest(request);
			if(response.StatusCode == HttpStatusCode.OK) {
				return response.GetValue<T>();
			}
			throw new RESTException(response.StatusCode);
		}
		
		#endregion
		
		#region REST Overrides
		public override String ServerUriPrefix
		{
			get { return "ATGConnect/AlohaEntities"; }
		}
		
		public override String UriPrefix
		{
			get { return "MelsaLia"; }
		}
		#endregion
	
		
		#region IAlohaEntities Members
		
		#region Events
		public event HeartBeatDel HeartBeat;
		
		
		public event ReadyStateChangedDel ReadyStateChanged;
		/// <summary>
		/// The route pattern is anchored at both ends, so only an exact "/ReadyStateChanged" POST
		/// reaches this handler.
		/// </summary>
		[RESTHandler("^/ReadyStateChanged$", RESTHandlerAttribute.MethodType.POST)]
		public HttpStatusCode ReadyStateChangedHandler(HttpRequest request)
		{
			Debout.WriteFunctionStart(TL.SUMMARY, "MelsaLiaHandler.ReadyStateChangedHandler");
			HttpStatusCode status = HttpStatusCode.BadRequest;
			
			try {
				ReadyStateChangedArgs args = request.GetValue<ReadyStateChangedArgs>();
				if(ReadyStateChanged != null) {
					ReadyStateChanged(args);
				}
				status = HttpStatusCode.NoContent;
			} catch(Exception ex) {
				Debout.WriteException("MelsaLiaHandler.ReadyStateChangedHandler", ex, "ReadyStateChangedHandler");
			} finally {
				// Runs on both paths, so the log always records the status actually sent back.
				Debout.WriteFunctionReturning(TL.SUMMARY, "MelsaLiaHandler.ReadyStateChangedHandler", status);
			}
			return status;
		}
		

		public event ConfigurationObjectChangedDel ConfigurationObjectChanged;
		/// <summary>
		/// Exact-match POST route for configuration change notifications.
		/// </summary>
		[RESTHandler("^/ConfigurationObjectChanged$", RESTHandlerAttribute.MethodType.POST)]
		public HttpStatusCode ConfigurationObjectChangedHandler(HttpRequest request)
		{
			Debout.WriteFunctionStart(TL.SUMMARY, "MelsaLiaHandler.ConfigurationObjectChangedHandler");
			HttpStatusCode status = HttpStatusCode.BadRequest;
			
			try {
				// The body is a JSON array, so one notification can carry several changes. It is
				// copied to an array because the event delegate takes an array.
				List<ConfigurationObjectChangedArgs> args = request.GetValue<List<ConfigurationObjectChangedArgs>>();
				if(ConfigurationObjectChanged != null) {
					ConfigurationObjectChanged(args.ToArray());
				}
				// Reached only after all subscribers return, so a throwing subscriber makes the
				// server see 400 instead of 204.
				status = HttpStatusCode.NoContent;
			} catch(Exception ex) {
				Debout.WriteException("MelsaLiaHandler.ConfigurationObjectChangedHandler", ex, "ConfigurationObjectChangedHandler");
			} finally {
				Debout.WriteFunctionReturning(TL.SUMMARY, "MelsaLiaHandler.ConfigurationObjectChangedHandler", status);
			}
			return status;
		}

		#endregion
		

		#region Service Helpers
		public bool IsReady
		{
			get
			{
				// Passes false as GetFromServer's default value.
				return GetFromServer<bool>("/IsReady", false);
			}
		}

		public AtgConnect.ProductInfo FenviviaInfo
		{
			get
			{
				return GetFromServer<ProductInfo>("/FenviviaInfo", null);
			}
		}
		
		public AtgConnect.ProductInfo AtgInfo
		{
			get
			{
				return GetFromServer<ProductInfo>("/AtgInfo", null);
			}
		}
		
		public bool IsTableService {
			get
			{
				// Type inference picks the bool form from the false default.
				return GetFromServer("/IsTableService", false);
			}
		}
		
		public IOpsBase FindOps(string uuid)
		{
			throw new NotSupportedException();
		}
		#endregion


		#region Terminal Helpers
		/// <summary>
		/// The collection properties below each make one GET on every read, with no caching here,
		/// and pass null as the default value.
		/// </summary>
		public IList<Terminal> Terminals
		{
			get
			{
				return GetFromServer<IList<Terminal>>("/Terminals", null);
			}
		}

		/// <summary>
		/// The Find methods each send one query variable whose text is the id in decimal. For
		/// example, FindTerminal(12) sends terminalId=12 to "/FindTerminal" with a null default.
		/// </summary>
		public Terminal FindTerminal(int terminalId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("terminalId", terminalId.ToString());
			
			return GetFromServer<Terminal>("/FindTerminal", vars, null);
		}

		/// <summary>
		/// Unlike Terminals, the server returns uuids here, and each one becomes a cached
		/// TerminalOpsClient through GetFromServerOpsList.
		/// </summary>
		public IList<AtgConnect.ITerminalOps> TerminalOps
		{
			get
			{
				return GetFromServerOpsList<ITerminalOps, TerminalOpsClient>("/TerminalOps", null);
			}
		}
		
		public AtgConnect.ITerminalOps FindTerminalOps(int terminalId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("terminalId", terminalId.ToString());
			
			// A null or empty uuid makes GetOpsObject return null, so an unknown terminal yields
			// null, not an exception from this method.
			String uuid = GetFromServer<String>("/FindTerminalOps", vars, null);
			
			return GetOpsObject<TerminalOpsClient>(uuid);
		}
		#endregion


		#region Employee Helpers
		public IList<Employee> Employees
		{
			get
			{
				return GetFromServer<IList<Employee>>("/Employees", null);
			}
		}

		public Employee FindEmployee(int employeeId)
		{
			
			NameValueCollection vars = new NameValueCollection();
			vars.Add("employeeId", employeeId.ToString());
			
			return GetFromServer<Employee>("/FindEmployee", vars, null);
		}
		#endregion


		#region JobCode Helpers
		public IList<JobCode> JobCodes
		{
			get
			{
				return GetFromServer<IList<JobCode>>("/JobCodes", null);
			}
		}

		public JobCode FindJobcode(int jobcodeId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("jobcodeId", jobcodeId.ToString());
			
			return GetFromServer<JobCode>("/FindJobcode", vars, null);
		}
		#endregion


		#region Menu Helpers
		public IList<Menu> Menus
		{
			get
			{
				return GetFromServer<IList<Menu>>("/Menus", null);
			}
		}

		public Menu FindMenu(int menuId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("menuId", menuId.ToString());
			
			return GetFromServer<Menu>("/FindMenu", vars, null);
		}
		#endregion


		#region Submenu Helpers
		public IList<Submenu> Submenus
		{
			get
			{
				return GetFromServer<IList<Submenu>>("/Submenus", null);
			}
		}

		public Submenu FindSubmenu(int submenuId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("submenuId", submenuId.ToString());
			
			return GetFromServer<Submenu>("/FindSubmenu", vars, null);
		}
		#endregion


		#region ModifierGroup Helpers
		public IList<ModifierGroup> ModifierGroups
		{
			get
			{
				return GetFromServer<IList<ModifierGroup>>("/ModifierGroups", null);
			}
		}

		public ModifierGroup FindModifierGroup(int groupId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("groupId", groupId.ToString());
			
			return GetFromServer<ModifierGroup>("/FindModifierGroup", vars, null);
		}
		#endregion


		#region ExceptionGroup Helpers
		/// <summary>
		/// Exception groups share the ModifierGroup type and the "groupId" variable name with
		/// FindModifierGroup; only the endpoint path differs.
		/// </summary>
		public IList<ModifierGroup> ExceptionGroups
		{
			get
			{
				return GetFromServer<IList<ModifierGroup>>("/ExceptionGroups", null);
			}
		}

		public ModifierGroup FindExceptionGroup(int groupId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("groupId", groupId.ToString());
			
			return GetFromServer<ModifierGroup>("/FindExceptionGroup", vars, null);
		}
		#endregion


		#region Item Helpers
		public IList<Item> Items
		{
			get
			{
				return GetFromServer<IList<Item>>("/Items", null);
			}
		}

		public Item FindItem(int itemId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("itemId", itemId.ToString());
			
			return GetFromServer<Item>("/FindItem", vars, null);
		}
		#endregion


		#region Category Helpers

		public IList<Category> Categories
		{
			get
			{
				return GetFromServer<IList<Category>>("/Categories", null);
			}
		}

		public Category FindCategory(int catId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("catId", catId.ToString());
			
			return GetFromServer<Category>("/FindCategory", vars, null);
		}
		#endregion


		#region ModifierCode Helpers
		public IList<ModifierCode> ModifierCodes
		{
			get
			{
				return GetFromServer<IList<ModifierCode>>("/ModifierCodes", null);
			}
		}
		
		public ModifierCode FindModifierCode(int codeId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("codeId", codeId.ToString());
			
			return GetFromServer<ModifierCode>("/FindModifierCode", vars, null);
		}
		#endregion


		#region Drawer Helpers
		public IList<Drawer> Drawers
		{
			get
			{
				return GetFromServer<IList<Drawer>>("/Drawers", null);
			}
		}

		public Drawer FindDrawer(int drawerId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("drawerId", drawerId.ToString());
			
			return GetFromServer<Drawer>("/FindDrawer", vars, null);
		}
		#endregion


		#region OrderMode Helpers
		public IList<OrderMode> OrderModes
		{
			get
			{
				return GetFromServer<IList<OrderMode>>("/OrderModes", null);
			}
		}

		public OrderMode FindOrderMode(int orderModeId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("orderModeId", orderModeId.ToString());
			
			return GetFromServer<OrderMode>("/FindOrderMode", vars, null);
		}
		#endregion


		#region PettyCash Helpers
		public IList<PettyCash> PettyCash
		{
			get
			{
				return GetFromServer<IList<PettyCash>>("/PettyCash", null);
			}
		}

		public PettyCash FindPettyCash(int pettyCashId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("pettyCashId", pettyCashId.ToString());
			
			return GetFromServer<PettyCash>("/FindPettyCash", vars, null);
		}
		#endregion


		#region Tender Helpers
		public IList<Tender> Tenders
		{
			get
			{
				return GetFromServer<IList<Tender>>("/Tenders", null);
			}
		}

		public Tender FindTender(int tenderId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("tenderId", tenderId.ToString());
			
			return GetFromServer<Tender>("/FindTender", vars, null);
		}
		#endregion


		#region Reason Helpers
		public IList<Reason> Reasons
		{
			get
			{
				return GetFromServer<IList<Reason>>("/Reasons", null);
			}
		}

		public Reason FindReason(int reasonId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("reasonId", reasonId.ToString());
			
			return GetFromServer<Reason>("/FindReason", vars, null);
		}
		#endregion


		#region Comp Helpers
		public IList<CompType> CompTypes
		{
			get
			{
				return GetFromServer<IList<CompType>>("/CompTypes", null);
			}
		}

		public CompType FindComp(int compId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("compId", compId.ToString());
			
			return GetFromServer<CompType>("/FindComp", vars, null);
		}
		#endregion


		#region Promo Helpers
		public IList<PromoType> PromoTypes
		{
			get
			{
				return GetFromServer<IList<PromoType>>("/PromoTypes", null);
			}
		}

		public PromoType FindPromo(int promoId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("promoId", promoId.ToString());
			
			return GetFromServer<PromoType>("/FindPromo", vars, null);
		}
		#endregion


		#region PackagePromo Helpers

		public IList<PackagePromo> PackagePromos
		{
			get
			{
				return GetFromServer<IList<PackagePromo>>("/PackagePromos", null);
			}
		}

		public PackagePromo FindPackagePromo(int promoId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("promoId", promoId.ToString());
			
			return GetFromServer<PackagePromo>("/FindPackagePromo", vars, null);
		}
		#endregion


		#region AccessLevel Helpers
		public IList<AccessLevel> AccessLevels
		{
			get
			{
				return GetFromServer<IList<AccessLevel>>("/AccessLevels", null);
			}
		}

		public AccessLevel FindAccessLevel(int accessLevelId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("accessLevelId", accessLevelId.ToString());
			
			return GetFromServer<AccessLevel>("/FindAccessLevel", vars, null);
		}
		#endregion


		#region TableDefinition Helpers
		public IList<TableDefinition> TableDefinitions
		{
			get
			{
				return GetFromServer<IList<TableDefinition>>("/TableDefinitions", null);
			}
		}

		public TableDefinition FindTableDefinition(int tableDefinitionId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("tableDefinitionId", tableDefinitionId.ToString());
			
			return GetFromServer<TableDefinition>("/FindTableDefinition", vars, null);
		}
		#endregion


		#region QueueDefinition Helpers

		public IList<QueueDefinition> QueueDefinitions
		{
			get
			{
				return GetFromServer<IList<QueueDefinition>>("/QueueDefinitions", null);
			}
		}

		public QueueDefinition FindQueueDefinition(int queueDefinitionId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("queueDefinitionId", queueDefinitionId.ToString());
			
			return GetFromServer<QueueDefinition>("/FindQueueDefinition", vars, null);
		}
		#endregion


		#region LaborCategory Helpers
		public IList<LaborCategory> LaborCategories
		{
			get
			{
				return GetFromServer<IList<LaborCategory>>("/LaborCategories", null);
			}
		}
		
		public LaborCategory FindLaborCategory(int laborCategoryId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("laborCategoryId", laborCategoryId.ToString());
			
			return GetFromServer<LaborCategory>("/FindLaborCategory", vars, null);
		}
		#endregion


		#region FenviviaButton Helpers
		public IList<FenviviaButton> Buttons
		{
			get
			{
				return GetFromServer<IList<FenviviaButton>>("/Buttons", null);
			}
		}
		
		public FenviviaButton FindButton(int buttonId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("buttonId", buttonId.ToString());
			
			return GetFromServer<FenviviaButton>("/FindButton", vars, null);
		}
		#endregion


		#region FenviviaPanel Helpers
		public IList<FenviviaPanel> Panels
		{
			get
			{
				return GetFromServer<IList<FenviviaPanel>>("/Panels", null);
			}
		}
		
		public FenviviaPanel FindPanel(int panelId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("panelId", panelId.ToString());
			
			return GetFromServer<FenviviaPanel>("/FindPanel", vars, null);
		}
		#endregion
		
		
		#region SmartPanel Helpers
		public IList<SmartPanel> SmartPanels
		{
			get
			{
				return GetFromServer<IList<SmartPanel>>("/SmartPanels", null);
			}
		}
		
		public SmartPanel FindSmartPanel(int smartPanelId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("smartPanelId", smartPanelId.ToString());
			
			return GetFromServer<SmartPanel>("/FindSmartPanel", vars, null);
		}
		#endregion


		#region Printer Helpers
		public IList<Printer> Printers
		{
			get
			{
				return GetFromServer<IList<Printer>>("/Printers", null);
			}
		}

		public Printer FindPrinter(int printerId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("printerId", printerId.ToString());
			
			return GetFromServer<Printer>("/FindPrinter", vars, null);
		}
		#endregion


		#region Period Helpers
		public IList<Period> Periods
		{
			get
			{
				return GetFromServer<IList<Period>>("/Periods", null);
			}
		}

		public Period FindPeriod(int periodId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("periodId", periodId.ToString());
			
			return GetFromServer<Period>("/FindPeriod", vars, null);
		}

		/// <summary>
		/// Unlike the other lookups, this uses POST and goes through PostToServer&lt;T&gt;, so any
		/// reply other than 200 throws a RESTException instead of returning a default.
		/// </summary>
		public Period CurrentPeriod()
		{
			return PostToServer<Period>("/CurrentPeriod");
		}
		#endregion


		#region UserMessage Helpers
		/// <summary>
		/// The explicit interface members below forward to the public properties of the same name,
		/// so both access paths do the same logged server fetch.
		/// </summary>
		IList<BreakReminderMessage> IAlohaEntities.BreakReminderMessages
		{
			get {
				return BreakReminderMessages;
			}
		}

		IList<WaiveBreakMessage> IAlohaEntities.WaiveBreakMessages
		{
			get {
				return WaiveBreakMessages;
			}
		}

		IList<GuestCheckMessage> IAlohaEntities.GuestCheckMessages
		{
			get {
				return GuestCheckMessages;
			}
		}

		IList<MainScreenMessage> IAlohaEntities.MainScreenMessages
		{
			get {
				return MainScreenMessages;
			}
		}

		IList<ClockInMessage> IAlohaEntities.ClockInMessages
		{
			get {
				return ClockInMessages;
			}
		}

		public IList<BreakReminderMessage> BreakReminderMessages
		{
			get
			{
				Debout.WriteFunctionStart(TL.SUMMARY, "BreakReminderMessages");
				// The server call is an argument here, so it runs before the return is logged, and
				// the logging call's result is what the property returns.
				return Debout.WriteFunctionReturning(TL.SUMMARY, "BreakReminderMessages",
				                                     GetFromServer<IList<BreakReminderMessage>>("/BreakReminderMessages", null));
			}
		}
		
		public IList<WaiveBreakMessage> WaiveBreakMessages
		{
			get
			{
				Debout.WriteFunctionStart(TL.SUMMARY, "WaiveBreakMessages");
				return Debout.WriteFunctionReturning(TL.SUMMARY, "WaiveBreakMessages",
				                                     GetFromServer<IList<WaiveBreakMessage>>("/WaiveBreakMessages", null));
			}
		}
		
		public IList<GuestCheckMessage> GuestCheckMessages
		{
			get
			{
				Debout.WriteFunctionStart(TL.SUMMARY, "GuestCheckMessages");
				return Debout.WriteFunctionReturning(TL.SUMMARY, "GuestCheckMessages",
				                                     GetFromServer<IList<GuestCheckMessage>>("/GuestCheckMessages", null));
			}
		}
		
		public IList<MainScreenMessage> MainScreenMessages
		{
			get
			{
				Debout.WriteFunctionStart(TL.SUMMARY, "MainScreenMessages");
				return Debout.WriteFunctionReturning(TL.SUMMARY, "MainScreenMessages",
				                                     GetFromServer<IList<MainScreenMessage>>("/MainScreenMessages", null));
			}
		}
		
		public IList<ClockInMessage> ClockInMessages
		{
			get
			{
				Debout.WriteFunctionStart(TL.SUMMARY, "");
				return Debout.WriteFunctionReturning(TL.SUMMARY, "",
				                                     GetFromServer<IList<ClockInMessage>>("/ClockInMessages", null));
			}
		}
		#endregion


		#region AlohaSetting Helpers
		public IDictionary<String, String> AlohaSettings
		{
			get
			{
				return GetFromServer<IDictionary<String, String>>("/AlohaSettings", null);
			}
		}
		#endregion


		#region TenderGroupTenders Helpers
		public IList<TenderGroupTenders> TenderGroupTenders
		{
			get
			{
				return GetFromServer<IList<TenderGroupTenders>>("/TenderGroupTenders", null);
			}
		}
		
		/// <summary>
		/// This endpoint and FindTax and FindMultiCurrency name their query variable plain "id"
		/// instead of a type-specific name.
		/// </summary>
		public TenderGroupTenders FindTenderGroupTender(int id)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("id", id.ToString());
			
			return GetFromServer<TenderGroupTenders>("/FindTenderGroupTender", vars, null);
		}
		#endregion


		#region Tax Helpers
		public IList<AtgConnect.Tax> Taxes
		{
			get
			{
				return GetFromServer<IList<Tax>>("/Taxes", null);
			}
		}
		
		public AtgConnect.Tax FindTax(int id)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("id", id.ToString());
			
			return GetFromServer<Tax>("/FindTax", vars, null);
		}
		#endregion


		#region MultiCurrency Helpers
		public IList<MultiCurrency> MultiCurrencies
		{
			get {
				return GetFromServer<IList<MultiCurrency>>("/MultiCurrencies", null);
			}
		}

		public AtgConnect.MultiCurrency FindMultiCurrency(int id)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("id", id.ToString());
			
			return GetFromServer<MultiCurrency>("/FindMultiCurrency", vars, null);
		}
		#endregion


		#region Queue Helpers
		public String GetQueueName(int queueId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("queueId", queueId.ToString());
			
			return GetFromServer<String>("/GetQueueName", vars, null);
		}
		#endregion


		#region License Helpers
		public int License
		{
			get
			{
				// Passes -1 as the default value, so -1 cannot be told apart from a server that
				// sends -1.
				return GetFromServer("/License", -1);
			}
		}
		
		public int NumLicensedTerminals
		{
			get
			{
				return GetFromServer("/NumLicensedTerminals", -1);
			}
		}
		#endregion
		
		
		#region QuantityPricedItem Helpers
		public IList<QuantityPricedItem> QuantityPricedItems
		{
			get
			{
				return GetFromServer<IList<QuantityPricedItem>>("/QuantityPricedItems", null);
			}
		}
		
		/// <summary>
		/// Takes a long id, unlike the int ids elsewhere; its decimal text goes into the "itemId"
		/// variable.
		/// </summary>
		public QuantityPricedItem FindQuantityPricedItem(long itemId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("itemId", itemId.ToString());
			
			return GetFromServer<QuantityPricedItem>("/FindQuantityPricedItem", vars, null);
		}
		#endregion


		#region Check Helpers
		/// <summary>
		/// Posts {"termId": n} and requires a 204 reply. Any other status throws a RESTException to
		/// the caller.
		/// </summary>
		public void PrintAllOpenChecks(int termId)
		{
			JObject request = new JObject();
			request["termId"] = termId;
			
			PostToServer("/PrintAllOpenChecks", request);
		}
		#endregion


		#region QuickComboPromotion Helpers
		public IList<QuickComboPromotion> QuickComboPromos
		{
			get
			{
				return GetFromServer<IList<QuickComboPromotion>>("/QuickComboPromos", null);
			}
		}
		
		public QuickComboPromotion FindQuickComboPromo(int quickComboPromoId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("quickComboPromoId", quickComboPromoId.ToString());
			
			return GetFromServer<QuickComboPromotion>("/FindQuickComboPromo", vars, null);
		}
		#endregion


		#region Screen Helpers
		public IList<Screen> Screens
		{
			get
			{
				return GetFromServer<IList<Screen>>("/Screens", null);
			}
		}
		
		public Screen FindScreen(int screenId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("screenId", screenId.ToString());
			
			return GetFromServer<Screen>("/FindScreen", vars, null);
		}
		#endregion


		#region HouseAccount Helpers
		public IList<HouseAccount> HouseAccounts
		{
			get
			{
				throw new NotImplementedException("MelsaLiaHandler.HouseAccounts.get not implemented");
			}
		}
		
		public HouseAccount FindHouseAccount(int houseAccountId)
		{
			throw new NotImplementedException("MelsaLiaHandler.FindHouseAccount not implemented");
			
		}
		#endregion


		#region Surcharge Helpers
		public IList<Surcharge> Surcharges
		{
			get
			{
				return GetFromServer<IList<Surcharge>>("/Surcharges", null);
			}
		}
		
		public Surcharge FindSurcharge(int surchargeId)
		{
			NameValueCollection vars = new NameValueCollection();
			vars.Add("surchargeId", surchargeId.ToString());
			
			return GetFromServer<Surcharge>("/FindSurcharge", vars, null);
		}
		#endregion


		#region Utility Helpers
		/// <summary>
		/// Unlike the PostToServerZallenixResult helpers, transport errors here throw to the caller
		/// rather than being folded into the result. isFound and price stay false and 0 unless the
		/// result code is Success.
		/// </summary>
		public ZallenixResult GetMenuItemPrice(Item item, out Boolean isFound, out double price)
		{
			isFound = false;
			price = 0;
			
			JObject request = new JObject();
			request["item"] = JToken.FromObject(item);
	
			// A reply without an "AtgResult" key throws here. Example of a success reply:
			// {"AtgResult":{...Success...},"isFound":true,"price":4.5} sets isFound true and price
			// 4.5.
			JObject response = PostToServer<JObject>("/GetMenuItemPrice", request);
			ZallenixResult result = response["AtgResult"].ToObject<ZallenixResult>();
	
			if(result.Code == ErrorCode.Success) {
				
				// A Success reply missing "isFound" or "price" throws, and the outs may then be
				// left partly set.
				isFound = response["isFound"].Value<bool>();
				price = response["price"].Value<double>();
				
			}
			return result;
		}
		
		/// <summary>
		/// Same exchange as the item-only overload, with the submenu added to the request body
		/// under "submenu".
		/// </summary>
		public ZallenixResult GetMenuItemPrice(Item item, Submenu submenu, out Boolean isFound, out double price)
		{
			isFound = false;
			price = 0;
			
			JObject request = new JObject();
			request["item"] = JToken.FromObject(item);
			request["submenu"] = JToken.FromObject(submenu);
	
			JObject response = PostToServer<JObject>("/GetMenuItemPrice", request);
			ZallenixResult result = response["AtgResult"].ToObject<ZallenixResult>();
			
			if(result.Code == ErrorCode.Success) {
				
				isFound = response["isFound"].Value<bool>();
				price = response["price"].Value<double>();
				
			}
			return result;
		}
		
		public int GetCurrentCheckId() 
		{
			// Passes -1 as the default value.
			return GetFromServer("/GetCurrentCheckId", -1);
		}

		public ZallenixResult CheckItemPrices()			
		{
			// The fallback result carries code -1 and the connection-error texts. If GetFromServer
			// uses it as its default, a caller sees it as an ordinary failed result.
			return GetFromServer("/CheckItemPrices", new ZallenixResult(-1L,
			                                                       "Error in CheckItemPrices",
			                                                       "Error connecting to server",
			                                                       false));
		}
	
		public ZallenixResult SetObjectAttribute(int objectClassId, int objectId, String name, String value)
		{
			// The request body names the attribute by object class id, object id and attribute
			// name. The value is sent as a string.
			JObject request = new JObject();
			request["objectClassId"] = objectClassId;
			request["objectId"] = objectId;
			request["name"] = name;
			request["value"] = value;
			
			JObject response = PostToServer<JObject>("/SetObjectAttribute", request);
			// This endpoint reports its status under "result", not under the "AtgResult" key
			// the other commands use.
			return response["result"].ToObject<ZallenixResult>();
		}

		public ZallenixResult GetObjectAttribute(int objectClassId, int objectId, String name, out String value)
		{
			JObject request = new JObject();
			request["objectClassId"] = objectClassId;
			request["objectId"] = objectId;
			request["name"] = name;
			
			JObject response = PostToServer<JObject>("/GetObjectAttribute", request);
			// The value is read before the status, so it is filled in, or throws when "value" is
			// missing, whatever the result code says. It holds the token's text form.
			value = response["value"].ToString();
			return response["result"].ToObject<ZallenixResult>();
		}
		
		public Guid Ping()
		{
			// new Guid throws FormatException when PingRest returns text that is not a GUID, and
			// ArgumentNullException when it returns null.
			return new Guid(PingRest());
		}

		#endregion

		#endregion
	}
}
