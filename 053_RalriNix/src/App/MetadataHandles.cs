using System;

namespace App.Metadata
{
    /// <summary>Resolves a metadata token of this assembly's module to its runtime type handle.</summary>
    internal static class MetadataHandles
    {
        private static readonly ModuleHandle moduleHandle = typeof(MetadataHandles).Assembly.GetModules()[0].ModuleHandle;

        internal static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
        }
    }
}
