/*
 * Serializable menu record with an id, an active flag, a short name, a long name and a SubMenus
 * list that starts null.
 */
using System;
using System.Collections.Generic;

namespace AtgConnect
{
    [Serializable]
    public class Menu
    {
        public int Id { get; set; }
        public bool Active { get; set; }
        public string ShortName { get; set; }
        public string LongName { get; set; }
        public IList<Submenu> SubMenus { get; set; }
    }
}
