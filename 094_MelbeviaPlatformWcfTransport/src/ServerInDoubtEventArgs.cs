namespace Melbevia.Platform.WcfTransport
{
	using System;
    using System.Runtime.Serialization;

	/// <summary>
	/// Event fired when a server is in doubt about its ha status
	/// </summary>
    [DataContract]
	[Serializable]
	public class ServerInDoubtEventArgs : ServerAvailableEventArgs
	{
		/// <summary>
		/// The data contract also carries the inherited members, including the master score.
		/// </summary>
		private Boolean _isInDoubt;

		/// <summary>
		/// InDoubt flag
		/// </summary>
		[DataMember]
		public Boolean IsInDoubt
		{
			get { return _isInDoubt; }
			set { _isInDoubt = value; }
		}


		/// <summary>
		/// Event Constructor
		/// </summary>
		public ServerInDoubtEventArgs()
		{

		}

		/// <summary>
		/// Event Constructor
		/// </summary>
		/// <param name="serverUri">Uri of the server that is in doubt</param>
		/// <param name="role">Role of the server in doubt</param>
		/// <param name="serverInstanceId">Instace identifier of the server in doubt</param>
		/// <param name="isInDoubt"><c>true</c> if the server is in doubt about its ha status, <c>false</c> otherwise</param>
		public ServerInDoubtEventArgs(Uri serverUri, ServerRole role, Guid serverInstanceId, Boolean isInDoubt) 
			: base(serverUri, role, serverInstanceId)
		{
			// The base constructor runs first and leaves the master score at zero.
			_isInDoubt = isInDoubt;
		}
	}

 
}
