/*
 * A COM-imported list class whose extern calls the runtime forwards to the unmanaged object; it
 * can be enumerated, and it returns its contents as a BSTR through GetXML.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), Guid("9B846B20-3FCE-48CC-9E58-6D369914F6C1"), ComImport]
    public class ModemConnectionListClass : IModemConnectionList, ModemConnectionList, IEnumerable
    {
        /// <summary>
        /// Dispatch ID -4 is the standard COM new-enum slot; the custom marshaler wraps the
        /// returned IEnumVARIANT as an IEnumerator, which lets foreach walk the list through
        /// IEnumerable.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc(0x400)]
        public virtual extern IEnumerator GetEnumerator();
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(3), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern string GetXML();
    }
}
