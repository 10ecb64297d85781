using System;

namespace Fenvivia.Ixtafen.Loyalty.Common
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// True when type is the interface itself or implements it.
        /// </summary>
        public static bool SupportsInterface(Type type, Type interfaceType)
        {
            return interfaceType.IsAssignableFrom(type);
        }
    }
}
