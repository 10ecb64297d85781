/*
 * Exposes the data held by an IAlohaEntities instance over REST and sends that instance's change
 * notifications out as broadcast POST requests. Each [RESTHandler] method is matched by an
 * anchored regex. Lookup routes read an id from the query string or a JSON body, parse it and
 * forward it to the matching AlohaEnts member, then return the result as the response. The
 * constructor attaches two listeners that wrap event arguments into requests under
 * /MelsaLia/{HandlerId}/ and pass them to SendBroadcastEvent. AlohaEnts and HandlerId come from
 * the base classes.
 */
using SyveTix.Http;
using SyveTix.REST;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;

namespace AtgConnect.REST
{
    public class AlohaEntitiesServerHandler : AtgConnectServerHandlerBase
    {
        #region Constructors

        /// <summary>
        /// Both listeners are attached during construction, so broadcasts begin as soon as the
        /// handler exists. The base constructor stores alohaEntities first; a null argument then
        /// throws NullReferenceException on the first subscription.
        /// </summary>
        public AlohaEntitiesServerHandler(HttpProducerFactoryBase clientFactory, string handlerId, IAlohaEntities alohaEntities)
            : base(clientFactory, handlerId, alohaEntities)
        {
            alohaEntities.ReadyStateChanged += ReadyStateChanged;
            alohaEntities.ConfigurationObjectChanged += ConfigurationObjectChanged;
        }

        #endregion


        #region Overrides of ServerHandlerBase

        /// <summary>
        /// Returns a fixed prefix string. The route patterns on the methods below start at '/' and
        /// do not repeat it.
        /// </summary>
        public override string UriPrefix
        {
            get
            {
                return "ATGConnect/AlohaEntities";
            }
        }

        #endregion

        #region Event Listeners

        /// <summary>
        /// Sends the args unchanged as the body of a POST to
        /// /MelsaLia/{HandlerId}/ReadyStateChanged; with HandlerId "abc" the path is
        /// /MelsaLia/abc/ReadyStateChanged. Any exception from building or sending is logged and
        /// swallowed, so it never reaches the code that raised the event. The end marker is logged
        /// after either outcome.
        /// </summary>
        void ReadyStateChanged(ReadyStateChangedArgs args)
        {
            Debout.WriteFunctionStart(BshMessage.Important,
                "AtgConnectServerHandler.ReadyStateChangedArgs");
            try
            {
                var request = new HttpRequest("POST", String.Format("/MelsaLia/{0}/ReadyStateChanged", HandlerId), args);
                SendBroadcastEvent(request);
            }
            catch (Exception e)
            {
                Debout.WriteException("AtgConnectServerHandler.ReadyStateChangedArgs", e, "ReadyStateChanged", 45);
            }

            Debout.WriteFunctionEnd(BshMessage.Important,
                "AtgConnectServerHandler.ReadyStateChangedArgs");
        }

        void ConfigurationObjectChanged(ConfigurationObjectChangedArgs[] args)
        {
            Debout.WriteFunctionStart(BshMessage.Important,
                "AtgConnectServerHandler.ConfigurationObjectChanged");
            try
            {
                // The array is copied into a List, which becomes the request body, so an empty
                // array still broadcasts an empty list. A null array makes the List constructor
                // throw ArgumentNullException; the catch below logs it and nothing is sent.
                var objList = new List<ConfigurationObjectChangedArgs>(args);
                var request = new HttpRequest("POST", String.Format("/MelsaLia/{0}/ConfigurationObjectChanged", HandlerId), objList);
                SendBroadcastEvent(request);
            }
            catch (Exception e)
            {
                Debout.WriteException("AtgConnectServerHandler.ConfigurationObjectChanged", e, "ConfigurationObjectChanged", 63);
            }

            Debout.WriteFunctionEnd(BshMessage.Important,
                "AtgConnectServerHandler.ConfigurationObjectChanged");
        }


        #endregion

        #region REST Handlers

