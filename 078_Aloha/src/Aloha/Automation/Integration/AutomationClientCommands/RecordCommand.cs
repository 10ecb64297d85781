/*
 * Sends a fixed batch of activity DTOs to a recorder and needs a recorder but no player.
 * Encryptable activities are encrypted in place before recording, and success is the recorder's
 * IsRecording state afterwards.
 */
using Aloha.Automation.Integration.Dtos;
using Aloha.Automation.Integration.Encryption;
using log4net;

namespace Aloha.Automation.Integration.AutomationClientCommands
{
	public class RecordCommand : AutomationCommand
	{
        private static readonly ILog Log = LogManager.GetLogger(typeof(RecordCommand));

		public ActivityDto[] Activities
		{
			get { return m_Activities; }
		}

		public int NumberOfRecordedActivites
		{
			get { return m_Activities.Length; }
		}

		private ActivityDto[] m_Activities;

		public RecordCommand(params ActivityDto[] activities) : base(true, false)
		{
			m_Activities = activities;
		}

		public override bool Execute(IRecorder recorder, IPlayer player)
		{
			Log.InfoFormat("Sending events to store activity recorder and local recorder");
			// An empty batch reports success without touching the recorder, so IsRecording is not
			// consulted.
			if (m_Activities.Length == 0)
			{
				Log.Info("There are no events so returning true");
				return true;
			}
			// Encrypt changes the DTO objects themselves, so Activities exposes the encrypted form
			// after Execute. This step comes before Record so the recorder receives the encrypted
			// values.
			EncryptActivitesIfNeeded();
			Log.InfoFormat("Sending {0} to be recorded", m_Activities.ToDelimitedList(", "));
			recorder.Record(m_Activities);
			return recorder.IsRecording;
		}

		private void EncryptActivitesIfNeeded()
        {
            foreach (ActivityDto activity in m_Activities)
            {
                IEncryptable encryptableActivity = activity as IEncryptable;
                if (encryptableActivity != null)
                {
                    encryptableActivity.Encrypt();
                }
            }
        }
	}
}
