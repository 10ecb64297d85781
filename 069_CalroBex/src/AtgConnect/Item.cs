/*
 * Carries one item's identifiers, names, prices, tax ids, printing, video and display flags, pizza
 * settings and availability as plain settable properties, and the class is marked Serializable.
 * Modifier data is reached through ItemModifierGroups, where each link pairs an Index with a
 * ModifierGroup. The lookup methods scan those links and groups in list order and return the first
 * match, or null when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace AtgConnect
{
    [Serializable]
    public class Item
    {
        public Item()
        {
            // Starts LastUpdate at DateTime.MinValue, so an item whose time was never set compares
            // earlier than any time that was set.
            LastUpdate = DateTime.MinValue;
        }

        public long Id { get; set; }
        public long OwnerId { get; set; }
        public long UserAssignedNumber { get; set; }
        public string ShortName { get; set; }
        /// <summary>
        /// Each list-backed property starts as an empty List, so callers can Add without a null
        /// check; the setter swaps in the given instance as is, including null.
        /// </summary>
        private IList<string> _chitNames = new List<string>();
        public IList<string> ChitNames { get { return _chitNames; } set { _chitNames = value; } }
        private IList<string> _longNames = new List<string>();
        public IList<string> LongNames { get { return _longNames; } set { _longNames = value; } }
        private IList<uint> _taxesIds = new List<uint>();
        public IList<uint> TaxesId { get { return _taxesIds; } set { _taxesIds = value; } }
        public uint VendorTaxId { get; set; }
        public int Priority { get; set; }
        public uint Routing { get; set; }
        public bool PrintOnCheck { get; set; }
        public bool CombineCheck { get; set; }
        public bool HighlightModifier { get; set; }
        public uint SurchargeId { get; set; }
        public bool ApplySurchargeModifier { get; set; }
        public double Cost { get; set; }
        public bool AskForDescription { get; set; }
        public bool AskPrice { get; set; }
        public bool IsRefill { get; set; }
        public uint VideoRouting { get; set; }
        public int IsKeyValueItem { get; set; }
        public bool Trackfoh { get; set; }
        public uint PriceLevelId { get; set; }
        public double Price { get; set; }
        public long SlaveToItem { get; set; }
        public int DefaultWeight { get; set; }
        private IList<string> _skus = new List<string>();
        public IList<string> Skus { get { return _skus; } set { _skus = value; } }
        public bool ModifyItemPrice { get; set; }
        public uint MultiplierModifier { get; set; }
        public double PercentModifier { get; set; }
        public uint DefaultPriceLevelModifierId { get; set; }
        public double DefaultPriceModifier { get; set; }
        public int AutoMenuPriority { get; set; }
        public bool NeverPrintOnChit { get; set; }
        public int PrintRecipe { get; set; }
        public bool NoGratuity { get; set; }
        public long CompositeTrackItemId { get; set; }
        public bool AutoDisplayRecipe { get; set; }
        public bool PrintIndependently { get; set; }
        public bool PrintIfHeldItem { get; set; }
        public bool DoNotShowOnVideo { get; set; }
        public bool DoNotShowModifierOnVideo { get; set; }
        public bool ShowIndependently { get; set; }
        public bool GiftCertificate { get; set; }
        public bool Highlight { get; set; }
        public long DelayTimeInSeconds { get; set; }
        public uint Label { get; set; }
        public double Guests { get; set; }
        public long SiteAccessFlags { get; set; }
        private IList<uint> _flexTaxesIds = new List<uint>();
        public IList<uint> FlexTaxesIds { get { return _flexTaxesIds; } set { _flexTaxesIds = value; } }
        public bool CashCard { get; set; }
        public uint ConceptId { get; set; }
        public uint Multiplier { get; set; }
        public bool IsRevenueItem { get; set; }
        public bool ConsolidateFirstModifier { get; set; }
        public int ChitJustification { get; set; }
        public bool ChitBold { get; set; }
        public bool DoNotShowSumCell { get; set; }
        public bool ShowTrackSum { get; set; }
        public bool GiftCard { get; set; }
        public bool GiftCardActivate { get; set; }
        public bool GiftCardAddValue { get; set; }
        public bool TokenOverride { get; set; }
        public uint TokenQuantity { get; set; }
        public double GuestCountWeight { get; set; }
        public bool DoNotShowSumCellIfModifier { get; set; }
        public bool UserDefinedBackgroundColor { get; set; }
        public int BackgroundRed { get; set; }
        public int BackgroundGreen { get; set; }
        public int BackgroundBlue { get; set; }
        public bool UserDefinedTextColor { get; set; }
        public int TextRed { get; set; }
        public int TextGreen { get; set; }
        public int TextBlue { get; set; }
        public bool DisplayCustomBitmap { get; set; }
        public string BitmapFileName { get; set; }
        public bool HideText { get; set; }
        public uint ContextPanelId { get; set; }
        public bool DisplayModifierPanel { get; set; }
        public bool Pizza { get; set; }
        public bool Topping { get; set; }
        public uint InitialToppings { get; set; }
        public uint PizzaSizeId { get; set; }
        public bool MustBeWhole { get; set; }
        public bool Fraction { get; set; }
        public int FractionType { get; set; }
        public uint FractionalPriceOverride { get; set; }
        public int NumberAvailable { get; set; }
        public bool IsAvailable { get; set; }
        public DateTime LastUpdate { get; set; }
        /// <summary>
        /// QuantityPrice, ItemModifierGroups and IncludedModifiers have no initializer, so they
        /// stay null until assigned.
        /// </summary>
        public QuantityPricedItem QuantityPrice { get; set; }
        public IList<ItemModifierGroup> ItemModifierGroups { get; set; }

        /// <summary>
        /// Walks ItemModifierGroups in order and returns the ModGroup of the first link whose Index
        /// equals the argument; for links with Index 0 and 2, index 2 gives the second link's group
        /// and index 1 gives null. ItemModifierGroups must be assigned before this is called,
        /// because it is read without a null check.
        /// </summary>
        public ModifierGroup FindItemModifierGroupIndex(int index)
        {
            foreach (ItemModifierGroup itemModifierGroup in ItemModifierGroups)
            {
                if (itemModifierGroup.Index == index)
                    return itemModifierGroup.ModGroup;
            }
            return null;
        }

        public IList<IncludedModifier> IncludedModifiers { get; set; }

        /// <summary>
        /// Builds a new list on every get from each link's ModGroup in link order, so it is empty
        /// while ItemModifierGroups is null, and adding to or removing from the result never
        /// changes the item.
        /// </summary>
        public IList<ModifierGroup> ModifierGroups
        {
            get
            {
                IList<ModifierGroup> list = new List<ModifierGroup>();
                if (ItemModifierGroups != null)
                {
                    foreach (ItemModifierGroup ig in ItemModifierGroups)
                    {
                        list.Add(ig.ModGroup);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// This list is separate from the groups reached through ItemModifierGroups, and the
        /// lookups below do not search it.
        /// </summary>
        private List<ModifierItem> _modifiers = new List<ModifierItem>();
        public List<ModifierItem> Modifiers
        {
            get { return _modifiers; }
            set { _modifiers = value; }
        }

        /// <summary>
        /// Searches the groups in ModifierGroups order, then each group's ModifierItems in order,
        /// and returns the first entry whose ItemId equals modId; if the same id appears in two
        /// groups, the earlier group wins.
        /// </summary>
        public ModifierItem FindModifierItem(int modId)
        {
            foreach (ModifierGroup modifierGroup in ModifierGroups)
            {
                foreach (ModifierItem modifierItem in modifierGroup.ModifierItems)
                {
                    if (modifierItem.ItemId == modId)
                        return modifierItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same scan order as FindModifierItem but returns the group holding the first
        /// match, so calling both with one id gives an entry and the group it came from.
        /// </summary>
        public ModifierGroup FindModifierGroup(int modId)
        {
            foreach (ModifierGroup modifierGroup in ModifierGroups)
            {
                foreach (ModifierItem modifierItem in modifierGroup.ModifierItems)
                {
                    if (modifierItem.ItemId == modId)
                        return modifierGroup;
                }
            }
            return null;
        }

        public override string ToString()
        {
            // Shows the first long name, or the text Empty when LongNames has no entries; for
            // example, Id 12 with no names gives "Item Id: 12, LongName: Empty".
            return string.Format("Item Id: {0}, LongName: {1}", Id, LongNames.Count > 0 ? LongNames[0] : "Empty");
        }
    }
}