        /// <summary>
        /// Collection routes end in $, so they match only the exact path: /IsReady matches,
        /// /IsReadyNow does not.
        /// </summary>
        [RESTHandler("^/IsReady$")]
        public bool IsReady()
        {
            return AlohaEnts.IsReady;
        }

        [RESTHandler("^/FenviviaInfo$")]
        public ProductInfo FenviviaInfo()
        {
            return AlohaEnts.FenviviaInfo;
        }

        [RESTHandler("^/AtgInfo$")]
        public ProductInfo AtgInfo()
        {
            return AlohaEnts.AtgInfo;
        }

        [RESTHandler("^/IsTableService$")]
        public bool IsTableService()
        {
            return AlohaEnts.IsTableService;
        }

        /// <summary>
        /// In the Find patterns, ? makes the letter before it optional and .+ needs at least one
        /// following character, so the name followed by a query string such as /FindOps?uuid=AB
        /// matches. The uuid is passed through as a string with no parsing, and a missing key
        /// reaches FindOps as null from the NameValueCollection indexer.
        /// </summary>
        [RESTHandler("^/FindOps?.+$")]
        public IOpsBase FindOps(NameValueCollection parameters)
        {
            var uuid = parameters["uuid"];
            return AlohaEnts.FindOps(uuid);
        }

        [RESTHandler("^/Terminals$")]
        public IList<Terminal> Terminals()
        {
            // Returns the list object that AlohaEnts exposes; no copying or filtering happens
            // here.
            return AlohaEnts.Terminals;
        }

        [RESTHandler("^/FindTerminal?.+$")]
        public Terminal FindTerminal(NameValueCollection parameters)
        {
            // int.Parse reads the query value before AlohaEnts is called. terminalId=7 looks up
            // terminal 7, a missing key throws ArgumentNullException, and text such as 7a throws
            // FormatException. The int-keyed Find routes below follow the same steps with their
            // own key names.
            var id = int.Parse(parameters["terminalId"]);
            return AlohaEnts.FindTerminal(id);
        }

        [RESTHandler("^/TerminalOps$")]
        public IList<string> TerminalOps()
        {
            // Returns only the UUID of each terminal ops entry, in the order AlohaEnts.TerminalOps
            // yields them, not the ops objects. An empty source gives an empty list.
            var uuidList = new List<string>();
            foreach (var ops in AlohaEnts.TerminalOps)
            {
                uuidList.Add(ops.UUID);
            }

            return uuidList;
        }

        [RESTHandler("^/FindTerminalOps?.+$")]
        public string FindTerminalOps(NameValueCollection parameters)
        {
            // The caller receives a UUID string rather than the ops object, in the same form as
            // the TerminalOps results.
            var terminalId = int.Parse(parameters["terminalId"]);
            return AlohaEnts.FindTerminalOps(terminalId).UUID;
        }

        [RESTHandler("^/Employees$")]
        public IList<Employee> Employees()
        {
            return AlohaEnts.Employees;
        }

        [RESTHandler("^/FindEmployee?.+$")]
        public Employee FindEmployee(NameValueCollection parameters)
        {
            // The query key is employeeId: employeeId=12 is parsed to 12 and passed to
            // FindEmployee.
            var id = int.Parse(parameters["employeeId"]);
            return AlohaEnts.FindEmployee(id);
        }

        [RESTHandler("^/JobCodes$")]
        public IList<JobCode> JobCodes()
        {
            return AlohaEnts.JobCodes;
        }

        [RESTHandler("^/FindJobcode?.+$")]
        public JobCode FindJobcode(NameValueCollection parameters)
        {
            // The query key is jobcodeId, with a lowercase c, unlike the JobCodes route name.
            var id = int.Parse(parameters["jobcodeId"]);
            return AlohaEnts.FindJobcode(id);
        }

        [RESTHandler("^/Menus$")]
        public IList<Menu> Menus()
        {
            return AlohaEnts.Menus;
        }

        [RESTHandler("^/FindMenu?.+$")]
        public Menu FindMenu(NameValueCollection parameters)
        {
            var menuId = int.Parse(parameters["menuId"]);
            return AlohaEnts.FindMenu(menuId);
        }

