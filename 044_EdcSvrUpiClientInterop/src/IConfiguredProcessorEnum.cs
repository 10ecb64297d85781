/*
 * Declares a dual COM interface, callable early or late bound, with MoveNext returning a bool and
 * a Reset2 method. Both go to the COM object through their DispIds.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("FC35D610-161C-4ADF-B58B-90978E88A04E"), ComImport]
    public interface IConfiguredProcessorEnum
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)]
        bool MoveNext();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020002)]
        void Reset2();
    }
}
