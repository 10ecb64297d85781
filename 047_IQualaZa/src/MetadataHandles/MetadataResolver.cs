/*
 * Turns integer metadata tokens into runtime type and field handles, always resolved against the
 * first module of the assembly that holds this class.
 */
using System;
using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.CompilerServices;

namespace MetadataHandles
{
    internal class MetadataResolver
    {
        /// <summary>
        /// NoInlining keeps each lookup a distinct call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return MetadataResolver.moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeFieldHandle GetFieldHandle(int token)
        {
            return MetadataResolver.moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
        }

        /// <summary>
        /// Set once when the class is first used; tokens resolve only within this module.
        /// </summary>
        internal static ModuleHandle moduleHandle = typeof(MetadataResolver).Assembly.GetModules()[0].ModuleHandle;
    }
}
