/*
 * Declares a hidden COM enumerator with only MoveNext and Reset2.
 */
namespace EdcSvr.UpiClient.Interop;

using System.Runtime.InteropServices;

[ComImport, TypeLibType(4304), Guid("85AC1EFA-2285-47DA-836A-78D60B7B55E2")]
public interface IModemConnectionEnum
{
    [DispId(0x60020000)]
    bool MoveNext();
    [DispId(0x60020002)]
    void Reset2();
}
