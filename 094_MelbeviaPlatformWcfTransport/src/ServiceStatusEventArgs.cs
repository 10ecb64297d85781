/*
 * Adds a service name to the server-availability data, so a single message names both a server and
 * one of its services.
 */
using System;
using System.Runtime.Serialization;
using Melbevia.Platform.Logging;

namespace Melbevia.Platform.WcfTransport
{
	[Serializable]
	[DataContract]
	public class ServiceStatusEventArgs : ServerAvailableEventArgs
	{
		string _serviceName = string.Empty;

		[DataMember]
		public string ServiceName
		{
			get{return _serviceName;}
			set{_serviceName = value;}
		}

		public ServiceStatusEventArgs() : base() { }

		public ServiceStatusEventArgs(string serviceName) : base()
		{
			_serviceName = serviceName;
		}

		/// <summary>
		/// The base constructor takes the role before the instance id, unlike this constructor's
		/// parameter order.
		/// </summary>
		public ServiceStatusEventArgs(string serviceName, Uri serverUri, Guid serverInstanceId, ServerRole role) : base(serverUri, role, serverInstanceId)
		{
			_serviceName = serviceName;
		}
	}
}
