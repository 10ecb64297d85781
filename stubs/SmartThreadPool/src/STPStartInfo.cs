// Stand-in for the SmartThreadPool library (Amib.Threading.STPStartInfo): the settings a pool starts
// with, with the library's defaults (no minimum, 25 threads at most, a thread idle for 60 s ends).
using System.Threading;

namespace Amib.Threading
{
    public class STPStartInfo
    {
        public STPStartInfo()
        {
            MinWorkerThreads = 0;
            MaxWorkerThreads = 25;
            IdleTimeout = 60 * 1000;
            ThreadPriority = ThreadPriority.Normal;
        }

        /// <summary>Threads the pool starts at once and keeps however idle.</summary>
        public int MinWorkerThreads { get; set; }

        /// <summary>Threads the pool grows to at most while work waits.</summary>
        public int MaxWorkerThreads { get; set; }

        /// <summary>Milliseconds a thread above the minimum waits for work before it ends.</summary>
        public int IdleTimeout { get; set; }

        public ThreadPriority ThreadPriority { get; set; }
    }
}
