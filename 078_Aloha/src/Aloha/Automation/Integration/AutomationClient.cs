/*
 * Queues automation commands (recording activities, registering or removing activity players,
 * recorder actions) into a batch processor, which hands them back in batches to ProcessCommands.
 * Each batch has its record commands merged into one, and each command then runs against a
 * recorder and player that are created lazily and reused for later batches. Public methods only
 * enqueue, and only while the processor reports IsProcessingItems, so the work itself runs in the
 * processor's callback.
 */
using System;
using System.Collections.Generic;
using Aloha.Automation.Integration.AutomationClientCommands;
using Aloha.Automation.Integration.AutomationClientProcess;
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Reflection;
using Aloha.Automation.Integration.Serialization;
using log4net;

namespace Aloha.Automation.Integration
{
	public class AutomationClient : IAutomationClient
	{
		/// <summary>
		/// Static so the singleton accessor and the static merge helper share one logger.
		/// </summary>
		private static readonly ILog Log = LogManager.GetLogger(typeof (AutomationClient));
		/// <summary>
		/// Created lazily by Instance under InstanceLocker so concurrent first calls get the same
		/// client.
		/// </summary>
		private static IAutomationClient s_Instance;
		private static readonly object InstanceLocker = new object();
		private readonly BatchQueueProcessor<IAutomationCommand> m_BatchQueueProcessor;
		/// <summary>
		/// Null until a command needs it, and kept for later batches; CreatePlayer also depends on
		/// it.
		/// </summary>
		private IRecorder m_Recorder;
		private IPlayer m_Player;

		public AutomationClient()
		{
			// ProcessCommands is the callback that receives queued commands, with a 100 ms timer
			// boundary passed to the processor.
			m_BatchQueueProcessor = new BatchQueueProcessor<IAutomationCommand>("Batch recording activity dtos locally and on the back of house", ProcessCommands, new TimerBoundary(), TimeSpan.FromMilliseconds(100));
		}

		public static IAutomationClient Instance
		{
			get
			{
				lock (InstanceLocker)
				{
					if (s_Instance == null)
					{
						s_Instance = new AutomationClient();
					}
					return s_Instance;
				}
			}
		}

		/// <summary>
		/// Accessor to find out outside the process if playback mode is on.
		/// We need to ensure that both a machine environment variable has been configured and
		/// also that the agent is running so that we know playback will actually occur.
		/// Unix keeps no machine-wide variables apart from those handed to each process (Mono reads the machine
		/// target there as unset), so there the variable is read from the process environment.
		/// </summary>
		public static bool IsInPlaybackMode
		{
			get
			{
				var machine = global::System.Environment.OSVersion.Platform == PlatformID.Unix ? EnvironmentVariableTarget.Process : EnvironmentVariableTarget.Machine;
				// The comparison ignores case, and the agent process check runs only when the
				// variable matches.
				return string.Equals(global::System.Environment.GetEnvironmentVariable("PLAYBACK", machine), "TRUE",
										StringComparison.InvariantCultureIgnoreCase) && AutomationClientProcessManager.Instance.IsProcessRunning("AutomationAgent.exe");
			}
		}

		public void Record(params ActivityDto[] activities)
		{
			// When the processor is not taking items, the activities are dropped without error;
			// the other enqueue methods below follow the same rule.
			if (m_BatchQueueProcessor.IsProcessingItems)
			{
				m_BatchQueueProcessor.ProcessLater(new RecordCommand(activities));
			}
		}

		public void RegisterActivityPlayer<T>(PlaybackAction<T> playAction, string description, params object[] formatParameters) where T : class
		{
			if (m_BatchQueueProcessor.IsProcessingItems)
			{
				m_BatchQueueProcessor.ProcessLater(new RegisterPlayerCommand<T>(playAction, description, formatParameters));
			}
		}

