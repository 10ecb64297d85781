/*
 * Holds what one node knows about another server: its address, instance id, role, fault-tolerant
 * master score, supported services and when it was last heard from.
 */
using System;
using System.Collections.Generic;

namespace Melbevia.Platform.WcfTransport
{
	public enum MasterStatus : int
	{
		AnnounceCandidacy = 0,
		CancelCandidacy = 1,
		IsMaster = 2,
		NoLongerMaster = 3
	}

	[Serializable]
	public enum ServerRole : int
	{
		Primary = 0,
		Secondary = 1,
		FaultTolerantMaster = 2,
		CandidateFaultTolerantMaster = 3
	}


	[Serializable]
	public class AvailableServer
	{
		/// <summary>
		/// Int32.MinValue means never stamped; only the URI constructor sets it, from
		/// Environment.TickCount, which counts milliseconds since system start and wraps to
		/// negative values.
		/// </summary>
		int _lastContact = Int32.MinValue;
		Uri _serverUri;
		Guid _serverInstanceId;
		ServerRole _serverRole;
		int _faultTolerantMasterScore;
		/// <summary>
		/// Starts empty so SupportedServices is non-null unless a caller assigns something else
		/// through the setter.
		/// </summary>
		IList<SupportedService> _supportedServices = new List<SupportedService>();

		public int LastContact
		{
			get{return _lastContact;}
			set{_lastContact = value;}
		}

		public Uri ServerUri
		{
			get{return _serverUri;}
			set{_serverUri = value;}
		}

		public Guid ServerInstanceId
		{
			get{return _serverInstanceId;}
			set{_serverInstanceId = value;}
		}

		public ServerRole ServerRole
		{
			get{return _serverRole;}
			set{_serverRole = value;}
		}

		public int FaultTolerantMasterScore
		{
			get{return _faultTolerantMasterScore;}
			set{_faultTolerantMasterScore = value;}
		}

		public IList<SupportedService> SupportedServices
		{
			get{return _supportedServices;}
			set{_supportedServices = value;}
		}

		public AvailableServer()
		{
		}

		public AvailableServer(Uri serverUri, Guid serverInstanceId)
		{
			_serverUri = serverUri;
			_lastContact = Environment.TickCount;
			_serverInstanceId = serverInstanceId;
		}
	}
}
