/*
 * Builds strongly typed delegates that call a property's public accessors directly, avoiding
 * PropertyInfo.GetValue and SetValue on each call. The delegate types come from two generic
 * definitions resolved through MetadataHandles. Each is closed over the instance type and the
 * property type, and these must match the casts in TypedGetter and TypedSetter.
 */
namespace ReflectionDelegates {
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
	using Converters;
    using MetadataResolution;

    internal static class DelegateFactory {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Type GetPropertyType(PropertyInfo property) {
            return property.PropertyType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Delegate CreateSetterDelegate(Type instanceType, PropertyInfo property) {
            var delegateType = GetSetterDelegateType(instanceType, GetPropertyType(property));
            // GetSetMethod() returns only a public setter. A read-only property, or one with a
            // non-public setter, yields null, and the deserializer skips that property.
            var setMethod = property.GetSetMethod();
            if (setMethod == null) {
                return null;
            }
            // A null first argument with an instance method gives an open-instance delegate, so
            // the target object is passed as the delegate's first parameter on each call.
            return Delegate.CreateDelegate(delegateType, null, setMethod);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Delegate CreateGetterDelegate(Type instanceType, PropertyInfo property) {
            var delegateType = GetGetterDelegateType(instanceType, GetPropertyType(property));
            return Delegate.CreateDelegate(delegateType, null, property.GetGetMethod());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Type GetSetterDelegateType(Type instanceType, Type propertyType) {
            return Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(33554521)).MakeGenericType(instanceType, propertyType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Type GetGetterDelegateType(Type instanceType, Type propertyType) {
            return Type.GetTypeFromHandle(MetadataHandles.GetTypeHandle(33554520)).MakeGenericType(instanceType, propertyType);
        }
    }
}
