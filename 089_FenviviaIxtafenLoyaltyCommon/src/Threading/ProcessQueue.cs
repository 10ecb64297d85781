namespace Fenvivia.Ixtafen.Loyalty.Common.Threading
{
	using System;
    using System.Diagnostics;
    using System.Text;
    using System.Collections.Generic;
    using System.Threading;

	/// <summary>
	/// ProcessQueue manages and launches processes according to 
	/// a specified maximum concurrent processes.
	/// </summary>
	public class ProcessQueue
	{
		/// <summary>
		/// Every queued process carries its own id in this variable; the watch thread and
		/// ProcessToProcessInfo read it back to identify the process.
		/// </summary>
		private const string ProcessQueueIdEnv = "ProcessQueueID";
		/// <summary>
		/// Never set by DefineProcess, so ExitMessage is filled only when a caller passes this name
		/// in its environment dictionary.
		/// </summary>
		private const string ProcessQueueErrorDescEnv = "ProcessErrorMessage";

        public delegate void ProcessStarted(ProcessQueue sender, ProcessInfo info);
        public delegate void ProcessComplete(ProcessQueue sender, ProcessInfo info);
		public delegate void QueueEmpty(ProcessQueue sender);
		public delegate void DataReceived(ProcessQueue sender, ProcessInfo info);

		public event ProcessStarted ProcessStartedEvent;
		public event ProcessComplete ProcessCompleteEvent;
		public event QueueEmpty QueueEmptyEvent;
		public event DataReceived DataReceivedEvent;

		public struct ProcessInfo
		{
			public string Id;
			public int ProcessId;
			public int Sequence;
			public DateTime StartTime;
			public DateTime ExitTime;
			public int ExitCode;
			public string ExitMessage;
			public ProcessState State;
			public string FileName;
			public string Arguments;
			public string ConsoleOutput;
			public TimeSpan RunTime { get { return ExitTime - StartTime; } }
		}

		public enum ProcessState
		{
			Queued,
			Running,
			Done
		}

		/// <summary>
		/// Waiting, executing and completed processes all share _concurrencyLock; _processOutput is
		/// instead guarded by _concurrentOutputLock.
		/// </summary>
		private Queue<Process> _waitingQueue = new Queue<Process>();
		/// <summary>
		/// Entries are never removed, so KillAllProcesses walks every process ever submitted,
		/// including finished ones.
		/// </summary>
		private Dictionary<string, Process> _processMaster = new Dictionary<string, Process>();
		private Dictionary<int, StringBuilder> _processOutput = new Dictionary<int, StringBuilder>();

		private int _sequence;
		private int _maxConcurrentProcesses;
		private int _executingProcessCount;
		public int ExecutingProcessCount { get { return _executingProcessCount; } }

		private object _concurrencyLock = new object();
		private object _concurrentOutputLock = new object();

		/// <summary>
		/// Starts signalled so that WaitForAllComplete returns at once on a queue that never
		/// received work.
		/// </summary>
		private ManualResetEvent _waitingQueueIsEmpty;

		private bool _paused;

		/// <summary>
		/// Flag indicating whether we capture the console output of the launched processes.
		/// </summary>
		public bool CaptureOutput { get; set; }

		/// <summary>
		/// Flag indicating whether we buffer output till the end of process or we return output 
		/// immediately.
		/// </summary>
		public bool BufferOutput { get; set; }

		/// <summary>
		/// Constructs a ProcessQueue instance.
		/// </summary>
		/// <param name="maxConcurrentProcesses">Maximum number of processes to launch concurrently</param>
		/// <param name="captureOutput">True, if you want to capture console output</param>
		/// <param name="bufferOutput">True, if you want to wait for the process to complete before emitting any output; 
		/// otherwise, console output will emit as output is generated from child processes.</param>
		public ProcessQueue(int maxConcurrentProcesses, bool captureOutput, bool bufferOutput) 
		{
			CaptureOutput = captureOutput;
			BufferOutput = bufferOutput;

			_maxConcurrentProcesses = maxConcurrentProcesses;
			_paused = false;

			// Set when both the waiting queue and the executing count reach zero; reset on every
			// submit.
			_waitingQueueIsEmpty = new ManualResetEvent(true);
		}

		/// <summary>
		/// Constructs a ProcessQueue instance.
		/// </summary>
		/// <param name="maxConcurrentProcesses">Maximum number of processes to launch concurrently</param>
		public ProcessQueue(int maxConcurrentProcesses) : this(maxConcurrentProcesses, false, false) { }

		/// <summary>
		/// Clears all the waiting processes in the queue
		/// </summary>
		public void ClearQueue()
		{
			lock (_concurrencyLock) {
				_waitingQueue.Clear();
				if (_executingProcessCount == 0) _waitingQueueIsEmpty.Set();
			}
		}

		/// <summary>
		/// Blocking call - waits until all queued processes have completed.
		/// Use in conjunction with a event subscription do to something once
		/// the processing has completed.
		/// </summary>
		public void WaitForAllComplete()
		{
			_waitingQueueIsEmpty.WaitOne();
		}

		/// <summary>
		/// Kills all processes currently running
		/// </summary>
		public void KillAllProcesses()
		{
			int killed = 0, qCount = 0;
			lock (_concurrencyLock)
			{
				qCount = _waitingQueue.Count;
				_waitingQueue.Clear();

				foreach (Process p in _processMaster.Values)
				{
					try
					{
						if (!p.HasExited)
						{
							p.Kill();
							killed++;
						}
					}
					catch { }
				}
				if (_executingProcessCount == 0) _waitingQueueIsEmpty.Set();
			}

			// Blocks until the killed processes' watch threads decrement the count and signal the
			// empty state.
			WaitForAllComplete();
		}

		/// <summary>
		/// Submits a process (command line and arguments) to the queue for execution
		/// </summary>
		/// <param name="command">name of command</param>
		/// <param name="arguments">arguments to submit to command</param>
		/// <returns>returns unique process id</returns>
		public string Submit(string command, string arguments)
		{
			return Submit(command, arguments, null);
		}

		/// <summary>
		/// Submits a process (command line and arguments) to the queue for execution
		/// </summary>
		/// <param name="command">name of command</param>
		/// <param name="arguments">arguments to submit to command</param>
		/// <param name="environmentVariables">environment variable name-value pair</param>
		/// <returns>returns unique process id</returns>
		public string Submit(string command, string arguments, Dictionary<string, string> environmentVariables)
		{
			string id = Guid.NewGuid().ToString();
			Process p = DefineProcess(id, command, arguments, environmentVariables);
			EnQueueProcess(id, p);
			return id;
		}

		/// <summary>
		/// Pauses process queuing.
		/// </summary>
		public void Pause()
		{
			// Only stops new launches; running processes continue, and their exits will not start
			// queued ones until Release.
			_paused = true;
		}

		/// <summary>
		/// Restarts processing in the queue.
		/// </summary>
		public void Release()
		{
			_paused = false;
			Process p;
			// Loops because one call launches at most one process; it stops once capacity is full
			// or the queue is drained.
			do {
				lock (_concurrencyLock) {
					p = DeQueueAndExecuteProcess();
				}
				if (p != null) {
					// Started events are raised outside the lock so a handler that submits more
					// work cannot deadlock.
					OnProcessStarted(ProcessToProcessInfo(p));
				}
			} while (p != null);
		}
		
		/// <summary>
		/// Enqueues the process into the queue.
		/// </summary>
		/// <param name="id">Process id</param>
		/// <param name="p">Process information</param>
		private void EnQueueProcess(string id, Process p)
		{
			Process launchedProcess = null;
			lock (_concurrencyLock) {
				_processMaster.Add(id, p);
				_waitingQueue.Enqueue(p);
				// Reset before any launch so a waiter cannot see an empty signal between enqueue
				// and start.
				_waitingQueueIsEmpty.Reset();
				launchedProcess = DeQueueAndExecuteProcess();
			}
			if (launchedProcess != null) {
				// Reports the process actually launched, which may be an older waiting one rather
				// than the process just enqueued.
				OnProcessStarted(ProcessToProcessInfo(launchedProcess));
			}
		}

		/// <summary>
		/// Main queue engine.
		/// Dequeues the next process and starts it.
		/// </summary>
		/// <returns>Returns the process dequeued; otherwise, null if the queue is empty, the queue is paused
		/// or the maximum concurrent process limit has been reached.</returns>
		private Process DeQueueAndExecuteProcess()
		{
			// if we haven't reached our concurrent capacity and we have something
			// to do, then let's run it.
			if (_executingProcessCount >= _maxConcurrentProcesses || _waitingQueue.Count <= 0 || _paused)
			{
				return null;
			}
			else
			{
				// The sequence is bumped at launch, but DefineProcess captured its value at submit
				// time, so the environment value reflects submission order.
				_sequence++;
				Process p = _waitingQueue.Dequeue();
				StartProcess(p);
				return p;
			}
		}

		/// <summary>
		/// Defines the process object for later start and event hookups.
		/// </summary>
		/// <param name="processGuid">Process GUID - used for identifying</param>
		/// <param name="command">Command</param>
		/// <param name="arguments">Arguments for the <paramref name="command"/></param>
		/// <param name="environmentVariables">Environment variables</param>
		/// <returns>Returns the process instance created.</returns>
		private Process DefineProcess(string processGuid, string command, string arguments, Dictionary<string, string> environmentVariables)
		{
			Process p = new Process();
			p.StartInfo.FileName = command;
			p.StartInfo.Arguments = arguments;
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.CreateNoWindow = true;
			p.EnableRaisingEvents = true;
			// The indexer replaces any inherited value of this name;
			// UpdateStartingEnvironment runs afterwards and may overwrite it.
			p.StartInfo.EnvironmentVariables[ProcessQueueIdEnv] = processGuid;				// GUID for queueing program
			p.StartInfo.EnvironmentVariables["ProcessQueueSequence"] = _sequence.ToString();	// sequence of the launch
			// Runs after the queue's own variables, so caller values with the same names replace
			// them.
			UpdateStartingEnvironment(ref p, environmentVariables);

			if (CaptureOutput)
			{
				p.StartInfo.RedirectStandardOutput = true;
				p.OutputDataReceived += ProcessOutputHandler;
			}

			return p;
		}

		/// <summary>
		/// Copies environment variable name-value pairs into the new process info environment.
		/// </summary>
		/// <param name="p">Process info to update</param>
		/// <param name="environmentVariables">Dictionary of name-value pairs</param>
		private void UpdateStartingEnvironment(ref Process p, Dictionary<string, string> environmentVariables)
		{
			if (environmentVariables != null) 
			{
				foreach(KeyValuePair<string, string> pair in environmentVariables) 
				{
					if (!p.StartInfo.EnvironmentVariables.ContainsKey(pair.Key))
					{
						p.StartInfo.EnvironmentVariables.Add(pair.Key, pair.Value);
					}
					else
					{
						p.StartInfo.EnvironmentVariables[pair.Key] = pair.Value;
					}
				}
			}
		}

		/// <summary>
		/// Starts the specified process in a separate thread.
		/// </summary>
		/// <param name="p">Process object</param>
		private void StartProcess(Process p)
		{
			Thread thread = new Thread(new ParameterizedThreadStart(ProcessWatchThread));
			thread.IsBackground = true;
			// Counted here rather than in the thread so the capacity check sees the slot as taken
			// before the process actually starts.
			_executingProcessCount++;
			thread.Start(p);
			// Runs while the caller holds _concurrencyLock, so each launch stalls other queue
			// operations for this pause.
			Thread.Sleep(100);
		}

		/// <summary>
		/// This thread watches a process until it exits.
		/// 
		/// Upon exit:
		///  -- try and launch another process
		///  -- check if the queue is now empty
		///  -- if everything is empty, signal
		/// </summary>
		/// <param name="parameter">The parameter is the wrapped process</param>
		private void ProcessWatchThread(object parameter)
		{
			Process p = (Process)parameter;
			string GUID = p.StartInfo.EnvironmentVariables[ProcessQueueIdEnv];
			bool signalEmptyQueue = false;

			int processId = 0;
			string consoleContents = "";
			Process launchedProcess;

			bool started = true;
			try
			{
				p.Start();
			}
			catch (Exception)
			{
				started = false;	// command could not be launched
			}

			if (started && CaptureOutput)
			{
				processId = p.Id;
				// Must exist before BeginOutputReadLine, since the output handler appends to this
				// entry by process id.
				lock (_concurrentOutputLock)
				{
					_processOutput.Add(processId, new StringBuilder());	// set up to buffer output
				}

				p.BeginOutputReadLine();
			}

			// WaitForExit without a timeout also waits for redirected output to finish, so the
			// buffer is complete before it is read below.
			if (started) p.WaitForExit();	// wait for the process to complete

			if (started && CaptureOutput && BufferOutput)
			{
				// gather the buffered output of the process and
				// remove it from the output buffer
				lock (_concurrentOutputLock)
				{
					consoleContents = _processOutput[processId].ToString();
					_processOutput.Remove(processId);	// remove buffered output
				}
			}

			lock (_concurrencyLock)
			{
				// The completion event fires inside the lock, so a handler that blocks here holds
				// up every submit and exit.
				OnProcessComplete(ProcessToProcessInfo(p, consoleContents));	// tell the world we're done

				// Decrement precedes the dequeue so the freed slot can be refilled immediately.
				_executingProcessCount--;

				launchedProcess = DeQueueAndExecuteProcess();	// start another, if available

				// update the queue empty status, if empty, 
				// signal everyone by setting off the wait handle
				signalEmptyQueue = (_waitingQueue.Count == 0) && (_executingProcessCount == 0);
				if (signalEmptyQueue)
				{
					_waitingQueueIsEmpty.Set();
				}
			}

			if(launchedProcess != null) OnProcessStarted(ProcessToProcessInfo(launchedProcess));
		}

		#region Helper methods

		/// <summary>
		/// Determines the state of a process, maps to ProcessState and returns usable
		/// information so a caller can find out what is going on.
		/// </summary>
		/// <param name="p">Process object</param>
		/// <returns>returns ProcessInfo object containing data</returns>
		private ProcessInfo ProcessToProcessInfo(Process p)
		{
			return ProcessToProcessInfo(p, "");
		}

		/// <summary>
		/// Determines the state of a process, maps to ProcessState and returns usable
		/// information so a caller can find out what is going on.
		/// </summary>
		/// <param name="p">Process object</param>
		/// <param name="consoleOutput">string of console output</param>
		/// <returns>returns ProcessInfo object containing data</returns>
		private ProcessInfo ProcessToProcessInfo(Process p, string consoleOutput)
		{	// convert process to process state to inform user as to what is happening
			ProcessInfo info = new ProcessInfo();

			bool hadState = false;
			try
			{
				// Reading Id is used as a probe: it throws InvalidOperationException until the
				// process has been started.
				int testValue = p.Id;
				hadState = true;
			}
			catch (InvalidOperationException) {	// thrown when process not yet started
				hadState = false;
			}

			if (hadState)
			{
				info.StartTime = p.StartTime;
				if (p.HasExited)
				{
					info.ExitTime = p.ExitTime;
					info.ExitCode = p.ExitCode;
				}
			}
			else
			{
				// P.StartTime calls will break if the process is not yet started
			}

			// A process with an id is Done once exited, otherwise Running; without one it is still
			// Queued.
			if (!hadState) info.State = ProcessState.Queued;
			else if (p.HasExited) info.State = ProcessState.Done;
			else info.State = ProcessState.Running;

			info.FileName = p.StartInfo.FileName;
			info.Arguments = p.StartInfo.Arguments;
			info.Id = p.StartInfo.EnvironmentVariables[ProcessQueueIdEnv];
			info.ExitMessage = p.StartInfo.EnvironmentVariables[ProcessQueueErrorDescEnv];
			info.ConsoleOutput = consoleOutput;

			return info;
		}

		/// <summary>
		/// Handler for capturing an external process console output
		/// </summary>
		/// <param name="sendingProcess">Pointer to Process instance</param>
		/// <param name="outLine">Receive stream from console</param>
		private void ProcessOutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
		{
			Process p = (Process)sendingProcess;

			lock (_concurrentOutputLock)
			{
				if (BufferOutput)
				{
					// BufferOutput is read per line, so toggling it while processes run splits
					// output between events and the buffer.
					_processOutput[p.Id].Append(outLine.Data + "\n");
				}
				else
				{
					// In unbuffered mode each line, including the null that ends the stream, is
					// delivered as ConsoleOutput.
					OnProcessOutput(ProcessToProcessInfo(p, outLine.Data));
				}
			}
		}

		/// <summary>
		/// Invokes the ProcessStarted event to listener (if any)
		/// </summary>
		/// <param name="info">ProcessInfo struct</param>
		private void OnProcessStarted(ProcessInfo info)
		{
			if (ProcessStartedEvent != null) ProcessStartedEvent(this, info);
		}

		/// <summary>
		/// Invokes the ProcessComplete event to listener (if any)
		/// </summary>
		/// <param name="info">ProcessInfo struct</param>
		private void OnProcessComplete(ProcessInfo info)
		{
			if (ProcessCompleteEvent != null) ProcessCompleteEvent(this, info);
		}

		/// <summary>
		/// Invokes the QueueEmpty event to listener (if any)
		/// </summary>
		private void OnQueueEmpty()
		{
			if (QueueEmptyEvent != null) QueueEmptyEvent(this);
		}

		/// <summary>
		/// Invokes the DataReceived event to listener (if any) - used when the process console is 
		/// captured and not buffered.
		/// </summary>
		/// <param name="info">ProcessInfo struct</param>
		private void OnProcessOutput(ProcessInfo info)
		{
			if (DataReceivedEvent != null) DataReceivedEvent(this, info);
		}

		#endregion	// Helper methods
	}
}
