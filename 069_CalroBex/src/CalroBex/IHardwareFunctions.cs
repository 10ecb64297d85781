using TelteBex;
using Aloha = ZallenixAlohaAPI.DTOs;

namespace CalroBex
{
    /// <summary>
    /// Contains functions for using the core Aloha processes to work with the
    /// employees and hardware.
    /// </summary>
    public interface IHardwareFunctions
    {
        /// <summary>
        /// Prepares the given terminal before other calls that target it.
        /// </summary>
        ZallenixResult InitializeMelbeviaInterfaceTerminal(int terminalId);

        ZallenixResult GetMenuId(out int menuId);

        ZallenixResult ConfirmDrawerBalance(int terminalId, int employeeId, double balance, out bool accepted);

        /// <summary>
        /// Login works either by employee number and password or by magcard; employeeId gets the id
        /// of the employee who logged in.
        /// </summary>
        ZallenixResult LogIn(int terminalId, int manualEmployeeNumber, string manualEmployeePassword, string magcardPassword, out int employeeId);

        ZallenixResult LogOut(int terminalId);

        ZallenixResult ResetTerminal(int terminalId);

        ZallenixResult IsDrawerConfirmationNeeded(int terminalId, int employeeId, out bool needToConfirm);

        /// <summary>
        /// Resolves the employee from login data without logging in.
        /// </summary>
        ZallenixResult GetEmployeeIdFromLoginInfo(int terminalId, int manualEmployeeNumber, string manualEmployeePassword, string employeeMagCardPassword, out int employeeId);

        ZallenixResult IsTableService(out bool isTableService);
    }

}
