/*
 * Supplies the attribute C# uses to mark extension methods, their classes and assemblies.
 */
namespace System.Runtime.CompilerServices
{
    using System;

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Method | AttributeTargets.Class)]
    internal sealed class ExtensionAttribute : Attribute
    {
        // Constructors
        public ExtensionAttribute()
        {}
    }
}
