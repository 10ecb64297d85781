/*
 * Describes a tab's gratuity as either a percentage of the subtotal or a fixed amount, chosen by
 * matching the type string against GratuityEnum names.
 */
namespace SybeDorPayPalServer
{
    using System;

    [Serializable]
    public class Gratuity
    {
        public string type { get; set; }
        public double percentage { get; set; }
        public double amount { get; set; }
        public string currencyCode { get; set; }

        /// <summary>
        /// Only type "Percentage" scales the subtotal, e.g. 80 at 15 gives 12. Any other type, null
        /// included, returns amount unchanged.
        /// </summary>
        public double CalculateGratuity(double subtotal)
        {
            if (this.type == GratuityEnum.Percentage.ToString())
            {
                return subtotal * this.percentage / 100;
            }
            else
            {
                return this.amount;
            }
        }

        /// <summary>
        /// Only type "Amount" prints the culture-formatted currency value. Anything else prints the
        /// percentage.
        /// </summary>
        public override string ToString()
        {
            if (type == GratuityEnum.Amount.ToString())
            {
                return string.Format("Amount: {0:C}", this.amount);
            }
            else
            {
                return string.Format("Percentage: {0}%", this.percentage);
            }
        }
    }
}
