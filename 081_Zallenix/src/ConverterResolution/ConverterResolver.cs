/*
 * Decides whether an arbitrary converter object fits a value type, and wraps it as an
 * IValueConverter when it does. Both checks build a closed generic type at run time from a generic
 * definition resolved through MetadataHandles, closed over the value type.
 */
namespace ConverterResolution {
    using System;
    using System.Runtime.CompilerServices;
	using Converters;
    using MetadataResolution;

    internal static class ConverterResolver {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsConverterFor(object converter, Type valueType) {
            // A null converter never matches, so CreateConverter returns null for it too.
            if (converter != null) {
                // The match test is whether the converter's runtime type can be assigned to this
                // closed type.
                var converterType = Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(33554496)).MakeGenericType(valueType);
                return converterType.IsAssignableFrom(converter.GetType());
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Converters.IValueConverter CreateConverter(object converter, Type valueType) {
            if (IsConverterFor(converter, valueType)) {
                // The adapter's constructor receives the converter itself, so it must accept that
                // converter's type.
                var adapterType = Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(33554513)).MakeGenericType(valueType);
                return (IValueConverter) Activator.CreateInstance(adapterType, converter);
            }
            return null;
        }
    }
}
