namespace SyveTix.Http {
	using TelteBex;

	/// <summary>
	/// Client side of the consumer link; the consumer fields identify the endpoint it talks to.
	/// </summary>
	public interface IHttpProducer {
		/// <summary>
		/// Sends a request to the consumer
		/// </summary>
		/// <param name="request">The message to send</param>
		/// <returns>The response that we got from the message's consumer.</returns>
		HttpResponse SendHttpRequest(HttpRequest request);

		/// <summary>
		/// The address of the consumer.
		/// </summary>
		string ConsumerAddress
		{
			get;
		}

		/// <summary>
		/// The port of the consumer.
		/// </summary>
		int ConsumerPort
		{
			get;
		}

		/// <summary>
		/// Consumer's Globally Unique Identifier.
		/// </summary>
		string ConsumerGUID
		{
			get;
		}

		/// <summary>
		/// Consumer's RSA public key.
		/// </summary>
		string ConsumerPublicKey
		{
			get; set;
		}

		/// <summary>
		/// The new Timeout of this connection.
		/// </summary>
		int Timeout
		{
			get; set;
		}

		#region Standard getters.

		/// <summary>
		/// The Globally Unique Identifier of this producer.
		/// </summary>
		string ProducerGUID
		{
			get;
		}

		#endregion

		/// <summary>
		/// Key handed to the consumer through SetProducerKey together with ProducerGUID.
		/// </summary>
		byte[] GetProducerKeyEncrypted();
	}

}
