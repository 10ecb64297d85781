/*
 * Packs each message with its level, managed thread id, timestamp, process name and process id
 * into a DeboutMessage and queues it on the target writer through Enqueue instead of writing it
 * directly. ProcessName can be reassigned, and later messages use the new name.
 */
using TelteBex;
using System;

namespace ProcessDebout
{
    internal class ProcessDeboutWriter : DeboutWriter
    {
        private DeboutWriter targetWriter;
        private string processName;
        private int processId;

        internal ProcessDeboutWriter(DeboutWriter writer, string name, int id)
        {
            targetWriter = writer;
            processName = name;
            processId = id;
        }

        public override string ProcessName
        {
            get
            {
                return processName;
            }
            set
            {
                processName = value;
            }
        }

        public override void Write(LogSeverityLevel level, string message)
        {
            // The time is taken on entry. When IsDeboutLevelOn(0) is false, nothing is queued, and
            // any exception while building or queueing is swallowed so it never reaches the
            // caller.
            DateTime now = DateTime.Now;
            try
            {
                if (!IsDeboutLevelOn(0)) return;
                var msg = new DeboutMessage(level, message, System.Threading.Thread.CurrentThread.ManagedThreadId, now, ProcessName, processId);
                targetWriter.Enqueue(msg);
            }
            catch (Exception ex) { }
        }
    }
}
