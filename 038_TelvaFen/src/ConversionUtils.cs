using System;

namespace TelvaFen
{
	/// <summary>
	/// Convenience method to evaluate the different prices.
	/// </summary>
	public class ConversionUtils
	{
		/// <summary>
		/// Converts a specific amount in dollars to a price in cents.
		/// </summary>
		/// <param name="amount">The amount in dollars.</param>
		public static Int32 AmountToCents(Double amount)
		{
			// Dollars to cents, e.g. 3.455 becomes 345.5. The double is widened before rounding,
			// so a value outside the Int32 range throws.
			decimal dValue = new decimal(amount * Math.Pow(10, 2));
			// Math.Round on decimal rounds halves to even: 345.5 becomes 346 and 344.5 becomes
			// 344.
			decimal valueCents = Math.Round(dValue);
			return decimal.ToInt32(valueCents);
		}
	}
}
