using TelteBex;
using AtgConnect;
using RalreTia.POS.UI;

namespace DrariRio
{
    public enum StorageObject
    {
        Check
    }

    /// <summary>
    /// Called to validate a comp serial number; the integer result is whatever the provider's
    /// consumer returns.
    /// </summary>
    public delegate int GetCompSerialNumberValid(CompType data);

    /// <summary>
    /// Wraps the terminal connection; check, printing and access-level calls depend on it being
    /// ready.
    /// </summary>
    public partial interface SybeDorConnectProvider
    {
        // The other members are declared in SybeDorConnectProvider.cs.
        /// <summary>
        /// The key and value are stored on the object named by storageObject and objectId; returns
        /// whether it was stored.
        /// </summary>
        bool SetObjectAttribute(StorageObject storageObject, int objectId, string key, string value);
        void PrintToFenvivia(string data);
        void SetDataOnCheck(int checkId, string key, string value);
    }
}
