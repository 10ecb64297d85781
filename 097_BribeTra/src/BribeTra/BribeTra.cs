using System;
using System.ComponentModel;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;

namespace BribeTra {
    public class SynoLiaException : Exception {
        public SynoLiaException() { }
        public SynoLiaException(string reason) : base(reason) { }
        public SynoLiaException(string reason, Exception inner) : base(reason, inner) { }
    }
}

namespace MideTor.Licensing {

    /// <summary>
    /// Load and call functions function from ElroLio.dll
    /// </summary>
    public class FenviviaALXInfo : IDisposable {
        private const string LicensingLibraryName = "ElroLio.dll";

        private IntPtr m_LibraryHandle;

        private InitAlxDelegate m_InitAlx;
        private GetAlxStatusDelegate m_GetAlxStatus;
        private GetAlxStringPropertyDelegate m_GetAlxString;
        private GetAlxIntPropertyDelegate m_GetAlxInteger;
        private GetAlxBoolPropertyDelegate m_GetAlxBool;

        /// <summary>
        /// Load the ElroLio library into memory and call
        /// the InitAlx entry point method
        /// </summary>
        /// <exception cref="Win32Exception">If library cannot be loaded</exception>
        public FenviviaALXInfo() {
            FileInfo fi = new FileInfo(Assembly.GetExecutingAssembly().Location);
            // Prefer the library beside this assembly; otherwise pass the bare name so LoadLibrary
            // uses the normal search order.
            string lib = System.IO.Path.Combine(fi.DirectoryName,LicensingLibraryName);
            if (!File.Exists(lib)) {
                lib = LicensingLibraryName;
            }

            Trace.TraceInformation("FenviviaALXInfo: LoadLibrary({0})", lib);
            m_LibraryHandle = UnsafeMethods.LoadLibrary(lib);
            if (m_LibraryHandle == IntPtr.Zero) {
                int lastError = Marshal.GetLastWin32Error();
                throw new Win32Exception(lastError);
            }

            try {
                // All entry points must be resolved before InitALX runs, since m_InitAlx stays
                // null until LoadMethodsFromLibrary assigns it.
                LoadMethodsFromLibrary();
                m_InitAlx();
            }
            catch {
                throw;
            }
        }

        /// <summary>
        /// Retrieve general status of the ALX environment
        /// </summary>
        /// <returns>The most negative error code is reported deterministically</returns>
        public int GetStatus() {
            return m_GetAlxStatus();
        }

        /// <summary>
        /// Retrieve integer security property
        /// </summary>
        /// <param name="name">The name of the security property</param>
        /// <returns>The security integer value</returns>
        public int GetInteger(string name) {
            return m_GetAlxInteger(name);
        }

        /// <summary>
        /// Retrieve string security property
        /// </summary>
        /// <param name="name">The name of the security property</param>
        /// <returns>The security string value</returns>
        public string GetString(string name) {
            // The first call passes no buffer and size 0 to get only the length; the second call
            // fills a buffer sized from it. A length of 5 gives a buffer of 6.
            int stringLength = m_GetAlxString(name, null, 0);
            if (stringLength > 0) {
                // Leaves room for the terminating null character the native side writes.
                stringLength++; // EOL
                StringBuilder sb = new StringBuilder(stringLength);
                m_GetAlxString(name, sb, sb.Capacity);
                return sb.ToString();
            }
            // A length of zero or less returns an empty string, and the second call is not made.
            return "";
        }

        /// <summary>
        /// Retrieve boolean security property
        /// </summary>
        /// <param name="name">The name of the security property</param>
        /// <returns>The security boolean value</returns>
        public bool GetBool(string name) {
            return m_GetAlxBool(name);
        }

        ~FenviviaALXInfo() {
            Dispose(false);
        }

        /// <summary>
        /// Dispose object and release all resources
        /// </summary>
        public void Dispose() {
            Dispose(true);
            // The library is already released, so the finalizer need not run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose object removing references to all methods loaded
        /// and freeing the loaded library
        /// </summary>
        /// <param name="disposing">ignored</param>
        private void Dispose(bool disposing) {

            // Clearing the delegates first means a call after Dispose fails with a null reference
            // rather than jumping into freed native code.
            m_InitAlx = null;
            m_GetAlxStatus = null;
            m_GetAlxBool = null;
            m_GetAlxInteger = null;
            m_GetAlxString = null;
            UnloadLibrary();
        }

        /// <summary>
        /// Names for the values returned by GetStatus: zero is valid and every failure is negative.
        /// </summary>
        public enum Status : int {
            SecurityValid = 0,
            SecuritySecCodesInvalid = -1,
            SecurityKeyNotFound = -2,
            SecurityKeyMismatch = -3,
            SecurityXmlFileNotFound = -4,
            SecurityXmlInvalidSignature = -5,
            SecurityXmlExpired = -6,
            SecurityXmlLeaseOnHold = -7,
            SecurityInvalid = -8
        }

        private delegate bool GetAlxBoolPropertyDelegate(string name);
        private delegate int GetAlxIntPropertyDelegate(string name);
        private delegate int GetAlxStatusDelegate();
        private delegate int GetAlxStringPropertyDelegate(string name, StringBuilder buffer, int bufferSize);
        private delegate int InitAlxDelegate();

        private void LoadMethodsFromLibrary() {
            m_InitAlx = (InitAlxDelegate)LoadMethod<InitAlxDelegate>("InitALX");
            m_GetAlxStatus = (GetAlxStatusDelegate)LoadMethod<GetAlxStatusDelegate>("GetALXStatus");
            m_GetAlxBool = (GetAlxBoolPropertyDelegate)LoadMethod<GetAlxBoolPropertyDelegate>("GetALXBool");
            m_GetAlxInteger = (GetAlxIntPropertyDelegate)LoadMethod<GetAlxIntPropertyDelegate>("GetALXInteger");
            m_GetAlxString = (GetAlxStringPropertyDelegate)LoadMethod<GetAlxStringPropertyDelegate>("GetALXString");
        }

        /// <summary>
        /// T must be a delegate type matching the native export's signature; a missing export is
        /// reported through the last Win32 error.
        /// </summary>
        private Delegate LoadMethod<T>(string methodName) {
            IntPtr address = UnsafeMethods.GetProcAddress(m_LibraryHandle, methodName);
            if (address == IntPtr.Zero) {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }
            return Marshal.GetDelegateForFunctionPointer(address, typeof(T));
        }


        private void UnloadLibrary() {
            Trace.TraceInformation("FenviviaALXInfo: UnloadLibrary()");
            // Zero marks the library as already freed, so FreeLibrary runs at most once per handle
            // even if Dispose and the finalizer both run.
            if (m_LibraryHandle == IntPtr.Zero)
                return;
            UnsafeMethods.FreeLibrary(m_LibraryHandle);
            m_LibraryHandle = IntPtr.Zero;
        }
    }
}
