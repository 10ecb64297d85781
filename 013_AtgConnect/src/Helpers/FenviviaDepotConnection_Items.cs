/*
 * Loads point-of-sale configuration records from the depot returned by
 * AlohaConnectFactory.GetFenviviaDepot() into dictionaries keyed by integer id. Most Load methods
 * hand off to a dedicated loader class; the rest enumerate depot objects directly and map their
 * named attributes. Several loaders take earlier results as arguments, so callers must build those
 * first: quantity-priced items before items, items before categories and submenus, submenus before
 * menus, buttons before panels, panels and items before smart panels, currencies before tenders,
 * and job codes, access levels and labor categories before employees. The enumeration loaders
 * written out here, apart from smart panels, check SuppressLoad and return null when a load is
 * suppressed, but on an exception they log it and return whatever was collected up to that point.
 * The lookups written out here (item availability, order mode, promo button position, promo type)
 * log errors and return false, null or -1 instead of throwing.
 */
using AtgConnect;
using AlohaFOHLib;
using TelteBex;
using System;
using System.Collections.Generic;
using System.Threading;

namespace AtgConnect.Helpers
{
  internal partial class FenviviaDepotConnection
  {
    const Int32 PLUButtonID = 999999;
    /// <summary>
    /// Passed to Thread.Sleep after each record in the enumeration loops; at 0 the call only gives
    /// up the rest of the current time slice to other ready threads, so raising it adds that many
    /// milliseconds per record to every loop below.
    /// </summary>
    const int SleepBetweenLoadInterval = 0;

    /// <summary>
    /// Static, so any value set here is shared by every FenviviaDepotConnection instance.
    /// </summary>
    private static bool _useSerialization;

    public IDictionary<int, HouseAccount> LoadHouseAccounts()
    {
      var loader = new HouseAccountLoader();
      return loader.Load();
    }

    /// <summary>
    /// The menu loader is built around the submenu dictionary, so LoadSubmenus has to run before
    /// this.
    /// </summary>
    public IDictionary<int, Menu> LoadMenus(IDictionary<int, Submenu> submenus)
    {
      MenuLoader loader = new MenuLoader(submenus);
      return loader.Load();
    }

    /// <summary>
    /// The buttons returned here are the input to LoadPanels and LoadSmartPanels, so load them
    /// before either.
    /// </summary>
    public IDictionary<int, FenviviaButton> LoadButtons()
    {
      ButtonLoader loader = new ButtonLoader();
      return loader.Load();
    }
    //---------------------------------------------------------
    // Category Loader
    //---------------------------------------------------------
    public IDictionary<int, Category> LoadCategories(IDictionary<int, Item> items)
    {
      // Note: for this loader, every item in each category must be loaded so the
      // category can maintain a list of its items.  Since items links back to
      // categories it may create recursion, so we have to load them all now.

      var loader = new ItemCategoryLoader(items);
      return loader.Load();
    }
    //---------------------------------------------------------
    // Comp Loader
    //---------------------------------------------------------
    public IDictionary<int, CompType> LoadComps()
    {
      CompLoader loader = new CompLoader();
      return loader.Load();
    }

    /// <summary>
    /// Uses CompLoader's static lookup for one id rather than building a loader instance.
    /// </summary>
    public CompType GetCompType(int id)
    {
      return CompLoader.GetCompType(id);
    }
    //---------------------------------------------------------
    // Employee Loader
    //---------------------------------------------------------
    public IDictionary<int, Employee> LoadEmployees(
      IDictionary<int, JobCode> jobcodes,
      IDictionary<int, AccessLevel> accessLevels,
      IDictionary<int, LaborCategory> laborCategories)
    {
      // All three lookup dictionaries are handed to the loader, so job codes, access levels and
      // labor categories must be loaded before employees.
      EmployeeLoader loader = new EmployeeLoader(jobcodes, accessLevels, laborCategories);
      return loader.Load();
    }

    //---------------------------------------------------------
    // ExceptionGroups
    //---------------------------------------------------------
    public IDictionary<int, ModifierGroup> LoadExceptionGroups()
    {
      //load only the exception modifier group
      var loader = new ExecptionModifierGroupLoader();
      return loader.Load();
    }

    /// <summary>
    /// Job codes returned here are one of the inputs LoadEmployees needs.
    /// </summary>
    public IDictionary<int, JobCode> LoadJobCodes()
    {
      var loader = new JobCodeLoader();
      return loader.Load();
    }

    /// <summary>
    /// Labor categories returned here are another input LoadEmployees needs.
    /// </summary>
    public IDictionary<int, LaborCategory> LoadLaborCategories()
    {
      var loader = new LaborCategoriesLoader();
      return loader.Load();
    }


    public IDictionary<int, Drawer> LoadDrawers()
    {
      var loader = new LoadDrawerLoader();
      return loader.Load();
    }

