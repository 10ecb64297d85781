/*
 * Builds two lookups from the point-of-sale's own ids to lists of loyalty category labels. One
 * maps item ids and the other maps promo type ids. The lookups are rebuilt each time the
 * connection host reports it is ready. Item categories come from the point-of-sale categories,
 * kept or dropped by a scope filter, plus an extra label-to-loyalty-item mapping from settings.
 * Combo categories are then derived from the item lists, so items must be built first. A debug
 * JSON mapping, when present and parseable, replaces both lookups entirely.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AtgConnect;
using Zallenix.Loyalty.JALLAREL;
using Newtonsoft.Json;
using TelteBex;
using App.Connection;
using LoyaltyLookups;

namespace Loyalty.CategoryMapping
{
    class InverseCategories
    {
        /// <summary>
        /// Passed to LoyaltyHelpers to choose which loyalty id is read from an item; it is used
        /// both for the debug mapping and for the combo label matching.
        /// </summary>
        ItemIdColumn itemIdColumn;
        /// <summary>
        /// Passed to LoyaltyHelpers to choose which promo code of a combo promo type is matched
        /// against item loyalty ids.
        /// </summary>
        ComboIdColumn comboIdColumn;

        private ILogWriter Logger;

        private IConnectionHost connectionHost;
        /// <summary>
        /// Keys are category labels added as-is to item lists; each value is a JSON array of
        /// loyalty item ids, parsed lazily during initialization.
        /// </summary>
        private IDictionary<string, string> LoyaltyCategoryMapping;
        /// <summary>
        /// JSON object mapping a category id to an array of loyalty product ids; when it parses, it
        /// overrides the normal category build.
        /// </summary>
        private string DebugCategoryMappingJson;

        /// <summary>
        /// Set of category ids parsed once from a JSON int array; subclasses decide whether
        /// membership means in scope or out of scope.
        /// </summary>
        private abstract class CategoryFilter
        {
            protected Dictionary<int, bool> categoryIds;

            public CategoryFilter(string categoryFilterJson, ILogWriter logger)
            {
                try
                {
                    // Assigned before parsing, so a parse failure leaves an empty set rather than
                    // null. An include filter then matches nothing and an exclude filter matches
                    // everything.
                    categoryIds = new Dictionary<int, bool>();
                    // Null or empty JSON gives an empty set. This is also why AllCategoriesFilter
                    // can pass a null logger: the catch block is not reached.
                    if (string.IsNullOrEmpty(categoryFilterJson)) return;
                    var filterList = JsonConvert.DeserializeObject<List<int>>(categoryFilterJson);

                    // Fill the dictionary.
                    foreach (var i in filterList)
                        categoryIds[i] = true;
                }
                catch (Exception e)
                {
                    logger.WriteException("CategoryFilter", e);
                }
            }

            public abstract bool Matches(int categoryId);

            protected bool ContainsId(int categoryId)
            {
                return categoryIds != null && categoryIds.ContainsKey(categoryId);
            }
        }

        private class IncludeCategoryFilter : CategoryFilter
        {
            public IncludeCategoryFilter(string categoryFilterJson, ILogWriter logger)
                : base(categoryFilterJson, logger)
            { }

            public override bool Matches(int categoryId)
            {
                return ContainsId(categoryId);
            }
        }

        private class ExcludeCategoryFilter : CategoryFilter
        {
            public ExcludeCategoryFilter(string categoryFilterJson, ILogWriter logger)
                : base(categoryFilterJson, logger)
            { }

            public override bool Matches(int categoryId)
            {
                return !ContainsId(categoryId);
            }
        }

        private class AllCategoriesFilter : CategoryFilter
        {
            public AllCategoriesFilter()
                : base(null, null)
            { }

            public override bool Matches(int categoryId)
            {
                return true;
            }
        }

        /// <summary>
        /// Chosen once in the constructor and consulted for each category in
        /// InitializeItemCategories.
        /// </summary>
        private CategoryFilter scopeFilter;

        /// <summary>
        /// IncludeCategories wins over ExcludeCategories; with neither, every category is in scope.
        /// The lookups are built once the connection reports ready.
        /// </summary>
        public InverseCategories(ILogWriter logger, LoyaltyClient.LoyaltySettings settings, IConnectionHost connectionHost)
        {
            Logger = logger;
            this.connectionHost = connectionHost;
            itemIdColumn = settings.ItemIdColumn;
            comboIdColumn = settings.ComboIdColumn;
            LoyaltyCategoryMapping = settings.AdditionalCategoryDefinition;
            DebugCategoryMappingJson = settings.DebugCategoryMapping;
            if (!string.IsNullOrEmpty(settings.IncludeCategories))
                scopeFilter = new IncludeCategoryFilter(settings.IncludeCategories, logger);
            else if (!string.IsNullOrEmpty(settings.ExcludeCategories))
                scopeFilter = new ExcludeCategoryFilter(settings.ExcludeCategories, logger);
            else
                scopeFilter = new AllCategoriesFilter();
            // No lookup is built here, so until the host raises a ready state the public getters
            // return new empty lists.
            connectionHost.ReadyStateChanged += OnReadyStateChanged;
        }

        /// <summary>
        /// Both fields are null until the first initialization and are replaced wholesale on each
        /// rebuild.
        /// </summary>
        private Dictionary<int, List<string>> itemCategories;
        private Dictionary<int, List<string>> comboCategories;

        private void OnReadyStateChanged(ReadyStateChangedArgs args)
        {
            // Only a transition to ready rebuilds; going not-ready keeps the last lookups.
            if (args.NewState)
                Initialize(connectionHost.GetEntities());
        }

        private Dictionary<int, List<string>> InitializeFromSetting(IAlohaEntities entities)
        {
            Logger.WriteFunctionStart((int)LogSeverityLevel.Debug, "InverseCategories.InitializeFromSetting", entities);

            // Stays null when the setting is empty or fails to parse, which tells InitializeImpl
            // to fall back to the normal build.
            Dictionary<int, List<string>> result = null;
            if (!string.IsNullOrEmpty(DebugCategoryMappingJson))
            {
                Dictionary<int, int[]> debugCategoryMapping = null;
                try
                {
                    debugCategoryMapping = JsonConvert.DeserializeObject<Dictionary<int, int[]>>(DebugCategoryMappingJson);
                }
                catch (Exception e)
                {
                    Logger.Write(LogSeverityLevel.Error, "Configuration issue. Failed to parse Debug_CategoryMapping.");
                    Logger.WriteException("Initialize", e);
                }

                if (debugCategoryMapping != null)
                {
                    // Construct inverse mapping.
                    Dictionary<int, List<string>> inverseMapping = new Dictionary<int, List<string>>();
                    // Inverts category to products into product to categories. For example
                    // {"7":[55,56],"8":[55]} yields 55 to ["7","8"] and 56 to ["7"].
                    foreach (var kv in debugCategoryMapping)
                    {
                        foreach (var productId in kv.Value)
                        {
                            Logger.Write(LogSeverityLevel.Detail, "Reading productId {0}", productId);
                            GetList(inverseMapping, productId).Add(kv.Key.ToString());
                        }
                    }

                    // Apply inverse mapping.
                    result = new Dictionary<int, List<string>>(inverseMapping.Count);
                    foreach (var item in entities.Items)
                    {
                        long loyaltyItemId = LoyaltyHelpers.ItemLoyalty.GetLoyaltyIdInt(item, this.itemIdColumn, Logger);
                        // Each item gets the list for its loyalty id. GetList inserts an empty
                        // list for ids not in the mapping, so every item gets an entry and the
                        // inverse mapping grows by those ids.
                        result[(int)item.Id] = GetList(inverseMapping, loyaltyItemId);
                    }
                    // In debug mode the combo lookup is the inverse mapping itself, keyed by
                    // loyalty product id rather than promo type id.
                    comboCategories = inverseMapping;
                }
            }

            // WriteFunctionReturning hands back the value it logs, so the result is returned
            // through it.
            return Logger.WriteFunctionReturning<Dictionary<int, List<string>>>((int)LogSeverityLevel.Debug, "InverseCategories.InitializeFromSetting", result);
        }


        /// <summary>
        /// Exceptions are logged and swallowed. A failure partway can leave itemCategories rebuilt
        /// while comboCategories keeps its previous value.
        /// </summary>
        public void Initialize(IAlohaEntities entities)
        {
            var item = Stopwatch.StartNew();
            try
            {
                InitializeImpl(entities);
            }
            catch (Exception e)
            {
                Logger.WriteException("InverseCategories.Initialize", e);
            }
            finally
            {
                item.Stop();
                Logger.Write(LogSeverityLevel.Info, "InverseCategories Initialize finished in {0}ms", item.ElapsedMilliseconds);
            }
        }

        private void InitializeImpl(IAlohaEntities entities)
        {
            Logger.WriteFunctionStart((int)LogSeverityLevel.Debug, "InverseCategories.InitializeImpl", entities);

            // For debugging.
            Dictionary<int, List<string>> mapping = InitializeFromSetting(entities);
            // A non-null debug mapping has already set comboCategories, so the normal build is
            // skipped entirely.
            if (mapping != null)
            {
                itemCategories = mapping;
                Logger.Write(LogSeverityLevel.Warning, "Overriding category settings by Debug_CategoryMapping in BelmeRio.cfg");
                return;
            }

            // Must run before the combo build, because InitializeComboCategories reads
            // itemCategories to label combos.
            itemCategories = InitializeItemCategories(entities);
            comboCategories = InitializeComboCategories(entities);
            Logger.WriteFunctionEnd((int)LogSeverityLevel.Debug, "InverseCategories.InitializeImpl");
        }

        private Dictionary<int, List<string>> InitializeComboCategories(IAlohaEntities entities)
        {
            Logger.WriteFunctionStart((int)LogSeverityLevel.Debug, "InverseCategories.InitializeComboCategories", entities);
            var result = new Dictionary<int, List<string>>();

            // Grab the lists from aloha.
            var items = entities.Items;
            var promoTypes = entities.PromoTypes;

            // Nothing can be done if we have no entities to check.
            if (items == null || promoTypes == null)
                return result;
            // For each item, grab list.
            var labels = new Dictionary<string, List<string>>();
            // Groups items by loyalty id string; only the first item seen for a given loyalty id
            // supplies the label list.
            foreach (var item in items)
            {
                string combId = LoyaltyHelpers.ItemLoyalty.GetLoyaltyId(item, itemIdColumn, Logger);
                if (!labels.ContainsKey(combId))
                    labels[combId] = GetList(itemCategories, item.Id);
            }

            // Match list with promoTypes.
            foreach (var promoType in promoTypes)
            {
                if (LoyaltyHelpers.PromoComboIds.IsComboKind(promoType))
                {
                    string promoTypeComboId = LoyaltyHelpers.PromoComboIds.GetPromoCode(promoType, comboIdColumn);
                    List<string> comboItems;
                    // Combo promo types whose promo code matches no item loyalty id get no entry
                    // here; a later GetComboCategories call creates an empty one.
                    if (labels.TryGetValue(promoTypeComboId, out comboItems))
                        result[promoType.Id] = comboItems;
                }
            }

            return Logger.WriteFunctionReturning<Dictionary<int, List<string>>>((int)LogSeverityLevel.Debug, "InverseCategories.InitializeComboCategories", result);
        }

        private Dictionary<int, List<string>> InitializeItemCategories(IAlohaEntities entities)
        {
            Logger.WriteFunctionStart((int)LogSeverityLevel.Debug, "InverseCategories.InitializeItemCategories", entities);
            var result = new Dictionary<int, List<string>>();

            // Grab the list from aloha.
            var categories = entities.Categories;

            // Nothing to do if we dont have any.
            if (categories == null)
                return result;

            // Enumerate the categories to get the item ids.
            foreach (var category in categories)
            {
                if (category == null)
                    continue;

                // Filter.
                if (!scopeFilter.Matches(category.Id))
                    continue;

                Logger.Write(LogSeverityLevel.Detail, "Processing category id {0}", category.Id);

                foreach (var item in category.Items)
                {
                    // Add category loyalty to items.
                    GetList(result, item.Id).Add(category.Id.ToString());
                }
            }

            // Now process items for LoyaltyCategoryId.
            // The aloha data does not have any list for our categories so we need to grab the list.
            var items = entities.Items;
            // This second pass appends labels to the same lists, so an item can carry both numeric
            // category ids and configured labels.
            if (!Utils.IsNullOrEmpty(LoyaltyCategoryMapping) && !Utils.IsNullOrEmpty(items))
            {
                // Create an inverse lookup from loyalty's idea to our own.
                int parsedId;
                var itemLookup = new Dictionary<int, List<int>>();
                foreach (var item in items)
                {
                    string itemLoyaltyid = LoyaltyHelpers.ItemLoyalty.GetLoyaltyId(item, itemIdColumn, Logger);
                    // Items whose loyalty id is not an integer cannot be matched by the configured
                    // arrays and are left out of the lookup.
                    if (int.TryParse(itemLoyaltyid, out parsedId))
                        GetList(itemLookup, parsedId).Add((int)item.Id);
                }

                foreach (KeyValuePair<string, string> kv in LoyaltyCategoryMapping)
                {
                    int[] categoryItems = TryDeserializeObject<int[]>(kv.Value);
                    // An unparseable array is logged by TryDeserializeObject and only that label
                    // is skipped.
                    if (categoryItems == null) continue;

                    // Lookup the item list from loyalty and apply the category to our item.
                    foreach (int loyaltyItem in categoryItems)
                    {
                        Logger.Write(LogSeverityLevel.Detail, "Proccessing loyaltyItemId {0}", loyaltyItem);
                        List<int> ourItemList;
                        if (itemLookup.TryGetValue(loyaltyItem, out ourItemList))
                        {
                            foreach (var item in ourItemList)
                                GetList(result, item).Add(kv.Key);
                        }
                    }
                }
            }
            return Logger.WriteFunctionReturning<Dictionary<int, List<string>>>((int)LogSeverityLevel.Debug, "InverseCategories.InitializeItemCategories", result);
        }

        /// <summary>
        /// Returns default(T), which is null for arrays, on any failure. JSON syntax errors are
        /// logged with the offending string; other exceptions are logged generically.
        /// </summary>
        T TryDeserializeObject<T>(string str)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(str);
            }
            catch (JsonReaderException e)
            {
                Logger.Write(LogSeverityLevel.Error, "JsonReaderException in AlohaTransactionGateway.AtgEMN8Loyalty.cfg in string \"{0}\": {1}", str, e.Message);
            }
            catch (Exception e)
            {
                Logger.WriteException("InverseCategories::TryDeserializeObject", e);
            }
            return default(T);
        }

        /// <summary>
        /// Get-or-create on an int key: the long index is cast to int, and a missing key is stored
        /// with a new T. Every lookup therefore leaves an entry behind, and callers receive the
        /// stored instance.
        /// </summary>
        private T GetList<T>(Dictionary<int, T> dict, long index) where T : new()
        {
            Logger.WriteFunctionStart((int)LogSeverityLevel.Debug, "InverseCategories.GetList", dict, index);
            T v;
            if (!dict.TryGetValue((int)index, out v))
            {
                dict[(int)index] = v = new T();
            }
            return Logger.WriteFunctionReturning<T>((int)LogSeverityLevel.Debug, "InverseCategories.GetList", v);
        }

        #region PublicInterface
        /// <summary>
        /// After initialization an unknown id yields a newly stored empty list. Changes made to the
        /// returned list alter the lookup itself.
        /// </summary>
        public List<string> GetItemCategories(long itemId)
        {
            if (itemCategories != null)
                return GetList(itemCategories, itemId);
            return new List<string>();
        }

        /// <summary>
        /// The id is a promo type id after a normal build, but a loyalty product id when the debug
        /// mapping is active.
        /// </summary>
        public List<string> GetComboCategories(long itemId)
        {
            if (comboCategories != null)
                return GetList(comboCategories, itemId);
            return new List<string>();
        }

        #endregion
    }
}