        public void RegisterActivityPlayer<T>(Action<T> playAction, string description, params object[] formatParameters) where T : class
		{
			// Adapts a one-argument action to PlaybackAction by ignoring the second argument, so
			// both overloads enqueue the same command type.
			RegisterActivityPlayer(new PlaybackAction<T>((a, o) => playAction(a)), description, formatParameters);
		}

		public void RegisterActivityPlayer(IActivityPlayer activityPlayer)
		{
			if (m_BatchQueueProcessor.IsProcessingItems)
			{
				m_BatchQueueProcessor.ProcessLater(new RegisterActivityPlayerCommand(activityPlayer));
			}
		}

		public void PerformActionOnRecorder(Action<IRecorder> action)
		{
			if(m_BatchQueueProcessor.IsProcessingItems)
			{
				m_BatchQueueProcessor.ProcessLater(new RecorderActionCommand(action));
			}
		}

		public void Unregister(IActivityPlayer activityPlayer)
		{
			if (m_BatchQueueProcessor.IsProcessingItems)
			{
				m_BatchQueueProcessor.ProcessLater(new UnregisterPlayerCommand(activityPlayer));
			}
		}

		/// <summary>
		/// Delegates to ProcessAllBeforeProceeding for whatever the methods above have queued.
		/// </summary>
		public void FinishSendingEvents()
		{
			if (m_BatchQueueProcessor != null)
			{
				m_BatchQueueProcessor.ProcessAllBeforeProceeding();
			}
		}

		/// <summary>
		/// Returns true for an empty batch and also after running commands whether or not each one
		/// succeeded; a failure is only logged.
		/// </summary>
		private bool ProcessCommands(params IAutomationCommand[] commands)
		{
			Log.InfoFormat("Processing commands");
			if (commands.Length == 0)
			{
				Log.Info("There are no commands so returning true");
				return true;
			}
            IEnumerable<IAutomationCommand> commandsToProcess = MergeRecordCommandsIntoOne(commands);
            foreach (var command in commandsToProcess)
			{
				// Recorder and player are created on first need, so a batch holding only
				// recorder-free commands creates neither.
				if (command.RequiresRecorder)
				{
					CreateRecorder();
				}

				if (command.RequiresPlayer)
				{
					CreatePlayer();
				}
				bool success = command.Execute(m_Recorder, m_Player);
				if (!success)
				{
					Log.DebugFormat("{0} was not successful, so automation client is shutting down", command);
				}
			}
			return true;
		}

        /// <summary>
        /// Non-record commands keep their relative order, and all record activities follow them as
        /// one command, e.g. [Record(a), Register, Record(b, c)] becomes [Register, Record(a, b,
        /// c)], so registrations in a batch run before its recording.
        /// </summary>
        public static IEnumerable<IAutomationCommand> MergeRecordCommandsIntoOne(params IAutomationCommand[] commands)
        {
            // Pull any record commands out so they can be merged into one.
	        List<ActivityDto> recordActivities = new List<ActivityDto>();
	        List<IAutomationCommand> recorderCommands = new List<IAutomationCommand>();
            foreach (var command in commands)
            {
                RecordCommand recordCommand = command as RecordCommand;
                if (recordCommand != null)
                {
                    recordActivities.AddRange(recordCommand.Activities);
                }
                else
                {
                    recorderCommands.Add(command);
                }
            }
            // With no record commands, no empty RecordCommand is added.
            if (recordActivities.Count > 0)
            {
                recorderCommands.Add(new RecordCommand(recordActivities.ToArray()));
            }
            return recorderCommands;
        }

        /// <summary>
        /// A player is built from the recorder, so one is created first if none exists yet.
        /// </summary>
        private void CreatePlayer()
		{
			if (m_Player == null)
			{
				if (m_Recorder == null)
				{
					CreateRecorder();
				}
				m_Player = Player.CreatePlayer(m_Recorder);
			}
		}

		private void CreateRecorder()
		{
			if (m_Recorder == null)
			{
				m_Recorder = Recorder.CreateRecorder();
			}
		}
	}
}