    public IDictionary<int, QuantityPricedItem> LoadQuantityPricedItems()
    {
      var loader = new LoadQuantityPriceItems();
      return loader.Load();
    }

    /// <summary>
    /// Quantity-priced items are loaded first by LoadQuantityPricedItems and passed in to the items
    /// loader.
    /// </summary>
    public IDictionary<int, Item> LoadItems(IDictionary<int, QuantityPricedItem> quantityPricedItems)
    {
      var loader = new ItemsLoader(quantityPricedItems);
      return loader.Load();
    }
    /// <summary>
    /// Reads the UNAVAILABLE flag live from the depot rather than from an already-loaded Item, and
    /// inverts it. It returns false, meaning not available, when the "GetItem" load is suppressed
    /// or when any step throws, so a caller can't tell a failure from an item that is really
    /// unavailable.
    /// </summary>
    public bool GetItemIsAvailable(Item item)
    {
      Debout.Write("Calling GetItemIsAvailable");

      if (SuppressLoad("GetItem"))
      {
        Debout.Write("GetItems not loaded");
        return false;
      }

      try
      {
        // Enumerates the whole ITEM object type; the search for the matching record happens on the
        // next call.
        FenviviaEnum enumItems = AlohaConnectFactory.GetFenviviaDepot().GetEnum((int)ObjectId.ITEM);
        // The lookup returns the record whose ID matches the item rather than the first record
        // overall.
        var itemObject = enumItems.FindFromLongAttr("ID", (int)item.Id);
        // With false as the fallback value, an item whose UNAVAILABLE attribute can't be read is
        // reported as available.
        bool isUnavailable = GetBoolOrDefaultVal(itemObject, "UNAVAILABLE", false);
        return !isUnavailable;
      }
      catch (Exception ex)
      {
        Debout.WriteException("FenviviaDepotConnection.GetItemIsAvailable(item)", ex, "GetItemIsAvailable");
      }
      return false;
    }
    /// <summary>
    /// Delegates to ItemsLoader's static lookup, passing the quantity-priced items so the single
    /// item is built the same way as in a full load.
    /// </summary>
    public Item GetItem(int id, IDictionary<int, QuantityPricedItem> quantityPricedItems)
    {
      return (ItemsLoader.GetItem(id, quantityPricedItems));
    }
    //---------------------------------------------------------
    // OrderMode Loader
    //---------------------------------------------------------
    public IDictionary<int, OrderMode> LoadOrderModes()
    {
      OrderModeLoader loader = new OrderModeLoader();
      return loader.Load();
    }

    /// <summary>
    /// Returns a single Order Mode.  
    /// </summary>
    /// <param name="id">the id of the Order Mode to return</param>
    /// <returns>an Order Mode</returns>
    public OrderMode GetOrderMode(int id)
    {
      // Tries the IAlohaData source first and falls back to the depot whenever that yields
      // nothing: no IAlohaData instance, no raw bytes for the id, or no mapped result.
      Debout.WriteFunctionStart("FenviviaDepotConnection.GetOrderMode(id)", id);

      if (SuppressLoad("OrderModes"))
      {
        Debout.Write("OrderModes not loaded");
        return null;
      }

      OrderMode orderMode = null;
      try
      {
        // An exception from this block, for example from GetAlohaData or Deserialize, jumps to the
        // catch and skips the depot fallback, so the method then returns null.
        IAlohaData alohaData = GetAlohaData();
        if (alohaData != null)
        {
          Debout.Write("Loading with IAlohaData");

          byte[] rawOrderMode = alohaData.GetObjectById("OrderMode", id);
          if (rawOrderMode != null)
          {
            Aloha.OrderModeDto orderModeDto = Aloha.OrderModeDto.Deserialize(rawOrderMode);
            // Resolves to the static DTO overload, which fills only part of the OrderMode.
            orderMode = (GetOrderMode(orderModeDto));
          }
        }
        if (orderMode == null)
        {
          // IAlohaData failed for some reason, try FenviviaDepot
          orderMode = loadWithDepotOrderMode(id);
        }
      }
      catch (Exception ex)
      {
        Debout.WriteException("FenviviaDepotConnection.GetOrderMode(id)", ex, "GetOrderMode");
      }
      finally
      {
        // Runs on every path, including after a caught exception, so the returned value is logged
        // even when it is null.
        Debout.WriteFunctionReturning<OrderMode>("FenviviaDepotConnection.GetOrderMode(id)", orderMode);
      }
      return orderMode;
    }

