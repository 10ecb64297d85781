/*
 * Turns objects into string records by reading their indexed properties. BuildRecordReader creates
 * one typed getter per indexed property, each pairing a compiled property-getter delegate with a
 * to-string formatter from the inherited Accessor. It stores each getter in an array at its
 * property's offset. The returned FieldExtractor delegate wraps GetterRecordReader.ReadRecord,
 * which calls each getter in offset order and collects the strings.
 */
namespace GetterSerialization {
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using ReflectionDelegates;
    using PropertySerialization;
    using PropertyGetting;
    using PropertySetters;
    using ValueParsing;
    using ObjectFormatting;
    using ItemFormatting;
    using MetadataResolution;

    internal class GetterBasedSerializer : PropertyMapperBase {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GetterBasedSerializer(Type targetType, object converters) : base(targetType, converters) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FieldExtractor BuildRecordReader() {
            // The array length is the highest offset plus one. For example, offsets 0 and 3 give
            // length 4, and slots 1 and 2 stay null.
            var getters = new IGetter[GetRecordLength()];
            foreach (PropertyInfo prop in EnumerateIndexedProperties()) {
                var offset = GetIndexAttribute(prop).Offset;
                // If two properties share an offset, the one enumerated later overwrites the
                // earlier.
                getters[offset] = CreateGetter(prop);
            }
            // The reader holds the filled array, and the extractor delegate keeps the reader
            // alive.
            var reader = new GetterRecordReader(getters);
            return new FieldExtractor(reader.ReadRecord);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IGetter CreateGetter(PropertyInfo property) {
            var formatter = Accessor.BuildToStringConverter(property);
            var getterDelegate = DelegateFactory.CreateGetterDelegate(TargetType, property);
            var getterType = GetGetterType(property);

            // The constructor is found by reflection from the (delegate, formatter) argument pair.
            // A delegate of the wrong type fails at the casts inside TypedGetter.
            var getter = Activator.CreateInstance(getterType, getterDelegate, formatter);
            return (IGetter) getter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Type GetGetterType(PropertyInfo property) {
            // The generic definition is closed over the target type and the property's declared
            // type, so the getter delegate and the instance cast match exactly.
            return Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(33554527)).MakeGenericType(TargetType, DelegateFactory.GetPropertyType(property));
        }
        private sealed class GetterRecordReader {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public GetterRecordReader(IGetter[] getters) {
                this.getters = getters;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public string[] ReadRecord(object record) {
                // The result always has one slot per offset. Offsets with no getter yield null
                // entries, not empty strings.
                var fields = new string[getters.Length];
                for (int i = 0; i < getters.Length; i++) {
                    if (getters[i] != null) {
                        fields[i] = getters[i].Get(record);
                    }
                }
                return fields;
            }

            private readonly IGetter[] getters;
        }

        private sealed class TypedGetter<TInstance, TProperty> : IGetter {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public TypedGetter(Delegate getter, Delegate formatter) {
                this.getter = (PropertyGetter<TInstance, TProperty>) getter;
                this.formatter = (ObjectToStringHandler) formatter;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public string Get(object record) {
                // The record must be a TInstance, or this cast throws.
                TInstance instance = (TInstance) record;
                TProperty value = getter(instance);
                return formatter(value);
            }

            private readonly PropertyGetter<TInstance, TProperty> getter;

            private readonly ObjectToStringHandler formatter;
        }

        private interface IGetter {
            string Get(object record);
        }
    }
}
