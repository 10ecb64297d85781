/*
 * Declares an IUnknown-only interface with one int-returning method. Callers reach it by casting a
 * COM object, and a failed QueryInterface makes that cast throw InvalidCastException.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("C8F232C7-9752-4E20-B1AC-B1A8FA66D0BF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface IAeMInStoreService
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        int IAeMInStoreServiceDetected();
    }
}
