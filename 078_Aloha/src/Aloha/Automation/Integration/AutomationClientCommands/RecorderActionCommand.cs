/*
 * Runs a caller-supplied action against the recorder, needing a recorder but no player, and
 * reports success as the recorder's IsRecording value once the action returns.
 */
using System;

namespace Aloha.Automation.Integration.AutomationClientCommands
{
	public class RecorderActionCommand : AutomationCommand
	{
		private readonly Action<IRecorder> m_RecorderAction;

		public RecorderActionCommand(Action<IRecorder> recorderAction) : base(true, false)
		{
			m_RecorderAction = recorderAction;
		}

		public override bool Execute(IRecorder recorder, IPlayer player)
		{
			m_RecorderAction.Invoke(recorder);
			return recorder.IsRecording;
		}
	}
}
