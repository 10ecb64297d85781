/*
 * A COM-imported class that declares only MoveNext and Reset2. The runtime forwards each extern
 * call to the object named by the Guid attribute, and MoveNext returns whatever bool that object
 * reports.
 */
namespace EdcSvr.UpiClient.Interop
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None), Guid("5E4ACFA1-2441-4671-AE49-65F38B6DDF4E"), TypeLibType(0x10), ComImport]
    public class ModemConnectionEnumClass : IModemConnectionEnum, ModemConnectionEnum
    {
        [DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool MoveNext();
        [DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Reset2();
    }
}