        [RESTHandler("^/Submenus$")]
        public IList<Submenu> Submenus()
        {
            return AlohaEnts.Submenus;
        }

        [RESTHandler("^/FindSubmenu?.+$")]
        public Submenu FindSubmenu(NameValueCollection parameters)
        {
            // submenuId=3 is parsed to 3. The same Submenu type is also accepted as an optional
            // JSON field by GetMenuItemPrice.
            var submenuId = int.Parse(parameters["submenuId"]);
            return AlohaEnts.FindSubmenu(submenuId);
        }

        [RESTHandler("^/ModifierGroups$")]
        public IList<ModifierGroup> ModifierGroups()
        {
            return AlohaEnts.ModifierGroups;
        }

        [RESTHandler("^/FindModifierGroup?.+$")]
        public ModifierGroup FindModifierGroup(NameValueCollection parameters)
        {
            // Both this route and FindExceptionGroup read the key groupId and return a
            // ModifierGroup; only the AlohaEnts method they call differs.
            var groupId = int.Parse(parameters["groupId"]);
            return AlohaEnts.FindModifierGroup(groupId);
        }

        [RESTHandler("^/ExceptionGroups$")]
        public IList<ModifierGroup> ExceptionGroups()
        {
            // Exception groups use the ModifierGroup element type, the same as ModifierGroups.
            return AlohaEnts.ExceptionGroups;
        }

        [RESTHandler("^/FindExceptionGroup?.+$")]
        public ModifierGroup FindExceptionGroup(NameValueCollection parameters)
        {
            var groupId = int.Parse(parameters["groupId"]);
            return AlohaEnts.FindExceptionGroup(groupId);
        }

        [RESTHandler("^/Items$")]
        public IList<Item> Items()
        {
            return AlohaEnts.Items;
        }

        [RESTHandler("^/FindItem?.+$")]
        public Item FindItem(NameValueCollection parameters)
        {
            var itemId = int.Parse(parameters["itemId"]);
            return AlohaEnts.FindItem(itemId);
        }

        [RESTHandler("^/Categories$")]
        public IList<Category> Categories()
        {
            return AlohaEnts.Categories;
        }

        [RESTHandler("^/FindCategory?.+$")]
        public Category FindCategory(NameValueCollection parameters)
        {
            // The query key is the short form catId.
            var catId = int.Parse(parameters["catId"]);
            return AlohaEnts.FindCategory(catId);
        }

        [RESTHandler("^/ModifierCodes$")]
        public IList<ModifierCode> ModifierCodes()
        {
            return AlohaEnts.ModifierCodes;
        }

        [RESTHandler("^/FindModifierCode?.+$")]
        public ModifierCode FindModifierCode(NameValueCollection parameters)
        {
            // The query key is codeId.
            var codeId = int.Parse(parameters["codeId"]);
            return AlohaEnts.FindModifierCode(codeId);
        }

        [RESTHandler("^/Drawers$")]
        public IList<Drawer> Drawers()
        {
            return AlohaEnts.Drawers;
        }

        [RESTHandler("^/FindDrawer?.+$")]
        public Drawer FindDrawer(NameValueCollection parameters)
        {
            var drawerId = int.Parse(parameters["drawerId"]);
            return AlohaEnts.FindDrawer(drawerId);
        }

        [RESTHandler("^/OrderModes$")]
        public IList<OrderMode> OrderModes()
        {
            return AlohaEnts.OrderModes;
        }

        [RESTHandler("^/FindOrderMode?.+$")]
        public OrderMode FindOrderMode(NameValueCollection parameters)
        {
            var orderModeId = int.Parse(parameters["orderModeId"]);
            return AlohaEnts.FindOrderMode(orderModeId);
        }

        [RESTHandler("^/PettyCash$")]
        public IList<PettyCash> PettyCash()
        {
            return AlohaEnts.PettyCash;
        }

        [RESTHandler("^/FindPettyCash?.+$")]
        public PettyCash FindPettyCash(NameValueCollection parameters)
        {
            // The query key is pettyCashId.
            var pettyCashId = int.Parse(parameters["pettyCashId"]);
            return AlohaEnts.FindPettyCash(pettyCashId);
        }

