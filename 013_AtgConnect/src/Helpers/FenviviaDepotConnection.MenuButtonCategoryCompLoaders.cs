/*
 * Builds the in-memory lookup tables for house accounts, menus, buttons, item categories, comp
 * types and employees. Each table is keyed by integer id and can come from one of two sources.
 * LoadWithFenviviaDepot walks a depot enumeration and reads named fields from each object. Convert
 * maps one already-deserialized DTO to the same model type. Menus and categories resolve child ids
 * against dictionaries passed to their constructors, so submenus and items must already be loaded.
 * CompLoader also has a static single-id lookup that tries the data source first and then the
 * depot.
 */
using AlohaFOHLib;
using TelteBex;
using SyveTix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Data;

namespace AtgConnect.Helpers
{
    internal partial class FenviviaDepotConnection
    {
        #region Loaders

        private partial class HouseAccountLoader : GenericLoader<Aloha.HouseAccountCollectionDto, Aloha.HouseAccountDto, HouseAccount>
        {
            /// <summary>
            /// Maps a DTO field by field, narrowing the Id to int; unlike the depot path, nothing
            /// here is wrapped in a try, so a failure propagates to the caller.
            /// </summary>
            protected override HouseAccount Convert(Aloha.HouseAccountDto houseAccountObject)
            {
                return new HouseAccount()
                {
                    Id = (int)houseAccountObject.Id,
                    AccountNumber = houseAccountObject.AccountNumber,
                    FirstName = houseAccountObject.Firstname,
                    MiddleName = houseAccountObject.Middlename,
                    LastName = houseAccountObject.Lastname,
                    IsInactive = houseAccountObject.IsInactive
                };
            }

            /// <summary>
            /// Enumerates every house-account object in the depot and builds the id-keyed table,
            /// passing each one through GetHouseAccount.
            /// </summary>
            protected override IDictionary<int, HouseAccount> LoadWithFenviviaDepot()
            {
                Dictionary<int, HouseAccount> ret = new Dictionary<int, HouseAccount>();

                IFenviviaDepot fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
                // The ObjectId value is cast to int because GetEnum takes the raw numeric object
                // type.
                FenviviaEnum houseAccountEnum = fenviviaDepot.GetEnum((int)ObjectId.HOUSE_ACCOUNT);

                foreach (FenviviaObject obj in houseAccountEnum)
                {
                    var account = GetHouseAccount(obj);
                    // GetHouseAccount returns null when reading any field failed, so such objects
                    // are left out of the table rather than stopping the load.
                    if (account != null)
                        CatchDuplicates(ret, account, account.Id);
                    // Sleep(0) gives up the rest of the thread's time slice after each object, so
                    // a long enumeration yields to other ready threads between records.
                    System.Threading.Thread.Sleep(0);
                }
                return ret;
            }

            /// <summary>
            /// Reads the six fields by their depot names; any exception from any getter is logged
            /// and turns the whole record into null instead of a partially filled account.
            /// </summary>
            protected HouseAccount GetHouseAccount(FenviviaObject houseAccountObject)
            {
                try
                {
                    return new HouseAccount()
                    {
                        Id = GetLongVal(houseAccountObject, "ID"),
                        AccountNumber = GetStringVal(houseAccountObject, "NUMBER"),
                        FirstName = GetStringVal(houseAccountObject, "FIRSTNAME"),
                        MiddleName = GetStringVal(houseAccountObject, "MIDDLENAME"),
                        LastName = GetStringVal(houseAccountObject, "LASTNAME"),
                        IsInactive = GetBoolVal(houseAccountObject, "INACTIVE"),
                    };
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetHouseAccount(FenviviaObject)", ex);
                }

                return null;
            }
        }

        /// <summary>
        /// Builds menus whose submenu lists hold references to Submenu objects already present in
        /// the dictionary given to the constructor.
        /// </summary>
        private class MenuLoader : GenericLoader<Aloha.MenuCollectionDto, Aloha.MenuDto, Menu>
        {
            /// <summary>
            /// Submenu table supplied by the caller; it is only read here, and a null table makes
            /// every submenu lookup return null.
            /// </summary>
            private IDictionary<int, Submenu> _submenus;

            public MenuLoader(IDictionary<int, Submenu> submenus)
                : base("Menus", "Menu", "Menus")
            {
                this._submenus = submenus;
            }

