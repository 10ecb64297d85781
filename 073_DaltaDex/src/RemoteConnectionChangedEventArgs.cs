using System;

namespace DaltaDex
{
	// Wrapper class for eFreq's notification of changes to the connection(s).
	public class RemoteConnectionChangedEventArgs : EventArgs
	{
		private readonly RemotingServerStatusType status;

		public RemoteConnectionChangedEventArgs(RemotingServerStatusType status)
		{
			this.status = status;
		} // public RemoteConnectionChangedEventArgs(RemotingServerStatusType status)

		/// <summary>
		/// The status is fixed at construction and cannot change afterwards.
		/// </summary>
		public RemotingServerStatusType GetConnectionStatus()
		{
			return this.status;
		} // public RemotingServerStatusType GetConnectionStatus()
	} // public class RemoteConnectionChangedEventArgs : EventArgs
} // namespace DaltaDex