        [RESTHandler("^/Tenders$")]
        public IList<Tender> Tenders()
        {
            return AlohaEnts.Tenders;
        }

        [RESTHandler("^/FindTender?.+$")]
        public Tender FindTender(NameValueCollection parameters)
        {
            var tenderId = int.Parse(parameters["tenderId"]);
            return AlohaEnts.FindTender(tenderId);
        }

        [RESTHandler("^/Reasons$")]
        public IList<Reason> Reasons()
        {
            return AlohaEnts.Reasons;
        }

        [RESTHandler("^/FindReason?.+$")]
        public Reason FindReason(NameValueCollection parameters)
        {
            var reasonId = int.Parse(parameters["reasonId"]);
            return AlohaEnts.FindReason(reasonId);
        }

        [RESTHandler("^/CompTypes$")]
        public IList<CompType> CompTypes()
        {
            return AlohaEnts.CompTypes;
        }

        [RESTHandler("^/FindComp?.+$")]
        public CompType FindComp(NameValueCollection parameters)
        {
            // The query key is compId, and the result is a CompType, the element type of
            // CompTypes.
            var compId = int.Parse(parameters["compId"]);
            return AlohaEnts.FindComp(compId);
        }

        [RESTHandler("^/PromoTypes$")]
        public IList<PromoType> PromoTypes()
        {
            return AlohaEnts.PromoTypes;
        }

        [RESTHandler("^/FindPromo?.+$")]
        public PromoType FindPromo(NameValueCollection parameters)
        {
            // The query key is promoId, and the result is a PromoType.
            var promoId = int.Parse(parameters["promoId"]);
            return AlohaEnts.FindPromo(promoId);
        }

        [RESTHandler("^/AccessLevels$")]
        public IList<AccessLevel> AccessLevels()
        {
            return AlohaEnts.AccessLevels;
        }

        [RESTHandler("^/FindAccessLevel?.+$")]
        public AccessLevel FindAccessLevel(NameValueCollection parameters)
        {
            var accessLevelId = int.Parse(parameters["accessLevelId"]);
            return AlohaEnts.FindAccessLevel(accessLevelId);
        }

        [RESTHandler("^/TableDefinitions$")]
        public IList<TableDefinition> TableDefinitions()
        {
            return AlohaEnts.TableDefinitions;
        }

        [RESTHandler("^/FindTableDefinition?.+$")]
        public TableDefinition FindTableDefinition(NameValueCollection parameters)
        {
            var tableDefinitionId = int.Parse(parameters["tableDefinitionId"]);
            return AlohaEnts.FindTableDefinition(tableDefinitionId);
        }

        [RESTHandler("^/QueueDefinitions$")]
        public IList<QueueDefinition> QueueDefinitions()
        {
            return AlohaEnts.QueueDefinitions;
        }

        [RESTHandler("^/FindQueueDefinition?.+$")]
        public QueueDefinition FindQueueDefinition(NameValueCollection parameters)
        {
            var queueDefinitionId = int.Parse(parameters["queueDefinitionId"]);
            return AlohaEnts.FindQueueDefinition(queueDefinitionId);
        }

        [RESTHandler("^/LaborCategories$")]
        public IList<LaborCategory> LaborCategories()
        {
            return AlohaEnts.LaborCategories;
        }

        [RESTHandler("^/FindLaborCategory?.+$")]
        public LaborCategory FindLaborCategory(NameValueCollection parameters)
        {
            var laborCategoryId = int.Parse(parameters["laborCategoryId"]);
            return AlohaEnts.FindLaborCategory(laborCategoryId);
        }


        [RESTHandler("^/Buttons$")]
        public IList<FenviviaButton> Buttons()
        {
            return AlohaEnts.Buttons;
        }

        [RESTHandler("^/FindButton?.+$")]
        public FenviviaButton FindButton(NameValueCollection parameters)
        {
            var buttonId = int.Parse(parameters["buttonId"]);
            return AlohaEnts.FindButton(buttonId);
        }