            /// <summary>
            /// For each depot menu, reads its names, then probes its numbered submenu slots and
            /// keeps the ones that resolve to a known submenu, in slot order.
            /// </summary>
            protected override IDictionary<int, Menu> LoadWithFenviviaDepot()
            {
                Dictionary<int, Menu> ret = new Dictionary<int, Menu>();

                IFenviviaDepot fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
                FenviviaEnum menuEnum = fenviviaDepot.GetEnum((int)ObjectId.MENU);

                foreach (FenviviaObject obj in menuEnum)
                {
                    Menu m = new Menu();
                    m.Id = GetLongVal(obj, "ID");
                    AlohaEntities.Debout.Write(LogSeverityLevel.VeryDetailed, "Reading Menu Id = {0}", m.Id);
                    m.ShortName = GetStringVal(obj, "SHORTNAME");
                    m.LongName = GetStringVal(obj, "LONGNAME");

                    List<Submenu> submenus = new List<Submenu>();
                    // The loop tries slots 1 to 98; slot 99 is never read because the bound is
                    // exclusive.
                    for (int submenuIndex = 1; submenuIndex < 99; submenuIndex++)
                    {
                        // The "00" format pads the slot to two digits, so slot 7 reads field
                        // MENU07 and slot 42 reads MENU42.
                        int submenuId = GetLongVal(obj, String.Format("MENU{0:00}", submenuIndex));
                        if (submenuId > 0)
                        {
                            AlohaEntities.Debout.Write(LogSeverityLevel.VeryDetailed, "Adding Submenu.Id {0}", submenuId);
                            // A positive id that is missing from the submenu table is dropped
                            // silently, so the menu lists only the submenus that could be
                            // resolved.
                            Submenu submenu = FindSubMenuById(submenuId, _submenus);
                            if (submenu != null)
                                submenus.Add(submenu);
                        }
                    }
                    m.SubMenus = submenus;

                    // The menu id is used as the key when the menu is added to the result.
                    CatchDuplicates(ret, m, m.Id);
                    System.Threading.Thread.Sleep(0);
                }

                AlohaEntities.Debout.Write(LogSeverityLevel.Basic, "Loaded {0} Menus", ret.Count);
                return ret;
            }

            /// <summary>
            /// DTO counterpart of the depot path; the submenu ids come as a list instead of
            /// numbered fields, and the same lookup filters out unknown ids.
            /// </summary>
            protected override Menu Convert(Aloha.MenuDto menuDataDto)
            {
                var menu = new Menu();
                menu.Id = (int)menuDataDto.Id;
                AlohaEntities.Debout.Write(LogSeverityLevel.VeryDetailed, "Reading Menu Id = {0}", menu.Id);
                menu.ShortName = menuDataDto.ShortName;
                menu.LongName = menuDataDto.LongName;

                var submenus = new List<Submenu>();
                foreach (var id in menuDataDto.SubmenuIds)
                {
                    var submenu = FindSubMenuById((int)id, this._submenus);
                    if (submenu != null)
                        submenus.Add(submenu);
                }
                // Here the list is exposed read-only, while the depot path assigns a plain List.
                menu.SubMenus = submenus.AsReadOnly();

                return menu;
            }

            /// <summary>
            /// Returns the submenu for an id, or null when the table is null or has no such key.
            /// </summary>
            private Submenu FindSubMenuById(int id, IDictionary<int, Submenu> subMenus)
            {
                try
                {
                    // The dictionary indexer throws on a missing key; the catch below turns that
                    // into a null return.
                    if (subMenus != null)
                        return subMenus[id];
                }
                catch /* key may not exist, return null */
                {
                }
                return null;
            }
        }

        /// <summary>
        /// Loads screen buttons with position, size, panel, function, parameter text and foreground
        /// and background RGB colours.
        /// </summary>
        private class ButtonLoader : GenericLoader<Aloha.ButtonCollectionDto, Aloha.ButtonDto, FenviviaButton>
        {
            public ButtonLoader() : base("Buttons", "ButtonData", "Buttons") { }

