/*
 * Builds the JSON order message for one check and turns it into bytes for the socket. The
 * constructor copies the check ID and, when the message carries them, the subtotal, tax and total.
 * It then walks the entry tree depth first, so each parent is followed by its children in the flat
 * item list. GetBytes serializes the finished object compactly, skipping nulls, writes doubles
 * through DoubleFormatConverter and encodes the text as ASCII.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using TelmeRix.Consumers.Utils;
using TelmeRix.Data;

namespace TelmeRix.Consumers
{
    [JsonObject]
    public class CODOrder
    {
        [JsonProperty(Order = 0)]
        public int ID { get; set; }

        [JsonProperty(Order = 1)]
        public string Type { get; set; }

        [JsonProperty(Order = 2)]
        public CODItemList Items { get; set; }

        [JsonProperty(Order = 3)]
        public double NettTotal { get; set; }

        [JsonProperty(Order = 4)]
        public double GrossTotal { get; set; }

        [JsonProperty(Order = 5)]
        public double TaxTotal { get; set; }

        [JsonProperty(Order = 6)]
        public string OrderID { get; set; }

        [JsonProperty(Order = 7)]
        public string Version
        {
            get
            {
                return "1.0";
            }
        }


        public CODOrder(int id, string type, DisplayBoardMessageDto msgDto, CheckTree tree)
        {
            ID = id;
            Type = type;
            // With no message, as for the claim-control order, OrderID is an empty string.
            OrderID = (msgDto != null) ? msgDto.CheckId.ToString() : String.Empty;
            Items = new CODItemList();

            // Only tax-total messages carry totals; any other message leaves NettTotal, TaxTotal
            // and GrossTotal at 0 in the output.
            if (msgDto != null && msgDto is DisplayBoardTaxTotalMessageDto)
            {
                UpdateOrderTotals((DisplayBoardTaxTotalMessageDto)msgDto);
            }

            if (tree != null && tree.Children != null)
            {
                foreach (var tmpDisplayInfo in tree.Children)
                {
                    // Top-level entries are level 1, and AddChildren starts their children at
                    // level 2, so indentation in CODEntry begins with grandchildren.
                    var codEntry = new CODEntry(tmpDisplayInfo, 1);
                    Items.Add(codEntry);

                    if (tmpDisplayInfo.Children != null && tmpDisplayInfo.Children.Count > 0)
                    {
                        AddChildren(codEntry, tmpDisplayInfo.Children, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Recurses in pre-order: each child is added right after its parent and before its own
        /// children. An item, its modifier and that modifier's sub-modifier therefore land in that
        /// sequence.
        /// </summary>
        private void AddChildren(CODEntry parent, List<DisplayInfo> children, int level)
        {
            level++;
            foreach (var tmpDisplayInfo in children)
            {
                var codEntry = new CODEntry(tmpDisplayInfo, level);
                Items.Add(codEntry);
                AddChildren(codEntry, tmpDisplayInfo.Children, level);
            }
            level--;
        }

        public void UpdateOrderTotals(DisplayBoardTaxTotalMessageDto dto)
        {
            NettTotal = Convert.ToDouble(dto.Subtotal);
            TaxTotal = Convert.ToDouble(dto.Tax);
            GrossTotal = Convert.ToDouble(dto.Total);
        }

        private string GetJsonStream()
        {
            var serializer = new JsonSerializer();
            // Doubles are written as raw text in the invariant culture, with a dot as the decimal
            // separator.
            serializer.Converters.Add(new DoubleFormatConverter());
            serializer.Formatting = Formatting.None;
            // Null members are left out, so a CODItemList that never had an entry added writes no
            // "$Values" key.
            serializer.NullValueHandling = NullValueHandling.Ignore;

            var sb = new StringBuilder();
            var sw = new System.IO.StringWriter(sb);
            serializer.Serialize(sw, this);
            return sb.ToString();
        }

        public byte[] GetBytes()
        {
            // ASCII encoding replaces any character outside 0-127, such as an accented letter in a
            // name, with '?'.
            return Encoding.ASCII.GetBytes(GetJsonStream());
        }
    }

    public class DoubleFormatConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(double) || objectType == typeof(double?);
        }

        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
        {
            // WriteRawValue puts the formatted text into the output unquoted, so 12.5 appears as
            // the JSON number 12.5 and not as a string.
            writer.WriteRawValue(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", value));
        }

        /// <summary>
        /// With CanRead false the serializer never asks this converter to read, so ReadJson is not
        /// reached during deserialization.
        /// </summary>
        public override bool CanRead
        {
            get { return false; }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
