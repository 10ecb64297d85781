using System;
using System.Threading;
using Aloha.Automation.Integration.AlohaTransactionGateway.Dto;
using TelteBex;

namespace AutomationIntegration
{
	/// <summary>
	/// Two auto-reset events form a handshake between the application thread, in WaitForAutomation,
	/// and the player thread, in WaitForExecution. Each Set releases one waiter, or stays signaled
	/// until the next waiter arrives.
	/// </summary>
	public class AutomationSynchronizer
	{
		private readonly ILogWriter m_LogWriter;
		private LoyaltyActivityDto  m_ActivityDto;
		private readonly AutoResetEvent m_WaitForAutomation = new AutoResetEvent(false);
		private readonly AutoResetEvent m_WaitForExecution = new AutoResetEvent(false);
		private readonly TimeSpan m_ResetWaitTime = TimeSpan.FromSeconds(5);

		public AutomationSynchronizer(ILogWriter logWriter)
		{
			m_LogWriter = logWriter;
		}

		/// <summary>
		/// The player thread writes this before it signals m_WaitForAutomation, so a caller
		/// released from WaitForAutomation sees the dto stored for its call.
		/// </summary>
		public LoyaltyActivityDto LoyaltyActivityDto => m_ActivityDto;

		/// <summary>
		/// This means we have just received a loyalty activity dto event. That means we are in playback mode and so we will need to wait for
		/// the player to execute the request and return a response (which is assigned to the dto). This method will return once the 
		/// dto of the activity has been activated and played through.
		/// </summary>
		public void WaitForAutomation()
		{
			//We are finished with anything and we now need to wait for automation to finish playing back this activity
			m_WaitForExecution.Set();// So the the acitivity player can execute;
			//now if we wait for 5 seconds and we still have not played back the activity, we will signal once more and wait for it again.
			//This is intended solution because we could be in a situation where there are two different ActivityPlayers
			//registered to handle the same transaction id.
			if (!m_WaitForAutomation.WaitOne(m_ResetWaitTime))
			{
				// Two Sets with no waiter collapse into one signal, so this Set only matters if a
				// player already took the first one. The wait below has no timeout and blocks
				// until some player calls WaitForExecution.
				m_WaitForExecution.Set();
				m_LogWriter.Write("Finished waiting first time with return of false, waiting once more to give playback a chance to come through.");// In this version we are going to log it.
				m_WaitForAutomation.WaitOne();
			}
			m_LogWriter.Write("Finished waiting for Automation");
		}

		/// <summary>
		/// This means that we just got an event callback from the transaction player saying that we should execute, meaning we are in playback mode.
		/// This means that we need to wait until the dto is finished being played back and we have our response. Before we drop that wait exit
		/// and return the activity does the formatter read the dto contents.
		/// </summary>
		public void WaitForExecution(LoyaltyActivityDto activtyDto)
		{
			// Stored before blocking so the dto is in place before the application thread is
			// released.
			m_ActivityDto = activtyDto;
			m_LogWriter.Write("Waiting one for Execution reset event");
			m_WaitForExecution.WaitOne();
			m_LogWriter.Write("Calling set on WaitForAutomation reset event.");
			m_WaitForAutomation.Set();
			m_LogWriter.Write("Finished waiting for Execution");
		}
	}
}