            protected override IDictionary<int, FenviviaButton> LoadWithFenviviaDepot()
            {
                Dictionary<int, FenviviaButton> ret = new Dictionary<int, FenviviaButton>();

                IFenviviaDepot fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
                // Buttons are read from the MAPBUTTON object type.
                FenviviaEnum buttonEnum = fenviviaDepot.GetEnum((int)ObjectId.MAPBUTTON);

                foreach (FenviviaObject obj in buttonEnum)
                {
                    FenviviaButton button = GetButton(obj);
                    CatchDuplicates(ret, button, button.Id);
                    System.Threading.Thread.Sleep(0);
                }
                return ret;
            }

            /// <summary>
            /// Reads one button straight from the depot; unlike the house-account and comp readers,
            /// exceptions are not caught here.
            /// </summary>
            protected FenviviaButton GetButton(FenviviaObject buttonObject)
            {
                FenviviaButton button = new FenviviaButton();
                button.Id = GetLongVal(buttonObject, "ID");
                button.Text = GetStringVal(buttonObject, "TEXT");
                button.X = GetLongVal(buttonObject, "X");
                button.Y = GetLongVal(buttonObject, "Y");
                button.Width = GetLongVal(buttonObject, "CX");
                button.Height = GetLongVal(buttonObject, "CY");
                button.PanelId = GetLongVal(buttonObject, "PANELID");
                button.Function = (ButtonFunctions)GetLongVal(buttonObject, "FUNC");
                button.Parameter = GetStringVal(buttonObject, "PARAMS");
                button.Red = GetLongVal(buttonObject, "RED");
                button.Green = GetLongVal(buttonObject, "GREEN");
                button.Blue = GetLongVal(buttonObject, "BLUE");
                button.BackRed = GetLongVal(buttonObject, "BKRED");
                button.BackGreen = GetLongVal(buttonObject, "BKGREEN");
                button.BackBlue = GetLongVal(buttonObject, "BKBLUE");
                // The flag is read with a default of false, so an object without this field counts
                // as not mobile; the field name is spelled exactly as the depot uses it.
                button.IsAlohaMobile = GetBoolOrDefaultVal(buttonObject, "ALOHAMOBLE", false);
                // AMobPosition is read only for mobile buttons; for the others it keeps the
                // default of a new FenviviaButton.
                if (button.IsAlohaMobile)
                {
                    button.AMobPosition = GetLongVal(buttonObject, "AMPOSITION");
                }

                return button;
            }

            /// <summary>
            /// Maps a button DTO. Red always comes from the first colour entry; green and blue
            /// depend on how many entries the colour list has.
            /// </summary>
            protected override FenviviaButton Convert(Aloha.ButtonDto buttonObject)
            {
                FenviviaButton button = new FenviviaButton();
                button.Id = (int)buttonObject.Id;
                button.Text = buttonObject.Text;
                button.X = buttonObject.X;
                button.Y = buttonObject.Y;
                button.Width = buttonObject.Width;
                button.Height = buttonObject.Height;
                button.PanelId = (int)buttonObject.PanelId;
                button.Function = (ButtonFunctions)buttonObject.Function;
                button.Parameter = buttonObject.Parameters;
                // The colour list is kept as a whole as well as being split into Red, Green and
                // Blue below.
                button.Color = buttonObject.Color;
                button.Red = buttonObject.Color[0];
                button.IsAlohaMobile = buttonObject.IsAlohaMobile;
                button.AMobPosition = buttonObject.AlohaMobilePosition;
                // With a single entry, such as [255], Red is 255 and Green and Blue come from the
                // separate Green and Blue fields. With [10, 20, 30], the three channels are 10, 20
                // and 30. A list of exactly two entries would fail on index 2.
                if (buttonObject.Color.Count == 1)
                {
                    button.Green = buttonObject.Green;
                    button.Blue = buttonObject.Blue;
                }
                else
                {
                    button.Green = buttonObject.Color[1];
                    button.Blue = buttonObject.Color[2];
                }

                // Background colour uses the same rule: one entry takes BkGreen and BkBlue from
                // their own fields, otherwise entries 1 and 2.
                button.BackRed = buttonObject.BackgroundColor[0];
                if (buttonObject.BackgroundColor.Count == 1)
                {
                    button.BackGreen = buttonObject.BkGreen;
                    button.BackBlue = buttonObject.BkBlue;
                }
                else
                {
                    button.BackGreen = buttonObject.BackgroundColor[1];
                    button.BackBlue = buttonObject.BackgroundColor[2];
                }

                return button;
            }
        }

