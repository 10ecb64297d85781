/*
 * Turns a string into a value type through the TypeDescriptor converter for that type. It falls
 * back to a supplied default when the string is null, empty or whitespace, or when the conversion
 * throws. GetValueOrDefault returns T, and GetNullableValueOrDefault wraps the same result in
 * Nullable<T>.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace BraviRel
{
    public static class NullableTypeHelper
    {
        /// <summary>
        /// Never returns null: every path wraps either the converted value or defaultVal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Nullable<T> GetNullableValueOrDefault<T>(string valueAsString, T defaultVal) where T : struct
        {
            if (string.IsNullOrEmpty(valueAsString))
            {
                return new Nullable<T>(defaultVal);
            }

            Nullable<T> retValue = new Nullable<T>(defaultVal);
            try
            {
                // A whitespace-only string skips conversion and returns defaultVal here.
                if (!string.IsNullOrEmpty(valueAsString) && valueAsString.Trim().Length > 0)
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
                    retValue = new Nullable<T>((T)converter.ConvertFrom(valueAsString));
                }
            }
            catch (Exception)
            {
                // Any conversion error is swallowed here, including a type whose converter cannot
                // convert from a string.
                retValue = new Nullable<T>(defaultVal);
            }

            return retValue;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T GetValueOrDefault<T>(string valueAsString, T defaultVal) where T : struct
        {
            if (string.IsNullOrEmpty(valueAsString))
            {
                return defaultVal;
            }
            T retValue = defaultVal;
            try
            {
                // Here a whitespace-only string skips conversion and returns defaultVal.
                if (!string.IsNullOrEmpty(valueAsString) && valueAsString.Trim().Length > 0)
                {
                    // Example for Int32: "42" converts to 42, while "abc" makes ConvertFrom throw
                    // and the catch returns defaultVal.
                    TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
                    retValue = (T)converter.ConvertFrom(valueAsString);
                }
            }
            catch (Exception)
            {
                retValue = defaultVal;
            }

            return retValue;
        }
    }
}
