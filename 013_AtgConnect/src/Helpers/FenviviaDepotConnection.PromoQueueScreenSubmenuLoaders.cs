/*
 * Loads promo types, queues, screens and submenus into keyed dictionaries of the program's own
 * model classes, from either of two sources. Each nested loader derives from GenericLoader and
 * supplies two paths. LoadWithFenviviaDepot enumerates a numbered table from the Fenvivia depot
 * and maps each FenviviaObject row by field name. Convert maps one Aloha DTO into the same model
 * type. In the shown depot loaders, each mapped row is added through CatchDuplicates under its Id,
 * and Thread.Sleep(0) runs after each accepted row. Fields that a DTO has no value for keep the
 * model's defaults, so the two paths can fill different subsets of the same object.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using AlohaFOHLib;

using Aloha;

using TelteBex;

using AtgConnect;

namespace AtgConnect.Helpers
{
    internal partial class FenviviaDepotConnection
    {
        internal partial class PromoTypeLoader : GenericLoader<Aloha.PromoTypeCollectionDto, Aloha.PromoTypeDto, PromoType>
        {
            /// <summary>
            /// Builds a PromoType by reading every depot field by name through the supplied
            /// IValueLoader. STOREACC and PARENTACC are the only reads here that pass a third
            /// argument (false). Being static and internal, it can map a row without a loader
            /// instance. Any exception from any single read is logged, and the method returns null,
            /// so callers must check for null.
            /// </summary>
            internal static PromoType GetPromoType(FenviviaObject promoObject, IValueLoader loader)
            {
                // One try covers the whole initializer, so a single failing field discards the
                // entire promo rather than returning a partly filled one.
                try
                {
                    // The object initializer assigns properties in the written order; if a read
                    // throws partway through, promoData is never assigned and nothing escapes the
                    // try.
                    PromoType promoData = new PromoType
                        {
                            Id = loader.GetLongVal(promoObject, "ID"),
                            Ownerid = loader.GetLongVal(promoObject, "OWNERID"),
                            Usernumber = loader.GetLongVal(promoObject, "USERNUMBER"),
                            Storeacc = loader.GetLongVal(promoObject, "STOREACC", false),
                            Parentacc = loader.GetLongVal(promoObject, "PARENTACC", false),
                            Active = loader.GetBoolVal(promoObject, "ACTIVE"),
                            Startdate = loader.GetStringVal(promoObject, "STARTDATE"),
                            Enddate = loader.GetStringVal(promoObject, "ENDDATE"),
                            Name = loader.GetStringVal(promoObject, "NAME"),
                            Kind = loader.GetLongVal(promoObject, "KIND"),
                            Mgrneeded = loader.GetBoolVal(promoObject, "MGRNEEDED"),
                            Printcheck = loader.GetBoolVal(promoObject, "PRINTCHECK"),
                            ButtonPosition = loader.GetLongVal(promoObject, "BUTTONPOS"),
                            ReportAsCompId = loader.GetLongVal(promoObject, "REPORTAS"),
                            TaxCompAmount = loader.GetBoolVal(promoObject, "TAXABLE"),
                            TaxOverrideId = loader.GetLongVal(promoObject, "TAXID"),
                            Gstpaystax = loader.GetBoolVal(promoObject, "GSTPAYSTAX"),
                            Gstnpyincl = loader.GetBoolVal(promoObject, "GSTNPYINCL"),
                            TaxFoodCostOnly = loader.GetBoolVal(promoObject, "TAXFOODCST"),
                            TaxFoodPercent = loader.GetDoubleVal(promoObject, "FOODCSTPCT"),
                            TaxCompAmountVendor = loader.GetBoolVal(promoObject, "VTAXABLE"),
                            TaxFoodCostOnlyVendor = loader.GetBoolVal(promoObject, "VTXFOODCST"),
                            TaxFoodVendorPercent = loader.GetDoubleVal(promoObject, "VTXFOODPCT"),
                            Promoitems = loader.GetBoolVal(promoObject, "PROMOITEMS"),
                            Compitems = loader.GetBoolVal(promoObject, "COMPITEMS"),
                            Percheck = loader.GetLongVal(promoObject, "PERCHECK"),
                            Pertable = loader.GetLongVal(promoObject, "PERTABLE"),
                            AllowPriorPromoOnCheck = loader.GetBoolVal(promoObject, "ALLOWPPOC"),
                            AllowPriorPromoOnTable = loader.GetBoolVal(promoObject, "ALLOWPPOT"),
                            AllowSubsequentPromoOnCheck = loader.GetBoolVal(promoObject, "ALLOWSPOC"),
                            AllowSubsequentPromoOnTable = loader.GetBoolVal(promoObject, "ALLOWSPOT"),
                            AllowPriorCompOnCheck = loader.GetBoolVal(promoObject, "ALLOWPCOC"),
                            AllowPriorCompOnTable = loader.GetBoolVal(promoObject, "ALLOWPCOT"),
                            AllowSubsequentCompOnCheck = loader.GetBoolVal(promoObject, "ALLOWSCOC"),
                            AllowSubsequentCompOnTable = loader.GetBoolVal(promoObject, "ALLOWSCOT"),
                            Surcharge = loader.GetBoolVal(promoObject, "SURCHARGE"),
                            FirstAvailablePosition = loader.GetBoolVal(promoObject, "FIRSTPOS"),
                            Noshowlist = loader.GetBoolVal(promoObject, "NOSHOWLIST"),
                            ApplyAutoGratuity = loader.GetBoolVal(promoObject, "APPLYGRAT"),
                            Bogoitms = loader.GetLongVal(promoObject, "BOGOITMS"),
                            Bogomods = loader.GetLongVal(promoObject, "BOGOMODS"),
                            Bogoaa = loader.GetBoolVal(promoObject, "BOGOAA"),
                            Bogoqaa = loader.GetBoolVal(promoObject, "BOGOQAA"),
                            Bogonumitm = loader.GetLongVal(promoObject, "BOGONUMITM"),
                            Bogodiscat = loader.GetLongVal(promoObject, "BOGODISCAT"),
                            Bogofixpri = loader.GetDoubleVal(promoObject, "BOGOFIXPRI"),
                            Bogopercnt = loader.GetDoubleVal(promoObject, "BOGOPERCNT"),
                            Bogomethod = loader.GetLongVal(promoObject, "BOGOMETHOD"),
                            Bogoaaotim = loader.GetBoolVal(promoObject, "BOGOAAOTIM"),
                            Bogodisrst = loader.GetLongVal(promoObject, "BOGODISRST"),
                            Comboname = loader.GetStringVal(promoObject, "COMBONAME"),
                            Comboprice = loader.GetDoubleVal(promoObject, "COMBOPRICE"),
                            Combotaxid = loader.GetLongVal(promoObject, "COMBOTAXID"),
                            Combotax2 = loader.GetLongVal(promoObject, "COMBOTAX2"),
                            Combomods = loader.GetLongVal(promoObject, "COMBOMODS"),
                            Combomin01 = loader.GetLongVal(promoObject, "COMBOMIN01"),
                            Combomin02 = loader.GetLongVal(promoObject, "COMBOMIN02"),
                            Combomin03 = loader.GetLongVal(promoObject, "COMBOMIN03"),
                            Combomin04 = loader.GetLongVal(promoObject, "COMBOMIN04"),
                            Combomin05 = loader.GetLongVal(promoObject, "COMBOMIN05"),
                            Combomin06 = loader.GetLongVal(promoObject, "COMBOMIN06"),
                            Combomin07 = loader.GetLongVal(promoObject, "COMBOMIN07"),
                            Combomin08 = loader.GetLongVal(promoObject, "COMBOMIN08"),
                            Combomin09 = loader.GetLongVal(promoObject, "COMBOMIN09"),
                            Combomin10 = loader.GetLongVal(promoObject, "COMBOMIN10"),
                            Combomax01 = loader.GetLongVal(promoObject, "COMBOMAX01"),
                            Combomax02 = loader.GetLongVal(promoObject, "COMBOMAX02"),
                            Combomax03 = loader.GetLongVal(promoObject, "COMBOMAX03"),
                            Combomax04 = loader.GetLongVal(promoObject, "COMBOMAX04"),
                            Combomax05 = loader.GetLongVal(promoObject, "COMBOMAX05"),
                            Combomax06 = loader.GetLongVal(promoObject, "COMBOMAX06"),
                            Combomax07 = loader.GetLongVal(promoObject, "COMBOMAX07"),
                            Combomax08 = loader.GetLongVal(promoObject, "COMBOMAX08"),
                            Combomax09 = loader.GetLongVal(promoObject, "COMBOMAX09"),
                            Combomax10 = loader.GetLongVal(promoObject, "COMBOMAX10"),
                            Combocat01 = loader.GetLongVal(promoObject, "COMBOCAT01"),
                            Combocat02 = loader.GetLongVal(promoObject, "COMBOCAT02"),
                            Combocat03 = loader.GetLongVal(promoObject, "COMBOCAT03"),
                            Combocat04 = loader.GetLongVal(promoObject, "COMBOCAT04"),
                            Combocat05 = loader.GetLongVal(promoObject, "COMBOCAT05"),
                            Combocat06 = loader.GetLongVal(promoObject, "COMBOCAT06"),
                            Combocat07 = loader.GetLongVal(promoObject, "COMBOCAT07"),
                            Combocat08 = loader.GetLongVal(promoObject, "COMBOCAT08"),
                            Combocat09 = loader.GetLongVal(promoObject, "COMBOCAT09"),
                            Combocat10 = loader.GetLongVal(promoObject, "COMBOCAT10"),
                            Cpitms = loader.GetLongVal(promoObject, "CPITMS"),
                            Cpmods = loader.GetLongVal(promoObject, "CPMODS"),
                            Cpmustitms = loader.GetLongVal(promoObject, "CPMUSTITMS"),
                            Cpmustcnt = loader.GetLongVal(promoObject, "CPMUSTCNT"),
                            Cppercent = loader.GetBoolVal(promoObject, "CPPERCENT"),
                            Cpamount = loader.GetDoubleVal(promoObject, "CPAMOUNT"),
                            Cplimit = loader.GetLongVal(promoObject, "CPLIMIT"),
                            Cpselitms = loader.GetLongVal(promoObject, "CPSELITMS"),
                            Cpdistamt = loader.GetBoolVal(promoObject, "CPDISTAMT"),
                            Auditcnt = loader.GetBoolVal(promoObject, "AUDITCNT"),
                            Auditvar = loader.GetLongVal(promoObject, "AUDITVAR"),
                            Npmustitms = loader.GetLongVal(promoObject, "NPMUSTITMS"),
                            Npmustcnt = loader.GetLongVal(promoObject, "NPMUSTCNT"),
                            Npfreemods = loader.GetLongVal(promoObject, "NPFREEMODS"),
                            Nplimit = loader.GetLongVal(promoObject, "NPLIMIT"),
                            Npitem01 = loader.GetLongVal(promoObject, "NPITEM01"),
                            Npitem02 = loader.GetLongVal(promoObject, "NPITEM02"),
                            Npitem03 = loader.GetLongVal(promoObject, "NPITEM03"),
                            Npitem04 = loader.GetLongVal(promoObject, "NPITEM04"),
                            Npitem05 = loader.GetLongVal(promoObject, "NPITEM05"),
                            Npitem06 = loader.GetLongVal(promoObject, "NPITEM06"),
                            Npitem07 = loader.GetLongVal(promoObject, "NPITEM07"),
                            Npitem08 = loader.GetLongVal(promoObject, "NPITEM08"),
                            Npitem09 = loader.GetLongVal(promoObject, "NPITEM09"),
                            Npitem10 = loader.GetLongVal(promoObject, "NPITEM10"),
                            Npprice01 = loader.GetDoubleVal(promoObject, "NPPRICE01"),
                            Npprice02 = loader.GetDoubleVal(promoObject, "NPPRICE02"),
                            Npprice03 = loader.GetDoubleVal(promoObject, "NPPRICE03"),
                            Npprice04 = loader.GetDoubleVal(promoObject, "NPPRICE04"),
                            Npprice05 = loader.GetDoubleVal(promoObject, "NPPRICE05"),
                            Npprice06 = loader.GetDoubleVal(promoObject, "NPPRICE06"),
                            Npprice07 = loader.GetDoubleVal(promoObject, "NPPRICE07"),
                            Npprice08 = loader.GetDoubleVal(promoObject, "NPPRICE08"),
                            Npprice09 = loader.GetDoubleVal(promoObject, "NPPRICE09"),
                            Npprice10 = loader.GetDoubleVal(promoObject, "NPPRICE10"),
                            Npautoappy = loader.GetBoolVal(promoObject, "NPAUTOAPPY"),
                            Rxitems = loader.GetLongVal(promoObject, "RXITEMS"),
                            Rxqualify = loader.GetBoolVal(promoObject, "RXQUALIFY"),
                            Rxqualitms = loader.GetLongVal(promoObject, "RXQUALITMS"),
                            Rxmintotal = loader.GetDoubleVal(promoObject, "RXMINTOTAL"),
                            Rxpercent = loader.GetBoolVal(promoObject, "RXPERCENT"),
                            Rxamount = loader.GetDoubleVal(promoObject, "RXAMOUNT"),
                            Rxautoappy = loader.GetBoolVal(promoObject, "RXAUTOAPPY"),
                            TaxCompAmountSecondary = loader.GetBoolVal(promoObject, "TAXABLE2"),
                            Area = loader.GetLongVal(promoObject, "AREA"),
                            Region = loader.GetLongVal(promoObject, "REGION"),
                            Store = loader.GetLongVal(promoObject, "STORE"),
                            Lowcode = loader.GetStringVal(promoObject, "LOWCODE"),
                            Highcode = loader.GetStringVal(promoObject, "HIGHCODE"),
                            User1 = loader.GetStringVal(promoObject, "USER1"),
                            User2 = loader.GetStringVal(promoObject, "USER2"),
                            User3 = loader.GetStringVal(promoObject, "USER3"),
                            User4 = loader.GetStringVal(promoObject, "USER4"),
                            User5 = loader.GetStringVal(promoObject, "USER5"),
                            Tippable = loader.GetBoolVal(promoObject, "TIPPABLE"),
                            Maximum = loader.GetDoubleVal(promoObject, "MAXIMUM"),
                            Tokenover = loader.GetBoolVal(promoObject, "TOKENOVER"),
                            Tokenqty = loader.GetLongVal(promoObject, "TOKENQTY"),
                            Tokenguest = loader.GetBoolVal(promoObject, "TOKENGUEST"),
                            Tokenpause = loader.GetBoolVal(promoObject, "TOKENPAUSE"),
                            IdRequired = loader.GetBoolVal(promoObject, "IDREQUIRED"),
                            IdNumeric = loader.GetBoolVal(promoObject, "IDNUMERIC"),
                            Idlength = loader.GetLongVal(promoObject, "IDLENGTH"),
                            ValidateThroughEfrequency = loader.GetBoolVal(promoObject, "THRUEFREQ"),
                            Memreqd = loader.GetBoolVal(promoObject, "MEMREQD"),
                            Efreqpromo = loader.GetBoolVal(promoObject, "EFREQPROMO"),
                            Autoitems = loader.GetBoolVal(promoObject, "AUTOITEMS"),
                        };

                    return promoData;
                }
                catch (Exception ex)
                {
                    // The exception is written with a fixed method label and is not rethrown.
                    Debout.WriteException("FenviviaDepotConnection.GetPromoType(FenviviaObject)", ex,
                        "GetPromoType", 221);
                }
                // Reached only after the catch, so null here always means a read failed.
                return null;
            }
            /// <summary>
            /// Maps an Aloha PromoTypeDto into a PromoType. It sets a core set of fields first,
            /// then one optional block per promotion kind (BOGO, combo, coupon, new price, redux),
            /// then the code and eFrequency fields. Anything without a DTO source, such as tax
            /// settings, token fields or BOGO fixed price, keeps the PromoType default. Like
            /// GetPromoType, it logs and returns null on any exception.
            /// </summary>
            protected override PromoType Convert(PromoTypeDto promoObject)
            {
                
                // The try also covers the ButtonPositionInfo dereferences below, so a DTO without
                // button position info ends in the catch and yields null instead of a promo.
                try
                {
                    Debout.Write(LogSeverityLevel.Debug, "Converting Promo.Id {0}", promoObject.Id);
                    // Kind takes the DTO's Type value as an int. ButtonPosition and
                    // FirstAvailablePosition both come from ButtonPositionInfo.
                    PromoType promoData = new PromoType
                    {
                        Id = (int)promoObject.Id,
                        Active = promoObject.IsActive,
                        Name= promoObject.Name,
                        Kind= (int)promoObject.Type,
                        Mgrneeded= promoObject.IsManagerNeeded,
                        ButtonPosition= promoObject.ButtonPositionInfo.PositionOffset,
                        ReportAsCompId= (int)promoObject.ReportAsPromoTypeId,
                        Promoitems= promoObject.UsePromoItems,
                        Compitems= promoObject.UseCompItems,
                        FirstAvailablePosition= promoObject.ButtonPositionInfo.UseFirstAvailablePosition,
                        
                    };

                    // Each detail block re-checks PromotionDetails for null on its own. A DTO can
                    // carry several blocks, and each one fills only its own fields. A missing
                    // block is skipped silently.
                    if (promoObject.PromotionDetails != null && promoObject.PromotionDetails.Bogo != null)
                    {
                        Debout.Write(LogSeverityLevel.Debug, "Loading BOGO Data");
                        // The (int) casts narrow the DTO values into the model's int fields. Of
                        // the BOGO settings, only these six are filled; method, fixed price and
                        // the other flags stay at their defaults.
                        promoData.Bogoitms = (int)promoObject.PromotionDetails.Bogo.ComponentOneCategoryId;
                        promoData.Bogomods = (int)promoObject.PromotionDetails.Bogo.ModifiersCategoryId;
                        promoData.Bogonumitm = (int)promoObject.PromotionDetails.Bogo.ComponentOneRequiredCount;
                        promoData.Bogodiscat = (int)promoObject.PromotionDetails.Bogo.DiscountItemsCategoryId;
                        promoData.Bogopercnt = promoObject.PromotionDetails.Bogo.PercentOff;
                        promoData.Bogodisrst = (int)promoObject.PromotionDetails.Bogo.RestrictionType;
                    }

                    if (promoObject.PromotionDetails != null && promoObject.PromotionDetails.Combo != null)
                    {
                        Debout.Write(LogSeverityLevel.Debug, "Loading Combo Data");
                        // comboConfig is only a local alias for the combo block, so the three
                        // lists below are read straight from the DTO.
                        PromotionComboConfigDto comboConfig = promoObject.PromotionDetails.Combo;
                        promoData.Comboname = comboConfig.Name;
                        promoData.Comboprice = comboConfig.Price;
                        promoData.Combomods = (int)comboConfig.ModifiersCategoryId;
                        // The three counts are traced before the loop because the loop treats
                        // CategoryIds, MinimumItemsPerCategory and MaximumItemsPerCategory as
                        // parallel lists.
                        Debout.Write(LogSeverityLevel.Trace, "CategoryIds.Count {0}", comboConfig.CategoryIds.Count);
                        Debout.Write(LogSeverityLevel.Trace, "MinimumItemsPerCategory.Count {0}",
                            comboConfig.MinimumItemsPerCategory.Count);
                        Debout.Write(LogSeverityLevel.Trace, "MaximumItemsPerCategory.Count {0}",
                            comboConfig.MaximumItemsPerCategory.Count);
                        // PromoType has ten numbered combo slots (COMBOMIN01..10, COMBOMAX01..10
                        // and COMBOCAT01..10 on the depot side), so at most ten categories are
                        // copied. For example, 12 categories fill slots 1 to 10, and the last two
                        // are dropped.
                        for (int i = 0; i < 10; i++)
                        {
                            Debout.Write(LogSeverityLevel.Trace, "Checking i == {0}", i);
                            // Only CategoryIds bounds the index, so both min and max lists must be
                            // at least as long. A shorter one makes the indexer throw, the outer
                            // catch logs it, and the whole promo converts to null. With 3
                            // categories, slots 1 to 3 are set and slots 4 to 10 keep their
                            // defaults.
                            if (i < comboConfig.CategoryIds.Count)
                            {
                                Debout.Write(LogSeverityLevel.Trace, "Adding data");
                                // Slots are 1-based: list index 0 goes to slot 1, which
                                // corresponds to the depot's 01 fields.
                                promoData.SetComboData(i + 1, comboConfig.CategoryIds[i],
                                    comboConfig.MinimumItemsPerCategory[i], comboConfig.MaximumItemsPerCategory[i]);
                            }
                        }
                    }

                    // The coupon block copies its fields one to one; the category ids and the
                    // selection method are cast to int.
                    if (promoObject.PromotionDetails != null && promoObject.PromotionDetails.Coupon != null)
                    {
                        Debout.Write(LogSeverityLevel.Debug, "Loading Coupon Data");
                        PromotionCouponConfigDto couponConfig = promoObject.PromotionDetails.Coupon;
                        promoData.Cpitms = (int)couponConfig.DiscountableCategoryId;
                        promoData.Cpmods = (int)couponConfig.ModifiersCategoryId;
                        promoData.Cpmustitms = (int)couponConfig.MustIncludeItemsCategoryId;
                        promoData.Cpmustcnt = couponConfig.MustIncludeItemsCount;
                        promoData.Cppercent = couponConfig.CalculateByPercent;
                        promoData.Cpamount = couponConfig.Amount;
                        promoData.Cplimit = couponConfig.ItemCountLimit;
                        // ItemSelectionMethod is cast to int, so the model stores the numeric
                        // value of the DTO's selection method rather than a typed value.
                        promoData.Cpselitms = (int)couponConfig.ItemSelectionMethod;
                        promoData.Cpdistamt = couponConfig.MustDistributeAmountOverItems;
                    }

                    // New-price data can arrive in two shapes: parallel lists (ItemWithNewPriceIds
                    // with NewPrices) or a single NewItemPrices list of id/price pairs. The
                    // parallel lists win whenever they hold at least one id.
                    if (promoObject.PromotionDetails !=null && promoObject.PromotionDetails.Newprice != null)
                    {
                        Debout.Write(LogSeverityLevel.Debug, "Loading NewPrice Data");
                        PromotionNewPriceConfigDto newPriceConfig = promoObject.PromotionDetails.Newprice;
                        promoData.Npmustitms = (int)newPriceConfig.MustIncludeItemsCategoryId;
                        promoData.Npmustcnt = newPriceConfig.MustIncludeItemsCount;
                        promoData.Npfreemods = (int)newPriceConfig.FreeModifiersCategoryId;
                        promoData.Nplimit = newPriceConfig.ItemCountLimit;
                        // A non-empty id list commits to the parallel-list shape, even if
                        // NewItemPrices is also filled.
                        if (newPriceConfig.ItemWithNewPriceIds != null && newPriceConfig.ItemWithNewPriceIds.Count > 0)
                        {
                            // With ids but no prices, only a warning is logged; no new-price slots
                            // are set, and the conversion still returns a promo.
                            if (newPriceConfig.NewPrices == null)
                            {
                                Debout.Write(LogSeverityLevel.Warning, "NewPrices not defined for promo {0}", promoObject.Id);
                            }
                            else
                            {
                                Debout.Write(LogSeverityLevel.Trace, "ItemWithNewPriceIds.Count {0}", newPriceConfig.ItemWithNewPriceIds.Count);
                                Debout.Write(LogSeverityLevel.Trace, "NewPrices.Count {0}", newPriceConfig.NewPrices.Count);
                                // The counts must match exactly. On a mismatch, none of the slots
                                // are set, not even the pairs that line up, and only a warning
                                // records it.
                                if (newPriceConfig.ItemWithNewPriceIds.Count != newPriceConfig.NewPrices.Count)
                                {
                                    Debout.Write(LogSeverityLevel.Warning, "Items and new prices counts do not match for promo {0}", promoObject.Id);
                                }
                                else
                                {
                                    // The same ten-slot cap applies: 4 matching pairs fill slots 1
                                    // to 4, and 15 would fill 1 to 10 and drop the rest.
                                    for (int i = 0; i < 10; i++)
                                    {
                                        Debout.Write(LogSeverityLevel.Trace, "Checking i == {0}", i);
                                        if (i < newPriceConfig.ItemWithNewPriceIds.Count)
                                        {
                                            uint itemId = newPriceConfig.ItemWithNewPriceIds[i];
                                            double newPrice = newPriceConfig.NewPrices[i];
                                            Debout.Write(LogSeverityLevel.Trace, "Adding Id: {0}, Price: {1}", itemId, newPrice);
                                            // i + 1 turns the 0-based list index into the model's
                                            // 1-based NPITEM/NPPRICE slot number.
                                            promoData.SetNewPriceData(i + 1, itemId, newPrice);
                                        }
                                    }
                                }
                            }
                        }
                        else if (newPriceConfig.NewItemPrices != null && newPriceConfig.NewItemPrices.Count > 0)
                        {
                            // This fallback runs only when the parallel id list is null or empty.
                            // It reads the item id and price from each pair instead.
                            Debout.Write(LogSeverityLevel.Trace, "NewItemPrices.Count {0}", newPriceConfig.NewItemPrices.Count);
                            // The fallback applies the same ten-slot cap and the same 1-based slot
                            // numbering as the parallel-list path.
                            for (int i = 0; i < 10; i++)
                            {
                                Debout.Write(LogSeverityLevel.Trace, "Checking i == {0}", i);
                                if (i < newPriceConfig.NewItemPrices.Count)
                                {
                                    uint itemId = newPriceConfig.NewItemPrices[i].ItemId;
                                    double newPrice = newPriceConfig.NewItemPrices[i].NewPrice;
                                    Debout.Write(LogSeverityLevel.Trace, "Adding Id: {0}, Price: {1}", itemId, newPrice);
                                    promoData.SetNewPriceData(i + 1, itemId, newPrice);
                                }
                            }
                        }
                        else
                        {
                            // Reached when neither shape has data. The log uses promoData.Id, the
                            // already converted int id.
                            Debout.Write(LogSeverityLevel.Info, "Did not find any data for new price promo {0}", promoData.Id);
                        }
                    }

                    // Redux fills six fields; RXAUTOAPPY has no DTO source here and keeps its
                    // default.
                    if (promoObject.PromotionDetails != null && promoObject.PromotionDetails.Redux != null)
                    {
                        Debout.Write(LogSeverityLevel.Debug, "Loading Redux Data");
                        promoData.Rxitems = (int)promoObject.PromotionDetails.Redux.ItemsCategoryId;
                        promoData.Rxqualify = promoObject.PromotionDetails.Redux.IsQualifiedByItems;
                        promoData.Rxqualitms = (int)promoObject.PromotionDetails.Redux.QualifyItemsCategoryId;
                        promoData.Rxmintotal = promoObject.PromotionDetails.Redux.MinimumCheckTotal;
                        promoData.Rxpercent = promoObject.PromotionDetails.Redux.CalculateByPercent;
                        promoData.Rxamount = promoObject.PromotionDetails.Redux.Amount;                      
                    }

                    // These assignments run whatever the detail blocks held, because they sit
                    // outside every conditional block.
                    promoData.Lowcode = promoObject.LowCode;
                    promoData.Highcode = promoObject.HighCode;
                    promoData.IdRequired = promoObject.IsIdRequired;
                    promoData.IdNumeric = promoObject.IsIdNumeric;                                          
                    promoData.Idlength = promoObject.IdDigits;
                    promoData.ValidateThroughEfrequency = promoObject.MustValidateThroughEfrequency;
                    promoData.Memreqd = promoObject.RequiresEfrequencyMember; 
                    promoData.Efreqpromo = promoObject.IsEfrequencyPromo;

                    
                    return promoData;
                }
                catch (Exception ex)
                {
                    // The label names GetPromoType(Convert) so log entries from this path can be
                    // told apart from the row-based method's label.
                    Debout.WriteException("FenviviaDepotConnection.GetPromoType(Convert)", ex,
                        "Convert", 436);
                }
                // Returns null instead of rethrowing, so one bad DTO does not abort the conversion
                // at this level.
                return null;
            }
        }

        /// <summary>
        /// Loads queue definitions. The depot path reads ENUM_QUEUE_TABLES rows through GetQueue,
        /// and the DTO path uses Convert. Unlike the promo loader, neither path catches exceptions.
        /// </summary>
        private class LoadQueueDefinition : GenericLoader<Aloha.QueueCollectionDto, Aloha.QueueDto, QueueDefinition>
        {
            /// <summary>
            /// The table number that LoadWithFenviviaDepot passes to GetEnum to enumerate queue
            /// rows.
            /// </summary>
            private const int ENUM_QUEUE_TABLES = 77;

            public LoadQueueDefinition()
                : base("Queues", "Queue", "QueueDefinitions")
            {

            }

            /// <summary>
            /// Maps every enumerated row into a dictionary under its Id, with CatchDuplicates
            /// handling repeated ids. An empty enumeration returns an empty dictionary.
            /// </summary>
            protected override IDictionary<int, QueueDefinition> LoadWithFenviviaDepot()
            {
                IDictionary<int, QueueDefinition> queueList = new Dictionary<int, QueueDefinition>();
                var queues = AlohaConnectFactory.GetFenviviaDepot().GetEnum(ENUM_QUEUE_TABLES);
                foreach (FenviviaObject queueObject in queues)
                {
                    // GetQueue never returns null, so queueData.Id is always safe to read on the
                    // next line.
                    QueueDefinition queueData = GetQueue(queueObject);
                    CatchDuplicates(queueList, queueData, queueData.Id);
                    // Sleep(0) gives up the rest of the time slice to other ready threads after
                    // each row, so a long table does not hold the CPU.
                    Thread.Sleep(0);
                }
                return queueList;
            }

            /// <summary>
            /// Maps one data-store queue row field by field. There is no try/catch here, so a read
            /// failure propagates out of LoadWithFenviviaDepot and ends the whole queue load.
            /// </summary>
            protected QueueDefinition GetQueue(FenviviaObject queueObject)
            {
                // The trailing six fields are read with a false argument or through
                // GetBoolOrDefaultVal with a false default, unlike the fields above them. The
                // eight numbered RERTFRM/RERTTO pairs are read as separate long values.
                return new QueueDefinition
                {
                    Id = FenviviaDepotConnection.GetLongVal(queueObject, "ID"),
                    OwnerId = FenviviaDepotConnection.GetLongVal(queueObject, "OWNERID"),
                    UserNumber = FenviviaDepotConnection.GetLongVal(queueObject, "USERNUMBER"),
                    Name = GetStringVal(queueObject, "NAME"),
                    MaxOpen = GetLongVal(queueObject, "MAXOPEN"),
                    DefaultOrderModeId = GetLongVal(queueObject, "DEFOMODE"),
                    Training = GetBoolVal(queueObject, "TRAINING"),
                    Rertfrm1 = GetLongVal(queueObject, "RERTFRM1"),
                    Rertto1 = GetLongVal(queueObject, "RERTTO1"),
                    Rertfrm2 = GetLongVal(queueObject, "RERTFRM2"),
                    Rertto2 = GetLongVal(queueObject, "RERTTO2"),
                    Rertfrm3 = GetLongVal(queueObject, "RERTFRM3"),
                    Rertto3 = GetLongVal(queueObject, "RERTTO3"),
                    Rertfrm4 = GetLongVal(queueObject, "RERTFRM4"),
                    Rertto4 = GetLongVal(queueObject, "RERTTO4"),
                    Rertfrm5 = GetLongVal(queueObject, "RERTFRM5"),
                    Rertto5 = GetLongVal(queueObject, "RERTTO5"),
                    Rertfrm6 = GetLongVal(queueObject, "RERTFRM6"),
                    Rertto6 = GetLongVal(queueObject, "RERTTO6"),
                    Rertfrm7 = GetLongVal(queueObject, "RERTFRM7"),
                    Rertto7 = GetLongVal(queueObject, "RERTTO7"),
                    Rertfrm8 = GetLongVal(queueObject, "RERTFRM8"),
                    Rertto8 = GetLongVal(queueObject, "RERTTO8"),
                    MinOrderNumber = GetLongVal(queueObject, "MINORDER"),
                    MaxOrderNumber = GetLongVal(queueObject, "MAXORDER"),
                    OrderPrefix = GetStringVal(queueObject, "PREFIX"),
                    Bitmap = GetStringVal(queueObject, "BITMAP"),
                    AutoCloseOrder = GetBoolVal(queueObject, "AUTOCLS"),
                    AutoPrintOrder = GetBoolVal(queueObject, "AUTOPRINT"),
                    AutoOpenOrder = GetBoolVal(queueObject, "AUTOOPEN"),
                    ExemptFromModifierFlow = GetBoolVal(queueObject, "EXMODFLOW"),
                    UseReviewCheckToOverrideButtonBehavior = GetBoolOrDefaultVal(queueObject, "USERVWCHCK", false),
                    ReviewCheckPanelId = GetLongVal(queueObject, "REVWCHCKID", false),
                    PrintSeatChecks = GetBoolOrDefaultVal(queueObject, "SEATCHECKS", false),
                    UsingSpeedOfService = GetLongVal(queueObject, "SOS", false), 
                    YellowTime = GetLongVal(queueObject, "YELLOWTIME", false),
                    RedTime = GetLongVal(queueObject, "REDTIME", false)
                };
            }

            /// <summary>
            /// Maps a QueueDto. OwnerId, UserNumber, DefaultOrderModeId, the eight Rert pairs and
            /// AutoPrintOrder have no DTO source here and keep their defaults. No try wraps this
            /// conversion, so an exception reaches the caller.
            /// </summary>
            protected override QueueDefinition Convert(QueueDto queueObject)
            {
                return new QueueDefinition
                {
                    Id = (int)queueObject.Id,
                    Name = queueObject.Name,
                    MaxOpen = queueObject.MaxOpenOrders,
                    Training = queueObject.IsTraining,
                    MinOrderNumber = (int)queueObject.MinOrderNumber,
                    MaxOrderNumber = (int)queueObject.MaxOrderNumber,
                    OrderPrefix = queueObject.OrderPrefix,
                    Bitmap = queueObject.Bitmap,
                    AutoCloseOrder = queueObject.MustAutoCloseOrder,
                    AutoOpenOrder = queueObject.MustAutoOpenOrder,
                    ExemptFromModifierFlow = queueObject.ExemptFromModifierFlow,
                    UseReviewCheckToOverrideButtonBehavior = queueObject.UseReviewCheckToOverrideButtonBehavior,
                    ReviewCheckPanelId = (int)queueObject.ReviewCheckPanelId,
                    PrintSeatChecks = queueObject.CanPrintSeatChecks,
                    UsingSpeedOfService = queueObject.UsingSpeedOfService ? 1 : 0,
                    YellowTime = (int)queueObject.YellowTime, 
                    RedTime = (int)queueObject.RedTime
                };
            }
        }

        /// <summary>
        /// Loads screens from ENUM_QSTS_MODES rows or ScreenDto objects. Each screen keeps an id, a
        /// title and an ordered list of panel ids; only the depot path sets ScreenType.
        /// </summary>
        private class ScreenLoader : GenericLoader<Aloha.ScreenCollectionDto, Aloha.ScreenDto, Screen>
        {
            /// <summary>
            /// The table number that LoadWithFenviviaDepot passes to GetEnum to enumerate screen
            /// rows.
            /// </summary>
            private const int ENUM_QSTS_MODES = 82;
            /// <summary>
            /// A screen row carries this many panel fields, named PANEL1 through PANEL20.
            /// </summary>
            private const int MAX_PANELS_PER_SCREEN = 20;

            public ScreenLoader()
                : base("Screens", "Screen", "Screen")
            {

            }

            /// <summary>
            /// The same shape as the queue loader: map each row, add it through CatchDuplicates
            /// under its Id, and yield after each row.
            /// </summary>
            protected override IDictionary<int, Screen> LoadWithFenviviaDepot()
            {
                Dictionary<int, Screen> screenList = new Dictionary<int, Screen>();
                FenviviaEnum screens = AlohaConnectFactory.GetFenviviaDepot().GetEnum(ENUM_QSTS_MODES);
                Screen screenData;
                foreach (FenviviaObject s in screens)
                {
                    screenData = GetScreen(s);
                    CatchDuplicates(screenList, screenData, screenData.Id);
                    Thread.Sleep(0);
                }
                return screenList;
            }

            /// <summary>
            /// Reads straight from the FenviviaObject's own getters, with no value loader and no
            /// try, so a failing read propagates out of LoadWithFenviviaDepot.
            /// </summary>
            public Screen GetScreen(FenviviaObject s)
            {
                Screen screenData = new Screen();
                screenData.Id = s.GetLongVal("ID");
                // The stored number is cast to QsTsScreenType without a range check, so a value
                // that matches no named member is still kept.
                screenData.ScreenType = (QsTsScreenType)s.GetLongVal("QSTSMODE");
                screenData.Title = s.GetStringVal("TITLE");
                screenData.PanelIds = new List<int>();
                // The loop builds the field names PANEL1 to PANEL20 from i + 1. Only positive ids
                // are kept, so the list is compacted. For example, PANEL1=5, PANEL2=0, PANEL3=9
                // gives [5, 9], and the original slot positions are lost.
                for (int i = 0; i < MAX_PANELS_PER_SCREEN; i++)
                {
                    int panelId = s.GetLongVal(String.Format("PANEL{0}", i + 1));
                    if (panelId > 0)
                    {
                        screenData.PanelIds.Add(panelId);
                    }
                }
                return screenData;
            }
            /// <summary>
            /// The DTO path keeps every panel id in order, including zeros, because nothing filters
            /// them here. ScreenType keeps its default.
            /// </summary>
            protected override Screen Convert(ScreenDto screenObject)
            {
                Screen screenData = new Screen();
                screenData.Id = (int)screenObject.Id;
                screenData.Title = screenObject.Title;
                screenData.PanelIds = new List<int>();
                // PanelIds must not be null; foreach over null throws, and nothing here catches
                // it.
                foreach (uint key in screenObject.PanelIds)
                {
                    // Each uint id is narrowed to int to match the model's List<int>.
                    screenData.PanelIds.Add((int)key);
                }
                return screenData;
            }
        }

        internal partial class SubmenuLoader : GenericLoader<Aloha.SubMenuCollectionDto, Aloha.SubMenuDto, Submenu>
        {
            /// <summary>
            /// The table number that LoadWithFenviviaDepot passes to GetEnum to enumerate submenu
            /// rows.
            /// </summary>
            private const int ENUM_SUBMENU_KEYS = 28;

            /// <summary>
            /// Supplied through the constructor and passed into GetSubmenu for every row; this
            /// loader never changes them.
            /// </summary>
            IDictionary<int, Item> _items;
            IDictionary<int, ModifierGroup> _exceptionMods;

            /// <summary>
            /// The item and exception-modifier dictionaries are kept by reference for use while
            /// submenus are built, so they must be fully loaded before LoadWithFenviviaDepot runs.
            /// </summary>
            public SubmenuLoader(IDictionary<int, Item> items, IDictionary<int, ModifierGroup> exceptionMods)
                : base("Submenus", "SubMenu[.sub_menu_items]", "Submenus")
            {
                _items = items;
                _exceptionMods = exceptionMods;
            }

            /// <summary>
            /// One ValueLoader, built from this loader's Name, is shared by all rows. GetSubmenu
            /// can return null, and such rows are skipped, so the result may hold fewer submenus
            /// than the table has rows.
            /// </summary>
            protected override IDictionary<int, Submenu> LoadWithFenviviaDepot()
            {
                Dictionary<int, Submenu> submenuData = new Dictionary<int, Submenu>();
                IValueLoader loader = new ValueLoader(Name);

                FenviviaEnum submenus = AlohaConnectFactory.GetFenviviaDepot().GetEnum(ENUM_SUBMENU_KEYS);
                Submenu smData;
                foreach (FenviviaObject s in submenus)
                {
                    smData = GetSubmenu(s, _items, _exceptionMods, loader);
                    // The null check must come before CatchDuplicates, because smData.Id would
                    // throw on a skipped row.
                    if (smData != null)
                    {
                        CatchDuplicates(submenuData, smData, smData.Id);
                        // Unlike the other loaders, the yield happens only for rows that were
                        // added; skipped rows loop on without sleeping.
                        Thread.Sleep(0);
                    }
                }
                // An empty table, or one where every row was skipped, returns an empty dictionary
                // rather than null.
                return submenuData;
            }
        }

    }
}