        /// <summary>
        /// Loads item categories and attaches the Item objects found in the items dictionary given
        /// to the constructor.
        /// </summary>
        private class ItemCategoryLoader : GenericLoader<Aloha.ItemCategoryCollectionDto, Aloha.ItemCategoryDto, Category>
        {
            /// <summary>
            /// Item table used to turn item ids into Item references; ids that are not found are
            /// dropped.
            /// </summary>
            private IDictionary<int, Item> _items;

            public ItemCategoryLoader(IDictionary<int, Item> items)
                : base("Categories", "Category", "Categories")
            {
                this._items = items;
            }

            /// <summary>
            /// The override has no parameters, so it forwards the stored item table to the private
            /// overload.
            /// </summary>
            protected override IDictionary<int, Category> LoadWithFenviviaDepot()
            {
                return LoadWithFenviviaDepot(_items);
            }

            private IDictionary<int, Category> LoadWithFenviviaDepot(IDictionary<int, Item> items)
            {
                Dictionary<int, Category> ret = new Dictionary<int, Category>();

                IFenviviaDepot fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
                // Categories are enumerated from ITEM_CAT objects.
                FenviviaEnum categoryEnum = fenviviaDepot.GetEnum((int)ObjectId.ITEM_CAT);

                foreach (FenviviaObject obj in categoryEnum)
                {
                    Category category = GetCategory(obj, items);
                    CatchDuplicates(ret, category, category.Id);
                    System.Threading.Thread.Sleep(0);
                }
                return ret;
            }

            /// <summary>
            /// Reads the scalar fields of a category, then enumerates the ITEM child objects nested
            /// under that category object to build its item list.
            /// </summary>
            private Category GetCategory(FenviviaObject categoryObject, IDictionary<int, Item> items)
            {
                Category category = new Category();
                category.Id = GetLongVal(categoryObject, "ID");
                category.Name = GetStringVal(categoryObject, "NAME");
                category.Description = GetStringVal(categoryObject, "DESC");
                category.Parent = GetStringVal(categoryObject, "PARENT");
                category.Sales = GetBoolVal(categoryObject, "SALES");
                category.Retail = GetBoolVal(categoryObject, "RETAIL");
                category.Suggestive = GetBoolVal(categoryObject, "SUGGESTIVE");
                category.Tipshare = GetBoolVal(categoryObject, "TIPSHARE");
                category.MaxItemsPerCheck = GetLongVal(categoryObject, "MAXPERCHK");
                
                List<Item> itemlist = new List<Item>();
                // A COMException while getting or walking the child enumeration ends item
                // collection. Items already added are kept, so a category with no children ends up
                // with an empty list rather than null.
                try
                {
                    // The child enumeration is requested on the category object itself, not on the
                    // depot, so it yields only this category's items.
                    FenviviaEnum itemEnumerator = categoryObject.GetEnum((int)ObjectId.ITEM);
                    foreach (FenviviaObject itemObj in itemEnumerator)
                    {
                        // The child id is read directly from the object here rather than through
                        // the loader's GetLongVal helper used for the other fields.
                        int itemId = itemObj.GetLongVal("ID");
                        Item item = HelperFunctions.FindItemById(itemId, items);
                        if (item != null)
                            itemlist.Add(item);
                    }
                }
                catch (COMException)
                { // no items found, nothing really to worry about...
                }

                category.Items = itemlist;

                return category;
            }

            /// <summary>
            /// Maps a category DTO; this path also copies Users, which the depot path does not set.
            /// </summary>
            protected override Category Convert(Aloha.ItemCategoryDto categoryObject)
            {
                var category = new Category();
                category.Id = (int)categoryObject.Id;
                category.Name = categoryObject.Name;
                category.Description = categoryObject.Description;
                category.Parent = categoryObject.Parent;
                category.Sales = categoryObject.IsSales;
                category.Retail = categoryObject.IsRetail;
                category.Suggestive = categoryObject.IsSuggestive;
                // The DTO stores the opposite flag: ExcludeFromTipShare true gives Tipshare false,
                // and false gives true.
                category.Tipshare = !categoryObject.ExcludeFromTipShare;
                // Users is copied only on this DTO path.
                category.Users = categoryObject.Users;
                category.MaxItemsPerCheck = (int)categoryObject.MaxItemsPerCheck;

                List<Item> itemlist = new List<Item>();
                foreach (var itemId in categoryObject.ItemIds)
                {
                    Item item = HelperFunctions.FindItemById((int)itemId, this._items);
                    if (item != null)
                        itemlist.Add(item);
                }
                category.Items = itemlist;

                return category;
            }
        }

