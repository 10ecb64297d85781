/*
 * Builds the lookup tables for modifier codes, modifier groups, panels, day parts, package promos
 * and promo types as dictionaries keyed by integer id. Each nested loader derives from
 * GenericLoader with a collection DTO type, an item DTO type and a model type. Each loader offers
 * two routes. LoadWithFenviviaDepot walks the depot objects of one type from
 * AlohaConnectFactory.GetFenviviaDepot().GetEnum and reads named fields from each. Convert maps
 * one DTO to a model. The panel loader also needs a button dictionary from its constructor so it
 * can attach each panel's buttons, and the modifier code loader tops up whatever was loaded with
 * built-in default codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlohaFOHLib;
using TelteBex;
using System.Threading;

namespace AtgConnect.Helpers
{
    partial class FenviviaDepotConnection
    {
        #region ModifierCode Loader

        /// <summary>
        /// Loads <see cref="ModifierCode"/> from iberdepot object.
        /// </summary>
        private partial class ModifierCodeLoader :
            GenericLoader<Aloha.ModifierCodeCollectionDto, Aloha.ModifierCodeDto, ModifierCode>
        {
            /// <summary>
            /// Fills in the built-in modifier codes after the main load. It writes only into the
            /// dictionary it is given, adding one entry per ModCodes member listed here. The last
            /// argument of each call becomes the code's Quantity: WITH, SUB_SIDE and INCLUDED get
            /// 1, and every other default gets 0.
            /// </summary>
            protected override void UpdateList(IDictionary<int, ModifierCode> modCodes)
            {
                // updating the modifier code list to include the default modifier codes
                AddDefaultModCode(modCodes, ModCodes.NONE, string.Empty, string.Empty, 0);
                // Arguments are description, indicator and quantity. DELETED and PARENT_DELETED
                // use a single space as their indicator rather than an empty string, unlike NONE.
                AddDefaultModCode(modCodes, ModCodes.WITH, @"With", @"WT", 1);
                AddDefaultModCode(modCodes, ModCodes.MESSAGE, @"Message", @"MS", 0);
                AddDefaultModCode(modCodes, ModCodes.SUBSTITUTE, @"Substitute", @"SB", 0);
                AddDefaultModCode(modCodes, ModCodes.FOR, "For", "FR", 0);
                AddDefaultModCode(modCodes, ModCodes.DELETED, @"Deleted", @" ", 0);
                AddDefaultModCode(modCodes, ModCodes.SUB_EXTRA, @"Sub Extra", @"SE", 0);
                AddDefaultModCode(modCodes, ModCodes.SUB_SIDE, @"Sub Side", @"SS", 1);
                AddDefaultModCode(modCodes, ModCodes.INACTIVE, @"Inactive", @"IN", 0);
                AddDefaultModCode(modCodes, ModCodes.PARENT_DELETED, @"Prnt Deleted", @" ", 0);
                AddDefaultModCode(modCodes, ModCodes.CANCELED, @"Canceled", @"CD", 0);
                AddDefaultModCode(modCodes, ModCodes.LIGHT, @"Light", @"LT", 0);
                AddDefaultModCode(modCodes, ModCodes.HEAVY, @"Heavy", @"HV", 0);
                AddDefaultModCode(modCodes, ModCodes.ONLY, @"Only", @"OL", 0);
                AddDefaultModCode(modCodes, ModCodes.HALF, @"Half", @"HF", 0);
                AddDefaultModCode(modCodes, ModCodes.QUARTER, @"Quarter", @"QR", 0);
                AddDefaultModCode(modCodes, ModCodes.ADD, @"Add", @"AD", 0);
                AddDefaultModCode(modCodes, ModCodes.INCLUDED, @"Included", "INCL", 1);
            }

            /// <summary>
            /// Adds one hidden default code keyed by the enum's integer value. The description
            /// doubles as the DisplayName.
            /// </summary>
            private void AddDefaultModCode(
                IDictionary<int, ModifierCode> modCodes, ModCodes modCodeId, string description, string indicator,
                int quantity)
            {
                // An entry already loaded under this id is left untouched, so loaded codes take
                // priority over these defaults. Calling UpdateList twice adds nothing the second
                // time.
                if (!modCodes.ContainsKey((int) modCodeId))
                    modCodes[(int) modCodeId] = new ModifierCode
                    {
                        Id = (int) modCodeId,
                        Description = description,
                        DisplayName = description,
                        Indicator = indicator,
                        IsVisible = false,
                        Quantity = quantity
                    };
            }
        }

        #endregion
        #region ModifierGroup Loader

        /// <summary>
        /// Loads <see cref="ModifierGroup"/> from iberdepot object.
        /// </summary>
        private class ModifierGroupLoader :
            GenericLoader<Aloha.ModifierGroupCollectionDto, Aloha.ModifierGroupDto, ModifierGroup>
        {
            /// <summary>
            /// The second string names modifier_items and their effective_price, which Convert
            /// reads from each item DTO.
            /// </summary>
            public ModifierGroupLoader()
                : base(
                    "ModifierGroup", "ModifierGroup[.modifier_items[.effective_price]]", "ModifierGroups")
            {
            }

            /// <summary>
            /// Enumerates every depot object of modifierType and builds one ModifierGroup from
            /// each. Each group is handed to CatchDuplicates together with its Id before the
            /// dictionary is returned.
            /// </summary>
            protected override IDictionary<int, ModifierGroup> LoadWithFenviviaDepot()
            {
                var groups = new Dictionary<int, ModifierGroup>();
                // The enumeration is requested by casting the LogOn.ObjType member to short, which
                // is how GetEnum takes the object type here and in the other depot loaders.
                var fenviviaEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum((short)LogOn.ObjType.modifierType);

                foreach (FenviviaObject groupObject in fenviviaEnum)
                {
                    ModifierGroup group = GetModifier(groupObject);
                    CatchDuplicates(groups, group, group.Id);
                    Thread.Sleep(0); // surrender the remainder of this slice
                }
                return groups;
            }

            /// <summary>
            /// Returns a <see cref="ModifierGroup"/> created from an <see cref="FenviviaObject"/>.
            /// </summary>
            /// <param name="modifierObject">Object that contains the modifier information.</param>
            /// <returns>A <see cref="ModifierGroup"/>.</returns>
            private ModifierGroup GetModifier(FenviviaObject modifierObject)
            {
                // Reads the group's scalar fields by their upper-case depot field names. It then
                // scans the fixed numbered item slots, and finally reads the panel and refill
                // settings.
                var modGroup = new ModifierGroup
                {
                    Id = GetLongVal(modifierObject, "ID"),
                };

                AlohaEntities.Debout.Write(2, "Creating ModifierGroup Id == {0}", modGroup.Id);
                modGroup.OwnerId = GetLongVal(modifierObject, "OWNERID");
                modGroup.Usernumber = GetLongVal(modifierObject, "USERNUMBER");
                modGroup.ShortName = GetStringVal(modifierObject, "SHORTNAME");
                modGroup.LongName = GetStringVal(modifierObject, "LONGNAME");
                modGroup.Minimum = GetLongVal(modifierObject, "MINIMUM");
                modGroup.Maximum = GetLongVal(modifierObject, "MAXIMUM");
                modGroup.Free = GetLongVal(modifierObject, "FREE");
                modGroup.Flowreq = GetBoolVal(modifierObject, "FLOWREQ");
                modGroup.Substitute = GetLongVal(modifierObject, "SUBSTITUTE");

                var modifierItems = new List<ModifierItem>();
                // Slots are numbered 1 to 54 inclusive. The condition stops before 55.
                for (int i = 1; i < 55; i++)
                {
                    var modItem = new ModifierItem();
                    // The format "{0:00}" pads the slot number to two digits, so i = 7 reads
                    // ITEM07 and PRICE07, and i = 12 reads ITEM12. The field names of all six
                    // properties of one item share that suffix.
                    int item = GetLongVal(modifierObject, string.Format("ITEM{0:00}", i));
                    // Slots with an item id of zero or less are empty and are skipped entirely.
                    // Their price, weight and other slot fields are not read.
                    if (item > 0)
                    {
                        modItem.ItemId = item;
                        AlohaEntities.Debout.Write(BrickDebugLevel.Medium, "Adding ModiferItem.Item {0}", item);
                        modItem.ModGroupId = modGroup.Id;
                        // Price is kept as the raw string the depot returns, whereas Convert
                        // formats a decimal with the invariant culture.
                        modItem.Price = GetStringVal(modifierObject, string.Format("PRICE{0:00}", i));
                        modItem.Weight = GetLongVal(modifierObject, string.Format("WEIGHT{0:00}", i));
                        modItem.PriceLevel = GetLongVal(modifierObject, string.Format("PRICELVL{0:00}", i));
                        modItem.PriceMethod = GetLongVal(modifierObject, string.Format("PRMETHOD{0:00}", i));
                        modItem.NoSub = GetLongVal(modifierObject, string.Format("NOSUB{0:00}", i));
                        modItem.ModCode = 0;
                        modItem.IsExceptionMod = false;
                        // Index keeps the slot number, not the position in the list, so gaps
                        // survive. If only slot 3 holds an item, the list has one entry with Index
                        // 3.
                        modItem.Index = i;
                        modifierItems.Add(modItem);
                    }
                }

                modGroup.ModifierItems = modifierItems.AsReadOnly();
                modGroup.Noflowbar = GetBoolVal(modifierObject, "NOFLOWBAR");
                modGroup.Subindex = GetLongVal(modifierObject, "SUBINDEX");
                modGroup.Usemodpnl = GetBoolVal(modifierObject, "USEMODPNL");
                modGroup.Keypad = GetBoolVal(modifierObject, "KEYPAD");
                modGroup.Modpnl = GetLongVal(modifierObject, "MODPNL");
                modGroup.QstsMode = GetLongVal(modifierObject, "QSTSMODE");
                modGroup.Refill = GetBoolVal(modifierObject, "REFILL");
                modGroup.RefillIndicator = GetStringVal(modifierObject, "REFILLIND");
                modGroup.MaxRefills = GetLongVal(modifierObject, "MAXREFILLS");
                modGroup.Exqfrmflow = GetBoolVal(modifierObject, "EXQFRMFLOW");
                modGroup.DefferedMod = GetBoolVal(modifierObject, "DEFRDMOD");
                modGroup.Toggle = GetBoolVal(modifierObject, "TOGGLE");
                // ModPanelId is read with an extra false argument, unlike the other fields of the
                // group.
                modGroup.ModPanelId = GetLongVal(modifierObject, "MODGRPPNL", false);
                modGroup.IsExceptionMod = false;
                return modGroup;
            }

            /// <summary>
            /// Maps a ModifierGroupDto to a ModifierGroup with the same properties the depot route
            /// fills. It does not set OwnerId, Usernumber or QstsMode, and it takes Modpnl and
            /// ModPanelId from the same DTO field.
            /// </summary>
            protected override ModifierGroup Convert(Aloha.ModifierGroupDto modifierObject)
            {
                var modGroup = new ModifierGroup
                {
                    Id = (int) modifierObject.Id
                };

                AlohaEntities.Debout.Write(2, "Creating ModifierGroup Id == {0}", modGroup.Id);
                modGroup.ShortName = modifierObject.Name;
                modGroup.LongName = modifierObject.LongName;
                modGroup.Minimum = (int) modifierObject.MinimumItems;
                modGroup.Maximum = (int) modifierObject.MaximumItems;
                modGroup.Free = (int) modifierObject.FreeItems;
                modGroup.Flowreq = modifierObject.IsFlowRequired;
                modGroup.Substitute = (int) modifierObject.SubstitutionGroupId;

                var modifierItems = new List<ModifierItem>();
                // Unlike the depot route, every item in the DTO is added. There is no filter on
                // ItemId, and the list keeps the DTO's order.
                foreach (Aloha.ModifierGroupItemDto itemObject in modifierObject.ModifierItems)
                {
                    var modItem = new ModifierItem();
                    modItem.ItemId = (int)itemObject.ItemId;
                    AlohaEntities.Debout.Write(BrickDebugLevel.Medium, "Adding ModiferItem.Item {0}", itemObject.ItemId);
                    modItem.ModGroupId = modGroup.Id;

                    // Formatting with the invariant culture keeps '.' as the decimal separator
                    // whatever the machine's locale, so a price of 1.5 becomes "1.5", never "1,5".
                    // EffectivePrice below is formatted the same way.
                    modItem.Price = itemObject.Price.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                    modItem.Weight = itemObject.Weight;
                    modItem.PriceLevel = (int)itemObject.PriceLevelId;
                    modItem.PriceMethod = (int)itemObject.PricingMethod;
                    // The boolean flag is turned into the integer form the depot route stores:
                    // true becomes 1 and false becomes 0.
                    modItem.NoSub = itemObject.NotEligibleForSubstitution ? 1 : 0;
                    modItem.ModCode = 0;
                    modItem.IsExceptionMod = false;
                    modItem.EffectivePrice = itemObject.EffectivePrice.Price.ToString(global::System.Globalization.CultureInfo.InvariantCulture);

                    // With a button position, Index is its PositionOffset and the first-available
                    // flag comes straight from the DTO.
                    if (itemObject.ButtonPosition != null)
                    {
                        modItem.Index = itemObject.ButtonPosition.PositionOffset;
                        modItem.FirstAvailableButtonPosition = itemObject.ButtonPosition.UseFirstAvailablePosition;
                    }
                    else
                    {
                        // With no button position, Index falls back to the item's Sequence. The
                        // item counts as taking the first available position only when its DTO
                        // Index is 0.
                        modItem.Index = (int)itemObject.Sequence;
                        modItem.FirstAvailableButtonPosition = itemObject.Index == 0;
                    }
                    
                    AlohaEntities.Debout.Write(BrickDebugLevel.Medium, "modItem.Index == {0}", modItem.Index);
                    modifierItems.Add(modItem);
                }

                modGroup.ModifierItems = modifierItems.AsReadOnly();
                modGroup.Noflowbar = modifierObject.IgnoreFlowForBartenders;
                modGroup.Subindex = modifierObject.SubmenuIndex;
                modGroup.Usemodpnl = modifierObject.UseModPanel;
                modGroup.Keypad = modifierObject.UseKeypadOnPanel;
                modGroup.Modpnl = (int)modifierObject.ModPanelId;
                modGroup.Refill = modifierObject.IsRefill;
                modGroup.RefillIndicator = modifierObject.RefillIndicator;
                modGroup.MaxRefills = modifierObject.MaxRefills;
                modGroup.Exqfrmflow = modifierObject.ExemptQueueFromFlow;
                modGroup.DefferedMod = modifierObject.AllowDeferredModifiers;
                modGroup.Toggle = modifierObject.CanToggleModifier;
                modGroup.ModPanelId = (int)modifierObject.ModPanelId;
                modGroup.IsExceptionMod = false;
                return modGroup;
            }
        }

        #endregion
        #region FenviviaPanel Loader

        /// <summary>
        /// Loads panels. The depot route also attaches to each panel the buttons whose panel id
        /// matches, taken from the dictionary passed to the constructor.
        /// </summary>
        private class FenviviaPanelLoader : GenericLoader<Aloha.PanelCollectionDto, Aloha.PanelDto, FenviviaPanel>
        {
            /// <summary>
            /// Button dictionary captured at construction. Only the depot route reads it.
            /// </summary>
            private IDictionary<int, FenviviaButton> _buttons;
            
            /// <summary>
            /// The buttons must be loaded before this loader is built, because
            /// LoadWithFenviviaDepot looks them up by panel id.
            /// </summary>
            public FenviviaPanelLoader(IDictionary<int, FenviviaButton> buttons)
                : base("Panels", "Panel", "Panels")
            {
                _buttons = buttons;
            }

            protected override IDictionary<int, FenviviaPanel> LoadWithFenviviaDepot()
            {
                return LoadWithDepotPanel(_buttons);
            }

            /// <summary>
            /// For each depot panelType object, builds the panel, gives it a fresh button list, and
            /// copies in the matching buttons before handing it to CatchDuplicates.
            /// </summary>
            private IDictionary<int, FenviviaPanel> LoadWithDepotPanel(IDictionary<int, FenviviaButton> buttons)
            {
                var panels = new Dictionary<int, FenviviaPanel>();
                var fenviviaEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum((short)LogOn.ObjType.panelType);

                foreach (FenviviaObject panelObject in fenviviaEnum)
                {
                    FenviviaPanel panel = GetPanel(panelObject);
                    // A new list is made for every panel, so panels never share a Buttons list,
                    // even when none of them has buttons.
                    panel.Buttons = new List<FenviviaButton>();

                    // The lookup uses the panel's Id, so GetPanel must have run first.
                    List<FenviviaButton> panelButtons = HelperFunctions.FindFenviviaButtonsByPanelId(panel.Id, buttons);

                    // A null result from the lookup leaves the panel with an empty, non-null
                    // Buttons list.
                    if(panelButtons != null)
                    {
                        foreach (var panelButton in panelButtons)
                        {
                            // The panel's list holds the same button instances as the shared
                            // button dictionary; they are not copied here.
                            panel.Buttons.Add(panelButton);
                        }
                    }

                    CatchDuplicates(panels, panel, panel.Id);
                    Thread.Sleep(0); // surrender the remainder of this slice
                }
                return panels;
            }

            /// <summary>
            /// Maps depot fields to panel properties. The field name "ALOHAMOBLE" is read with
            /// GetBoolOrDefaultVal, with false as the default.
            /// </summary>
            private FenviviaPanel GetPanel(FenviviaObject panelObject)
            {
                var panel = new FenviviaPanel
                {
                    Id = GetLongVal(panelObject, "ID"),
                    Name = GetStringVal(panelObject, "NAME"),
                    Title = GetStringVal(panelObject, "TITLE"),
                    X = GetLongVal(panelObject, "X"),
                    Y = GetLongVal(panelObject, "Y"),
                    CX = GetLongVal(panelObject, "CX"),
                    CY = GetLongVal(panelObject, "CY"),
                    PanelType = GetLongVal(panelObject, "TYPE"),
                    IsAlohaMobile = GetBoolOrDefaultVal(panelObject, "ALOHAMOBLE", false)
                };
                return panel;
            }

            /// <summary>
            /// Maps a PanelDto field by field. Width and Height fill CX and CY. Buttons is not
            /// assigned on this route, and _buttons is not used.
            /// </summary>
            protected override FenviviaPanel Convert(Aloha.PanelDto panelObject)
            {
                var panel = new FenviviaPanel
                {
                    Id = (int)panelObject.Id,
                    Name = panelObject.Name,
                    Title = panelObject.Title,
                    X = panelObject.X,
                    Y = panelObject.Y,
                    CX = panelObject.Width,
                    CY = panelObject.Height,
                    PanelType = (int)panelObject.Type,
                    IsAlohaMobile = panelObject.IsAlohaMobile
                };
                return panel;
            }
        }

        #endregion

        #region Day Part Loader
        /// <summary>
        /// Loads day parts as Period objects, from the depot's periodType objects or from
        /// DayPartDto records.
        /// </summary>
        private class DayPartLoader :
            GenericLoader<Aloha.DayPartCollectionDto, Aloha.DayPartDto, Period>
        {
            public DayPartLoader()
                : base("DayParts", "DayPart", "Periods")
            {
            }

            /// <summary>
            /// Builds the Period dictionary from depot periodType objects. A period whose id is
            /// already in the dictionary is logged and not added again, so the first object with a
            /// given id wins.
            /// </summary>
            protected override IDictionary<int, Period> LoadWithFenviviaDepot()
            {
                var periods = new Dictionary<int, Period>();
                // Any exception while enumerating is logged, and whatever periods were added
                // before it is returned. The exception does not reach the caller.
                try
                {
                    var fenviviaEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum((short)LogOn.ObjType.periodType);

                    foreach (FenviviaObject periodObject in fenviviaEnum)
                    {
                        var period = GetPeriod(periodObject);
                        // The duplicate check runs before CatchDuplicates, so CatchDuplicates is
                        // reached only for ids not yet in the dictionary.
                        var existingPeriod = FindPeriodWithID(periods, period.Id);
                        if (existingPeriod != null)
                        {
                            AlohaEntities.Debout.Write("Period already exists in list. Not adding " + period.ToString());
                        }
                        else
                        {
                            AlohaEntities.Debout.Write("Adding Period " + period.ToString());
                            CatchDuplicates(periods, period, period.Id);
                        }
                        Thread.Sleep(0); // surrender the remainder of this slice
                    }
                }
                catch (Exception e)
                {
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.LoadPeriods", e);
                }
                return periods;
            }
            
            /// <summary>
            /// Returns the Period stored under the id, or null when the id is absent.
            /// </summary>
            private Period FindPeriodWithID(IDictionary<int, Period> periods, int id)
            {
                if (periods.ContainsKey(id))
                {
                    return periods[id];
                }
                return null;
            }

            /// <summary>
            /// Reads the id, user number, name and start time as separate hour and minute fields.
            /// </summary>
            private Period GetPeriod(FenviviaObject periodObject)
            {
                return new Period
                {
                    Id = GetLongVal(periodObject, "ID"),
                    UserNumber = GetLongVal(periodObject, "USERNUMBER"),
                    Name = GetStringVal(periodObject, "NAME"),
                    StartHour = GetLongVal(periodObject, "STARTHOUR"),
                    StartMinute = GetLongVal(periodObject, "STARTMIN")
                };
            }

            /// <summary>
            /// Treats Begin as a count of minutes and splits it into whole hours and the remaining
            /// minutes. For example, Begin = 690 gives StartHour 11 and StartMinute 30, and 45
            /// gives 0 and 45. UserNumber is not set on this route.
            /// </summary>
            protected override Period Convert(Aloha.DayPartDto periodObject)
            {
                return new Period
                {
                    Id = (int)periodObject.Id,
                    Name = periodObject.Name,
                    StartHour = (int)periodObject.Begin / 60,
                    StartMinute = (int)periodObject.Begin % 60
                };
            }
        }
        #endregion

        #region Package Promo Loader

        /// <summary>
        /// Loads PackagePromo records. Only Convert builds promos, because the depot route gets
        /// null for every object.
        /// </summary>
        internal class PackagePromoTypeLoader
            : GenericLoader<Aloha.PackagePromoCollectionDto, Aloha.PackagePromoDto, PackagePromo>
        {
            /// <summary>
            /// The second string names components, group_components and group_prices, which are the
            /// three collections Convert copies.
            /// </summary>
            public PackagePromoTypeLoader()
                : base("PackagePromo", "PackagePromo[.components, .group_components, .group_prices]", "PackagePromo")
            {
            }

            /// <summary>
            /// One ValueLoader is created per load and passed to each GetPackagePromo call. Nulls
            /// are skipped before CatchDuplicates, so the dictionary returned here stays empty.
            /// </summary>
            protected override IDictionary<int, PackagePromo> LoadWithFenviviaDepot()
            {
                var promoTypes = new Dictionary<int, PackagePromo>();
                try
                {
                    // Constructed before GetEnum is called, so an exception from either one is
                    // caught by the same handler.
                    var promoValueLoader = new ValueLoader("PackagePromo");

                    var fenviviaEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum((short)LogOn.ObjType.packagePromoType);

                    foreach (FenviviaObject promoObject in fenviviaEnum)
                    {
                        PackagePromo pack = GetPackagePromo(promoObject, promoValueLoader);

                        if (pack != null)
                        {
                            CatchDuplicates(promoTypes, pack, pack.Id);
                        }
                        Thread.Sleep(0); // surrender the remainder of this slice
                    }
                }
                catch (Exception e)
                {
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.LoadPromos", e);
                }
                return promoTypes;
            }

            /// <summary>
            /// Throws inside its own try block, logs the exception and returns null for every
            /// object. The object and loader arguments are never read.
            /// </summary>
            internal static PackagePromo GetPackagePromo(FenviviaObject promoObject, IValueLoader loader)
            {
                try
                {
                    throw new NotImplementedException("Package Promo via Depot is not supported");
                }
                catch (Exception e)
                {
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetPromoType(FenviviaObject)", e);
                }
                return null;
            }

            /// <summary>
            /// Copies the scalar promo fields, then the three child collections in turn. Any
            /// exception during the copy is logged and null is returned instead of a partial promo.
            /// </summary>
            protected override PackagePromo Convert(Aloha.PackagePromoDto promoObject)
            {
                try
                {
                    AlohaEntities.Debout.Write(BrickDebugLevel.Medium, "Converting PackagePromo.Id {0}", promoObject.Id);
                    var packagePromo = new PackagePromo
                    {
                        Id = (int) promoObject.Id,
                        Price = promoObject.Price,
                        MinSize = promoObject.MinSize,
                        MaxSize = promoObject.MaxSize,
                        NumComponents = promoObject.NumComponents,
                        PromoTypeId = promoObject.PromoTypeId
                    };

                    // Count is read from each DTO collection before it is iterated. The child
                    // lists are then filled with Add on packagePromo's own Components,
                    // GroupComponents and GroupPrices.
                    AlohaEntities.Debout.Write(BrickDebugLevel.Medium, "Found {0} Components", promoObject.Components.Count);
                    foreach (var item in promoObject.Components)
                    {
                        // Each component's ids are narrowed to int with an explicit cast. The
                        // Exclude flag and the Price values below are copied without conversion.
                        packagePromo.Components.Add(new PackagePromoComponent
                        {
                            PromoTypeId = (int)item.PromoTypeId,
                            ComponentId = (int)item.ComponentId,
                            ItemId = (int)item.ItemId,
                            ModifierGroupId = (int)item.ModifierGroupId,
                            Exclude = item.Exclude,
                            ApplyOrder = (int)item.ApplyOrder
                        });
                    }


                    AlohaEntities.Debout.Write(BrickDebugLevel.Medium, "Found {0} GroupComponents", promoObject.GroupComponents.Count);
                    foreach (var item in promoObject.GroupComponents)
                    {
                        packagePromo.GroupComponents.Add(new PackagePromoGroupComponent
                        {
                            PromoTypeId = (int)item.PromoTypeId,
                            ComponentId = (int)item.ComponentId,
                            GroupId = (int)item.GroupId,
                            ItemQuantity = (int)item.ItemQuantity,
                            ModifierGroupQuantity = (int)item.ModifierGroupQuantity
                        });
                    }


                    AlohaEntities.Debout.Write(BrickDebugLevel.Medium, "Found {0} Components", promoObject.GroupPrices.Count);
                    foreach (var item in promoObject.GroupPrices)
                    {
                        packagePromo.GroupPrices.Add(new PackagePromoGroupPricing
                        {
                            PromoTypeId = (int)item.PromoTypeId,
                            GroupId = (int)item.GroupId,
                            Price = item.Price
                        });
                    }

                    return packagePromo;
                }
                catch (Exception e)
                {
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetPromoType(FenviviaObject)", e);
                }
                // Reached only after the catch block has logged the exception.
                return null;
            }
        }

        #endregion
        #region Promo Types Loader


        internal partial class PromoTypeLoader
            : GenericLoader<Aloha.PromoTypeCollectionDto, Aloha.PromoTypeDto, PromoType>
        {
            /// <summary>
            /// Loads PromoType records, reading depot promoType objects on the depot route.
            /// </summary>
            public PromoTypeLoader()
                : base ("PromoType", "Promotion", "PromoTypes")
            {
            }

            /// <summary>
            /// Enumerates depot promoType objects and converts each one with GetPromoType, which
            /// shares a single ValueLoader named "PromoTypes". Null results are skipped. Any
            /// exception is logged and the promos gathered so far are returned.
            /// </summary>
            protected override IDictionary<int, PromoType> LoadWithFenviviaDepot()
            {
                var promoTypes = new Dictionary<int, PromoType>();
                try
                {
                    var promoValueLoader = new ValueLoader("PromoTypes");

                    var fenviviaEnum = AlohaConnectFactory.GetFenviviaDepot().GetEnum((short) LogOn.ObjType.promoType);

                    foreach (FenviviaObject promoObject in fenviviaEnum)
                    {
                        PromoType promo = GetPromoType(promoObject, promoValueLoader);

                        // Only non-null promos reach CatchDuplicates, so an object that
                        // GetPromoType cannot convert is dropped without halting the loop.
                        if (promo != null)
                        {
                            CatchDuplicates(promoTypes, promo, promo.Id);
                        }
                        Thread.Sleep(0); // surrender the remainder of this slice
                    }
                }
                catch (Exception e)
                {
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.LoadPromos", e);
                }
                return promoTypes;
            }            
        }

        #endregion
    }
}
