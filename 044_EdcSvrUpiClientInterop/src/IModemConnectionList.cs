/*
 * Declares a COM collection of modem connections that managed code can walk with foreach and can
 * also read back as a single XML string.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Collections;
using System.Runtime.InteropServices;

[ComImport, Guid("52938BC6-5BAF-489E-BB72-8788F02CF671"), TypeLibType(4288)]
public interface IModemConnectionList : System.Collections.IEnumerable
{
    /// <summary>
    /// DispId -4 is the standard new-enum id, and the custom marshaler wraps the returned COM
    /// IEnumVARIANT as a .NET IEnumerator.
    /// </summary>
    [DispId(-4), TypeLibFunc(1024)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    new IEnumerator GetEnumerator();
    [DispId(3)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetXML();
}