        /// <summary>
        /// Loads comp types and also serves single-id lookups through the static GetCompType(int).
        /// That lookup uses the collection query and suppress name defined on the generic base.
        /// </summary>
        internal class CompLoader : GenericLoader<Aloha.CompTypeCollectionDto, Aloha.CompTypeDto, CompType>
        {
            public CompLoader()
                : base("CompTypes", "CompType", "CompTypes")
            {
            }
            protected override IDictionary<int, CompType> LoadWithFenviviaDepot()
            {
                Dictionary<int, CompType> ret = new Dictionary<int, CompType>();

                // A ValueLoader created with the loader's Name reads every field of every comp in
                // this pass; the single-id depot lookup uses ValueLoader.Default instead.
                IValueLoader loader = new ValueLoader(FenviviaDepotConnection.GenericLoader<Aloha.CompTypeCollectionDto, Aloha.CompTypeDto, CompType>.Name);

                IFenviviaDepot fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
                FenviviaEnum compEnum = fenviviaDepot.GetEnum((int)ObjectId.COMP);

                foreach (FenviviaObject obj in compEnum)
                {
                    CompType comp = GetCompType(obj, loader);
                    // A comp whose fields could not all be read comes back as null and is left out
                    // of the table.
                    if (comp != null)
                        CatchDuplicates(ret, comp, comp.Id);
                    System.Threading.Thread.Sleep(0);
                }
                return ret;
            }

