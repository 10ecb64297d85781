/*
 * Contract for checking whether a named process is running and for listing processes by name as
 * IProcess wrappers.
 */
namespace Aloha.Automation.Integration.AutomationClientProcess
{
    using System.Collections.Generic;

    public interface IAutomationClientProcessManager
    {
        bool IsProcessRunning(string processName);

        List<IProcess> GetProcessesByName(string processName);
    }
}
