using System;
using Fenvivia.Ixtafen.Loyalty.Common.Xml;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Case-insensitive, culture-invariant equality.
        /// </summary>
        public static bool EqualsCI(this string source, string value)
        {
            return string.Equals(source, value, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsNotNullOrEmpty(this string source)
        {
            return !string.IsNullOrEmpty(source);
        }

        /// <summary>
        /// Pads both sides with spaces to the given width, the odd space on the right; a longer
        /// string is returned as it is.
        /// </summary>
        public static string Center(this string source, int width)
        {
            if (source.Length >= width)
                return source;
            int left = (width - source.Length) / 2;
            return source.PadLeft(source.Length + left).PadRight(width);
        }

        /// <summary>
        /// The XML re-indented by XmlHelper.FormatXml.
        /// </summary>
        public static string FormatXml(this string source)
        {
            return XmlHelper.FormatXml(source);
        }
    }
}
