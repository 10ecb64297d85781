namespace Melbevia.Platform.WcfTransport
{
	using System;

	/// <summary>
	/// Event argments for Master status Change
	/// </summary>
	[Serializable]
	public class MasterStatusChangeEventArgs : EventArgs
	{
		/// <summary>
		/// Without a data contract, serialization writes these private fields, so renaming them
		/// changes the serialized form.
		/// </summary>
		private MasterStatus _masterStatus;
		private Uri  _serverUri;

		/// <summary>
		/// Server Master status
		/// </summary>
		public MasterStatus MasterStatus
		{
			get { return _masterStatus; }
			set { _masterStatus = value; }
		}

		/// <summary>
		/// Uri of the server
		/// </summary>
		public Uri ServerUri
		{
			get { return _serverUri; }
			set { _serverUri = value; }
		}

		/// <summary>
		/// Event Constructor
		/// </summary>
		public MasterStatusChangeEventArgs()
		{
			
		}

		/// <summary>
		/// Event Constructor
		/// </summary>
		/// <param name="serverUri">URi of the server that is changing the Master status</param>
		/// <param name="status">Master status</param>
		public MasterStatusChangeEventArgs(Uri serverUri, MasterStatus status)
		{
			// Null is accepted for either argument and stored as given.
			_serverUri = serverUri;
			_masterStatus = status;
		}
	}
}
