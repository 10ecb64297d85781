/*
 * Picks, for each reflected property, one delegate that turns its value into text and one that
 * turns text back into a value. Both builders look through Nullable<T>, and both give a converter
 * registered in the supplied converters object priority over the built-in cases. Otherwise the
 * choice depends on the value type: strings pass through unchanged, enums are written as numbers,
 * other IConvertible values use the invariant culture, and any remaining object uses ToString.
 * Parsing falls back to ParserFactory, which finds a static TryParse(string, NumberStyles,
 * IFormatProvider, out T) on the type and wraps it in a generic adapter, so callers get a
 * non-generic ValueParser.
 */
namespace ConvertersForProperties {
    
    
    internal class PropertyConverterBuilder
    {
        
        /// <summary>
        /// The converters object is handed unchanged to ConverterResolver on every lookup; it may
        /// be null when the caller passes null.
        /// </summary>
        private readonly object converters;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public PropertyConverterBuilder(object converters)
        {
            this.converters = converters;
        }
        
        /// <summary>
        /// Tests in a fixed order: custom converter, string, enum, other IConvertible, then
        /// anything else. String must be tested before IConvertible because string implements that
        /// interface, and enums implement it too, hence the nested enum test. For an int? property
        /// valueType is int, so a non-null value goes to FormatConvertible.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Delegate BuildToStringConverter(System.Reflection.PropertyInfo property)
        {
            System.Type valueType = UnwrapNullable(ReflectionDelegates.DelegateFactory.GetPropertyType(property));
            if (this.HasCustomConverter(property))
            {
                // GetPropertyConverter tries the declared type before the unwrapped one, in the
                // same order as the two checks in HasCustomConverter.
                return GetPropertyConverter(property).GetToStringConverter();
            }
            if ((valueType == typeof(string)))
            {
                return new ObjectFormatting.ObjectToStringHandler(FormatString);
            }
            if (typeof(System.IConvertible).IsAssignableFrom(valueType))
            {
                if (valueType.IsEnum)
                {
                    return new ObjectFormatting.ObjectToStringHandler(FormatEnum);
                }
                return new ObjectFormatting.ObjectToStringHandler(FormatConvertible);
            }
            return new ObjectFormatting.ObjectToStringHandler(FormatObject);
        }
        
