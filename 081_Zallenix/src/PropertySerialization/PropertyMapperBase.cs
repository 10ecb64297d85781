/*
 * Holds the property reflection shared by the getter-based serializer and the setter-based
 * deserializer. The constructor caches the target type's properties and builds a converter
 * Accessor from the supplied converters. Filtering is layered: all properties, then those with an
 * index attribute, then the writable ones among those. The enumerations are lazy, so each pass
 * reads the attributes again.
 */
namespace PropertySerialization {
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using Zallenix.Loyalty.Givex.Messaging.Serialization;
    using MetadataResolution;

    internal abstract class PropertyMapperBase {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PropertyMapperBase(Type targetType, object converters) {
            TargetType = targetType;
            Accessor = new ConvertersForProperties.PropertyConverterBuilder(converters);
            // Type.GetProperties() with no arguments returns public properties only, including
            // static ones. Non-public properties are never mapped.
            properties = TargetType.GetProperties();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool IsWritable(PropertyInfo property) {
            return property.CanWrite;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PropertyIndexAttribute GetIndexAttribute(MemberInfo member) {
            // The attribute type comes from a metadata handle, and inherited attributes are not
            // searched.
            object[] attributes = member.GetCustomAttributes(Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(33554493)), false);
            if (attributes == null || attributes.Length < 1) {
                return null;
            }

            // When several attributes match, only the first is used. If the first is not a
            // PropertyIndexAttribute, the result is null, and the property counts as unindexed.
            return attributes[0] as PropertyIndexAttribute;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected IEnumerable<PropertyInfo> EnumerateIndexedProperties() {
            foreach (PropertyInfo property in EnumerateAllProperties()) {
                var attribute = GetIndexAttribute(property);
                if (attribute == null) {
                    continue;
                }

                yield return property;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected IEnumerable<PropertyInfo> EnumerateWritableProperties() {
            foreach (PropertyInfo property in EnumerateIndexedProperties()) {
                // CanWrite is also true for a property with a non-public setter. The deserializer
                // drops those later, when no public setter method is found.
                if (!IsWritable(property)) {
                    continue;
                }
                yield return property;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected IEnumerable<PropertyInfo> EnumerateAllProperties() {
            return properties;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected int GetRecordLength() {
            // Starting at -1 makes a type with no indexed properties give length 0. For example,
            // offsets 2 and 5 give 6.
            int maxOffset = -1;
            foreach (PropertyInfo property in EnumerateIndexedProperties()) {
                maxOffset = Math.Max(maxOffset, GetIndexAttribute(property).Offset);
            }
            return maxOffset + 1;
        }

        protected readonly Type TargetType;

        protected readonly ConvertersForProperties.PropertyConverterBuilder Accessor;

        private readonly PropertyInfo[] properties;
    }
}