            /// <summary>
            /// Reads all comp fields through the given value loader. Any exception from any field
            /// is logged, and null is returned for the whole comp.
            /// </summary>
            private static CompType GetCompType(FenviviaObject compObject, IValueLoader loader)
            {
                try
                {
                    var comp = new CompType();
                    comp.Id = loader.GetLongVal(compObject, "ID");
                    AlohaEntities.Debout.Write(LogSeverityLevel.VeryDetailed, "comp.ID == {0}", comp.Id);

                    comp.Active = loader.GetBoolVal(compObject, "ACTIVE");
                    comp.Name = loader.GetStringVal(compObject, "NAME");
                    comp.MustSelectItems = loader.GetBoolVal(compObject, "SELITEMS");
                    comp.MustEnterAmount = loader.GetBoolVal(compObject, "ENTERAMT");
                    comp.MustEnterUnit = loader.GetBoolVal(compObject, "ENTERUNIT");
                    comp.MustEnterName = loader.GetBoolVal(compObject, "ENTERNAME");
                    comp.Namemgcrd = loader.GetBoolVal(compObject, "NAMEMGCRD");
                    comp.ManagerNeeded = loader.GetBoolVal(compObject, "MGRNEEDED");
                    comp.PrintManagerInfo = loader.GetBoolVal(compObject, "PRINTMGR");
                    comp.PrintCheck = loader.GetBoolVal(compObject, "PRINTCHECK");
                    comp.MaximumValue = loader.GetDoubleVal(compObject, "MAXAMOUNT");
                    comp.DiscountRate = loader.GetDoubleVal(compObject, "RATE");
                    comp.ButtonPosition = loader.GetLongVal(compObject, "BUTTONPOS");
                    comp.ItemCategory = loader.GetLongVal(compObject, "ITEMCAT");
                    comp.ReportAsCompId = loader.GetLongVal(compObject, "REPORTAS");
                    comp.TaxCompAmount = loader.GetBoolVal(compObject, "TAXABLE");
                    comp.TaxOverrideId = loader.GetLongVal(compObject, "TAXID");
                    comp.GuestPaysTax = loader.GetBoolVal(compObject, "GSTPAYSTAX");
                    comp.TaxFoodCostOnly = loader.GetBoolVal(compObject, "TAXFOODCST");
                    comp.TaxFoodPercent = loader.GetDoubleVal(compObject, "FOODCSTPCT");
                    comp.TaxCompAmountVendor = loader.GetBoolVal(compObject, "VTAXABLE");
                    comp.TaxFoodCostOnlyVendor = loader.GetBoolVal(compObject, "VTXFOODCST");
                    comp.TaxFoodVendorPercent = loader.GetDoubleVal(compObject, "VTXFOODPCT");
                    comp.UsePromoItems = loader.GetBoolVal(compObject, "PROMOITEMS");
                    comp.UseCompItems = loader.GetBoolVal(compObject, "COMPITEMS");
                    comp.AllowPriorPromoOnCheck = loader.GetBoolVal(compObject, "ALLOWPPOC");
                    comp.AllowPriorPromoOnTable = loader.GetBoolVal(compObject, "ALLOWPPOT");
                    comp.AllowSubsequentPromoOnCheck = loader.GetBoolVal(compObject, "ALLOWSPOC");
                    comp.AllowSubsequentPromoOnTable = loader.GetBoolVal(compObject, "ALLOWSPOT");
                    comp.AllowPriorCompOnCheck = loader.GetBoolVal(compObject, "ALLOWPCOC");
                    comp.AllowPriorCompOnTable = loader.GetBoolVal(compObject, "ALLOWPCOT");
                    comp.AllowSubsequentCompOnCheck = loader.GetBoolVal(compObject, "ALLOWSCOC");
                    comp.AllowSubsequentCompOnTable = loader.GetBoolVal(compObject, "ALLOWSCOT");
                    comp.Surcharge = loader.GetBoolVal(compObject, "SURCHARGE");
                    comp.TaxCompAmountSecondary = loader.GetBoolVal(compObject, "TAXABLE2");
                    comp.Tippable = loader.GetBoolVal(compObject, "TIPPABLE");
                    comp.CheckName = loader.GetStringVal(compObject, "CHECKNAME");
                    comp.ValidateMeminfoRequired = loader.GetBoolVal(compObject, "MEMREQD");
                    AlohaEntities.Debout.Write(LogSeverityLevel.VeryDetailed, "comp.ValidateMeminfoRequired = {0}", comp.ValidateMeminfoRequired);

                    comp.OpenDrawerOnCloseCheck = loader.GetBoolVal(compObject, "OPENDRAWER");
                    comp.VerificationType = loader.GetLongVal(compObject, "VERIFYTYPE");
                    comp.FirstAvailablePosition = loader.GetBoolVal(compObject, "FIRSTPOS");
                    comp.ApplyAutoGratuity = loader.GetBoolVal(compObject, "APPLYGRAT");
                    comp.IdRequired = loader.GetBoolVal(compObject, "IDREQUIRED");
                    comp.IdNumeric = loader.GetBoolVal(compObject, "IDNUMERIC");
                    comp.ValidateThroughEfrequency = loader.GetBoolVal(compObject, "THRUEFREQ");
                    comp.EfrequencyComp = loader.GetBoolVal(compObject, "EFREQCOMP");
                    comp.CostPlusPercent = loader.GetBoolVal(compObject, "COSTPCT");
                    comp.CostPlusPercentMarkup = loader.GetDoubleVal(compObject, "COSTPCTMKP");
                    comp.PostToPmsOffline = loader.GetBoolVal(compObject, "POSTTOPMS");
                    comp.CardPrefix = loader.GetStringVal(compObject, "CARDPREFIX");
                    comp.PmsAccount = loader.GetStringVal(compObject, "PMSACCOUNT");
                    // Objects that lack this field default to printing a voucher (true). ENTERRATE
                    // below defaults to false instead.
                    comp.PrintVoucherForInvalidCard = loader.GetBoolOrDefaultVal(compObject, "PTRVOUCHER", true);
                    comp.MustEnterRate = loader.GetBoolOrDefaultVal(compObject, "ENTERRATE", false);

                    return comp;
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetCompType(FenviviaObject)", ex);
                }
                return null;
            }

            /// <summary>
            /// Delegates to the static DTO mapper so that the loader and the single-id lookup share
            /// one mapping.
            /// </summary>
            protected override CompType Convert(Aloha.CompTypeDto compObject)
            {
                return GetCompType(compObject);
            }

