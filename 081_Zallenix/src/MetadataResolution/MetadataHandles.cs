using System;

namespace MetadataResolution
{
    /// <summary>
    /// Resolves metadata tokens of this assembly to runtime type handles.
    /// </summary>
    internal static class MetadataHandles
    {
        private static readonly ModuleHandle moduleHandle = typeof(MetadataHandles).Assembly.GetModules()[0].ModuleHandle;

        public static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
        }
    }
}
