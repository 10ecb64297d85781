using System;

namespace Fenvivia.Ixtafen.Loyalty.Common
{
	public static class DateLib
	{
		/// <summary>
		/// Converts the string to a nullable DateTime
		/// </summary>
		/// <param name="value">The string to attempt to convert</param>
		/// <returns>A nullable DateTime</returns>
		public static DateTime? SafeDate(string value)
		{
			DateTime outValue;
			// TryParse uses the current culture, so the same string can parse differently between
			// machines; null or unparseable input gives null.
			if (DateTime.TryParse(value, out outValue))
			{
				return outValue;
			}
			return null;
		}

		/// <summary>
		/// Converts the string to a DateTime or returns the default value if the string is not properly formatted.
		/// </summary>
		/// <param name="value">The date value to convert</param>
		/// <param name="defaultValue">The default value to return</param>
		/// <returns>The converted value or the default value.</returns>
		public static DateTime SafeDate(string value, DateTime defaultValue)
		{
			DateTime? returnDate = SafeDate(value);
			if (returnDate.HasValue)
			{
				return returnDate.Value;
			}
			return defaultValue;
		}
	}
}