        [RESTHandler("^/Panels$")]
        public IList<FenviviaPanel> Panels()
        {
            return AlohaEnts.Panels;
        }

        [RESTHandler("^/FindPanel?.+$")]
        public FenviviaPanel FindPanel(NameValueCollection parameters)
        {
            var panelId = int.Parse(parameters["panelId"]);
            return AlohaEnts.FindPanel(panelId);
        }

        [RESTHandler("^/SmartPanels$")]
        public IList<SmartPanel> SmartPanels()
        {
            return AlohaEnts.SmartPanels;
        }

        [RESTHandler("^/FindSmartPanel?.+$")]
        public SmartPanel FindSmartPanel(NameValueCollection parameters)
        {
            // The local variable is named panelId, but the query key is smartPanelId, so callers
            // must send smartPanelId=....
            var panelId = int.Parse(parameters["smartPanelId"]);
            return AlohaEnts.FindSmartPanel(panelId);
        }

        [RESTHandler("^/Printers$")]
        public IList<Printer> Printers()
        {
            return AlohaEnts.Printers;
        }

        [RESTHandler("^/FindPrinter?.+$")]
        public Printer FindPrinter(NameValueCollection parameters)
        {
            var printerId = int.Parse(parameters["printerId"]);
            return AlohaEnts.FindPrinter(printerId);
        }

        [RESTHandler("^/Periods$")]
        public IList<Period> Periods()
        {
            return AlohaEnts.Periods;
        }

        [RESTHandler("^/FindPeriod?.+$")]
        public Period FindPeriod(NameValueCollection parameters)
        {
            var periodId = int.Parse(parameters["periodId"]);
            return AlohaEnts.FindPeriod(periodId);
        }

        /// <summary>
        /// This is one of three routes here registered with MethodType.POST, along with
        /// PrintAllOpenChecks and GetMenuItemPrice. Its value comes from calling CurrentPeriod()
        /// rather than reading a property.
        /// </summary>
        [RESTHandler("^/CurrentPeriod$", RESTHandlerAttribute.MethodType.POST)]
        public Period CurrentPeriod()
        {
            return AlohaEnts.CurrentPeriod();
        }


        /// <summary>
        /// The five message routes differ from the plain getters. Each logs the call at Important
        /// level, then wraps the data in a RESTResponseObject with an explicit 200 OK status and
        /// the Json serializer.
        /// </summary>
        [RESTHandler("^/BreakReminderMessages$")]
        public RESTResponseObject BreakReminderMessages()
        {
            Debout.Write(BshMessage.Important, "BreakReminderMessages called");
            return new RESTResponseObject(HttpStatusCode.OK, AlohaEnts.BreakReminderMessages, ContentSerializer.Json);
        }

        [RESTHandler("^/WaiveBreakMessages$")]
        public RESTResponseObject WaiveBreakMessages()
        {
            Debout.Write(BshMessage.Important, "WaiveBreakMessages called");
            return new RESTResponseObject(HttpStatusCode.OK, AlohaEnts.WaiveBreakMessages, ContentSerializer.Json);
        }

        [RESTHandler("^/GuestCheckMessages$")]
        public RESTResponseObject GuestCheckMessages()
        {
            Debout.Write(BshMessage.Important, "GuestCheckMessages called");
            return new RESTResponseObject(HttpStatusCode.OK, AlohaEnts.GuestCheckMessages, ContentSerializer.Json);
        }

        [RESTHandler("^/MainScreenMessages$")]
        public RESTResponseObject MainScreenMessages()
        {
            Debout.Write(BshMessage.Important, "MainScreenMessages called");
            return new RESTResponseObject(HttpStatusCode.OK, AlohaEnts.MainScreenMessages, ContentSerializer.Json);
        }

        [RESTHandler("^/ClockInMessages$")]
        public RESTResponseObject ClockInMessages()
        {
            Debout.Write(BshMessage.Important, "ClockInMessages called");
            return new RESTResponseObject(HttpStatusCode.OK, AlohaEnts.ClockInMessages, ContentSerializer.Json);
        }

