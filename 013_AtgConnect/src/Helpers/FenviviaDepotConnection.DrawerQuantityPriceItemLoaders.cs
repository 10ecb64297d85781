/*
 * Builds the drawer, quantity-price, item and labor category records for this connection, either
 * by walking a depot enumeration and reading named fields or by converting DTOs. The drawer,
 * quantity-price and item loaders pass three names to the GenericLoader base and override both
 * LoadWithFenviviaDepot and Convert, so each has a depot path and a DTO path. The depot loops file
 * every record through CatchDuplicates under an integer key and call Thread.Sleep(0) after each
 * one. ItemsLoader receives the quantity-price dictionary in its constructor, so that dictionary
 * has to exist before items are built. On both item paths, each item is matched to a
 * quantity-price entry by its own Id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Timers;
using Aloha;
using AlohaFOHLib;

namespace AtgConnect.Helpers
{
    internal partial class FenviviaDepotConnection
    {
        private partial class LaborCategoriesLoader : GenericLoader<LaborCategoryCollectionDto, LaborCategoryDto, LaborCategory>
        {
            /// <summary>
            /// Maps one depot labor record field by field through the base GetLongVal/GetStringVal
            /// helpers. Id, owner, user number, usage, the twenty SALESCAT fields and the
            /// ninety-nine JOB fields are read as longs, and NAME as a string. Fields are looked up
            /// by exact name, so a renamed depot field has to be changed here as well.
            /// </summary>
            protected LaborCategory GetlaborCategories(FenviviaObject laborObject)
            {
                // The object initializer reads the fields in order. If a read throws, the
                // exception leaves this method uncaught, because nothing here catches it.
                return new LaborCategory
                {
                    Id = GetLongVal(laborObject, "ID"),
                    Ownerid = GetLongVal(laborObject, "OWNERID"),
                    Usernumber = GetLongVal(laborObject, "USERNUMBER"),
                    Name = GetStringVal(laborObject, "NAME"),
                    Salescat01 = GetLongVal(laborObject, "SALESCAT01"),
                    Salescat02 = GetLongVal(laborObject, "SALESCAT02"),
                    Salescat03 = GetLongVal(laborObject, "SALESCAT03"),
                    Salescat04 = GetLongVal(laborObject, "SALESCAT04"),
                    Salescat05 = GetLongVal(laborObject, "SALESCAT05"),
                    Salescat06 = GetLongVal(laborObject, "SALESCAT06"),
                    Salescat07 = GetLongVal(laborObject, "SALESCAT07"),
                    Salescat08 = GetLongVal(laborObject, "SALESCAT08"),
                    Salescat09 = GetLongVal(laborObject, "SALESCAT09"),
                    Salescat10 = GetLongVal(laborObject, "SALESCAT10"),
                    Salescat11 = GetLongVal(laborObject, "SALESCAT11"),
                    Salescat12 = GetLongVal(laborObject, "SALESCAT12"),
                    Salescat13 = GetLongVal(laborObject, "SALESCAT13"),
                    Salescat14 = GetLongVal(laborObject, "SALESCAT14"),
                    Salescat15 = GetLongVal(laborObject, "SALESCAT15"),
                    Salescat16 = GetLongVal(laborObject, "SALESCAT16"),
                    Salescat17 = GetLongVal(laborObject, "SALESCAT17"),
                    Salescat18 = GetLongVal(laborObject, "SALESCAT18"),
                    Salescat19 = GetLongVal(laborObject, "SALESCAT19"),
                    Salescat20 = GetLongVal(laborObject, "SALESCAT20"),
                    Job01 = GetLongVal(laborObject, "JOB01"),
                    Job02 = GetLongVal(laborObject, "JOB02"),
                    Job03 = GetLongVal(laborObject, "JOB03"),
                    Job04 = GetLongVal(laborObject, "JOB04"),
                    Job05 = GetLongVal(laborObject, "JOB05"),
                    Job06 = GetLongVal(laborObject, "JOB06"),
                    Job07 = GetLongVal(laborObject, "JOB07"),
                    Job08 = GetLongVal(laborObject, "JOB08"),
                    Job09 = GetLongVal(laborObject, "JOB09"),
                    Job10 = GetLongVal(laborObject, "JOB10"),
                    Job11 = GetLongVal(laborObject, "JOB11"),
                    Job12 = GetLongVal(laborObject, "JOB12"),
                    Job13 = GetLongVal(laborObject, "JOB13"),
                    Job14 = GetLongVal(laborObject, "JOB14"),
                    Job15 = GetLongVal(laborObject, "JOB15"),
                    Job16 = GetLongVal(laborObject, "JOB16"),
                    Job17 = GetLongVal(laborObject, "JOB17"),
                    Job18 = GetLongVal(laborObject, "JOB18"),
                    Job19 = GetLongVal(laborObject, "JOB19"),
                    Job20 = GetLongVal(laborObject, "JOB20"),
                    Job21 = GetLongVal(laborObject, "JOB21"),
                    Job22 = GetLongVal(laborObject, "JOB22"),
                    Job23 = GetLongVal(laborObject, "JOB23"),
                    Job24 = GetLongVal(laborObject, "JOB24"),
                    Job25 = GetLongVal(laborObject, "JOB25"),
                    Job26 = GetLongVal(laborObject, "JOB26"),
                    Job27 = GetLongVal(laborObject, "JOB27"),
                    Job28 = GetLongVal(laborObject, "JOB28"),
                    Job29 = GetLongVal(laborObject, "JOB29"),
                    Job30 = GetLongVal(laborObject, "JOB30"),
                    Job31 = GetLongVal(laborObject, "JOB31"),
                    Job32 = GetLongVal(laborObject, "JOB32"),
                    Job33 = GetLongVal(laborObject, "JOB33"),
                    Job34 = GetLongVal(laborObject, "JOB34"),
                    Job35 = GetLongVal(laborObject, "JOB35"),
                    Job36 = GetLongVal(laborObject, "JOB36"),
                    Job37 = GetLongVal(laborObject, "JOB37"),
                    Job38 = GetLongVal(laborObject, "JOB38"),
                    Job39 = GetLongVal(laborObject, "JOB39"),
                    Job40 = GetLongVal(laborObject, "JOB40"),
                    Job41 = GetLongVal(laborObject, "JOB41"),
                    Job42 = GetLongVal(laborObject, "JOB42"),
                    Job43 = GetLongVal(laborObject, "JOB43"),
                    Job44 = GetLongVal(laborObject, "JOB44"),
                    Job45 = GetLongVal(laborObject, "JOB45"),
                    Job46 = GetLongVal(laborObject, "JOB46"),
                    Job47 = GetLongVal(laborObject, "JOB47"),
                    Job48 = GetLongVal(laborObject, "JOB48"),
                    Job49 = GetLongVal(laborObject, "JOB49"),
                    Job50 = GetLongVal(laborObject, "JOB50"),
                    Job51 = GetLongVal(laborObject, "JOB51"),
                    Job52 = GetLongVal(laborObject, "JOB52"),
                    Job53 = GetLongVal(laborObject, "JOB53"),
                    Job54 = GetLongVal(laborObject, "JOB54"),
                    Job55 = GetLongVal(laborObject, "JOB55"),
                    Job56 = GetLongVal(laborObject, "JOB56"),
                    Job57 = GetLongVal(laborObject, "JOB57"),
                    Job58 = GetLongVal(laborObject, "JOB58"),
                    Job59 = GetLongVal(laborObject, "JOB59"),
                    Job60 = GetLongVal(laborObject, "JOB60"),
                    Job61 = GetLongVal(laborObject, "JOB61"),
                    Job62 = GetLongVal(laborObject, "JOB62"),
                    Job63 = GetLongVal(laborObject, "JOB63"),
                    Job64 = GetLongVal(laborObject, "JOB64"),
                    Job65 = GetLongVal(laborObject, "JOB65"),
                    Job66 = GetLongVal(laborObject, "JOB66"),
                    Job67 = GetLongVal(laborObject, "JOB67"),
                    Job68 = GetLongVal(laborObject, "JOB68"),
                    Job69 = GetLongVal(laborObject, "JOB69"),
                    Job70 = GetLongVal(laborObject, "JOB70"),
                    Job71 = GetLongVal(laborObject, "JOB71"),
                    Job72 = GetLongVal(laborObject, "JOB72"),
                    Job73 = GetLongVal(laborObject, "JOB73"),
                    Job74 = GetLongVal(laborObject, "JOB74"),
                    Job75 = GetLongVal(laborObject, "JOB75"),
                    Job76 = GetLongVal(laborObject, "JOB76"),
                    Job77 = GetLongVal(laborObject, "JOB77"),
                    Job78 = GetLongVal(laborObject, "JOB78"),
                    Job79 = GetLongVal(laborObject, "JOB79"),
                    Job80 = GetLongVal(laborObject, "JOB80"),
                    Job81 = GetLongVal(laborObject, "JOB81"),
                    Job82 = GetLongVal(laborObject, "JOB82"),
                    Job83 = GetLongVal(laborObject, "JOB83"),
                    Job84 = GetLongVal(laborObject, "JOB84"),
                    Job85 = GetLongVal(laborObject, "JOB85"),
                    Job86 = GetLongVal(laborObject, "JOB86"),
                    Job87 = GetLongVal(laborObject, "JOB87"),
                    Job88 = GetLongVal(laborObject, "JOB88"),
                    Job89 = GetLongVal(laborObject, "JOB89"),
                    Job90 = GetLongVal(laborObject, "JOB90"),
                    Job91 = GetLongVal(laborObject, "JOB91"),
                    Job92 = GetLongVal(laborObject, "JOB92"),
                    Job93 = GetLongVal(laborObject, "JOB93"),
                    Job94 = GetLongVal(laborObject, "JOB94"),
                    Job95 = GetLongVal(laborObject, "JOB95"),
                    Job96 = GetLongVal(laborObject, "JOB96"),
                    Job97 = GetLongVal(laborObject, "JOB97"),
                    Job98 = GetLongVal(laborObject, "JOB98"),
                    Job99 = GetLongVal(laborObject, "JOB99"),
                    Usage = GetLongVal(laborObject, "USAGE")
                };
            }

            /// <summary>
            /// DTO path for labor categories. Only Id, narrowed from the DTO's value with an int
            /// cast, and Name are copied; the sales category, job and usage properties keep their
            /// default values. Code that reads those properties must handle labor categories built
            /// from DTOs.
            /// </summary>
            protected override LaborCategory Convert(LaborCategoryDto laborObject)
            {
                return new LaborCategory
                {
                    Id = (int)laborObject.Id,
                    Name = laborObject.Name
                };
            }
        }

        /// <summary>
        /// Drawer loader. On the depot path it enumerates the drawer records and maps every field
        /// by name; on the DTO path it copies only a subset of the drawer properties.
        /// </summary>
        private class LoadDrawerLoader : GenericLoader<DrawerCollectionDto, DrawerDto, Drawer>
        {
            /// <summary>
            /// Enumeration id handed to the depot's GetEnum to get the drawer records. Changing it
            /// makes this loader read a different record set.
            /// </summary>
            private const int DrawerEnumId = 6;

            /// <summary>
            /// Passes this loader's three names to GenericLoader, which stores and uses them; no
            /// behaviour of its own happens here.
            /// </summary>
            public LoadDrawerLoader()
                : base("Drawers", "Drawer", "Drawers")
            {
            }

            /// <summary>
            /// Depot path. Builds a new dictionary keyed by drawer Id on each call, so nothing
            /// carries over between loads.
            /// </summary>
            protected override IDictionary<int, Drawer> LoadWithFenviviaDepot() 
            {
                var drawerDictionary = new Dictionary<int, Drawer>();
                
                // Gets the depot through the factory on every load and asks it for the drawer
                // enumeration. The loop then casts each element to FenviviaObject.
                var drawerEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum(DrawerEnumId);
                foreach( FenviviaObject drawerObject in drawerEnum )
                {
                    var drawer = GetDrawer(drawerObject);
                    // The key is drawer.Id. How a second record with the same Id is treated is
                    // decided by the base CatchDuplicates.
                    CatchDuplicates(drawerDictionary, drawer, drawer.Id);
                    // Sleep(0) gives up the rest of the thread's time slice after each record, so
                    // a long enumeration lets other ready threads run between records.
                    System.Threading.Thread.Sleep(0);
                }

                return drawerDictionary;
            }

            /// <summary>
            /// Reads every drawer field by name. Flags such as PUBLIC, DWRECON, CPNRECON and GLOBAL
            /// go through the base GetBoolVal, and ids and counts go through GetLongVal.
            /// </summary>
            protected Drawer GetDrawer(FenviviaObject drawerObject)
            {
                return new Drawer
                {
                    Id = GetLongVal(drawerObject, "ID"),
                    Ownerid = GetLongVal(drawerObject, "OWNERID"),
                    Usernumber = GetLongVal(drawerObject, "USERNUMBER"),
                    Desc = GetStringVal(drawerObject, "DESC"),
                    Number = GetLongVal(drawerObject, "NUMBER"),
                    Type = GetLongVal(drawerObject, "TYPE"),
                    PrinterId = GetLongVal(drawerObject, "PRINTER"),
                    TerminalId = GetLongVal(drawerObject, "TERMINAL"),
                    Port = GetLongVal(drawerObject, "PORT"),
                    OposName = GetStringVal(drawerObject, "OPOSNAME"),
                    SerialCompulsoryMethod = GetLongVal(drawerObject, "SERCOMPULS"),
                    AccessCanBePublic = GetBoolVal(drawerObject, "PUBLIC"),
                    PerformDrawerRecon = GetBoolVal(drawerObject, "DWRECON"),
                    DrawerReconMaxAttempts = GetLongVal(drawerObject, "DWRECONATP"),
                    PerformCouponRecon = GetBoolVal(drawerObject, "CPNRECON"),
                    CouponReconMaxAttempts = GetLongVal(drawerObject, "CPNRECNATP"),
                    AccessCanBeGlobal = GetBoolVal(drawerObject, "GLOBAL")
                };
            }

            /// <summary>
            /// DTO path for drawers. Id, PrinterId and TerminalId are narrowed with int casts.
            /// Desc, Type, Port, OposName, SerialCompulsoryMethod and PerformDrawerRecon are not
            /// assigned here, so they keep the Drawer type's default values.
            /// </summary>
            protected override Drawer Convert(DrawerDto drawerObject)
            {
                // The DTO's property names differ from the Drawer's. For example,
                // CanBePublicAccess feeds AccessCanBePublic and MustPerformCouponRecon feeds
                // PerformCouponRecon, so rename the two sides together.
                return new Drawer
                {
                    Id = (int) drawerObject.Id,
                    Number = drawerObject.Number,
                    PrinterId = (int)drawerObject.PrinterId,
                    TerminalId = (int)drawerObject.TerminalId,
                    AccessCanBePublic = drawerObject.CanBePublicAccess,
                    DrawerReconMaxAttempts = drawerObject.DrawerReconMaxAttempts,
                    PerformCouponRecon = drawerObject.MustPerformCouponRecon,
                    CouponReconMaxAttempts = drawerObject.CouponReconMaxAttempts,
                    AccessCanBeGlobal = drawerObject.CanBeGlobalAccess
                };
            }
        }

        /// <summary>
        /// Quantity-price loader. The dictionary it builds is keyed by the linked item id, not by
        /// the quantity-price record's own Id, so that ItemsLoader can look entries up by item.
        /// </summary>
        private class LoadQuantityPriceItems : GenericLoader<QuantityPriceCollectionDto, QuantityPriceDto, QuantityPricedItem>
        {
            /// <summary>
            /// Enumeration id passed to GetEnum for the quantity-price records.
            /// </summary>
            private const int QuantityPriceEnumId = 106;

            /// <summary>
            /// Passes the loader's three names to the base class.
            /// </summary>
            public LoadQuantityPriceItems() 
                : base("QuantityPriceItems", "QuantityPrice", "Items")
            {
            }
            
            /// <summary>
            /// Depot path. Unlike the other loaders, it reads fields by calling methods on the
            /// depot object itself rather than the base helpers.
            /// </summary>
            protected override IDictionary<int, QuantityPricedItem> LoadWithFenviviaDepot()
            {
                var quantityPricedItems = new Dictionary<int, QuantityPricedItem>();

                // Fetches the quantity-price enumeration from the depot that the factory returns.
                // Each element is cast to FenviviaObject as the loop walks it.
                FenviviaEnum quantityPriceEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum(QuantityPriceEnumId);
                foreach (FenviviaObject qtyPriceObj in quantityPriceEnum)
                {
                    // GetBoolVal on the depot object returns a number here, and the != 0 tests
                    // turn it into bool. A value of 1, or any other non-zero value, gives true,
                    // and 0 gives false.
                    QuantityPricedItem qpiObj = new QuantityPricedItem
                    {
                        Id = qtyPriceObj.GetLongVal("ID"),
                        ItemId = qtyPriceObj.GetLongVal("ITEMID"),
                        TareId = qtyPriceObj.GetLongVal("TAREID"),
                        UnitName = qtyPriceObj.GetStringVal("UNITNAME"),
                        UnitPrecision = qtyPriceObj.GetLongVal("DECIMALS"),
                        PricePerUnit = qtyPriceObj.GetDoubleVal("UNITPRICE"),
                        AffectInventory = qtyPriceObj.GetBoolVal("AFFECTINVT") != 0,
                        ApplyQuantityToModifiers = qtyPriceObj.GetBoolVal("ITEMQTY") != 0
                    };
                    // Keyed by ItemId cast to int, so two quantity-price records for one item
                    // collide on that key and CatchDuplicates decides which one stays. An ItemId
                    // above int.MaxValue does not keep its value under the cast.
                    CatchDuplicates(quantityPricedItems, qpiObj, (int)qpiObj.ItemId);
                    // Yields the time slice after each record, as the drawer loop does.
                    System.Threading.Thread.Sleep(0);
                }
                return quantityPricedItems;
            }

            /// <summary>
            /// DTO path. All eight properties are copied straight across, with only the renamed
            /// flags AffectsInventory and ShouldApplyQuantityToModifiers to match up.
            /// </summary>
            protected override QuantityPricedItem Convert(QuantityPriceDto qpiObj)
            {
                return new QuantityPricedItem
                {
                    Id = qpiObj.Id,
                    ItemId = qpiObj.ItemId,
                    TareId = qpiObj.TareId,
                    UnitName = qpiObj.UnitName,
                    UnitPrecision = qpiObj.UnitPrecision,
                    PricePerUnit = qpiObj.PricePerUnit,
                    AffectInventory = qpiObj.AffectsInventory,
                    ApplyQuantityToModifiers = qpiObj.ShouldApplyQuantityToModifiers
                };
            }
        }
        
        internal partial class ItemsLoader : GenericLoader<ItemCollectionDto, ItemDto, Item>
        {
            private const int ItemEnumId = 12;

            /// <summary>
            /// Quantity-price dictionary supplied by the caller, keyed by item id. Both GetItem
            /// overloads read it to attach QuantityPrice to each item.
            /// </summary>
            private IDictionary<int, QuantityPricedItem> _quantityPricedItems;

            /// <summary>
            /// Stores the caller's dictionary as given. The caller builds it beforehand, for
            /// example from a LoadQuantityPriceItems result.
            /// </summary>
            public ItemsLoader(IDictionary<int, QuantityPricedItem> quantityPricedItems)
                : base("Items", "Item", "Items")
            {
                _quantityPricedItems = quantityPricedItems;
            }

            /// <summary>
            /// Depot path. It enumerates the item records, maps each one with GetItem and adds only
            /// the items that mapped without error.
            /// </summary>
            protected override IDictionary<int, Item> LoadWithFenviviaDepot()
            {
                var itemDictionary = new Dictionary<int, Item>();

                // One ValueLoader, built with this loader's Name, is shared by every record in the
                // loop. It is passed as the IValueLoader that GetItem reads fields through.
                var target = new ValueLoader(Name);
                var itemEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum(ItemEnumId);
                foreach (FenviviaObject itemObject in itemEnum)
                {
                    // GetItem catches its own exceptions and returns null, so one bad record does
                    // not end the load.
                    var item = GetItem(itemObject, _quantityPricedItems, target);
                    // Null means mapping failed and was already logged. That item is skipped, and
                    // the yield below is skipped with it.
                    if (item != null)
                    {
                        // The key is the item Id narrowed to int, which is the same key the
                        // quantity-price dictionary uses for its entries.
                        CatchDuplicates(itemDictionary, item, (int)item.Id);
                        System.Threading.Thread.Sleep(0);
                    }
                }

                return itemDictionary;
            }

            /// <summary>
            /// Maps one depot item record: the scalar fields first, then the quantity-price entry,
            /// then up to ten modifier groups. Any exception along the way is logged and turns into
            /// a null result.
            /// </summary>
            private static Item GetItem(FenviviaObject itemObject,
                                        IDictionary<int, QuantityPricedItem> quantityPricedItems, IValueLoader loader)
            {
                // The try wraps every field read and every lookup. A failure in any of them throws
                // away the whole item, not just the one field.
                try
                {
                    // ChitNames, LongNames, TaxesId, Skus and FlexTaxesIds use
                    // collection-initializer syntax, which calls Add on the collections the Item
                    // already holds rather than assigning new ones. The (uint) casts of long
                    // values run unchecked unless the build enables checking, so a stored -1 would
                    // become 4294967295. IsAvailable reads UNAVAILABLE with a default of false, so
                    // a record without that field counts as available.
                    var item = new Item
                    {
                        Id = loader.GetLongVal(itemObject, "ID"),
                        OwnerId = loader.GetLongVal(itemObject, "OWNERID"),
                        UserAssignedNumber = loader.GetLongVal(itemObject, "USERNUMBER"),
                        ShortName = loader.GetStringVal(itemObject, "SHORTNAME"),
                        ChitNames =
                        {
                            loader.GetStringVal(itemObject, "CHITNAME"),
                            loader.GetStringVal(itemObject, "CHITNAME2")
                        },
                        LongNames =
                        {
                            loader.GetStringVal(itemObject, "LONGNAME"),
                            loader.GetStringVal(itemObject, "LONGNAME2")
                        },
                        TaxesId =
                        {
                            (uint) loader.GetLongVal(itemObject, "TAXID"),
                            (uint) loader.GetLongVal(itemObject, "TAXID2")
                        },
                        VendorTaxId = (uint) loader.GetLongVal(itemObject, "VTAXID"),
                        Priority = loader.GetLongVal(itemObject, "PRIORITY"),
                        Routing = (uint) loader.GetLongVal(itemObject, "ROUTING"),
                        PrintOnCheck = loader.GetBoolVal(itemObject, "PRINTONCHK"),
                        CombineCheck = loader.GetBoolVal(itemObject, "COMBINE"),
                        HighlightModifier = loader.GetBoolVal(itemObject, "HIGHLIGHT"),
                        ApplySurchargeModifier = loader.GetBoolVal(itemObject, "SURCHRGMOD"),
                        Cost = loader.GetDoubleVal(itemObject, "COST"),
                        AskForDescription = loader.GetBoolVal(itemObject, "ASKDESC"),
                        AskPrice = loader.GetBoolVal(itemObject, "ASKPRICE"),
                        IsRefill = loader.GetBoolVal(itemObject, "ISREFILL"),
                        VideoRouting = (uint) loader.GetLongVal(itemObject, "VROUTING"),
                        IsKeyValueItem = loader.GetLongVal(itemObject, "IS_KVI"),
                        Trackfoh = loader.GetBoolVal(itemObject, "TRACKFOH"),
                        PriceLevelId = (uint) loader.GetLongVal(itemObject, "PRICE_ID"),
                        Price = loader.GetDoubleVal(itemObject, "PRICE"),
                        SlaveToItem = loader.GetLongVal(itemObject, "SLAVETOITM"),
                        DefaultWeight = loader.GetLongVal(itemObject, "DEFWEIGHT"),
                        Skus =
                        {
                            loader.GetStringVal(itemObject, "SKU"),
                            loader.GetStringVal(itemObject, "SKU2"),
                            loader.GetStringVal(itemObject, "SKU3"),
                            loader.GetStringVal(itemObject, "SKU4"),
                            loader.GetStringVal(itemObject, "SKU5")
                        },
                        ModifyItemPrice = loader.GetBoolVal(itemObject, "MODPRICE"),
                        MultiplierModifier = (uint) loader.GetLongVal(itemObject, "ITEMMULT"),
                        PercentModifier = loader.GetDoubleVal(itemObject, "ITEMPERCNT"),
                        DefaultPriceLevelModifierId = (uint) loader.GetLongVal(itemObject, "MODPRICEID"),
                        DefaultPriceModifier = loader.GetDoubleVal(itemObject, "MOD_PRICE"),
                        AutoMenuPriority = loader.GetLongVal(itemObject, "AMPRI"),
                        NeverPrintOnChit = loader.GetBoolVal(itemObject, "NEVERPRINT"),
                        PrintRecipe = loader.GetLongVal(itemObject, "PRTRECIPE"),
                        NoGratuity = loader.GetBoolVal(itemObject, "NOGRATUITY"),
                        CompositeTrackItemId = loader.GetLongVal(itemObject, "COMPOSITID"),
                        AutoDisplayRecipe = loader.GetBoolVal(itemObject, "ADISPRECP"),
                        PrintIndependently = loader.GetBoolVal(itemObject, "INDEPENDNT"),
                        PrintIfHeldItem = loader.GetBoolVal(itemObject, "PRINTHELD"),
                        DoNotShowOnVideo = loader.GetBoolVal(itemObject, "DONOTSHOW"),
                        DoNotShowModifierOnVideo = loader.GetBoolVal(itemObject, "DONOTSHWM"),
                        ShowIndependently = loader.GetBoolVal(itemObject, "SHOWNDPNT"),
                        GiftCertificate = loader.GetBoolVal(itemObject, "GIFTCERT"),
                        Highlight = loader.GetBoolVal(itemObject, "ITEMHILITE"),
                        DelayTimeInSeconds = loader.GetLongVal(itemObject, "DELAYTIME"),
                        Label = (uint) loader.GetLongVal(itemObject, "LABEL"),
                        Guests = loader.GetDoubleVal(itemObject, "GUESTS"),
                        SiteAccessFlags = loader.GetLongVal(itemObject, "SITEFLAGS"),
                        FlexTaxesIds =
                        {
                            (uint) loader.GetLongVal(itemObject, "FLEXTAX"),
                            (uint) loader.GetLongVal(itemObject, "FLEXTAX2")
                        },
                        CashCard = loader.GetBoolVal(itemObject, "CASHCARD"),
                        ConceptId = (uint) loader.GetLongVal(itemObject, "CONCEPT"),
                        Multiplier = (uint) loader.GetLongVal(itemObject, "MULTIPLIER"),
                        IsRevenueItem = loader.GetBoolVal(itemObject, "REVITEM"),
                        ConsolidateFirstModifier = loader.GetBoolVal(itemObject, "CON1STMOD"),
                        ChitJustification = loader.GetLongVal(itemObject, "CHITJUST"),
                        ChitBold = loader.GetBoolVal(itemObject, "CHITBOLD"),
                        DoNotShowSumCell = loader.GetBoolVal(itemObject, "DNTSHWSM"),
                        ShowTrackSum = loader.GetBoolVal(itemObject, "SWTRCKSM"),
                        GiftCard = loader.GetBoolVal(itemObject, "GIFTCARD"),
                        GiftCardActivate = loader.GetBoolVal(itemObject, "GCACTIVATE"),
                        GiftCardAddValue = loader.GetBoolVal(itemObject, "GCADDVALUE"),
                        TokenOverride = loader.GetBoolVal(itemObject, "TOKENOVER"),
                        TokenQuantity = (uint) loader.GetLongVal(itemObject, "TOKENQTY"),
                        GuestCountWeight = loader.GetDoubleVal(itemObject, "GUESTWGHT"),
                        DoNotShowSumCellIfModifier = loader.GetBoolVal(itemObject, "DNTSHWSMMD"),
                        UserDefinedBackgroundColor = loader.GetBoolVal(itemObject, "USEBKCLR"),
                        BackgroundRed = loader.GetLongVal(itemObject, "BKRED"),
                        BackgroundGreen = loader.GetLongVal(itemObject, "BKGREEN"),
                        BackgroundBlue = loader.GetLongVal(itemObject, "BKBLUE"),
                        UserDefinedTextColor = loader.GetBoolVal(itemObject, "USETXTCLR"),
                        TextRed = loader.GetLongVal(itemObject, "TXTRED"),
                        TextGreen = loader.GetLongVal(itemObject, "TXTGREEN"),
                        TextBlue = loader.GetLongVal(itemObject, "TXTBLUE"),
                        DisplayCustomBitmap = loader.GetBoolVal(itemObject, "DISPBMP"),
                        BitmapFileName = loader.GetStringVal(itemObject, "BITMAPFILE"),
                        HideText = loader.GetBoolVal(itemObject, "HIDETXT"),
                        ContextPanelId = (uint) loader.GetLongVal(itemObject, "CTXPNLID"),
                        DisplayModifierPanel = loader.GetBoolVal(itemObject, "MDSPCTXPNL"),
                        NumberAvailable = loader.GetLongVal(itemObject, "NUM_AVAILABLE"),
                        IsAvailable = !GetBoolOrDefaultVal(itemObject, "UNAVAILABLE", false)
                    };
                    // Finds the quantity-price entry for this item by item Id in the supplied
                    // dictionary, using the shared helper.
                    item.QuantityPrice = HelperFunctions.FindQuantityPricedItemById(item.Id, quantityPricedItems);

                    // Collects the item's modifier groups in slot order. Each slot's zero-based
                    // position is kept with the group.
                    var modifierGroups = new List<ItemModifierGroup>();
                    // Reads the fields MOD1 through MOD10, one per slot.
                    for (int i = 1; i <= 10; i++)
                    {
                        // The field name is built from the loop counter; for example, i = 3 reads
                        // "MOD3".
                        var modIdForGroup = loader.GetLongVal(itemObject, $"MOD{i}");
                        // Only ids above zero add a group, so empty slots leave no entry. With
                        // MOD1 = 0 and MOD3 = 42, the list has one group, for id 42, at position
                        // 2, so each group keeps its original slot.
                        if (modIdForGroup > 0)
                            modifierGroups.Add(new ItemModifierGroup(
                                AlohaEntities.Instance.FindModifierGroup((int) modIdForGroup),
                                i - 1));
                    }
                    // Exposed as a read-only wrapper, so callers cannot add groups through this
                    // property.
                    item.ItemModifierGroups = modifierGroups.AsReadOnly();

                    return item;
                }
                catch (Exception ex)
                {
                    // Logs the exception with a method tag that identifies the depot overload. The
                    // fall-through below then returns null.
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetItem(FenviviaObject)", ex, "GetItem");
                }

                // Reached only after an exception. The null result makes the depot loop skip the
                // item and makes Convert pass a null item on to the base class.
                return null;
            }

            /// <summary>
            /// DTO path. It calls the static DTO overload with this loader's quantity-price
            /// dictionary, and returns null if mapping throws.
            /// </summary>
            protected override Item Convert(ItemDto itemObject)
            {
                return GetItem(itemObject, _quantityPricedItems);
            }

            /// <summary>
            /// Maps one item DTO, including pizza and fraction properties that the depot overload
            /// does not set. Modifier groups are built the same way as on the depot path, so slot
            /// positions match between the two sources.
            /// </summary>
            private static Item GetItem(ItemDto itemObject, IDictionary<int, QuantityPricedItem> quantityPricedItems)
            {
                // Like the depot overload, this catches any exception, logs it and returns null.
                try
                {
                    // Here ChitNames, LongNames and Skus are assigned from the DTO rather than
                    // added to. Priority and AutoMenuPriority both come from AutoMenuPriority.
                    // PrintRecipe becomes 1 when MustAutoDisplayRecipe is true and 0 otherwise.
                    // Properties without a DTO counterpart, such as Cost and the tax ids, keep
                    // their defaults.
                    var item = new Item
                    {
                        Id = itemObject.Id,
                        ShortName = itemObject.ShortName,
                        ChitNames = itemObject.ChitNames,
                        LongNames = itemObject.LongNames,
                        Priority = itemObject.AutoMenuPriority,
                        CombineCheck = itemObject.ShouldBeCombinedOnCheck,
                        AskForDescription = itemObject.ShouldAskForDescription,
                        AskPrice = itemObject.ShouldAskForPrice,
                        IsRefill = itemObject.IsRefill,
                        Price = itemObject.Price,

                        Skus = itemObject.Sku,

                        MultiplierModifier = itemObject.Multiplier,
                        AutoMenuPriority = itemObject.AutoMenuPriority,
                        PrintRecipe = itemObject.MustAutoDisplayRecipe ? 1 : 0,
                        AutoDisplayRecipe = itemObject.MustAutoDisplayRecipe,
                        DoNotShowOnVideo = itemObject.DoNotShowOnVideo,
                        DoNotShowModifierOnVideo = itemObject.DoNotShowModifierOnVideo,
                        ShowIndependently = itemObject.CanShowIndependently,
                        GiftCertificate = itemObject.IsGiftCertificate,
                        DelayTimeInSeconds = itemObject.DelayTimeInSeconds,
                        CashCard = itemObject.IsCashCard,
                        ConceptId = itemObject.ConceptId,
                        Multiplier = itemObject.Multiplier,
                        ConsolidateFirstModifier = itemObject.MustConsolidateFirstModifierGroup,
                        GiftCard = itemObject.IsGiftCard,
                        GiftCardActivate = itemObject.DoesActivateGiftCard,
                        GiftCardAddValue = itemObject.DoesAddValueToGiftCard,
                        TokenQuantity = itemObject.TokenQuantity,
                        GuestCountWeight = itemObject.GuestCountWeight,
                        UserDefinedBackgroundColor = itemObject.HasUserDefinedBackgroundColor,
                        BackgroundRed = itemObject.BackgroundColorRed,
                        BackgroundGreen = itemObject.BackgroundColorGreen,
                        BackgroundBlue = itemObject.BackgroundColorBlue,
                        UserDefinedTextColor = itemObject.HasUserDefinedTextColor,
                        TextRed = itemObject.TextColorRed,
                        TextGreen = itemObject.TextColorGreen,
                        TextBlue = itemObject.TextColorBlue,
                        DisplayCustomBitmap = itemObject.ShouldDisplayBitmap,
                        BitmapFileName = itemObject.BitmapFilename,
                        HideText = itemObject.MustHideButtonText,
                        ContextPanelId = itemObject.ContextPanelId,
                        DisplayModifierPanel = itemObject.MustDisplayModifierPanel,
                        Pizza = itemObject.IsPizza,
                        Topping = itemObject.IsTopping,
                        InitialToppings = itemObject.InitialToppings,
                        PizzaSizeId = itemObject.PizzaSizeId,
                        MustBeWhole = itemObject.MustBeWhole,
                        Fraction = itemObject.IsFraction,
                        FractionType = (int)itemObject.FractionType,
                        FractionalPriceOverride = itemObject.FractionalPriceOverride,

                        NumberAvailable = itemObject.NumberAvailable,
                        IsAvailable = !itemObject.IsUnavailable,
                        QuantityPrice = HelperFunctions.FindQuantityPricedItemById(itemObject.Id, quantityPricedItems)
                    };
                    // The slot count follows the DTO's ModifierGroupIds list rather than a fixed
                    // ten; an empty list gives an empty group list.
                    var modifierGroups = new List<ItemModifierGroup>();
                    // The loop counter i is 1-based, and i - 1 below turns it into the list index
                    // and the slot position.
                    for (int i = 1; i <= itemObject.ModifierGroupIds.Count; i++)
                    {
                        // A list of [0, 7] yields a single group for id 7 at position 1. This
                        // matches the depot rule that empty slots keep their place.
                        var modIdForGroup = itemObject.ModifierGroupIds[i - 1];
                        // Non-positive ids are skipped, as on the depot path.
                        if (modIdForGroup > 0)
                            modifierGroups.Add(new ItemModifierGroup(
                                AlohaEntities.Instance.FindModifierGroup((int) modIdForGroup), 
                                i - 1));
                    }
                    // Wrapped read-only so the item's group list cannot be changed through the
                    // property.
                    item.ItemModifierGroups = modifierGroups.AsReadOnly();

                    return item;
                }
                catch (Exception ex)
                {
                    // Logged under a different method tag than the depot overload, so the two
                    // mapping paths can be told apart in the output.
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetItem(FenviviaDto)", ex, "GetItem");
                }

                // Reached only after an exception, so Convert gets null for this DTO.
                return null;
            }
        }
    }
}
