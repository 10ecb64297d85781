/*
 * Declares a dual COM list interface that is also IEnumerable, plus a GetXML call returning a
 * BSTR. GetEnumerator carries DispId -4, the COM new-enum id. Its custom marshaler turns the COM
 * IEnumVARIANT into a managed IEnumerator, so foreach works over the list.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("00AD0659-628C-4BEF-B337-F3825030AFFD"), ComImport]
    public interface IConfiguredProcessorList : IEnumerable
    {
        /// <summary>
        /// The marshaler type is named by its full assembly name. That assembly must load at run
        /// time, or enumeration fails.
        /// </summary>
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short) 0x400)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetXML();
    }
}