        /// <summary>
        /// Settings come back as a string-to-string dictionary taken directly from AlohaEnts.
        /// </summary>
        [RESTHandler("^/AlohaSettings$")]
        public IDictionary<string, string> AlohaSettings()
        {
            return AlohaEnts.AlohaSettings;
        }

        [RESTHandler("^/TenderGroupTenders$")]
        public IList<TenderGroupTenders> TenderGroupTenders()
        {
            return AlohaEnts.TenderGroupTenders;
        }

        [RESTHandler("^/FindTenderGroupTender?.+$")]
        public TenderGroupTenders FindTenderGroupTender(NameValueCollection parameters)
        {
            // This route, FindTax and FindMultiCurrency all use the generic query key id, as in
            // id=4.
            var id = int.Parse(parameters["id"]);
            return AlohaEnts.FindTenderGroupTender(id);
        }

        [RESTHandler("^/Taxes$")]
        public IList<Tax> Taxes()
        {
            return AlohaEnts.Taxes;
        }

        [RESTHandler("^/FindTax?.+$")]
        public Tax FindTax(NameValueCollection parameters)
        {
            var id = int.Parse(parameters["id"]);
            return AlohaEnts.FindTax(id);
        }

        [RESTHandler("^/MultiCurrencies$")]
        public IList<MultiCurrency> MultiCurrencies()
        {
            return AlohaEnts.MultiCurrencies;
        }

        [RESTHandler("^/FindMultiCurrency?.+$")]
        public MultiCurrency FindMultiCurrency(NameValueCollection parameters)
        {
            var id = int.Parse(parameters["id"]);
            return AlohaEnts.FindMultiCurrency(id);
        }

        [RESTHandler("^/GetQueueName?.+$")]
        public string GetQueueName(NameValueCollection parameters)
        {
            // The query key is queueId. The result is the queue's name as a string, not a
            // QueueDefinition.
            var id = int.Parse(parameters["queueId"]);
            return AlohaEnts.GetQueueName(id);
        }

        [RESTHandler("^/License$")]
        public int License()
        {
            return AlohaEnts.License;
        }
    
        [RESTHandler("^/NumLicensedTerminals$")]
        public int NumLicensedTerminals()
        {
            return AlohaEnts.NumLicensedTerminals;
        }
    
        [RESTHandler("^/QuantityPricedItems$")]
        public IList<QuantityPricedItem> QuantityPricedItems()
        {
            return AlohaEnts.QuantityPricedItems;
        }
    
        [RESTHandler("^/FindQuantityPricedItem?.+$")]
        public QuantityPricedItem FindQuantityPricedItem(NameValueCollection parameters)
        {
            // This is the only Find route parsed with long.Parse, so itemId values beyond int
            // range, such as 3000000000, are accepted here.
            var itemId = long.Parse(parameters["itemId"]);
            return AlohaEnts.FindQuantityPricedItem(itemId);
        }

