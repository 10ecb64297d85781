/*
 * Keeps the menu items in a single static instance, which the menu configurators fill.
 */
using System.Collections;
using Melbevia.Platform.Configuration;

namespace Melbevia.Platform.WpfShell
{
    public class MenuManager : IConfigurable, IMenuManager
    {
        private SortedList m_MenuItems = new SortedList();

        public static MenuManager Instance = new MenuManager();

        private MenuManager()
        {
        }

        public SortedList MenuItems
        {
            get
            {
                return m_MenuItems;
            }

            set
            {
                // Null leaves the current list in place; otherwise a shallow copy is kept, so the
                // item definitions themselves stay shared with the caller.
                if (value != null)
                {
                    m_MenuItems = (SortedList)value.Clone();
                }
            }
        }
    }
}
