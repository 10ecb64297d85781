/*
 * Models one ordered item as JSON with an id, its modifiers, the order mode written as the enum
 * name, and a readable name. It also offers a split of that name around the first "HOT", built on
 * first access and kept out of the JSON. The split always has three parts.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Linq;

namespace TalvaTor
{
    public class ItemOrder
    {
        /// <summary>
        /// Null until ReadableNameSplit first asks for it, then holds the three-part result for
        /// later reads.
        /// </summary>
        private string[] _readableNameSplit = null;

        public ItemOrder(int itemId, IList<Modifier> modifiers, OrderMode orderMode, string readableName)
        {
            ItemId = itemId;
            Modifiers = modifiers;
            Mode = orderMode;
            ReadableName = readableName;
        }

        
        [JsonProperty(PropertyName = "id")]
        public int ItemId { get; private set; }

        
        [JsonProperty(PropertyName = "modifiers")]
        public IList<Modifier> Modifiers { get; private set; }

        
        [JsonProperty(PropertyName = "readable_name")]
        public string ReadableName { get; private set; }

        [JsonIgnore]
        public string[] ReadableNameSplit
        {
            get
            {
                if (_readableNameSplit == null)
                {
                    _readableNameSplit = BuildReadableNameSplit();
                }
                return _readableNameSplit;
            }
        }

        private string[] BuildReadableNameSplit()
        {
            string tempActualName = ReadableName;
            // The search runs on an upper-cased copy, so it ignores case, while the substrings
            // come from the original. For "Large hot chocolate" the index is 6, giving "Large ",
            // "hot" and " chocolate". Only the first match is used, and ReadableName must be
            // non-null here.
            int tempIndex = tempActualName.ToUpper().IndexOf("HOT");

            List<string> chunks = new List<string>();

            if (tempIndex != -1)
            {
                // split on hot
                chunks.Add(tempActualName.Substring(0, tempIndex)); // everything before hot
                chunks.Add(tempActualName.Substring(tempIndex, "HOT".Length)); // hot
                chunks.Add(tempActualName.Substring(tempIndex + "HOT".Length)); // everything after hot
            }
            else
            {
                // don't split
                chunks.Add(tempActualName);
                // Pads the result to three parts, so callers can index 0 to 2 whether or not "HOT"
                // was found.
                chunks.Add(string.Empty);
                chunks.Add(string.Empty);
            }
            return chunks.ToArray();
        }

        
        [JsonProperty(PropertyName = "order_mode")]
        [JsonConverter(typeof(StringEnumConverter))]
        public OrderMode Mode { get; private set; }
    }
}
