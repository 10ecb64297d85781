/*
 * Turns loosely typed values, such as database fields, into typed ones. Null and DBNull give
 * default(T), a value already of type T is returned as it is, and anything else goes through
 * Enum.ToObject or Convert.ChangeType.
 */
using System;

namespace Fenvivia.Ixtafen.Loyalty.Common
{
    /// <summary>
    /// Value conversions used by the ADO and list helpers. Null and DBNull become default(T).
    /// </summary>
    public static class Converters
    {
        public static T ObjectToAny<T>(object value)
        {
            if (value == null || value == DBNull.Value)
                return default(T);
            if (value is T)
                return (T)value;

            // A nullable target converts through its underlying type. For example, int? from a
            // long 5 becomes int 5 by ChangeType and is then cast to int?.
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
                return (T)Enum.ToObject(target, value);
            return (T)Convert.ChangeType(value, target);
        }

        public static int ObjectToInt(object value)
        {
            return ObjectToAny<int>(value);
        }

        public static string ObjectToString(object value)
        {
            return ObjectToAny<string>(value);
        }

        public static string IntToString(int value)
        {
            return value.ToString();
        }

        public static string AnyToString<T>(T value)
        {
            return value == null ? "" : value.ToString();
        }
    }
}