    /// <summary>
    /// Looks the record up by id under depot object type 17 and maps the first result with the
    /// FenviviaObject overload. If the lookup or First() throws, for instance when nothing is
    /// found, the error is logged and null is returned.
    /// </summary>
    private OrderMode loadWithDepotOrderMode(int id)
    {

      Debout.Write(5, "Getting the object");
      OrderMode orderMode = null;
      try
      {
        var obj = AlohaConnectFactory.GetFenviviaDepot().FindObjectFromId(id, 17);
        var orderObject = obj.First();
        Debout.Write(5, "Calling GetOrderMode");
        orderMode = GetOrderMode(orderObject);
      }
      catch (Exception ex)
      {
        Debout.WriteException("loadWithDepotOrderMode", ex, "loadWithDepotOrderMode");
        orderMode = null;
      }
      return orderMode;
    }

    /// <summary>
    /// Full mapping: reads every order-mode attribute by its depot attribute name through the
    /// static GetLongVal, GetStringVal, GetDoubleVal and GetBoolVal helpers, so a record loaded
    /// from the depot carries charge, tax, routing and print settings that the DTO path leaves at
    /// their defaults.
    /// </summary>
    protected static OrderMode GetOrderMode(FenviviaObject orderObject)
    {
      return new OrderMode
      {
        Id = GetLongVal(orderObject, "ID"),
        Name = GetStringVal(orderObject, "NAME"),
        Charge = GetDoubleVal(orderObject, "CHARGE"),
        Chrglntxt = GetStringVal(orderObject, "CHRGLNTXT"),
        Indicator = GetStringVal(orderObject, "INDICATOR"),
        Active = GetBoolVal(orderObject, "ACTIVE"),
        AddedCharge = GetBoolVal(orderObject, "ADDCHARGE"),
        AllItems = GetBoolVal(orderObject, "ALLITEMS"),
        Chargtaxid = GetLongVal(orderObject, "CHARGTAXID"),
        CompTaxOverride = GetBoolVal(orderObject, "CMPTAXOVER"),
        Delivery = GetBoolVal(orderObject, "DELIVERY"),
        EnableServiceCharge = GetBoolVal(orderObject, "ENABLECHRG"),
        Exrmenucat = GetBoolVal(orderObject, "EXRMENUCAT"),
        ExcludeAdditionalCharge = GetBoolVal(orderObject, "EXADDLCHRG"),
        Header = GetStringVal(orderObject, "HEADER"),
        Include = GetBoolVal(orderObject, "INCLUDE"),
        Incintot = GetBoolVal(orderObject, "INCINTOT"),
        Infolocat = GetLongVal(orderObject, "INFOLOCAT"),
        IsNontaxable = GetBoolVal(orderObject, "NONTAXABLE"),
        Items = GetLongVal(orderObject, "ITEMS"),
        Ownerid = GetLongVal(orderObject, "OWNERID"),
        Ovexpprtid = GetLongVal(orderObject, "OVEXPPRTID"),
        Orderedtms = GetBoolVal(orderObject, "ORDEREDTMS"),
        PrintDirection = GetBoolVal(orderObject, "PDIRECTION"),
        PrintLongAddress = GetBoolVal(orderObject, "PLONGADD"),
        PrintName = GetBoolVal(orderObject, "PRINTNAME"),
        PrintPhoneNum = GetBoolVal(orderObject, "PPHONENUM"),
        PrintShortAddress = GetBoolVal(orderObject, "PSHORTADD"),
        Printuser1 = GetBoolVal(orderObject, "PRINTUSER1"),
        Printuser2 = GetBoolVal(orderObject, "PRINTUSER2"),
        PromoTaxOverride = GetBoolVal(orderObject, "PROTAXOVER"),
        RevenueCenterId = GetLongVal(orderObject, "REVCTRID"),
        Round5 = GetBoolVal(orderObject, "ROUND5"),
        Routing = GetLongVal(orderObject, "ROUTING"),
        TaxCategory = GetLongVal(orderObject, "TAXCAT"),
        TaxOverrideId = GetLongVal(orderObject, "TAXID"),
        TaxId2 = GetLongVal(orderObject, "TAXID2"),
        Tippable = GetBoolVal(orderObject, "TIPPABLE"),
        Trailer = GetStringVal(orderObject, "TRAILER"),
        Usernumber = GetLongVal(orderObject, "USERNUMBER"),
        VideoRouting = GetLongVal(orderObject, "VROUTING"),
        Vouchprtid = GetLongVal(orderObject, "VOUCHPRTID"),
        Xpobarcode = GetBoolVal(orderObject, "XPOBARCODE")
      };
    }

