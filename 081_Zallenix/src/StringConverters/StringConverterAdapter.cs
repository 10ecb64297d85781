/*
 * Exposes a typed IStringConverter<T> through the untyped IValueConverter interface. It does this
 * by wrapping the converter's two methods in the formatting and parsing delegate types that the
 * serializers expect. Each call returns a new delegate bound to the same stored converter.
 */
namespace StringConverters {
    using System;
    using System.Runtime.CompilerServices;
    using StringConversion;

    internal sealed class StringConverterAdapter<T> : Converters.IValueConverter {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringConverterAdapter(IStringConverter<T> customConverter) {
            converter = customConverter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Delegate GetToStringConverter() {
            return new ObjectFormatting.ObjectToStringHandler(converter.ConvertToString);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Delegate GetFromStringConverter() {
            return new ValueParsing.ValueParser(converter.ConvertFromString);
        }

        private readonly IStringConverter<T> converter;
    }
}
