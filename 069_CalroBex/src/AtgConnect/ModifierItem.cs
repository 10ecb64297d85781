/*
 * Holds one modifier choice: its item id, price and effective price kept as strings, weight, price
 * level, group id and position, and a nested Modifiers list for modifiers placed beneath it.
 */
using System;
using System.Collections.Generic;

namespace AtgConnect
{
    [Serializable]
    public class ModifierItem
    {
        /// <summary>
        /// Sets OpenModName to empty text rather than null and ModCode to zero; the other strings,
        /// such as Price and EffectivePrice, stay null until set.
        /// </summary>
        public ModifierItem()
        {
            OpenModName = string.Empty;
            ModCode = 0;
        }

        public int ItemId { get; set; }
        public string Price { get; set; }
        public int Weight { get; set; }
        public int PriceLevel { get; set; }
        public int PriceMethod { get; set; }
        public int NoSub { get; set; }
        public int ModCode { get; set; }
        public string OpenModName { get; set; }
        public int ModGroupId { get; set; }
        public bool IsExceptionMod { get; set; }
        public int Index { get; set; }
        public bool FirstAvailableButtonPosition { get; set; }
        public string EffectivePrice { get; set; }

        private List<ModifierItem> _modifiers = new List<ModifierItem>();
        public List<ModifierItem> Modifiers
        {
            get { return _modifiers; }
            set { _modifiers = value; }
        }
    }
}
