using System;
using System.Collections.Generic;

namespace AtgConnect.AlohaOrder
{
    /// <summary>
    /// An order entered from a third party source: a tab of the given name with its items,
    /// and the comps to apply to them.
    /// </summary>
    [Serializable]
    public class OrderArgs
    {
        public string Name { get; set; }
        /// <summary>The order mode; only "None" is accepted.</summary>
        public string Mode { get; set; }
        public List<Item> Items { get; set; }
        public List<Comp> Comps { get; set; }
    }

    /// <summary>
    /// A menu item to order, with its modifiers. ReferenceId lets a comp name this item.
    /// </summary>
    [Serializable]
    public class Item
    {
        public int MenuItemId { get; set; }
        public int? ReferenceId { get; set; }
        public List<SubItem> SubItems { get; set; }
    }

    /// <summary>
    /// A modifier of an ordered item: the modifier item in its modifier group, with a modifier code.
    /// </summary>
    [Serializable]
    public class SubItem
    {
        public int MenuItemId { get; set; }
        public int? ModGroupId { get; set; }
        public int? ModCodeId { get; set; }
    }

    /// <summary>
    /// A comp to apply to the items whose reference ids its selections name.
    /// </summary>
    [Serializable]
    public class Comp
    {
        public int CompTypeId { get; set; }
        public List<ItemSelection> ItemSelections { get; set; }
    }

    [Serializable]
    public class ItemSelection
    {
        public List<int> ItemReferenceIds { get; set; }
    }
}
