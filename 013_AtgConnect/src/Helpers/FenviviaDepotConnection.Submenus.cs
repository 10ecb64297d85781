/*
 * Adds to SubmenuLoader the reading of submenus and their item slots. GetSubmenu by id reads one
 * row from the data store and builds it through the row-based overload. Convert builds the same
 * shape from a DTO using the loader's own item and exception dictionaries. Both link to Item and
 * ModifierGroup objects that are already loaded, never creating them. The local FindById treats an
 * id of zero or below as no match, which is how empty slots and absent exception groups drop out.
 */
using System;
using System.Collections.Generic;
using AlohaFOHLib;

namespace AtgConnect.Helpers
{
    internal partial class FenviviaDepotConnection
    {
        internal partial class SubmenuLoader
        {
            /// <summary>
            /// The slot loop runs while index &lt; this value, so the highest slot read is one
            /// below it.
            /// </summary>
            private const int MAX_ITEMS_PER_SUBMENU = 99;

            /// <summary>
            /// Reads one submenu from the POS by id; null when the POS has no submenu with that id.
            /// </summary>
            public static Submenu GetSubmenu(int id, IDictionary<int, Item> items, IDictionary<int, ModifierGroup> exceptionMods)
            {
                // Only the first row of the enumeration is used; an empty enumeration falls
                // through to the null return.
                FenviviaEnum found = AlohaConnectFactory.GetFenviviaDepot().FindObjectFromId(ENUM_SUBMENU_KEYS, id);
                foreach (FenviviaObject s in found)
                {
                    // The static method has no loader instance, so a fresh ValueLoader named
                    // "Submenus" supplies the field readers.
                    return GetSubmenu(s, items, exceptionMods, new ValueLoader("Submenus"));
                }
                return null;
            }

            /// <summary>
            /// Builds one submenu from a data-store row. The item slots are ITEM01 through ITEM98;
            /// an empty slot (zero) or an item that is not loaded is skipped, and Index keeps the
            /// slot number.
            /// </summary>
            private static Submenu GetSubmenu(FenviviaObject s, IDictionary<int, Item> items,
                IDictionary<int, ModifierGroup> exceptionMods, IValueLoader loader)
            {
                Submenu submenu = new Submenu();
                submenu.Id = loader.GetLongVal(s, "ID");
                submenu.Name = loader.GetStringVal(s, "SHORTNAME");
                submenu.LongName = loader.GetStringVal(s, "LONGNAME");
                submenu.PanelId = loader.GetLongVal(s, "PANEL");
                submenu.Exceptions = FindById(loader.GetLongVal(s, "EXCEPTIONS"), exceptionMods);
                for (int index = 1; index < MAX_ITEMS_PER_SUBMENU; index++)
                {
                    // The two-digit format builds the field name, for example index 7 reads
                    // "ITEM07". The item must already be in the dictionary to be kept.
                    Item item = FindById(loader.GetLongVal(s, String.Format("ITEM{0:00}", index)), items);
                    if (item != null)
                    {
                        submenu.SubmenuItems.Add(new SubmenuItem { Index = index, Item = item });
                    }
                }
                return submenu;
            }

            protected override Submenu Convert(Aloha.SubMenuDto submenuDto)
            {
                Submenu submenu = new Submenu();
                submenu.Id = (int)submenuDto.Id;
                submenu.Name = submenuDto.ShortName;
                submenu.LongName = submenuDto.LongName;
                submenu.PanelId = (int)submenuDto.PanelId;
                // Unlike the static path, this reads the loader's own _items and _exceptionMods.
                // Index comes from the DTO, not from a slot count.
                submenu.Exceptions = FindById((int)submenuDto.ExceptionModifierGroupId, _exceptionMods);
                foreach (Aloha.SubMenuItemDto itemDto in submenuDto.SubMenuItems)
                {
                    Item item = FindById((int)itemDto.ItemId, _items);
                    if (item != null)
                    {
                        submenu.SubmenuItems.Add(new SubmenuItem { Index = (int)itemDto.Index, Item = item });
                    }
                }
                return submenu;
            }

            /// <summary>
            /// The id &gt; 0 test is what separates this from HelperFunctions.FindById: a zero slot
            /// value never matches, even if an entity with id 0 is loaded.
            /// </summary>
            private static T FindById<T>(int id, IDictionary<int, T> list) where T : class
            {
                T found;
                if (id > 0 && list != null && list.TryGetValue(id, out found))
                {
                    return found;
                }
                return null;
            }
        }
    }
}
