/*
 * Describes the JSON reply read back after each order is sent: an acknowledgement type written by
 * its enum name, plus detail and version text.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelmeRix.Consumers
{
    [JsonObject]
    public class CODAcknowledgement
    {
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(Order = 0)]
        public AcknowledgementType Type { get; set; }

        [JsonProperty(Order = 1)]
        public string Detail { get; set; }

        [JsonProperty(Order = 2)]
        public string Version { get; set; }
    }
}
