/*
 * Builds records from string arrays by setting indexed, writable properties. BuildRecordFactory
 * makes one typed setter per property that has both a from-string parser from the Accessor and a
 * public setter delegate. Each setter is tagged with its field offset. The returned ArrayParser
 * wraps SetterRecordFactory.CreateRecord, which creates a fresh instance and feeds each setter its
 * field.
 */
namespace SetterDeserialization {
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using ReflectionDelegates;
    using PropertySerialization;
    using PropertyGetting;
    using PropertySetters;
    using ValueParsing;
    using ObjectFormatting;
    using ArrayParsing;
    using MetadataResolution;

    internal class SetterBasedDeserializer : PropertyMapperBase {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SetterBasedDeserializer(Type targetType, object converters) : base(targetType, converters) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ArrayParser BuildRecordFactory() {
            var setters = new List<ISetter>();

            foreach (PropertyInfo prop in EnumerateWritableProperties()) {
                var setter = CreateSetter(prop);
                // A property with no parser or no public setter is skipped silently and keeps its
                // default in every record.
                if (setter == null) {
                    continue;
                }
				// The index is assigned after construction, which is why ISetter exposes a
				// settable Index.
				setter.Index = GetIndexAttribute(prop).Offset;
                setters.Add(setter);
            }
            var factory = new SetterRecordFactory(setters, TargetType);
            return new ArrayParser(factory.CreateRecord);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ISetter CreateSetter(PropertyInfo property) {
            var parser = Accessor.BuildFromStringConverter(property);
            var setterDelegate = DelegateFactory.CreateSetterDelegate(TargetType, property);

            // Both parts are required. A setter without a parser, or the reverse, cannot turn a
            // field into a property value.
            if (parser == null || setterDelegate == null) {
                return null;
            }

            object setter = Activator.CreateInstance(GetSetterType(property), setterDelegate, parser);
            return (ISetter) setter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Type GetSetterType(PropertyInfo property) {
            // The definition is closed over the target type and the property type, to match the
            // delegate built by DelegateFactory.
            return Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(33554519)).MakeGenericType(TargetType, DelegateFactory.GetPropertyType(property));
        }
        private sealed class SetterRecordFactory {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SetterRecordFactory(IList<ISetter> setters, Type recordType) {
                this.setters = setters;
                this.recordType = recordType;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public object CreateRecord(string[] fields) {
                // The record type needs a public parameterless constructor, or this call throws.
                var record = Activator.CreateInstance(recordType);

                foreach (ISetter setter in setters) {
                    // Short rows are tolerated. For example, with 3 fields, a setter at index 4 is
                    // skipped and its property keeps its default value.
                    if (setter.Index < fields.Length) {
                        setter.Set(record, fields[setter.Index]);
                    }
                }

                return record;
            }
            private readonly IList<ISetter> setters;

            private readonly Type recordType;
        }

        private sealed class TypedSetter<TInstance, TProperty> : ISetter {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public TypedSetter(Delegate setter, Delegate parser) {
                this.setter = (PropertySetter<TInstance, TProperty>) setter;
                this.parser = (ValueParser) parser;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Set(object record, string value) {
                PropertySetter<TInstance, TProperty> propertySetter = setter;
                TInstance instance = (TInstance) record;
                // The parser returns an object, so its result is unboxed or cast to TProperty
                // below.
                object parsedValue = parser(value);

                if (parsedValue == null) {
                    // A null for a value type would throw when unboxed. Swapping in
                    // default(TProperty) turns it into a zero value, such as 0 for int, while
                    // reference types stay null.
                    parsedValue = default(TProperty);
                }

                // A parser result of some other type throws InvalidCastException here.
                propertySetter(instance, (TProperty) parsedValue);
            }

            public int Index {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get {
                    return index;
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                set {
                    index = value;
                }
            }

            private readonly PropertySetter<TInstance, TProperty> setter;

            private readonly ValueParser parser;

            private int index;
        }

        private interface ISetter {
            void Set(object record, string value);

            int Index { get; set; }
        }
    }
}
