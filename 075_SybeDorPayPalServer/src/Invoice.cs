/*
 * Carries the invoice data sent for creation or update: merchant details, line items, currency,
 * optional gratuity and dates. Members whose ShouldSerialize method returns false are kept in
 * memory but not written out. CalculateTotal derives the total from the items and does not read
 * the stored total.
 */
namespace SybeDorPayPalServer
{
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class Invoice
    {
        public string invoiceID { get; set; }
        public bool ShouldSerializeinvoiceId() { return false; }

        /// <summary>
        /// Returns false unconditionally, so payerEmail is never serialized. number,
        /// discountAmount, total and createdDate follow the same rule.
        /// </summary>
        public string payerEmail { get; set; }
        public bool ShouldSerializepayerEmail() { return false; }

        public string number { get; set; }
        public bool ShouldSerializenumber() { return false; }

        public string merchantEmail { get; set; }
        public MerchantInfo merchantInfo { get; set; }
        public Item[] items { get; set; }
        public string currencyCode { get; set; }

        public double discountAmount { get; set; }
        public bool ShouldSerializediscountAmount() { return false; }

        public double total { get; set; }
        public bool ShouldSerializetotal() { return false; }

        /// <summary>
        /// Null means no gratuity: the element is omitted and CalculateTotal adds nothing.
        /// </summary>
        public double? gratuityAmount { get; set; }
        public bool ShouldSerializegratuityAmount() { return gratuityAmount != null; }

        public DateTime? invoiceDate { get; set; }
        public bool ShouldSerializeinvoiceDate() { return invoiceDate != null; }
        public string dueDate { get; set; }
        public bool ShouldSerializedueDate() { return dueDate != null; }
        public string paymentTerms { get; set; }

        public DateTime? createdDate { get; set; }
        public bool ShouldSerializecreatedDate() { return false; }

        /// <summary>
        /// items must not be null or the foreach throws, and an empty array yields just the
        /// gratuity. Example: one item at 10 × 2 with 8% tax gives 21.6, and gratuity 3 brings it
        /// to 24.6.
        /// </summary>
        public double CalculateTotal()
        {
            double total = 0;
            foreach (Item i in this.items)
                total += (i.unitPrice * i.quantity) * (1 + (i.taxRate / 100));
            if (this.gratuityAmount == null)
                return total;
            else return total + (double)this.gratuityAmount;
        }

        /// <summary>
        /// Recomputes the total on each call. The currency format follows the current culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: Total {1:C}", invoiceID, this.CalculateTotal());
        }
    }
}
