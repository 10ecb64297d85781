namespace SyveTix.Http
{
	using System;
	using System.Collections.Generic;
	using TelteBex;
	using SyveTix.Multicast;

	/// <summary>
	/// Delegate for anyone that wants to get http requests.
	/// </summary>
	/// <param name="Context">The message that we recieved</param>
	/// <returns>The message that we are sending back to the message's producer.</returns>
	public delegate HttpResponse ReceiveHttpRequestDelegate(HttpRequest Context);

	/// <summary>
	/// Receives HTTP requests and hands each to ReceiveHttpRequestCallback, whose result becomes
	/// the reply.
	/// </summary>
	public interface IHttpConsumer
	{
		/// <summary>
		/// Start this consumer.
		/// </summary>
		void Start();

		/// <summary>
		/// Stop this connection.
		/// </summary>
		void Stop();

		/// <summary>
		/// The list of addresses that this consumer is listening on.
		/// <remarks>I wish we did not have to use a Array, we can not implement it as an IReadOnlyList
		/// because we support .net 3.5.</remarks>
		/// </summary>
		string[] Addresses
		{
			get;
		}

		/// <summary>
		/// The TCP port that this consumer is bound in.
		/// </summary>
		int Port
		{
			get;
		}

		/// <summary>
		/// Globally Unique Identifier.
		/// </summary>
		string GUID
		{
			get;
		}

		/// <summary>
		/// The RSA public key for this consumer.
		/// </summary>
		string PublicKey
		{
			get;
		}

		/// <summary>
		/// The callback method to call when a request is made.
		/// </summary>
		ReceiveHttpRequestDelegate ReceiveHttpRequestCallback
		{
			get;
			set;
		}

		/// <summary>
		/// The producer's key arrives encrypted, matching what
		/// IHttpProducer.GetProducerKeyEncrypted returns.
		/// </summary>
		void SetProducerKey(string producerId, byte[] encryptedProducerKey);
	}
}
