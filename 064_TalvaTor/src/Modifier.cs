/*
 * Holds one modifier as a modifier-group id and a modifier item id, set once in the constructor
 * and serialized to JSON as "modgroupid" and "modid".
 */
using Newtonsoft.Json;

namespace TalvaTor
{
    public class Modifier
    {
        public Modifier(int modGroupId, int modItemId)
        {
            ModGroupId = modGroupId;
            ModItemId = modItemId;
        }

        [JsonProperty(PropertyName="modgroupid")]
        public int ModGroupId { get; private set; }
        
        [JsonProperty(PropertyName = "modid")]
        public int ModItemId { get; private set; }

    }
}
