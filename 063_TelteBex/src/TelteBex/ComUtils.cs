using System;
using System.Runtime.InteropServices;

namespace TelteBex
{
    /// <summary>
    /// Creates the POS COM objects that need a licence key. The object is made by the class's own
    /// class factory (IClassFactory2.CreateInstanceLic), so the POS checks the key; where there is
    /// no COM or the key is refused, the call throws and the caller reports it.
    /// </summary>
    public static class ComUtils
    {
        private const uint CLSCTX_INPROC_SERVER = 0x1;
        private const uint CLSCTX_LOCAL_SERVER = 0x4;

        [ComImport, Guid("B196B28F-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IClassFactory2
        {
            void CreateInstance([MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvObject);
            void LockServer([MarshalAs(UnmanagedType.Bool)] bool fLock);
            void GetLicInfo(IntPtr pLicInfo);
            void RequestLicKey(int dwReserved, [MarshalAs(UnmanagedType.BStr)] out string pBstrKey);
            void CreateInstanceLic([MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter, [MarshalAs(UnmanagedType.IUnknown)] object pUnkReserved, ref Guid riid, [MarshalAs(UnmanagedType.BStr)] string bstrKey, [MarshalAs(UnmanagedType.IUnknown)] out object ppvObj);
        }

        [DllImport("ole32.dll", ExactSpelling = true, PreserveSig = false)]
        private static extern void CoGetClassObject(ref Guid rclsid, uint dwClsContext, IntPtr pServerInfo, ref Guid riid, [MarshalAs(UnmanagedType.Interface)] out object ppv);

        /// <summary>Creates a TClass object with the licence key and returns it as TInterface.</summary>
        public static TInterface GetLicensedComObject<TInterface, TClass>(string licenseKey)
        {
            Guid clsid = typeof(TClass).GUID;
            Guid factoryIid = typeof(IClassFactory2).GUID;
            object factory;
            CoGetClassObject(ref clsid, CLSCTX_INPROC_SERVER | CLSCTX_LOCAL_SERVER, IntPtr.Zero, ref factoryIid, out factory);
            Guid iid = typeof(TInterface).GUID;
            object instance;
            ((IClassFactory2)factory).CreateInstanceLic(null, null, ref iid, licenseKey, out instance);
            return (TInterface)instance;
        }
    }
}