            /// <summary>
            /// Maps the subset of comp settings that the DTO carries. Fields not assigned here,
            /// such as the tax and promo flags, keep their CompType defaults, and any exception
            /// yields null.
            /// </summary>
            private static CompType GetCompType(Aloha.CompTypeDto compObject)
            {
                try
                {
                    var comp = new CompType();
                    comp.Id = (int)compObject.Id;
                    AlohaEntities.Debout.Write(LogSeverityLevel.VeryDetailed, "comp.ID == {0}", comp.Id);

                    comp.Active = compObject.IsActive;
                    comp.Name = compObject.Name;
                    comp.MustSelectItems = compObject.MustSelectItems;
                    comp.MustEnterAmount = compObject.MustEnterAmount;
                    comp.MustEnterUnit = compObject.MustEnterUnit;
                    comp.MustEnterName = compObject.MustEnterName;
                    comp.ManagerNeeded = compObject.IsManagerNeeded;
                    comp.MaximumValue = compObject.MaximumValue;
                    // When the nested ButtonPositionInfo is present, position and first-available
                    // are both taken from it; otherwise the flat DTO fields are used.
                    if (compObject.ButtonPositionInfo != null)
                    {
                        comp.ButtonPosition = compObject.ButtonPositionInfo.PositionOffset;
                        comp.FirstAvailablePosition = compObject.ButtonPositionInfo.UseFirstAvailablePosition;
                    }
                    else
                    {
                        comp.ButtonPosition = compObject.ButtonPositionOffset;
                        comp.FirstAvailablePosition = compObject.FirstAvailablePosition;
                    }
                    AlohaEntities.Debout.Write(LogSeverityLevel.VeryDetailed, "comp.ButtonPosition == {0}", comp.ButtonPosition);
                    comp.ItemCategory = (int)compObject.ItemCategoryId;
                    comp.ReportAsCompId = (int)compObject.ReportAsCompId;
                    comp.CheckName = compObject.CheckName;
                    comp.ValidateMeminfoRequired = compObject.MustValidateMeminfo;
                    AlohaEntities.Debout.Write(LogSeverityLevel.VeryDetailed, "comp.ValidateMeminfoRequired = {0}", comp.ValidateMeminfoRequired);
                    comp.IdRequired = compObject.IsIdRequired;
                    comp.IdNumeric = compObject.IsIdNumeric;
                    comp.ValidateThroughEfrequency = compObject.MustValidateThroughEfrequency;
                    comp.EfrequencyComp = compObject.IsEfrequencyComp;
                    comp.CardPrefix = compObject.CardPrefix;
                    comp.PrintVoucherForInvalidCard = compObject.MustPrintVoucherForInvalidCard;

                    comp.MustEnterRate = compObject.MustEnterRate;

                    return comp;
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetCompType(CompTypeDto)", ex);
                }
                return null;
            }

            /// <summary>
            /// Looks up one comp type by id without building the full table. It returns null when
            /// loading is suppressed, when neither source has the id, or when an exception escapes.
            /// </summary>
            internal static CompType GetCompType(int id)
            {
                AlohaEntities.Debout.WriteFunctionStart("FenviviaDepotConnection.GetCompType(id)", id);
                // When the suppress name says comp types are not loaded, the method returns before
                // the try block.
                if (SuppressLoad(GenericLoader<Aloha.CompTypeCollectionDto, Aloha.CompTypeDto, CompType>.SuppressName))
                {
                    AlohaEntities.Debout.Write("CompTypes not loaded");
                    return null;
                }
                CompType result = null;
                try
                {
                    // The depot is queried only when GetData yields null, which covers no data
                    // source, empty or undeserializable data, no matching id, or an error caught
                    // inside GetData.
                    result = GetData(id) ?? GetDepot(id);
                    
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetCompType(id)", ex);
                }
                finally
                {
                    AlohaEntities.Debout.WriteFunctionEnd("FenviviaDepotConnection.GetCompType(id)");
                }
                return result;
            }

            /// <summary>
            /// Fetches and deserializes the whole comp-type collection, then scans it linearly. The
            /// first DTO with a matching id is mapped, and any failure is logged and becomes null.
            /// </summary>
            private static CompType GetData(int id)
            {
                try
                {
                    IAlohaData iAlohaData = GetAlohaData();
                    if (iAlohaData == null)
                        return null;
                    // The same query string the generic loader uses for the full load is used
                    // here, so every call retrieves all comp types.
                    byte[] data = iAlohaData.GetAllObjects(GenericLoader<Aloha.CompTypeCollectionDto, Aloha.CompTypeDto, CompType>.Query);
                    if (data == null)
                        return null;

                    Aloha.CompTypeCollectionDto objects = Aloha.CompTypeCollectionDto.Deserialize(data);
                    if (objects == null)
                        return null;
                    
                    // Ids are compared before any cast, and only the first match is returned.
                    foreach (var dto in objects.Items)
                    {
                        if (dto.Id == id)
                            return GetCompType(dto);
                    }
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetData(id)", ex);
                }
                return null;
            }