    /// <summary>
    /// Builds from the deserialized DTO, filling only id, name, indicator, header, trailer, the
    /// active, all-items, tippable and delivery flags, the category restriction and the
    /// additional-charge exclusion; Charge, tax ids, routing and the print flags keep their default
    /// values. Include is true only when RestrictionType is Include, and Items takes the restricted
    /// category id. Both ids are narrowed to int by cast.
    /// </summary>
    protected static OrderMode GetOrderMode(Aloha.OrderModeDto orderModeDto)
    {
      return new OrderMode
      {
        Id = (int)orderModeDto.Id,
        Name = orderModeDto.Name,
        Indicator = orderModeDto.Indicator,
        Header = orderModeDto.Header,
        Trailer = orderModeDto.Trailer,
        Active = orderModeDto.IsActive,
        AllItems = orderModeDto.OrderAllItems,
        Include = orderModeDto.RestrictionType == Aloha.OrderModeDto.CategoryRestrictionType.Include,
        Items = (int)orderModeDto.RestrictedToCategoryId,
        Tippable = orderModeDto.IsTippable,
        Delivery = orderModeDto.IsDelivery,
        ExcludeAdditionalCharge = orderModeDto.ExcludeAdditionalCharge
      };
    }
    /// <summary>
    /// Returns null when suppressed, an empty dictionary when depot enum 52 has no records, and a
    /// partial dictionary if enumeration throws part way. Records are read in depot order, and for
    /// a repeated Id the first record is kept and later ones are only logged as warnings.
    /// </summary>
    public Dictionary<int, PettyCash> LoadPettyCash()
    {
      Debout.Write("Calling LoadPettyCash");

      if (SuppressLoad("PettyCash"))
      {
        Debout.Write("PettyCash not loaded");
        return null;
      }
      Dictionary<int, PettyCash> pettycashes = new Dictionary<int, PettyCash>();

      try
      {
        FenviviaEnum pettycashEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum(52);
        foreach (FenviviaObject pettycashObject in pettycashEnum)
        {
          var cash = GetPettyCash(pettycashObject);
          if (!pettycashes.ContainsKey(cash.Id))
            pettycashes.Add(cash.Id, cash);
          else
            Debout.Write(LogSeverityLevel.Warning1, "Found duplicate key: Id {0}, skipping", cash.Id);
          Thread.Sleep(SleepBetweenLoadInterval);
        }
      }
      catch (Exception ex)
      {
        Debout.WriteException("FenviviaDepotConnection.LoadPettyCash", ex, "LoadPettyCash");
      }
      return pettycashes;
    }
    /// <summary>
    /// Maps one depot record with the static attribute helpers; it does no id or duplicate check,
    /// which LoadPettyCash does around it.
    /// </summary>
    public PettyCash GetPettyCash(FenviviaObject pettyCashObject)
    {

      var pettyCash = new PettyCash
      {
        Id = GetLongVal(pettyCashObject, "ID"),
        Deposit = GetBoolVal(pettyCashObject, "DEPOSIT"),
        Name = GetStringVal(pettyCashObject, "NAME"),
        Ownerid = GetLongVal(pettyCashObject, "OWNERID"),
        Startbank = GetBoolVal(pettyCashObject, "STARTBANK"),
        Tender = GetLongVal(pettyCashObject, "TENDER"),
        Type = GetLongVal(pettyCashObject, "TYPE"),
        Usernumber = GetLongVal(pettyCashObject, "USERNUMBER")
      };
      return pettyCash;

    }
    //---------------------------------------------------------
    // Reason Loader
    //---------------------------------------------------------
    public IDictionary<int, Reason> LoadReasons()
    {
      ReasonsLoader loader = new ReasonsLoader();
      return loader.Load();
    }

