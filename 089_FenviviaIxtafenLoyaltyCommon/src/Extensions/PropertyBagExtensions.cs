using System;
using System.Text;
using Fenvivia.Ixtafen.Loyalty.Common.PropBag;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    /// <summary>
    /// Conversions between business objects and property bags through PropertyBagSerializer.
    /// </summary>
    public static class PropertyBagExtensions
    {
        public static PropertyBag ToPropertyBag(this object source)
        {
            return new PropertyBagSerializer().ConvertToPropertyBag(source);
        }

        public static T ToObject<T>(this PropertyBagImpl bag) where T : class, new()
        {
            return new PropertyBagSerializer().ConvertToObject<T>(bag);
        }

        public static bool ContainsEntry(this PropertyBagImpl bag, string name)
        {
            return bag.getPropertyKeyIterator().Contains(name);
        }

        /// <summary>
        /// A text longer than one wire string (PropertyBagStream.MAX_STRING characters) comes as
        /// an array of string parts; this joins them. A plain string is returned as it is, and a
        /// missing or null entry gives "".
        /// </summary>
        public static string ExtractLongString(this PropertyBagImpl bag, string name)
        {
            if (!bag.ContainsEntry(name))
                return "";
            object value = bag.getProperty(name);
            if (value is object[])
            {
                var text = new StringBuilder();
                foreach (object part in (object[])value)
                    text.Append(part);
                return text.ToString();
            }
            return value == null ? "" : value.ToString();
        }
    }
}