            /// <summary>
            /// Asks the depot for COMP objects with the given id and maps the first one returned.
            /// An empty result gives null.
            /// </summary>
            private static CompType GetDepot(int id)
            {
                // Exceptions thrown here are not caught locally; they reach the catch in
                // GetCompType(int), which then returns null.
                FenviviaEnum fenviviaEnum = AlohaConnectFactory.GetFenviviaDepot().FindObjectFromId((int)ObjectId.COMP, id);
                // The loop body returns on its first pass, so only the first object is ever
                // mapped.
                foreach (FenviviaObject compObject in fenviviaEnum)
                {
                    return GetCompType(compObject, ValueLoader.Default);
                }
                return null;
            }
        }


        private partial class EmployeeLoader : GenericLoader<Aloha.EmployeeCollectionDto, Aloha.EmployeeDto, Employee>
        {
            /// <summary>
            /// The job code, access level and labor category tables are supplied by the caller and
            /// kept for the lifetime of this loader.
            /// </summary>
            private IDictionary<int, JobCode> _jobcodes;
            private IDictionary<int, AccessLevel> _accessLevels;
            private IDictionary<int, LaborCategory> _laborCategories;

            /// <summary>
            /// Groups employees by job code id; each list is created the first time its job code is
            /// seen.
            /// </summary>
            private Dictionary<int, List<Employee>> m_teamPeople = new Dictionary<int,List<Employee>>();

            public EmployeeLoader(IDictionary<int, JobCode> jobcodes, IDictionary<int, AccessLevel> accessLevels, IDictionary<int, LaborCategory> laborCategories)
                : base("Employees", "Employee[.employee_job_codes[.access_level]]", "Employees")
            {
                this._jobcodes = jobcodes;
                this._accessLevels = accessLevels;
                this._laborCategories = laborCategories;
            }

            /// <summary>
            /// Appends the employee to the list for the job's id. For job 5 and employees a and b,
            /// the entry becomes 5 mapped to [a, b]. Adding the same employee twice lists it twice.
            /// </summary>
            private void AddTeamMember(JobCode job, Employee emp)
            {
                if (!m_teamPeople.ContainsKey(job.Id))
                {
                    m_teamPeople.Add(job.Id, new List<Employee>());
                }
                m_teamPeople[job.Id].Add(emp);
            }

            /// <summary>
            /// Walks employees with First and Next instead of foreach. An exception ends the walk,
            /// and the employees gathered up to that point are returned.
            /// </summary>
            protected override IDictionary<int, Employee> LoadWithFenviviaDepot()
            {
                Dictionary<int, Employee> ret = new Dictionary<int, Employee>();

                IFenviviaDepot fenviviaDepot = AlohaConnectFactory.GetFenviviaDepot();
                FenviviaEnum employeeEnum = fenviviaDepot.GetEnum((int)ObjectId.EMPLOYEE);
                // First() is called outside the try, so an exception here propagates instead of
                // producing an empty table.
                FenviviaObject employeeObject = employeeEnum.First();
                try
                {
                    while (true) // the enumerator throws once there are no more employees
                    {
                        Employee emp = GetEmployee(employeeObject);
                        if (emp != null)
                        {
                            // When an id repeats, the first employee read is kept and later ones
                            // are logged and skipped.
                            if (ret.ContainsKey(emp.Id))
                                AlohaEntities.Debout.Write(LogSeverityLevel.VeryDetailed, "Found duplicate employee id {0}, skipping", emp.Id);
                            else
                                ret.Add(emp.Id, emp);
                        }
                        System.Threading.Thread.Sleep(0);
                        // Advancing happens last, so the object from First() is processed before
                        // the first call to Next().
                        employeeObject = employeeEnum.Next();
                    }
                }
                catch (Exception)
                { }
                // All exceptions inside the loop are swallowed, including ones from GetEmployee,
                // so the returned table holds everything read before the first throw.
                return ret;
            }
        }
        #endregion
    }
}