    //---------------------------------------------------------
    // Tender Loader
    //---------------------------------------------------------
    public IDictionary<int, Tender> LoadTenders(IDictionary<int, MultiCurrency> currencies)
    {
      // The currencies usually come from LoadMultiCurrencies, which returns null when that load is
      // suppressed; whatever is given is passed on to the loader as is.
      TenderLoader loader = new TenderLoader(currencies);
      return (loader.Load());
    }
    //---------------------------------------------------------
    // ModifierCode Loader
    //---------------------------------------------------------
    public IDictionary<int, ModifierCode> LoadModifierCodes()
    {
      var loader = new ModifierCodeLoader();
      return loader.Load();
    }
    //---------------------------------------------------------
    // Modifiers Loader
    //---------------------------------------------------------
    public IDictionary<int, ModifierGroup> LoadModifierGroups()
    {
      var loader = new ModifierGroupLoader();
      return loader.Load();
    }
    //---------------------------------------------------------
    // MultiCurrency Loader
    //---------------------------------------------------------
    internal Dictionary<int, MultiCurrency> LoadMultiCurrencies()
    {
      // Same pattern as LoadPettyCash, over depot enum 108: null when suppressed, the first record
      // kept for a repeated Id, and a partial result if enumeration throws.
      Debout.Write("Calling LoadMultiCurrencies");

      if (SuppressLoad("MultiCurrencies"))
      {
        Debout.Write("MultiCurrencies not loaded");
        return null;
      }
      Dictionary<int, MultiCurrency> currencies = new Dictionary<int, MultiCurrency>();

      try
      {
        FenviviaEnum currencyEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum(108);
        foreach (FenviviaObject currencyObject in currencyEnum)
        {
          var cur = GetCurrency(currencyObject);
          if (!currencies.ContainsKey(cur.Id))
            currencies.Add(cur.Id, cur);
          else
            Debout.Write(LogSeverityLevel.Warning1, "Found duplicate key: Id {0}, skipping", cur.Id);
          Thread.Sleep(SleepBetweenLoadInterval);
        }
      }
      catch (Exception ex)
      {
        Debout.WriteException("FenviviaDepotConnection.LoadMultiCurrencies", ex, "LoadMultiCurrencies");
      }
      return currencies;
    }
    /// <summary>
    /// Reads through the FenviviaObject's own accessors, which return ints for flags, so each flag
    /// becomes true only when it is non-zero.
    /// </summary>
    public MultiCurrency GetCurrency(FenviviaObject mc)
    {
      return new MultiCurrency
      {
        Id = mc.GetLongVal("ID"),
        Name = mc.GetStringVal("NAME"),
        Symbol = mc.GetStringVal("SYMBOL"),
        ExchangeRate = mc.GetDoubleVal("EXCHNGRATE"),
        DecimalPlaces = mc.GetLongVal("DCMLPLACES"),
        DecimalSeparator = mc.GetStringVal("DCMLSEPRTR"),
        ThousandsSeparator = mc.GetStringVal("THSNDSEPTR"),
        PositiveFormat = mc.GetLongVal("POSFORMAT"),
        NegativeFormat = mc.GetLongVal("NEGFORMAT"),
        DisplayBalanceDue = mc.GetBoolVal("BALANCEDUE") != 0,
        DisplayChangeDue = mc.GetBoolVal("CHANGEDUE") != 0,
        ExchangeRatePrefix = mc.GetStringVal("RATEPREFIX"),
        ExchangeRateSuffix = mc.GetStringVal("RATESUFFIX"),
        PaymentPrefix = mc.GetStringVal("PAYMPREFIX"),
        PaymentSuffix = mc.GetStringVal("PAYMSUFFIX")
      };
    }

