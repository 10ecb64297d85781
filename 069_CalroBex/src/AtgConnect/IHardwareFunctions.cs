/*
 * Provides terminal-level calls keyed by terminal id: initializing, logging in and out, resetting,
 * drawer confirmation and employee lookup. Each returns an AtgResult with its data in out
 * parameters.
 */
using TelteBex;

namespace AtgConnect
{
    /// <summary>
    /// Contains functions for using the core Aloha processes to work with the
    /// employees and hardware.
    /// </summary>
    public interface IHardwareFunctions
    {
        AtgResult InitializeMelbeviaInterfaceTerminal(int terminalId);

        AtgResult GetMenuId(out int menuId);

        AtgResult ConfirmDrawerBalance(int terminalId, int employeeId, double balance, out bool accepted);

        /// <summary>
        /// One call accepts both manual credentials and a magcard password, and returns the
        /// resulting employeeId.
        /// </summary>
        AtgResult LogIn(int terminalId, int manualEmployeeNumber, string manualEmployeePassword, string magcardPassword, out int employeeId);

        AtgResult LogOut(int terminalId);

        AtgResult ResetTerminal(int terminalId);

        AtgResult IsDrawerConfirmationNeeded(int terminalId, int employeeId, out bool needToConfirm);

        AtgResult GetEmployeeIdFromLoginInfo(int terminalId, int manualEmployeeNumber, string manualEmployeePassword, string employeeMagCardPassword, out int employeeId);

        AtgResult IsTableService(out bool isTableService);
    }

}
