using System;
using System.Reflection;

namespace Atg.Core.Messaging.Reflection
{
    /// <summary>
    /// Finds the static Deserialize(byte[]) method that each serialized message type declares (or inherits)
    /// and hands it out as a delegate, so generic code can turn bytes into any such type.
    /// </summary>
    public class ProtoBufDeserializerAccessor
    {
        public Func<byte[], T> GetDeserializer<T>() where T : class
        {
            MethodInfo method = typeof(T).GetMethod("Deserialize",
                BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy,
                null, new[] { typeof(byte[]) }, null);
            if (method == null)
                throw new MissingMethodException(typeof(T).FullName, "Deserialize");

            return bytes => (T)method.Invoke(null, new object[] { bytes });
        }
    }
}
