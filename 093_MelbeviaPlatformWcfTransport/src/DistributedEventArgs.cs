using System;

namespace Melbevia.Platform.WcfTransport
{
	/// <summary>
	/// A class to contain distributed event information.
	/// </summary>
	[Serializable]
	public class DistributedEventArgs : EventArgs
	{
		/// <summary>
		/// All three ids default to Guid.Empty, so a value built with the parameterless constructor
		/// carries empty ids until set.
		/// </summary>
		private Guid _serverId = Guid.Empty;
		private Guid _clientId = Guid.Empty;
		private Guid _workflowId = Guid.Empty;
		/// <summary>
		/// Constructor for the DistributedEventArgs class.
		/// </summary>
		public DistributedEventArgs() { }
		/// <summary>
		/// Constructor for the DistributedEventArgs class.
		/// </summary>
		/// <param name="serverId">The unique id for the server. Usually, process id.</param>
		/// <param name="clientId">The unique id for the client waiting on the result.</param>
		public DistributedEventArgs( Guid serverId, Guid clientId)
		{
			ServerId = serverId;
			ClientId = clientId;
		}


		/// <summary>
		/// Same as the two-id constructor but also sets the workflow id; without it the workflow id
		/// stays Guid.Empty.
		/// </summary>
		public DistributedEventArgs(Guid serverId, Guid clientId, Guid workflowId)
		{
			ServerId   = serverId;
			ClientId   = clientId;
			WorkflowId = workflowId;
		}

		/// <summary>
		/// Get or set the server id.
		/// </summary>
		public Guid ServerId 
		{
			get { return _serverId; } 
			set { _serverId = value; }
		}
		/// <summary>
		/// Get or set the client id.
		/// </summary>
		public Guid ClientId 
		{
			get { return _clientId; }
			set { _clientId = value; }
		}
		/// <summary>
		/// Get or set the workflow id.
		/// </summary>
		public Guid WorkflowId 
		{
			get { return _workflowId; }
			set { _workflowId = value; }
		}
	}
}
