/*
 * Plain holder for a process's console output, error text and exit code.
 */
namespace Fenvivia.Ixtafen.Loyalty.Common.Threading
{
    public class SynchronousProcessOutput
    {
        public string ConsoleOutput { get; set; }
        public string StandardError { get; set; }
        public int ExitCode { get; set; }
    }
}
