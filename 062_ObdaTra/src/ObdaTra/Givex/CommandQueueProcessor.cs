/*
 * Runs delegates one at a time on a dedicated background thread. The constructor starts the
 * thread. QueueCommand appends a delegate under the queue's lock and pulses. Run waits on that
 * same lock, takes one delegate at a time and runs it outside the lock. The queue object is both
 * the shared state and the monitor. Commands run strictly in enqueue order, and a command that
 * throws is logged under the processor's name while the loop carries on.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TelteBex;
using TelteBex.Diagnostics;

namespace ObdaTra.Givex
{
    /// <summary>
    /// Runs queued commands one at a time, in order, on its own background thread.
    /// </summary>
    internal class CommandQueueProcessor
    {
        public delegate void CommandDelegate();

        private readonly Queue<CommandDelegate> _commands = new Queue<CommandDelegate>();
        private readonly ILogWriter _log;
        private readonly string _name;
        private readonly Thread _thread;

        public CommandQueueProcessor(ILogWriter log, string name)
        {
            _log = log;
            _name = name;
            _thread = new Thread(Run) { IsBackground = true, Name = name };
            _thread.Start();
        }

        public void QueueCommand(CommandDelegate command)
        {
            lock (_commands)
            {
                _commands.Enqueue(command);
                // Pulse is legal only while the lock is held; it wakes Run, which then rechecks
                // the count before dequeuing.
                Monitor.Pulse(_commands);
            }
        }

        /// <summary>The stack of the queue's thread, to show where a command hangs.</summary>
        public string GetStackTrace(bool captureFileInfo)
        {
            return StackTraceCapture.GetStackTrace(_thread, captureFileInfo);
        }

        private void Run()
        {
            while (true)
            {
                CommandDelegate command;
                lock (_commands)
                {
                    while (_commands.Count == 0)
                    {
                        // Wait releases the lock while blocked, so QueueCommand can get in; the
                        // surrounding while loop covers a wake-up with an empty queue.
                        Monitor.Wait(_commands);
                    }
                    command = _commands.Dequeue();
                }
                try
                {
                    // Runs outside the lock, so callers can keep queuing while a slow command
                    // executes.
                    command();
                }
                catch (Exception ex)
                {
                    _log.WriteException(_name, ex);
                }
            }
        }
    }
}