    //---------------------------------------------------------
    // Panels Loader
    //---------------------------------------------------------
    public IDictionary<int, FenviviaPanel> LoadPanels(IDictionary<int, FenviviaButton> buttons)
    {
      // The panel loader takes the button dictionary, so LoadButtons must run first.
      FenviviaDepotConnection.FenviviaPanelLoader loader = new FenviviaPanelLoader(buttons);
      return loader.Load();
    }
    //---------------------------------------------------------
    // SmartPanels Loader
    //---------------------------------------------------------
    public IDictionary<int, SmartPanel> LoadSmartPanels(
      IDictionary<int, FenviviaPanel> panels,
      IDictionary<int, Item> items,
      IDictionary<int, FenviviaButton> buttons)
    {
      // Derives smart panels from already-loaded panels rather than reading the depot; a null
      // panels dictionary, not SuppressLoad, is what turns it off.
      Debout.Write("Calling LoadSmartPanels");
      if (panels == null)
      {
        Debout.Write("SmartPanels not loaded");
        return null;
      }

      Dictionary<int, SmartPanel> smartPanels = new Dictionary<int, SmartPanel>();

      try
      {
        // Each panel is rebuilt as a SmartPanel and its buttons are sorted by Function into
        // Selects and Items; buttons with any other function are not turned into either.
        foreach (var panel in panels.Values)
        {
          var smartPanel = new SmartPanel();
          smartPanel.Id = panel.Id;
          smartPanel.Name = panel.Name;
          smartPanel.Title = panel.Title;
          smartPanel.X = panel.X;
          smartPanel.Y = panel.Y;
          smartPanel.CX = panel.CX;
          smartPanel.CY = panel.CY;
          smartPanel.PanelType = panel.PanelType;
          smartPanel.Buttons = panel.Buttons;

          foreach (var btn in smartPanel.Buttons)
          {
            switch (btn.Function)
            {
              case ButtonFunctions.SMART_SELECT:
                var smartSelect = new SmartSelect();
                smartSelect.Id = btn.Id;
                smartSelect.PanelId = smartPanel.Id;
                smartSelect.Text = btn.Text;
                smartSelect.X = btn.X;
                smartSelect.Y = btn.Y;
                smartSelect.Width = btn.Width;
                smartSelect.Height = btn.Height;
                // The button Parameter holds the select code as a number; a value Convert.ToInt32
                // can't convert throws, and the outer catch then ends the load for this and every
                // later panel.
                smartSelect.SelectCode = Convert.ToInt32(btn.Parameter);
                smartPanel.Selects.Add(smartSelect);
                Thread.Sleep(SleepBetweenLoadInterval);
                break;
              case ButtonFunctions.ITEM:
                var smartItem = new SmartItem();
                smartItem.Id = btn.Id;
                smartItem.PanelId = smartPanel.Id;
                smartItem.Text = btn.Text;
                smartItem.X = btn.X;
                smartItem.Y = btn.Y;
                smartItem.Width = btn.Width;
                smartItem.Height = btn.Height;
                //Parameter = Code, ItemId;Code, ItemId
                var selectedItems = btn.Parameter.Split(';');
                // Example: "1,101;2,205" splits into "1,101" and "2,205", giving the entries code
                // 1 to item 101 and code 2 to item 205. A segment without a comma, or with a
                // non-numeric part such as the empty segment after a trailing ';', throws and ends
                // the whole load.
                foreach (var item in selectedItems)
                {
                  var selectItem = item.Split(',');
                  var code = Convert.ToInt32(selectItem[0]);
                  var itemId = Convert.ToInt32(selectItem[1]);
                  // The item is found in the items dictionary passed in, so items must be loaded
                  // before smart panels.
                  Item itemInfo = HelperFunctions.FindItemById(itemId, items);
                  smartItem.Items.Add(code, itemInfo);
                }
                smartPanel.Items.Add(smartItem);
                Thread.Sleep(SleepBetweenLoadInterval);
                break;
            }
          }

          // A panel is kept only if it has at least one select button and at least one item
          // button; a panel with just one kind is dropped.
          if (smartPanel.Selects.Count != 0 && smartPanel.Items.Count != 0)
            smartPanels.Add(smartPanel.Id, smartPanel);
        }
      }
      catch (Exception ex)
      {
        // Only the message is logged; the panels added before the failure are still returned.
        Debout.Write(LogSeverityLevel.Error, "Error in LoadSmartPanels: {0}", ex.Message);
      }
      return smartPanels;
    }
    //---------------------------------------------------------
    // Periods Loader
    //---------------------------------------------------------
    internal IDictionary<int, Period> LoadPeriods()
    {
      // Periods are built by the day-part loader and need no earlier results.
      DayPartLoader loader = new DayPartLoader();
      return loader.Load();
    }
    //---------------------------------------------------------
    // PromoButtonPos
    //---------------------------------------------------------
    /// <summary>
    /// Gets the correct promo button id for a specific promotion id
    /// </summary>
    /// <param name="promotionId"></param>
    /// <returns>the promotion button position</returns>
    internal int GetPromoButtonPos(int promotionId)
    {
      // -1 is the result when no promotion has the given id or when reading the depot throws.
      int promoPos = -1;
      try
      {
        FenviviaEnum promotionsEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum((short)LogOn.ObjType.promoType);
        int id;
        // Linear scan over every promotion record; it stops at the first record whose ID matches.
        foreach (FenviviaObject promotionObject in promotionsEnum)
        {
          id = GetLongVal(promotionObject, "ID");
          if (id == promotionId)
          {
            promoPos = GetLongVal(promotionObject, "BUTTONPOS");
            break;
          }
        }
      }
      catch (Exception ex)
      {
        Debout.WriteException("FenviviaDepotConnection.GetPromoButtonPos", ex, "GetPromoButtonPos");
      }
      return (promoPos);
    }
    //---------------------------------------------------------
    // PackagePromos Loader
    //---------------------------------------------------------
    public IDictionary<int, PackagePromo> LoadPackagePromos()
    {
      PackagePromoTypeLoader loader = new PackagePromoTypeLoader();
      return loader.Load();
    }
    //---------------------------------------------------------
    // PromoTypes Loader
    //---------------------------------------------------------
    public IDictionary<int, PromoType> LoadPromos()
    {
      PromoTypeLoader loader = new PromoTypeLoader();
      return loader.Load();
    }
    public PromoType GetPromoType(int Id)
    {
      Debout.WriteFunctionStart("FenviviaDepotConnection.GetPromoType(id)", Id);

      // Same linear scan as GetPromoButtonPos, ending at the first matching ID; the result is null
      // when nothing matches or an exception is caught. The matched record is mapped by
      // PromoTypeLoader's static mapper with ValueLoader.Default.
      PromoType promo = null;
      try
      {
        Debout.Write(5, "Getting the Enum");
        FenviviaEnum promotionEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum((short)LogOn.ObjType.promoType);

        int id;
        foreach (FenviviaObject promotionObject in promotionEnum)
        {
          id = GetLongVal(promotionObject, "ID");
          if (id == Id)
          {
            Debout.Write(5, "Calling GetPromoType");
            promo = PromoTypeLoader.GetPromoType(promotionObject, ValueLoader.Default);
            break;
          }
        }
      }
      catch (Exception ex)
      {
        Debout.WriteException("FenviviaDepotConnection.GetPromoType(id)", ex, "GetPromoType");
        promo = null;
      }
      finally
      {
        Debout.WriteFunctionReturning<PromoType>("FenviviaDepotConnection.GetPromoType(id)", promo);
      }
      return promo;
    }
    //---------------------------------------------------------
    // QueueDefinitions Loader
    //---------------------------------------------------------
    public IDictionary<int, QueueDefinition> LoadQueueDefinitions()
    {
      LoadQueueDefinition loader = new LoadQueueDefinition();
      return loader.Load();
    }
    //---------------------------------------------------------
    // QuickComboPromotions Loader
    //---------------------------------------------------------
    internal Dictionary<int, QuickComboPromotion> LoadQuickComboPromotions()
    {
      // Builds quick combos from four depot enumerations read in a fixed order: the combo records
      // (enum 157) first, then components (159), upsells (158) and items (160). The combo records
      // must come first because each later row finds its combo by PROID in the dictionary, and
      // rows whose PROID has no combo are skipped without a log entry.
      Debout.Write("Calling LoadQuickComboPromotions");

      if (SuppressLoad("QuickComboPromotions"))
      {
        Debout.Write("QuickComboPromotions not loaded");
        return null;
      }
      Dictionary<int, QuickComboPromotion> quickCombos = new Dictionary<int, QuickComboPromotion>();

      try
      {
        IFenviviaDepot fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
        FenviviaEnum quickComboEnum = fenviviaDepot.GetEnum(157);
        foreach (FenviviaObject quickComboObject in quickComboEnum)
        {
          var q = new QuickComboPromotion
          {
            Id = quickComboObject.GetLongVal("PROID"),
            Name = quickComboObject.GetStringVal("QCNAME"),
            BasePrice = quickComboObject.GetDoubleVal("PRICE"),
            AutoApply = quickComboObject.GetBoolVal("AUTOAPPLY") != 0,
            GroupDelete = quickComboObject.GetBoolVal("GRPDELETE") != 0,
            PrintNameOnCheck = quickComboObject.GetBoolVal("PRTNAMECHK") != 0,
            ConsolidateLikeComponents = quickComboObject.GetBoolVal("CONSCOMPNT") != 0,
            UpsellAsModifier = quickComboObject.GetBoolVal("UPSELLMOD") != 0,
            AllowMixedUpsell = quickComboObject.GetBoolVal("MIXUPSELL") != 0,
            AutoSizeSurcharge = quickComboObject.GetBoolVal("SIZESURCHG") != 0,
            Upsells = new List<QuickComboUpsell>
                      {
                        new QuickComboUpsell
                        {
                          // Every combo starts with one upsell with Id 0, the combo's own name and
                          // price 0; upsells from enum 158 are appended after it.
                          Id = 0,
                          Name = quickComboObject.GetStringVal("QCNAME"),
                          Price = 0
                        }
                      },
            Components = new List<QuickComboComponent>(),
            Items = new List<QuickComboItem>()
          };
          // Indexer assignment, not Add: a later record with the same PROID replaces the earlier
          // one instead of throwing, and any children already attached to the replaced combo are
          // lost.
          quickCombos[q.Id] = q;
          Thread.Sleep(SleepBetweenLoadInterval);
        }

        FenviviaEnum quickComboCompEnum = fenviviaDepot.GetEnum(159);
        foreach (FenviviaObject quickComboObject in quickComboCompEnum)
        {
          int proId = quickComboObject.GetLongVal("PROID");
          QuickComboPromotion q;
          // Components attach to the combo already built for their PROID, in the order the depot
          // returns them.
          if (quickCombos.TryGetValue(proId, out q))
          {
            var compSimple = new QuickComboComponent
            {
              Id = quickComboObject.GetLongVal("COMPID"),
              Name = quickComboObject.GetStringVal("COMPNAME"),
              ExcludeFromDiscount = quickComboObject.GetBoolVal("EXCLUDE") != 0,
              CategoryId = quickComboObject.GetLongVal("CATID"),
              Minimum = quickComboObject.GetLongVal("MINSEL"),
              Maximum = quickComboObject.GetLongVal("MAXSEL"),
              SeparatePrice = quickComboObject.GetBoolVal("SELSEPPR") != 0,
              CombinePrice = quickComboObject.GetBoolVal("COMBPRICE") != 0,
              SubstituteCategoryId = quickComboObject.GetLongVal("SUBSTCAT"),
              IsPrimary = quickComboObject.GetBoolVal("PRIMARY") != 0,
              ExcludeMixedLevel = quickComboObject.GetBoolVal("NOMIXEDLVL") != 0,
              EnableItemSubstitution = quickComboObject.GetBoolVal("ITEMSUBST") != 0
            };
            try
            {
              q.Components.Add(compSimple);
            }
            catch (Exception)
            {
              Debout.Write(LogSeverityLevel.Warning1, "Found duplicate key: Id {0}, skipping", compSimple.Id.ToString());
            }
          }
          Thread.Sleep(SleepBetweenLoadInterval);
        }

        FenviviaEnum quickComboUpsellEnum = fenviviaDepot.GetEnum(158);
        foreach (FenviviaObject quickComboObject in quickComboUpsellEnum)
        {
          int proId = quickComboObject.GetLongVal("PROID");
          QuickComboPromotion q;
          // Upsells attach the same way and land after the default Id 0 entry, so a combo with
          // upsell rows A and B ends with Upsells [default, A, B].
          if (quickCombos.TryGetValue(proId, out q))
          {
            var quickUpsell = new QuickComboUpsell
            {
              Id = quickComboObject.GetLongVal("UPSELLID"),
              Name = quickComboObject.GetStringVal("UPSELLNAME"),
              Price = quickComboObject.GetDoubleVal("UPSELLPRIC")
            };
            try
            {
              q.Upsells.Add(quickUpsell);
            }
            catch (Exception)
            {
              Debout.Write(LogSeverityLevel.Warning1, "Found duplicate key: Id {0}, skipping",
                quickUpsell.Id.ToString());
            }
          }
          Thread.Sleep(SleepBetweenLoadInterval);
        }

        FenviviaEnum quickComboItemEnum = fenviviaDepot.GetEnum(160);
        foreach (FenviviaObject quickComboObject in quickComboItemEnum)
        {
          int proId = quickComboObject.GetLongVal("PROID");
          QuickComboPromotion q;
          if (quickCombos.TryGetValue(proId, out q))
          {
            // Item rows link a combo's component, regular item and upsell item by id; they are
            // stored as plain ids, not resolved to Item objects.
            var qItem = new QuickComboItem
            {
              UpsellId = quickComboObject.GetLongVal("UPSELLID"),
              ComponentId = quickComboObject.GetLongVal("COMPID"),
              RegularItemId = quickComboObject.GetLongVal("REGID"),
              UpsellItemId = quickComboObject.GetLongVal("USELID"),
              SizeSurcharge = quickComboObject.GetDoubleVal("SIZESURCHG"),
              UpsellSurcharge = quickComboObject.GetDoubleVal("SURCHGUSEL"),
              ItemGroupId = quickComboObject.GetLongVal("ITEMGRUPID")
            };
            try
            {
              q.Items.Add(qItem);
            }
            catch (Exception)
            {
              Debout.Write(LogSeverityLevel.Warning1, "Found duplicate key: Id {0}, skipping", qItem.UpsellId.ToString());
            }
          }
          Thread.Sleep(SleepBetweenLoadInterval);
        }
      }
      catch (Exception ex)
      {
        // Any failure stops the remaining enumerations, so combos can come back with components
        // but with no upsells beyond the default entry and no items.
        Debout.WriteException("FenviviaDepotConnection.LoadQuickComboPromotions", ex, "LoadQuickComboPromotions");
      }
      return quickCombos;
    }
    //---------------------------------------------------------
    // Screens Loader
    //---------------------------------------------------------
    internal IDictionary<int, Screen> LoadScreens()
    {
      ScreenLoader loader = new ScreenLoader();
      return loader.Load();
    }
    //---------------------------------------------------------
    // Submenu Loader
    //---------------------------------------------------------
    public IDictionary<int, Submenu> LoadSubmenus(
          IDictionary<int, Item> items,
          IDictionary<int, ModifierGroup> exceptionMods)
    {
      // Items and exception modifier groups, the latter from LoadExceptionGroups, must be loaded
      // before submenus.
      SubmenuLoader loader = new SubmenuLoader(items, exceptionMods);
      return loader.Load();
    }
    public Submenu GetSubmenu(int id, IDictionary<int, Item> items, IDictionary<int, ModifierGroup> exceptionMods)
    {
      // Single-submenu lookup through SubmenuLoader's static method, taking the same two
      // dictionaries as a full load.
      return SubmenuLoader.GetSubmenu(id, items, exceptionMods);
    }
    //---------------------------------------------------------
    // Surcharges Loader
    //---------------------------------------------------------
    internal IDictionary<int, Surcharge> LoadSurcharges()
    {
      // Surcharges, like table definitions and taxes below, take no earlier results and can load
      // in any order.
      SurchargeLoader loader = new SurchargeLoader();
      return loader.Load();
    }
    //---------------------------------------------------------
    // TableDefinitions Loader
    //---------------------------------------------------------
    public IDictionary<int, TableDefinition> LoadTableDefinitions()
    {
      var loader = new TableDefinitionLoader();
      return loader.Load();
    }
    //---------------------------------------------------------
    // Taxes Loader
    //---------------------------------------------------------
    internal IDictionary<int, Tax> LoadTaxes()
    {
      TaxLoader loader = new TaxLoader();
      return loader.Load();
    }
  }
}
