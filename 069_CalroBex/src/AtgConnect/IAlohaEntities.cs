using System.Collections.Generic;

using TelteBex;
using SybeDorCommon;
using AtgConnect.UserMessages;

namespace AtgConnect
{
    /// <summary>
    /// The Entities interface provides a namespace of methods for accessing information about the objects
    /// in the Micros database and for retrieving objects on which various actions can be performed.
    /// </summary>
    public interface IAlohaEntities : SybeDorServiceBase
    {
        #region Events

        /// <summary>
        /// This delegate is called periodically from the background Heartbeat thread.
        /// When called, the client application can make a check to see if the data on
        /// the server has been changed.  The real value of this event is that it runs
        /// on a background thread and can be used to look for changes in data while the
        /// main UI thread is busy.
        /// There are two versions of this delegate, and the one that is called depends on
        /// the IsHeartbeatFileMonitoring property:
        ///
        /// If IsHeartbeatFileMonitoring == false:
        /// We call HeartBeatDel with dataChanged = true every heartbeat and the client
        /// must call CheckLocalData to look for changes.
        ///
        /// If IsHeartbeatFileMonitoring == true:
        /// The client first calls RegisterForDataChangeNotification to indicate which
        /// object class and id to monitor for changes (this is done using the constants
        /// defined in the TelteBex.ZallenixSchemaConstants class).  If the object has changed
        /// since the last heartbeat we call HeartBeatDel with the dataChanged parameter
        /// set to true and then the client calls CheckLocalData to update the objects
        /// that we are monitoring.
        /// 
        /// The heartbeat defaults to 10 seconds and can be controlled by the method
        /// SetHeartbeatTimeInterval
        ///
        /// IsHeartbeatFileMonitoring is automatically set to false until 
        /// RegisterForDataChangeNotification is called
        /// You call SetAllowHeartbeatFileMonitoring(false) to turn off the file
        /// monitoring algorithm even if you call RegisterForDataChangeNotification.
        /// 
        /// If IsHeartbeatFileMonitoring == true then it is recommended that you only
        /// call RegisterForDataChangeNotification for objects that are currently being
        /// displayed to the user.
        /// </summary>
        event HeartBeatDel HeartBeat;

        /// <summary>
        /// Raised when the entities layer's readiness changes; IsReady holds the current state that
        /// handlers should read.
        /// </summary>
        event ReadyStateChangedDel ReadyStateChanged;

        /// <summary>
        /// Raised when a piece of configuration data changes, so cached copies of the lists below
        /// can be refreshed.
        /// </summary>
        event ConfigurationObjectChangedDel ConfigurationObjectChanged;

        #endregion

        #region Properties
        /// <summary>
        /// Until this is true the lists and Find methods below are not meant to be relied on.
        /// </summary>
        bool IsReady { get; }
        /// <summary>
        /// Product information for the host system, separate from the Zallenix information below.
        /// </summary>
        ProductInfo FenviviaInfo { get; }
        ProductInfo AtgInfo { get; }
        /// <summary>
        /// Whether the store runs in table service mode, which affects how the table and check
        /// calls below are used.
        /// </summary>
        bool IsTableService { get; }

        #endregion

        /// <summary>
        /// Finds an Ops object of any kind.
        /// </summary>
        /// <param name="uuid">Specifies the Ops object UUID to find</param>
        /// <returns>Returns the IOpsBase object or null if we couldn't find it.
        /// The object should be cast to the object implementing the Ops interface 
        /// that you expect to be returned, for this returns object will implement IOpsBase</returns>
        IOpsBase FindOps(string uuid);

        #region Terminals
        /// <summary>
        /// Terminal configuration records; TerminalOps below gives the live objects that actions
        /// run against.
        /// </summary>
        IList<Terminal> Terminals { get; }
        /// <summary>
        /// Each Find method looks up one record by its id from the matching list.
        /// </summary>
        Terminal FindTerminal(int terminalId);
        IList<ITerminalOps> TerminalOps { get; }
        /// <summary>
        /// Returns the live operations object for one terminal, as opposed to its configuration
        /// record.
        /// </summary>
        ITerminalOps FindTerminalOps(int terminalId);
        #endregion

        #region Employees
        IList<Employee> Employees { get; }
        Employee FindEmployee(int employeeId);
        #endregion

        #region Job Codes
        IList<JobCode> JobCodes { get; }
        JobCode FindJobcode(int jobcodeId);
        #endregion

        #region Menus
        IList<Menu> Menus { get; }
        Menu FindMenu(int menuId);
        #endregion

        #region Submenus
        IList<Submenu> Submenus { get; }
        Submenu FindSubmenu(int submenuId);
        #endregion

        #region ModifierGroups
        IList<ModifierGroup> ModifierGroups { get; }
        ModifierGroup FindModifierGroup(int groupId);
        /// <summary>
        /// Exception groups share the ModifierGroup type but are kept in their own list with their
        /// own lookup.
        /// </summary>
        IList<ModifierGroup> ExceptionGroups { get; }
        ModifierGroup FindExceptionGroup(int groupId);
        #endregion

        #region Items
        IList<Item> Items { get; }
        Item FindItem(int itemId);
        #endregion

        #region Categories
        IList<Category> Categories { get; }
        Category FindCategory(int catId);
        #endregion

        #region ModifierCodes
        IList<ModifierCode> ModifierCodes { get; }
        ModifierCode FindModifierCode(int codeId);
        #endregion

        #region Drawers
        IList<Drawer> Drawers { get; }
        Drawer FindDrawer(int drawerId);
        #endregion

        #region Order Modes
        IList<OrderMode> OrderModes { get; }
        OrderMode FindOrderMode(int orderModeId);
        #endregion

