/*
 * Turns metadata tokens into runtime type and field handles, using the module handle of this
 * assembly's first module.
 */
using System;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Reflection;
using System.Security.Cryptography;

namespace UnsafeFormsEmbedding
{
    internal class UnsafeFormsEmbeddingHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
        }

        /// <summary>
        /// The handle is captured once, when the class's static fields are initialized, so both
        /// lookup methods share it and it is set before either one reads it.
        /// </summary>
        internal static ModuleHandle moduleHandle = typeof(UnsafeFormsEmbeddingHelper).Assembly.GetModules()[0].ModuleHandle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeFieldHandle GetFieldHandle(int token)
        {
            return moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
        }
    }
}
