using System;
using System.Runtime.Serialization;

namespace Fenvivia.Ixtafen.Loyalty.Common
{
    /// <summary>
    /// Binds a serialized type to the loaded type of the same full name when the recorded assembly
    /// (for example an older version) cannot be loaded.
    /// </summary>
    public class DeserializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type != null)
                return type;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName, false);
                if (type != null)
                    return type;
            }
            return null;
        }
    }
}
