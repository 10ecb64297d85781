/*
 * Flattens one check entry into a serializable order line. It takes the entry's ID, parent ID and
 * quantity, indents the name by tree depth, and parses the price out of its display text.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using TelmeRix.Consumers.Utils;

namespace TelmeRix.Consumers
{
    /// <summary>
    /// OptIn means only members marked JsonProperty are written, so ID and ParentID never appear in
    /// the JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CODEntry
    {
        public UInt32 ID { get; set; }
        public UInt32 ParentID { get; set; }

        [JsonProperty(Order = 0)]
        public double Quantity { get; set; }

        [JsonProperty(Order = 1)]
        public string Description { get; set; }

        [JsonProperty(Order = 2)]
        public double Price { get; set; }

        [JsonProperty(Order = 3)]
        public bool IsModifier { get; set; }

        private double GetPrice(string strPrice)
        {
            const string numericPatter = @"[^0-9.,+-]";
            string result = Regex.Replace(strPrice, numericPatter, "");
            if (string.IsNullOrEmpty(result))
                return 0.00;
            return Convert.ToDouble(result);
        }

        public CODEntry(DisplayInfo displayInfo, int level)
        {
            ID = displayInfo.Entry.Id.Id;
            // Levels 1 and 2 get no indent, and deeper levels get two spaces per level past 2, so
            // a level-4 entry is prefixed with four spaces.
            Description = (level > 2)
                              ?
                                  new string(' ', (level - 2) * 2) + displayInfo.Entry.Name
                              :
                                  displayInfo.Entry.Name;
            Price = GetPrice(displayInfo.Entry.Price);
            Quantity = displayInfo.Quantity;
            ParentID = displayInfo.Entry.Parent != null ? displayInfo.Entry.Parent.Id.Id : 0;
            IsModifier = (displayInfo.Entry.Parent != null) ? true : false;
        }
    }
}
