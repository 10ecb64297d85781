using System;
using System.Threading;
using System.Collections.Generic;
using TelteBex;

namespace RendaTro
{
	/// <summary>
	/// Runs display commands one at a time, in queue order, on a single background thread. Because
	/// IsBackground is set, this thread does not keep the process alive.
	/// </summary>
	public class DisplayCommandQueue
	{
		public delegate void CommandDelegate();

		private readonly ILogWriter _logWriter;

		private Thread _commandThread;
		private readonly AutoResetEvent _commandWaitEvent;
		private readonly Queue<Command> _commandQueue;

		public DisplayCommandQueue(ILogWriter debout)
		{
			_commandWaitEvent = new AutoResetEvent(false);
			_commandQueue = new Queue<Command>();

		    _logWriter = debout ?? new NullLogWriter();
			CreateCommandThread();
		}

		public virtual void QueueCommand(CommandDelegate command)
		{
			try
			{
				var cmd = new Command { checkId = -1, commandMethod = command };

			    lock (_commandQueue)
				{
					_commandQueue.Enqueue(cmd);
					// Several Set calls before the worker wakes collapse into one signal. No
					// command is lost, because the worker drains the whole queue per wakeup.
					_commandWaitEvent.Set();
				}
			}
			catch (Exception e)
			{
				_logWriter.WriteException("DisplayCommandQueue.QueueCommand()", e, "QueueCommand",53);
			}
		}
		public virtual void QueueUpdateCommand(int checkId, CommandDelegate command)
		{
			try
			{
				// Negative ids are dropped silently. This also keeps them from matching the -1
				// used by QueueCommand.
				if (checkId < 0) { return; }

				var cmd = new Command { checkId = checkId, commandMethod = command };

				// Only add this command if there is not already one there with the same checkID

				bool addCommand = false;

				lock (_commandQueue)
				{
					// Only pending commands are compared. A command already dequeued and running
					// does not block a new one for the same checkId.
					foreach (Command check in _commandQueue)
					{
						if (check.checkId == checkId)
						{
							addCommand = true;
							break;
						}
					}

					if (!addCommand)
					{
						_commandQueue.Enqueue(cmd);
						_commandWaitEvent.Set();
					}
				}
			}
			catch (Exception e)
			{
				_logWriter.WriteException("DisplayCommandQueue.QueueCommand()", e, "QueueUpdateCommand",102);
			}
		}

		private Command DequeueCommand()
		{
			try
			{
				lock (_commandQueue)
				{
					if (_commandQueue.Count > 0)
					{
						return _commandQueue.Dequeue();
					}
				}
			}
			catch (Exception e)
			{
				_logWriter.WriteException("DisplayCommandQueue.DequeueCommand()", e, "DequeueCommand",137);
			}

			// An empty Command has a null commandMethod, which ends the worker's drain loop.
			return new Command();
		}

		private void CreateCommandThread()
		{
			_commandThread = new Thread(CommandThread) { IsBackground = true, Name = "CommandThread" };
			_commandThread.Start();
		}

		private void CommandThread()
		{
			while (true)
			{
				try
				{
					// Allow wait for a maximum of 1 second for a command to be queued
					// If it times out, then check the queue for a command anyway (just in case..)
					// Will then process the commands until no commands are left in the queue
					_commandWaitEvent.WaitOne(1000);

					Command command = DequeueCommand();

					// No more commands in the queue
					while (command.commandMethod != null)
					{
						command.commandMethod();
						command = DequeueCommand();
					}
				}
				catch (Exception e)
				{
					// A throwing command abandons the rest of this pass. The commands left behind
					// run on the next signal or after the 1 s wait.
					_logWriter.WriteException("DisplayCommandQueue.CommandThread:Loop", e, "CommandThread",170);
				}
			}
		}

		private struct Command
		{
			public int checkId;
			public CommandDelegate commandMethod;
		}
	}
}