        [RESTHandler("^/PrintAllOpenChecks$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode PrintAllOpenChecks(Newtonsoft.Json.Linq.JObject parameters)
        {
            // termId is read from the JSON body rather than the query string. After
            // PrintAllOpenChecks returns, the route answers 204 NoContent with no data.
            var termId = parameters["termId"].Value<int>();
            AlohaEnts.PrintAllOpenChecks(termId);
            return HttpStatusCode.NoContent;
        }

        [RESTHandler("^/QuickComboPromos$")]
        public IList<QuickComboPromotion> QuickComboPromos()
        {
            return AlohaEnts.QuickComboPromos;
        }

        [RESTHandler("^/FindQuickComboPromo?.+$")]
        public QuickComboPromotion FindQuickComboPromo(NameValueCollection parameters)
        {
            var quickComboPromoId = int.Parse(parameters["quickComboPromoId"]);
            return AlohaEnts.FindQuickComboPromo(quickComboPromoId);
        }

        [RESTHandler("^/Screens$")]
        public IList<Screen> Screens()
        {
            return AlohaEnts.Screens;
        }

        [RESTHandler("^/FindScreen?.+$")]
        public Screen FindScreen(NameValueCollection parameters)
        {
            var screenId = int.Parse(parameters["screenId"]);
            return AlohaEnts.FindScreen(screenId);
        }

        [RESTHandler("^/GetMenuItemPrice$", RESTHandlerAttribute.MethodType.POST)]
        public Newtonsoft.Json.Linq.JObject GetMenuItemPrice(Newtonsoft.Json.Linq.JObject parameters)
        {
            // item is required: a missing key gives a null token, and the ToObject call throws
            // before any price lookup. submenu is optional; when present, it selects the AlohaEnts
            // overload that also takes a submenu.
            var item = parameters["item"].ToObject<AtgConnect.Item>();
            AtgConnect.Submenu submenu = null;
            Newtonsoft.Json.Linq.JToken submenuToken;
            if (parameters.TryGetValue("submenu", out submenuToken))
            {
                submenu = submenuToken.ToObject<AtgConnect.Submenu>();
            }
            bool isFound;
            double price;
            AtgResult atgResult = null;
            // A submenu key holding JSON null converts to null and so also takes the item-only
            // overload.
            if (submenu == null)
            {
                atgResult = AlohaEnts.GetMenuItemPrice(item, out isFound, out price);
            }
            else
            {
                atgResult = AlohaEnts.GetMenuItemPrice(item, submenu, out isFound, out price);
            }
            // The response always carries AtgResult. isFound and price are added only when Code is
            // 0, giving {AtgResult:{...}, isFound:true, price:4.5} on success and just
            // {AtgResult:{...}} otherwise. Callers must test Code before reading price.
            var jsonResult = new Newtonsoft.Json.Linq.JObject();
            jsonResult["AtgResult"] = Newtonsoft.Json.Linq.JToken.FromObject(atgResult);
            if (atgResult.Code == 0)
            {
                jsonResult["isFound"] = isFound;
                jsonResult["price"] = price;
            }
            return jsonResult;
        }
        [RESTHandler("^/GetCurrentCheckId$")]
        public int GetCurrentCheckId()
        {
            return AlohaEnts.GetCurrentCheckId();
        }

        [RESTHandler("^/CheckItemPrices$")]
        public AtgResult CheckItemPrices()
        {
            // Returns the AtgResult directly, without the JObject wrapping that GetMenuItemPrice
            // uses.
            return AlohaEnts.CheckItemPrices();
        }

        [RESTHandler("^/SetObjectAttribute")]
        public Newtonsoft.Json.Linq.JObject SetObjectAttribute(Newtonsoft.Json.Linq.JObject parms)
        {
            // objectClassId and objectId are converted with ToObject<int>, while name and value
            // use ToString, so a JSON value of 5 arrives as the string "5". The call's result is
            // returned under a single result key.
            var result = AlohaEnts.SetObjectAttribute(parms["objectClassId"].ToObject<int>(), parms["objectId"].ToObject<int>(),
                parms["name"].ToString(), parms["value"].ToString());
            Newtonsoft.Json.Linq.JObject retObj = new Newtonsoft.Json.Linq.JObject();
            retObj["result"] = Newtonsoft.Json.Linq.JToken.FromObject(result);
            return retObj;
        }

        [RESTHandler("^/GetObjectAttribute")]
        public Newtonsoft.Json.Linq.JObject GetObjectAttribute(Newtonsoft.Json.Linq.JObject parms)
        {
            string val;
            // The out value is written into the response whatever the result is, so callers must
            // check result before using value.
            var result = AlohaEnts.GetObjectAttribute(parms["objectClassId"].ToObject<int>(), parms["objectId"].ToObject<int>(),
                parms["name"].ToString(), out val);
            Newtonsoft.Json.Linq.JObject retObj = new Newtonsoft.Json.Linq.JObject();
            retObj["value"] = val;
            retObj["result"] = Newtonsoft.Json.Linq.JToken.FromObject(result);
            return retObj;
        }

        #endregion

    }
}
