namespace Melbevia.Platform.WcfTransport
{
	using System;
    using System.Runtime.Serialization;

	/// <summary>
	/// Event arguments for a server that becomes available
	/// </summary>
	[Serializable]
    [DataContract]
	public class ServerAvailableEventArgs : EventArgs
	{
		/// <summary>
		/// The [Serializable] form is these fields, while the data contract uses the marked
		/// properties; renaming either changes the wire shape.
		/// </summary>
		private Uri _serverUri;
		private Guid _serverInstanceId;
		private ServerRole _serverRole;
        private int _faultTolerantMasterScore;

		/// <summary>
		/// Server Uri
		/// </summary>
        [DataMember]
        public Uri ServerUri
		{
			get { return _serverUri; }
			set { _serverUri = value; }
		}

		/// <summary>
		/// Server Role
		/// </summary>
        [DataMember]
        public ServerRole ServerRole
		{
			get { return _serverRole; }
			set { _serverRole = value; }
		}

		/// <summary>
		/// Server Instance identifier
		/// </summary>
        [DataMember]
        public Guid ServerInstanceId
		{
			get { return _serverInstanceId; }
			set { _serverInstanceId = value; }
		}


        /// <summary>
        /// Master score of the fault tolerant server
        /// </summary>
        [DataMember(EmitDefaultValue=false)]
        public int FaultTolerantMasterScore
        {
            get { return _faultTolerantMasterScore; }
            set { _faultTolerantMasterScore = value; }
        }

		/// <summary>
		/// Event Constructor
		/// </summary>
		public ServerAvailableEventArgs()
		{

		}

		/// <summary>
		/// Event Constructor
		/// </summary>
		/// <param name="serverUri">URi of the server</param>
		/// <param name="role">Role of the Server</param>
		/// <param name="serverInstanceId">Instance identifier of the server</param>
		public ServerAvailableEventArgs(Uri serverUri, ServerRole role, Guid serverInstanceId)
		{
			// The master score is not set here, so it stays zero and is not sent unless assigned
			// afterwards.
			_serverUri = serverUri;
			_serverRole = role;
			_serverInstanceId = serverInstanceId;
		}
	}
}
