using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Fenvivia.Ixtafen.Loyalty.Common.Reflection
{
    /// <summary>
    /// Registers a type with TypeDescriptor once, so EntityHelper's property descriptor lookups for
    /// it go through this provider. It hands out the type's own descriptors, which it caches.
    /// </summary>
    public sealed class HyperTypeDescriptionProvider : TypeDescriptionProvider
    {
        private static readonly HashSet<Type> s_registered = new HashSet<Type>();
        private readonly Dictionary<Type, ICustomTypeDescriptor> _descriptors = new Dictionary<Type, ICustomTypeDescriptor>();

        private HyperTypeDescriptionProvider(TypeDescriptionProvider parent) : base(parent)
        {
        }

        public static void Add(Type type)
        {
            lock (s_registered)
            {
                if (!s_registered.Add(type))
                    return;
                TypeDescriptor.AddProvider(new HyperTypeDescriptionProvider(TypeDescriptor.GetProvider(type)), type);
            }
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            // Only type-level lookups are cached; an instance may carry its own descriptor.
            if (instance != null)
                return base.GetTypeDescriptor(objectType, instance);
            lock (_descriptors)
            {
                ICustomTypeDescriptor descriptor;
                if (!_descriptors.TryGetValue(objectType, out descriptor))
                {
                    descriptor = base.GetTypeDescriptor(objectType, null);
                    _descriptors.Add(objectType, descriptor);
                }
                return descriptor;
            }
        }
    }
}
