/*
 * Declares a sealed marker attribute that carries no data and can be placed on an assembly, a
 * class or a method.
 */
namespace EnterpriseLoyaltyAttributes
{
    using System;
    using System.Runtime.CompilerServices;

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
    internal sealed class InternalMarkerAttribute : Attribute
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InternalMarkerAttribute()
        {
        }
    }
}
