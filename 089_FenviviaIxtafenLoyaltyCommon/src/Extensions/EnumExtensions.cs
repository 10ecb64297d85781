/*
 * Turns an enum value into display text: the first DescriptionAttribute on its declared member, or
 * the member name when none exists.
 */
using System;
using System.ComponentModel;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    public static class EnumExtensions
    {
        public static string Description(this Enum enumeration)
        {
            string enumString = enumeration.ToString();
            Type type = enumeration.GetType();
            // Inherited attributes are ignored because the inherit flag is false.
            var attribs = (DescriptionAttribute[])type.GetField(enumString).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return (attribs.Length > 0) ? attribs[0].Description : enumString;
        }
    }
}
