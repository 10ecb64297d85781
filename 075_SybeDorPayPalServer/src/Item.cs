/*
 * Describes one invoice line with name, description, quantity, unit price and optional tax.
 * Invoice.CalculateTotal uses the same price × quantity plus tax formula that ToString prints.
 */
namespace SybeDorPayPalServer
{
    using System;
    using System.Text;
    using System.Xml.Serialization;

    [Serializable]
    public class Item
    {
        public string name { get; set; }
        public bool ShouldSerializename() { return name != null; }
        public string description { get; set; }
        public bool ShouldSerializedescription() { return description != null; }

        public double quantity { get; set; }
        public bool ShouldSerializequantity() { return quantity == null ? true : true; }

        public double unitPrice { get; set; }
        public string taxName { get; set; }
        /// <summary>
        /// taxName is written only when taxRate is, so a name never appears without a rate.
        /// </summary>
        public bool ShouldSerializetaxName() { return ShouldSerializetaxRate(); }
        public double taxRate { get; set; }

        /// <summary>
        /// Treats rates within 0.00001 of zero as no tax and omits them, which avoids an exact
        /// equality test on a double.
        /// </summary>
        public bool ShouldSerializetaxRate() { return Math.Abs(this.taxRate) > .00001; }

        /// <summary>
        /// Example: "Soup", unitPrice 12.5, quantity 2, taxName "VAT", taxRate 8 gives "Soup 12.5*2
        /// plus tax(VAT, 8) total: 27". The tax is counted in the total even when taxName is empty.
        /// </summary>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            if (this.name != null)
                b.Append(this.name);
            else
                b.Append("(Unnamed)");
            b.Append(" ");
            b.Append(this.unitPrice);
            b.Append("*");
            b.Append(this.quantity);
            if (!string.IsNullOrEmpty(this.taxName))
                b.Append(string.Format(" plus tax({0}, {1})", this.taxName, this.taxRate));
            b.Append(" total: ");
            b.Append((this.unitPrice * this.quantity) + (this.unitPrice * this.quantity * (this.taxRate / 100)));
            return b.ToString();
        }
    }
}
