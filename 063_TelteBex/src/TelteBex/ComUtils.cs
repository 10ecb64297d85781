using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TelteBex
{
    /// <summary>
    /// Creates the POS COM objects that need a licence key. The object is made by the class's own
    /// class factory (IClassFactory2.CreateInstanceLic), so the POS checks the key; where the key is
    /// refused, the call throws and the caller reports it. On a machine without COM the class's own
    /// licence provider (System.ComponentModel.LicenseProviderAttribute) takes the factory's place;
    /// a class that has none is not registered.
    /// </summary>
    public static class ComUtils
    {
        private const uint CLSCTX_INPROC_SERVER = 0x1;
        private const uint CLSCTX_LOCAL_SERVER = 0x4;
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);
        private const int CLASS_E_NOTLICENSED = unchecked((int)0x80040112);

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
            try
            {
                CoGetClassObject(ref clsid, CLSCTX_INPROC_SERVER | CLSCTX_LOCAL_SERVER, IntPtr.Zero, ref factoryIid, out factory);
            }
            catch (DllNotFoundException)
            {
                return (TInterface)CreateInstanceLic(typeof(TClass), licenseKey);
            }
            Guid iid = typeof(TInterface).GUID;
            object instance;
            ((IClassFactory2)factory).CreateInstanceLic(null, null, ref iid, licenseKey, out instance);
            return (TInterface)instance;
        }

        /// <summary>Without COM: the class's licence provider checks the key, as its class factory would.</summary>
        private static object CreateInstanceLic(Type type, string licenseKey)
        {
            var provider = (LicenseProviderAttribute)Attribute.GetCustomAttribute(type, typeof(LicenseProviderAttribute));
            if (provider == null || provider.LicenseProvider == null)
                throw new COMException("Class not registered: " + type.FullName, REGDB_E_CLASSNOTREG);
            License licence = ((LicenseProvider)Activator.CreateInstance(provider.LicenseProvider)).GetLicense(new KeyContext(licenseKey), type, null, false);
            if (licence == null)
                throw new COMException("Class is not licensed for use: " + type.FullName, CLASS_E_NOTLICENSED);
            licence.Dispose();
            return Activator.CreateInstance(type);
        }

        /// <summary>Hands the caller's licence key to the provider.</summary>
        private class KeyContext : LicenseContext
        {
            private readonly string key;

            public KeyContext(string key) { this.key = key; }

            public override LicenseUsageMode UsageMode { get { return LicenseUsageMode.Runtime; } }

            public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly) { return key; }
        }
    }
}
