using System;
using System.Runtime.Serialization;

namespace Melbevia.Platform.WcfTransport
{
	/// <summary>
	/// The SupportedService data contract provides the WCF DataContract on the
	/// service and the client to track the services that a cluster supports
	/// and to retrieve available services from a cluster.
	/// </summary>
	[Serializable]
	[DataContract]
	public class SupportedService
	{
		private Uri    _endpointUri = null;
		private string _serviceName = string.Empty;
		private string _assemblyQualifiedServiceName = string.Empty;

		/// <summary>
		/// The constructor for the SupportedService class.
		/// </summary>
		public SupportedService(){}

		/// <summary>
		/// The constructor for the SupportedService class sorted out for usage.
		/// </summary>
		/// <param name="endpointUri">The endpoint Uri for the Service.</param>
		/// <param name="serviceName">The name of the service interface.</param>
		/// <param name="qualifiedServiceName">The type qualified name of the service interface.</param>
		public SupportedService(Uri endpointUri, string serviceName, string qualifiedServiceName)
		{
			_endpointUri = endpointUri;
			_serviceName = serviceName;
			_assemblyQualifiedServiceName = qualifiedServiceName;
		}

		/// <summary>
		/// This method returns the endpoint Uri for the supported service interface.
		/// </summary>
		[DataMember]
		public Uri EndpointUri { get { return _endpointUri; } set { _endpointUri = value; } }
		/// <summary>
		/// This method returns the service name of the supported service interface.
		/// </summary>
		[DataMember]
		public string ServiceName { get { return _serviceName; } set { _serviceName = value; } }
		/// <summary>
		/// This method returns the qualified service name of the supported service interface.
		/// </summary>
		[DataMember]
		public string AssemblyQualifiedServiceName { get { return _assemblyQualifiedServiceName; } set { _assemblyQualifiedServiceName = value; } }
		/// <summary>
		/// This method parses and returns the (syntax valid) service type name without the .Net version, culture or key information.
		/// </summary>
		public string ServiceTypeName 
		{
			get
			{
				string result = string.Empty;
				if (_assemblyQualifiedServiceName != null)
				{
					string[] parts = _assemblyQualifiedServiceName.Split(new char[] { ',' });
					// With fewer than two comma parts the result is empty. Generic names that
					// contain commas inside brackets are split at the wrong place.
					if (parts.Length >= 2)
					{
						result = string.Format("{0}, {1}", parts[0].Trim(), parts[1].Trim() );
					}
				}
				return result;
			}
		}
	}
}
