/*
 * Puts an operating-system process behind an interface so that callers can start, stop, kill, wait
 * on and read output from it. It uses System.Diagnostics types for its start settings, its output
 * reader and its output-line event.
 */
namespace Aloha.Automation.Integration.AutomationClientProcess
{
    public interface IProcess
    {
        int Id { get; }

        string ProcessName { get; }

        System.Diagnostics.ProcessStartInfo StartInfo { get; set; }

        int? ExitCode { get; }

        bool HasExited { get; }

        System.DateTime StartTime { get; }

        void Start();

        void Stop();

        void Kill();

        /// <summary>
        /// This overload takes a timeout and returns a bool. The overload below takes no timeout
        /// and returns nothing.
        /// </summary>
        bool WaitForExit(System.TimeSpan waitTime, string processName);
        void WaitForExit(string processName);

        System.IO.StreamReader StandardOutput { get; }

        void BeginOutputReadLine();

        event System.Diagnostics.DataReceivedEventHandler OutputDataReceived;
    }
}