        /// <summary>
        /// Mirrors the formatter choice, but tests for a TryParse overload before the enum case
        /// because enums have no such overload. Types with neither, such as bool, or DateTime whose
        /// TryParse overloads take other parameters, fall through to null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Delegate BuildFromStringConverter(System.Reflection.PropertyInfo property)
        {
            System.Type valueType = UnwrapNullable(ReflectionDelegates.DelegateFactory.GetPropertyType(property));
            if (this.HasCustomConverter(property))
            {
                return GetPropertyConverter(property).GetFromStringConverter();
            }
            if ((valueType == typeof(string)))
            {
                return new ValueParsing.ValueParser(ParseString);
            }
            if (Parsing.ParserFactory.HasTryParse(valueType))
            {
                return Parsing.ParserFactory.CreateStringParser(valueType);
            }
            if (valueType.IsEnum)
            {
                // The parser is built for the underlying integral type, so for an enum backed by
                // int the text "2" yields a boxed int 2, not an enum value.
                return Parsing.ParserFactory.CreateStringParser(System.Enum.GetUnderlyingType(valueType));
            }
            // Null tells the caller that no text-to-value route exists for this property type.
            return null;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsConverterRegistered(System.Type type)
        {
            return ConverterResolution.ConverterResolver.IsConverterFor(this.converters, type);
        }
        
        /// <summary>
        /// A converter registered for int also serves an int? property, because the check is
        /// repeated on the type with Nullable removed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool HasCustomConverter(System.Reflection.PropertyInfo property)
        {
            System.Type propertyType = ReflectionDelegates.DelegateFactory.GetPropertyType(property);
            return (this.IsConverterRegistered(propertyType) || this.IsConverterRegistered(UnwrapNullable(propertyType)));
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Converters.IValueConverter GetConverter(System.Type type)
        {
            return ConverterResolution.ConverterResolver.CreateConverter(this.converters, type);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Converters.IValueConverter GetPropertyConverter(System.Reflection.PropertyInfo property)
        {
            System.Type propertyType = ReflectionDelegates.DelegateFactory.GetPropertyType(property);
            // The ?? reaches the unwrapped type only when nothing is created for the declared
            // type; for a non-nullable type both calls ask for the same type.
            return (this.GetConverter(propertyType) ?? this.GetConverter(UnwrapNullable(propertyType)));
        }
        
        /// <summary>
        /// Returns the T of Nullable&lt;T&gt; and any other type unchanged: int? gives int, string
        /// gives string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.Type UnwrapNullable(System.Type type)
        {
            if (IsNullableType(type))
            {
                return System.Nullable.GetUnderlyingType(type);
            }
            return type;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsNullableType(System.Type type)
        {
            // IsGenericType guards GetGenericTypeDefinition, which throws on non-generic types;
            // List<int> passes the first test but fails the second.
            return (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(System.Nullable<>)));
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static object ParseString(string text)
        {
            return text;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string FormatString(object value)
        {
            // The as cast yields null both for null and for any value that is not a string,
            // instead of throwing.
            return (value as string);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string FormatEnum(object value)
        {
            if ((value == null))
            {
                return null;
            }
            // The value is converted to its underlying integral type, whatever that type is,
            // before it is written out as a number.
            return System.Convert.ChangeType(value, System.Convert.GetTypeCode(value)).ToString();
        }
        
        /// <summary>
        /// IFormattable values are written with the invariant culture, so 1234.5 becomes "1234.5"
        /// whatever the current culture is. IConvertible types that are not IFormattable, such as
        /// bool or char, use plain ToString.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string FormatConvertible(object value)
        {
            if ((value == null))
            {
                return null;
            }
            System.IFormattable formattable = value as System.IFormattable;
            if ((formattable == null))
            {
                return value.ToString();
            }
            return formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Fallback for types that are not IConvertible, so the type's own ToString decides the
        /// text and no culture is passed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string FormatObject(object value)
        {
            if ((value == null))
            {
                return null;
            }
            return value.ToString();
        }
    }
}

namespace Parsing {
    
    
    /// <summary>
    /// Builds string parsers by binding a type's static TryParse overload to a typed delegate
    /// through reflection.
    /// </summary>
    internal static class ParserFactory
    {
        
        /// <summary>
        /// Matches the shape of numeric overloads such as int.TryParse(string, NumberStyles,
        /// IFormatProvider, out int), so Delegate.CreateDelegate can bind a static TryParse to it.
        /// </summary>
        private delegate bool TryParseHandler<T>(System.String s, System.Globalization.NumberStyles style, System.IFormatProvider provider, out T result);
        
        /// <summary>
        /// Non-generic view of TryParseAdapter&lt;T&gt;, letting CreateStringParser call Parse
        /// without knowing T at compile time.
        /// </summary>
        private interface IStringParser
        {
            object Parse(string text);
        }
        
        /// <summary>
        /// Closes TryParseHandler&lt;T&gt; and TryParseAdapter&lt;T&gt; over the runtime type,
        /// creates the adapter with the bound delegate and returns its Parse method.
        /// BuildFromStringConverter reaches this only after HasTryParse succeeded or with an enum's
        /// underlying integral type, which has the overload.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ValueParsing.ValueParser CreateStringParser(System.Type type)
        {
            System.Reflection.MethodInfo tryParseMethod = FindTryParseMethod(type);
            System.Delegate tryParse = System.Delegate.CreateDelegate(typeof(TryParseHandler<>).MakeGenericType(type), tryParseMethod);
            System.Type adapterType = typeof(TryParseAdapter<>).MakeGenericType(type);
            IStringParser parser = ((IStringParser)(System.Activator.CreateInstance(adapterType, tryParse)));
            return new ValueParsing.ValueParser(parser.Parse);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool HasTryParse(System.Type type)
        {
            return (FindTryParseMethod(type) != null);
        }
        
        /// <summary>
        /// GetMethod with these four parameter types matches only a public method named TryParse
        /// whose last parameter is by-ref T, as out parameters are; it returns null when there is
        /// none.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Reflection.MethodInfo FindTryParseMethod(System.Type type)
        {
            System.Type[] parameterTypes = new System.Type[] {
                    typeof(string),
                    typeof(System.Globalization.NumberStyles),
                    typeof(System.IFormatProvider),
                    type.MakeByRefType()};
            return type.GetMethod("TryParse", parameterTypes);
        }
        
        /// <summary>
        /// Holds the typed delegate so Parse can call TryParse without reflection on each call.
        /// </summary>
        private sealed class TryParseAdapter<T> : ParserFactory.IStringParser
        {
            
            private ParserFactory.TryParseHandler<T> tryParse;
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public TryParseAdapter(System.Delegate tryParse)
            {
                this.tryParse = ((ParserFactory.TryParseHandler<T>)(tryParse));
            }
            
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public object Parse(string text)
            {
                T result;
                // NumberStyles.Number allows surrounding white space, a sign, a decimal point and
                // thousands separators, so "1,234.50" parses to decimal 1234.50 under the
                // invariant culture.
                if (this.tryParse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
                // A failed parse returns null instead of throwing; "abc" and "1e3" both end here,
                // since this style does not allow exponents.
                return null;
            }
        }
    }
}
