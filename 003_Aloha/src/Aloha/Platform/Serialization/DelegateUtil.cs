/*
 * Turns a property name into a setter that takes its target and value as plain objects. The
 * property's setter is bound once to a strongly typed open-instance delegate, then wrapped through
 * a generic helper closed over the same types, so each later call only casts its arguments before
 * invoking the typed delegate.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Aloha.Platform.Serialization
{
    internal static class DelegateUtil
    {
        public static GenericSetterDelegate CreateSetterDelegate(Type type, String propertyName)
        {
            PropertyInfo p = type.GetProperty(propertyName);
            MethodInfo m = p.GetSetMethod(true);

            return CreateSetterDelegate(m);
        }

        private static GenericSetterDelegate CreateSetterDelegate(MethodInfo method)
        {
            ParameterInfo[] parameters = method.GetParameters();

            return CreateSetterDelegate(method, parameters, typeof(Action<,>), typeof(GC<,>));
        }

        private delegate void Action<T1, T2>(T1 arg1, T2 arg2);


        private static class GC<TIn1, TOut>
        {
            [System.Reflection.Obfuscation(Exclude = true)]
            public static GenericSetterDelegate CreateLateBoundMethod(Object delLoose)
            {
                Action<TIn1, TOut> delTyit = (Action<TIn1, TOut>)delLoose;

                return delegate(object target, object args)
                {
                    // Casts throw InvalidCastException when the target or value does not match the
                    // closed types.
                    delTyit((TIn1)target, (TOut)args); return;
                };
            }
        }

        private static GenericSetterDelegate CreateSetterDelegate(MethodInfo method, ParameterInfo[] parameters, Type typeOfDelegate, Type typeOfGC)
        {
            Type[] effectiveParms = new Type[parameters.Length + 1];

            for (int i = 0; i < parameters.Length; i++)
            {
                effectiveParms[i + 1] = parameters[i].ParameterType;
            }

            // Slot zero holds the target type, e.g. a setter on Point taking int gives {Point,
            // int} and so Action<Point, int>.
            effectiveParms[0] = method.DeclaringType;

            Type del = typeOfDelegate.MakeGenericType(effectiveParms);

            // A null target with an instance method yields an open-instance delegate, so the
            // object to modify arrives as the first argument.
            Delegate Delegates = Delegate.CreateDelegate(del, null, method);

            // GC is closed over the same types, so its cast of the loose delegate matches.
            MethodInfo createLateBoundMethod = typeOfGC.MakeGenericType(effectiveParms).GetMethod("CreateLateBoundMethod", BindingFlags.Static | BindingFlags.Public);

            return (GenericSetterDelegate)createLateBoundMethod.Invoke(null, new object[] { Delegates });
        }
    }
}
