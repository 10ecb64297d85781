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
    public interface SybeDorConnectProvider
    {
        /// <summary>
        /// Raised when the connection's ready state changes, so callers can wait on IsReady.
        /// </summary>
        event ReadyStateChangedDel ReadyStateChanged;
        /// <summary>
        /// Write-only so the provider keeps one validator, replaced on each set.
        /// </summary>
        GetCompSerialNumberValid ValidateComp { set; }
        bool IsReady { get; }
        bool IsTableService { get; }
        void Initialize();
        IPeripheralInterceptorContainer PeripheralInterceptors { get; }
        IAlohaEntities AlohaEntities { get; }
        ITerminalOps LocalTerminal { get; }
        void PrintXML(string xml);
        int GetCurrentCheckId();
        CheckData GetCheckData(int checkId);
        void RefreshCheck(int checkId);
        bool HasEmployeeAccessLevel(int employeeId, ManagerFunctionTypes accessLevel);
        /// <summary>
        /// The key and value are stored on the object named by storageObject and objectId; returns
        /// whether it was stored.
        /// </summary>
        bool SetObjectAttribute(StorageObject storageObject, int objectId, string key, string value);
        ManagerConfirmationDialog CreateManagerConfirmationDialog();
        void ResetLogoutTimer();
        void PrintToFenvivia(string data);
        void SetDataOnCheck(int checkId, string key, string value);
        int CurrentlyLoggedInEmployeeId { get; set; }
    }
}