        #region Petty Cash
        IList<PettyCash> PettyCash { get; }
        PettyCash FindPettyCash(int pettyCashId);
        #endregion

        #region Tenders
        IList<Tender> Tenders { get; }
        Tender FindTender(int tenderId);
        #endregion

        #region Comps
        IList<Reason> Reasons { get; }
        Reason FindReason(int reasonId);
        IList<CompType> CompTypes { get; }
        CompType FindComp(int compId);
        #endregion

        #region Promo
        IList<PromoType> PromoTypes { get; }
        PromoType FindPromo(int promoId);
        #endregion

        #region PackagePromo
        IList<PackagePromo> PackagePromos { get; }
        PackagePromo FindPackagePromo(int promoId);
        #endregion

        #region AccessLevels
        IList<AccessLevel> AccessLevels { get; }
        AccessLevel FindAccessLevel(int accessLevelId);
        #endregion

        #region TableDefinitions
        IList<TableDefinition> TableDefinitions { get; }
        TableDefinition FindTableDefinition(int tableDefinitionId);
        #endregion

        #region QueueDefinitions
        IList<QueueDefinition> QueueDefinitions { get; }
        QueueDefinition FindQueueDefinition(int queueDefinitionId);
        #endregion

        #region LaborCategory
        IList<LaborCategory> LaborCategories { get; } 
        LaborCategory FindLaborCategory(int laborCategoryId);
        #endregion

        #region Buttons
        IList<FenviviaButton> Buttons { get; }
        FenviviaButton FindButton(int buttonId);
        #endregion

        #region Panels
        IList<FenviviaPanel> Panels { get; }
        FenviviaPanel FindPanel(int panelId);
        #endregion

        #region SmartPanels
        IList<SmartPanel> SmartPanels { get; }
        SmartPanel FindSmartPanel(int smartPanelId);
        #endregion

        #region Screens
        IList<Screen> Screens { get; }
        Screen FindScreen(int screenId);
        #endregion

        #region Periods
        IList<Period> Periods { get; }
        Period FindPeriod(int periodId);
        /// <summary>
        /// Returns the period in effect now, as opposed to FindPeriod, which looks one up by id.
        /// </summary>
        Period CurrentPeriod();
        #endregion

        #region Printers
        IList<Printer> Printers { get; }
        Printer FindPrinter(int printerId);
        #endregion

        #region User Messages

        IList<BreakReminderMessage> BreakReminderMessages { get; }
        IList<WaiveBreakMessage> WaiveBreakMessages { get; }
        IList<GuestCheckMessage> GuestCheckMessages { get; }
        IList<MainScreenMessage> MainScreenMessages { get; }
        IList<ClockInMessage> ClockInMessages { get; }

        #endregion

        #region Aloha setting DB table

        /// <summary>
        /// Key/value pairs from the settings table, with both keys and values as strings.
        /// </summary>
        IDictionary<string, string> AlohaSettings { get; }

        #endregion

        #region TenderGroupTenders

        IList<TenderGroupTenders> TenderGroupTenders { get; } 
        TenderGroupTenders FindTenderGroupTender(int id);

        #endregion

        #region Taxes

        IList<Tax> Taxes { get; }
        Tax FindTax(int id);

        #endregion

        #region NonRoundingTenders

        /// <summary>
        /// Lives under the NonRoundingTenders region but returns multi-currency records.
        /// </summary>
        IList<MultiCurrency> MultiCurrencies { get; }
        MultiCurrency FindMultiCurrency(int id);

        #endregion

        /// <summary>
        /// Gets the queue name for a given queue definition id.
        /// If the ID is not found, returns the ID itself.
        /// </summary>
        string GetQueueName(int queueId);

        /// <summary>
        /// Licensing values reported by the host; NumLicensedTerminals gives the terminal count
        /// allowed.
        /// </summary>
        int License { get; }
        int NumLicensedTerminals { get; }

        #region QuantityPricedItems
       /// <summary>
       /// The only lookup here keyed by a long rather than an int.
       /// </summary>
       IList<QuantityPricedItem> QuantityPricedItems { get; }
       QuantityPricedItem FindQuantityPricedItem(long itemId);

        #endregion

       /// <summary>
       /// Prints every open check through the given terminal.
       /// </summary>
       void PrintAllOpenChecks(int termId);

        #region QuickComboPromotions
        IList<QuickComboPromotion> QuickComboPromos { get; }
        QuickComboPromotion FindQuickComboPromo(int quickComboPromoId);
        #endregion

        #region HouseAccounts
        IList<HouseAccount> HouseAccounts { get; }
        HouseAccount FindHouseAccount(int houseAccountId);
        #endregion

        #region Surcharges
        IList<Surcharge> Surcharges { get; }
        Surcharge FindSurcharge(int surchargeId);
        #endregion

        /// <summary>
        /// isFound tells whether a price exists; price is only meaningful when isFound is true.
        /// </summary>
        AtgResult GetMenuItemPrice(Item item, out bool isFound, out double price);
        /// <summary>
        /// Same lookup as above, but the price is taken in the context of the given submenu.
        /// </summary>
        AtgResult GetMenuItemPrice(Item item, Submenu submenu, out bool isFound, out double price);
        int GetCurrentCheckId();

        /// <summary>
        /// Runs a check over item prices; the outcome comes back only in the AtgResult.
        /// </summary>
        AtgResult CheckItemPrices();

        /// <summary>
        /// objectClassId takes the class constants from ZallenixSchemaConstants, and objectId picks
        /// the instance of that class.
        /// </summary>
        AtgResult SetObjectAttribute(int objectClassId, int objectId, string name, string value);

        AtgResult GetObjectAttribute(int objectClassId, int objectId, string name, out string value);
    }
}
