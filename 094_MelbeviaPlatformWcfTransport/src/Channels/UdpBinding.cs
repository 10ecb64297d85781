/*
 * Implements a one-way WCF transport over UDP. UdpBinding pairs a text SOAP encoder with
 * UdpTransportBindingElement, which builds a channel factory for sending and a listener for
 * receiving, and each of them takes the encoder from the binding context. On the sending side,
 * each UdpOutputChannel has its own UdpClient and sends every message as a single datagram. On the
 * receiving side, opening the listener binds a socket and starts a background thread that decodes
 * each datagram and queues it in the one UdpInputChannel. Closing the listener closes that socket,
 * which ends the thread and marks the channel's input as finished.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;

namespace Melbevia.Platform.WcfTransport.Channels
{
	/// <summary>
	/// The soap.udp binding of the discovery contracts: one-way datagrams, each a text-encoded
	/// SOAP message, sent to a unicast, broadcast or multicast address and received on the port of
	/// the listen address on every local interface.
	/// </summary>
	public class UdpBinding : Binding
	{
		public override string Scheme { get { return "soap.udp"; } }

		public override BindingElementCollection CreateBindingElements()
		{
			BindingElementCollection elements = new BindingElementCollection();
			// WCF expects the transport element last in the stack, so the encoder is added first.
			elements.Add(new TextMessageEncodingBindingElement(MessageVersion.Soap12WSAddressing10, Encoding.UTF8));
			elements.Add(new UdpTransportBindingElement());
			return elements;
		}
	}

	/// <summary>
	/// Builds the sending (IOutputChannel) and receiving (IInputChannel) sides of soap.udp.
	/// </summary>
	public class UdpTransportBindingElement : TransportBindingElement
	{
		/// <summary>
		/// The largest payload of one UDP datagram.
		/// </summary>
		internal const int MaxDatagramSize = 65507;

		public UdpTransportBindingElement() { }

		/// <summary>
		/// Copy constructor that Clone uses; the base copies the common transport settings.
		/// </summary>
		protected UdpTransportBindingElement(UdpTransportBindingElement other) : base(other) { }

		public override string Scheme { get { return "soap.udp"; } }

		public override BindingElement Clone()
		{
			return new UdpTransportBindingElement(this);
		}

		public override bool CanBuildChannelFactory<TChannel>(BindingContext context)
		{
			// Only the one-way send shape is built; request-reply and duplex channel shapes are
			// refused.
			return typeof(TChannel) == typeof(IOutputChannel);
		}

		public override bool CanBuildChannelListener<TChannel>(BindingContext context)
		{
			return typeof(TChannel) == typeof(IInputChannel);
		}

		public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
		{
			if (!CanBuildChannelFactory<TChannel>(context))
				throw new ArgumentException("soap.udp only sends on IOutputChannel");
			// The cast goes through object because a generic type can't be cast directly; it holds
			// because the check above made TChannel IOutputChannel.
			return (IChannelFactory<TChannel>)(object)new UdpChannelFactory(context, GetEncoder(context));
		}

		public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
		{
			if (!CanBuildChannelListener<TChannel>(context))
				throw new ArgumentException("soap.udp only receives on IInputChannel");
			return (IChannelListener<TChannel>)(object)new UdpChannelListener(context, GetEncoder(context));
		}

		private static MessageEncoder GetEncoder(BindingContext context)
		{
			// Remove takes the encoding element out of the binding parameters, so the binding
			// consumes it here. When no encoding element is present, the fallback is the same text
			// SOAP 1.2 UTF-8 encoding that UdpBinding uses.
			MessageEncodingBindingElement encoding = context.BindingParameters.Remove<MessageEncodingBindingElement>();
			if (encoding == null)
				encoding = new TextMessageEncodingBindingElement(MessageVersion.Soap12WSAddressing10, Encoding.UTF8);
			return encoding.CreateMessageEncoderFactory().Encoder;
		}

		internal static int ToMilliseconds(TimeSpan timeout)
		{
			// Example: TimeSpan.MaxValue becomes Timeout.Infinite, and 2.5 seconds becomes 2500;
			// fractions of a millisecond are dropped.
			return timeout.TotalMilliseconds >= int.MaxValue ? Timeout.Infinite : (int)timeout.TotalMilliseconds;
		}
	}

	/// <summary>
	/// Opening and closing of the soap.udp channels and their managers: nothing waits, so the
	/// asynchronous forms complete at once.
	/// </summary>
	internal sealed class CompletedAsyncResult : IAsyncResult
	{
		private readonly object _state;
		private ManualResetEvent _waitHandle;

		/// <summary>
		/// The callback runs inside the constructor, so it fires before the Begin method that
		/// created this object returns; CompletedSynchronously tells the callback this happened.
		/// </summary>
		public CompletedAsyncResult(AsyncCallback callback, object state)
		{
			_state = state;
			if (callback != null)
				callback(this);
		}

		public object AsyncState { get { return _state; } }
		/// <summary>
		/// The wait handle is created only on the first request and starts signaled, because the
		/// operation is already done.
		/// </summary>
		public WaitHandle AsyncWaitHandle { get { return _waitHandle ?? (_waitHandle = new ManualResetEvent(true)); } }
		public bool CompletedSynchronously { get { return true; } }
		public bool IsCompleted { get { return true; } }
	}

	internal class UdpChannelFactory : ChannelFactoryBase<IOutputChannel>
	{
		private readonly MessageEncoder _encoder;

		public UdpChannelFactory(BindingContext context, MessageEncoder encoder) : base(context.Binding)
		{
			_encoder = encoder;
		}

		public override T GetProperty<T>()
		{
			// The encoder's message version is reported so WCF can check that it matches the
			// contract; every other property query goes to the base.
			if (typeof(T) == typeof(MessageVersion))
				return (T)(object)_encoder.MessageVersion;
			return base.GetProperty<T>();
		}

		protected override IOutputChannel OnCreateChannel(EndpointAddress address, Uri via)
		{
			// Each channel gets its own UdpClient, so closing one channel does not affect the
			// others.
			return new UdpOutputChannel(this, _encoder, address, via);
		}

		/// <summary>
		/// Opening the factory has nothing to set up, because sockets belong to the channels.
		/// </summary>
		protected override void OnOpen(TimeSpan timeout) { }
		protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) { return new CompletedAsyncResult(callback, state); }
		protected override void OnEndOpen(IAsyncResult result) { }
	}

	/// <summary>
	/// Sends each message as one datagram to the host and port of the Via address.
	/// </summary>
	internal class UdpOutputChannel : ChannelBase, IOutputChannel
	{
		private readonly MessageEncoder _encoder;
		private readonly EndpointAddress _remoteAddress;
		private readonly Uri _via;
		/// <summary>
		/// The client is never bound, so the operating system picks a source port on the first
		/// send.
		/// </summary>
		private readonly UdpClient _client = new UdpClient();
		/// <summary>
		/// Pools buffers up to the largest datagram; the encoder writes each message into one of
		/// them.
		/// </summary>
		private readonly BufferManager _bufferManager = BufferManager.CreateBufferManager(0, UdpTransportBindingElement.MaxDatagramSize);

		public UdpOutputChannel(ChannelManagerBase manager, MessageEncoder encoder, EndpointAddress remoteAddress, Uri via) : base(manager)
		{
			_encoder = encoder;
			_remoteAddress = remoteAddress;
			_via = via;
			// A socket must allow broadcast before it can send to a broadcast address such as
			// 255.255.255.255.
			_client.EnableBroadcast = true;
		}

		public EndpointAddress RemoteAddress { get { return _remoteAddress; } }
		public Uri Via { get { return _via; } }

		public void Send(Message message)
		{
			Send(message, DefaultSendTimeout);
		}

		public void Send(Message message, TimeSpan timeout)
		{
			ThrowIfDisposedOrNotOpen();
			IPAddress address;
			// A host name is resolved on every send and the first address is used; a failed lookup
			// throws here, outside the try block, so it is not wrapped in CommunicationException.
			if (!IPAddress.TryParse(_via.Host, out address))
				address = Dns.GetHostAddresses(_via.Host)[0];

			// The size limit makes the encoder throw for a message that would not fit, so a
			// message is never split across datagrams.
			ArraySegment<byte> buffer = _encoder.WriteMessage(message, UdpTransportBindingElement.MaxDatagramSize, _bufferManager);
			try
			{
				// The encoded bytes may start at an offset inside a larger pooled buffer, so they
				// are copied into an array that holds exactly the datagram.
				byte[] datagram = new byte[buffer.Count];
				Array.Copy(buffer.Array, buffer.Offset, datagram, 0, buffer.Count);
				_client.Send(datagram, datagram.Length, new IPEndPoint(address, _via.Port));
			}
			catch (SocketException ex)
			{
				// Socket errors are rethrown as CommunicationException, the type WCF callers
				// handle for transport failures.
				throw new CommunicationException(ex.Message, ex);
			}
			finally
			{
				// The pooled buffer goes back to the pool whether or not the send succeeded.
				_bufferManager.ReturnBuffer(buffer.Array);
			}
		}

		public IAsyncResult BeginSend(Message message, AsyncCallback callback, object state)
		{
			return BeginSend(message, DefaultSendTimeout, callback, state);
		}

		public IAsyncResult BeginSend(Message message, TimeSpan timeout, AsyncCallback callback, object state)
		{
			// The send happens synchronously, so by the time BeginSend returns the message is sent
			// and the callback has already run.
			Send(message, timeout);
			return new CompletedAsyncResult(callback, state);
		}

		public void EndSend(IAsyncResult result) { }

		/// <summary>
		/// Abort and close do the same thing here: release the client's socket.
		/// </summary>
		protected override void OnAbort() { _client.Close(); }
		protected override void OnClose(TimeSpan timeout) { _client.Close(); }
		protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) { OnClose(timeout); return new CompletedAsyncResult(callback, state); }
		protected override void OnEndClose(IAsyncResult result) { }
		protected override void OnOpen(TimeSpan timeout) { }
		protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) { return new CompletedAsyncResult(callback, state); }
		protected override void OnEndOpen(IAsyncResult result) { }
	}

	/// <summary>
	/// Binds the port of the listen address on all interfaces (shared, so several processes on one
	/// machine hear the same broadcasts) and hands out one input channel that yields the datagrams.
	/// </summary>
	internal class UdpChannelListener : ChannelListenerBase<IInputChannel>
	{
		private readonly MessageEncoder _encoder;
		private readonly Uri _uri;
		/// <summary>
		/// Set by OnClose; it wakes any accept or wait calls that are blocked on it.
		/// </summary>
		private readonly ManualResetEvent _closed = new ManualResetEvent(false);
		/// <summary>
		/// The delegates are kept in fields so each BeginInvoke and its EndInvoke use the same
		/// delegate instance.
		/// </summary>
		private readonly Func<TimeSpan, IInputChannel> _accept;
		private readonly Func<TimeSpan, bool> _waitForChannel;
		private Socket _socket;
		private Thread _receiveThread;
		private UdpInputChannel _channel;
		/// <summary>
		/// Read and written only under lock(this), so one accept hands out the channel.
		/// </summary>
		private bool _channelTaken;

		public UdpChannelListener(BindingContext context, MessageEncoder encoder) : base(context.Binding)
		{
			_encoder = encoder;
			_uri = new Uri(context.ListenUriBaseAddress, context.ListenUriRelativeAddress);
			_accept = OnAcceptChannel;
			_waitForChannel = OnWaitForChannel;
		}

		public override Uri Uri { get { return _uri; } }

		public override T GetProperty<T>()
		{
			if (typeof(T) == typeof(MessageVersion))
				return (T)(object)_encoder.MessageVersion;
			return base.GetProperty<T>();
		}

		protected override void OnOpen(TimeSpan timeout)
		{
			// ReuseAddress must be set before Bind so that other sockets can bind the same port.
			// Binding IPAddress.Any takes datagrams for that port from every interface, broadcasts
			// included.
			_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			_socket.Bind(new IPEndPoint(IPAddress.Any, _uri.Port));
			IPAddress address;
			// A literal host whose first byte has its top three bits set is treated as a multicast
			// group and joined, on an interface the operating system picks.
			if (IPAddress.TryParse(_uri.Host, out address) && (address.GetAddressBytes()[0] & 0xE0) == 0xE0)
				_socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(address));

			// The channel is created before the thread starts, so ReceiveLoop always has a channel
			// to deliver to.
			_channel = new UdpInputChannel(this, new EndpointAddress(_uri));
			_receiveThread = new Thread(ReceiveLoop);
			// A background thread, so a listener that was never closed does not keep the process
			// alive.
			_receiveThread.IsBackground = true;
			_receiveThread.Start();
		}

		private void ReceiveLoop()
		{
			// The receive buffer is reused for every datagram, so each message is copied into its
			// own pooled buffer; once ReadMessage has that buffer, the message owns it.
			byte[] datagram = new byte[UdpTransportBindingElement.MaxDatagramSize];
			BufferManager bufferManager = BufferManager.CreateBufferManager(0, UdpTransportBindingElement.MaxDatagramSize);
			try
			{
				while (true)
				{
					// Blocks until a datagram arrives. Closing the socket makes this throw, and
					// that is what ends the loop.
					int count = _socket.Receive(datagram);
					byte[] buffer = bufferManager.TakeBuffer(count);
					Array.Copy(datagram, buffer, count);
					Message message;
					try
					{
						message = _encoder.ReadMessage(new ArraySegment<byte>(buffer, 0, count), bufferManager);
					}
					catch (Exception)
					{
						// A datagram that is not a message of this encoding is dropped.
						continue;
					}
					// Queues the decoded message for the input channel's readers.
					_channel.Deliver(message);
				}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
			finally
			{
				// Runs however the loop ends, so readers always learn that input has finished
				// instead of waiting forever.
				_channel.EndOfInput();
			}
		}

		protected override IInputChannel OnAcceptChannel(TimeSpan timeout)
		{
			// The one channel is handed out once; later accepts wait until the listener closes and
			// then return null, which ends the accept loop of the dispatcher.
			lock (this)
			{
				if (!_channelTaken)
				{
					_channelTaken = true;
					return _channel;
				}
			}
			// Returns null both when the listener closes and when the timeout passes first.
			_closed.WaitOne(UdpTransportBindingElement.ToMilliseconds(timeout));
			return null;
		}

		protected override IAsyncResult OnBeginAcceptChannel(TimeSpan timeout, AsyncCallback callback, object state)
		{
			// BeginInvoke runs OnAcceptChannel on a thread-pool thread, and EndInvoke rethrows
			// anything it threw.
			return _accept.BeginInvoke(timeout, callback, state);
		}

		protected override IInputChannel OnEndAcceptChannel(IAsyncResult result)
		{
			return _accept.EndInvoke(result);
		}

		protected override bool OnWaitForChannel(TimeSpan timeout)
		{
			lock (this)
			{
				// While the channel has not been handed out, a channel is ready at once.
				if (!_channelTaken)
					return true;
			}
			// After the channel has been handed out, the answer is true only if the listener
			// closes within the timeout.
			return _closed.WaitOne(UdpTransportBindingElement.ToMilliseconds(timeout));
		}

		protected override IAsyncResult OnBeginWaitForChannel(TimeSpan timeout, AsyncCallback callback, object state)
		{
			return _waitForChannel.BeginInvoke(timeout, callback, state);
		}

		protected override bool OnEndWaitForChannel(IAsyncResult result)
		{
			return _waitForChannel.EndInvoke(result);
		}

		protected override void OnAbort() { OnClose(TimeSpan.Zero); }

		protected override void OnClose(TimeSpan timeout)
		{
			// Signals any blocked accept and wait calls, then closes the socket, which ends
			// ReceiveLoop.
			_closed.Set();
			if (_socket != null)
				_socket.Close();
		}

		protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) { OnClose(timeout); return new CompletedAsyncResult(callback, state); }
		protected override void OnEndClose(IAsyncResult result) { }
		/// <summary>
		/// Opening happens synchronously: the socket is bound and the thread started before the
		/// callback runs.
		/// </summary>
		protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) { OnOpen(timeout); return new CompletedAsyncResult(callback, state); }
		protected override void OnEndOpen(IAsyncResult result) { }
	}

	/// <summary>
	/// Yields the messages the listener received, in order; once the listener has stopped,
	/// TryReceive answers true with no message, which tells the dispatcher the input has ended.
	/// </summary>
	internal class UdpInputChannel : ChannelBase, IInputChannel
	{
		private readonly EndpointAddress _localAddress;
		/// <summary>
		/// The default backing queue is first-in first-out, so messages are handed out in arrival
		/// order.
		/// </summary>
		private readonly BlockingCollection<Message> _messages = new BlockingCollection<Message>();
		private readonly Func<TimeSpan, Message> _receive;
		/// <summary>
		/// A Func cannot carry an out parameter, so the try-receive result and the message travel
		/// together in a Tuple through BeginInvoke and EndInvoke.
		/// </summary>
		private readonly Func<TimeSpan, Tuple<bool, Message>> _tryReceive;
		private readonly Func<TimeSpan, bool> _waitForMessage;

		public UdpInputChannel(ChannelManagerBase manager, EndpointAddress localAddress) : base(manager)
		{
			_localAddress = localAddress;
			_receive = Receive;
			_tryReceive = delegate(TimeSpan timeout)
			{
				Message message;
				bool received = TryReceive(timeout, out message);
				return Tuple.Create(received, message);
			};
			_waitForMessage = WaitForMessage;
		}

		public EndpointAddress LocalAddress { get { return _localAddress; } }

		internal void Deliver(Message message)
		{
			// Messages that arrive after the input has ended are dropped.
			if (!_messages.IsAddingCompleted)
				_messages.Add(message);
		}

		internal void EndOfInput()
		{
			// Messages already queued can still be taken; IsCompleted turns true only once the
			// queue is empty.
			_messages.CompleteAdding();
		}

		public Message Receive()
		{
			return Receive(DefaultReceiveTimeout);
		}

		public Message Receive(TimeSpan timeout)
		{
			Message message;
			// At end of input TryReceive returns true with a null message, so Receive returns
			// null; only a timeout throws.
			if (!TryReceive(timeout, out message))
				throw new TimeoutException(string.Format("No message was received on {0} within {1}", _localAddress.Uri, timeout));
			return message;
		}

		public bool TryReceive(TimeSpan timeout, out Message message)
		{
			message = null;
			// True only when adding is complete and the queue is empty, so messages queued before
			// a close are still handed out.
			if (_messages.IsCompleted)
				return true;
			try
			{
				if (_messages.TryTake(out message, UdpTransportBindingElement.ToMilliseconds(timeout)))
					return true;
			}
			catch (InvalidOperationException)
			{
				return true;
			}
			// A take that came back empty means end of input if adding has completed meanwhile
			// (true, null message), otherwise a timeout (false).
			return _messages.IsCompleted;
		}

		public bool WaitForMessage(TimeSpan timeout)
		{
			int waited = 0;
			int limit = UdpTransportBindingElement.ToMilliseconds(timeout);
			// The wait is counted in sleep steps, so it can run past the limit. Example: 25 ms
			// sleeps at 0, 10 and 20, about 30 ms in total. It returns false when input has ended
			// with nothing queued.
			while (_messages.Count == 0 && !_messages.IsCompleted && (limit == Timeout.Infinite || waited < limit))
			{
				Thread.Sleep(10);
				waited += 10;
			}
			return _messages.Count > 0;
		}

		public IAsyncResult BeginReceive(AsyncCallback callback, object state) { return BeginReceive(DefaultReceiveTimeout, callback, state); }
		public IAsyncResult BeginReceive(TimeSpan timeout, AsyncCallback callback, object state) { return _receive.BeginInvoke(timeout, callback, state); }
		public Message EndReceive(IAsyncResult result) { return _receive.EndInvoke(result); }

		public IAsyncResult BeginTryReceive(TimeSpan timeout, AsyncCallback callback, object state) { return _tryReceive.BeginInvoke(timeout, callback, state); }

		public bool EndTryReceive(IAsyncResult result, out Message message)
		{
			Tuple<bool, Message> received = _tryReceive.EndInvoke(result);
			message = received.Item2;
			return received.Item1;
		}

		public IAsyncResult BeginWaitForMessage(TimeSpan timeout, AsyncCallback callback, object state) { return _waitForMessage.BeginInvoke(timeout, callback, state); }
		public bool EndWaitForMessage(IAsyncResult result) { return _waitForMessage.EndInvoke(result); }

		protected override void OnAbort() { _messages.CompleteAdding(); }
		/// <summary>
		/// Completing adding lets blocked readers drain what is queued and then see end of input.
		/// </summary>
		protected override void OnClose(TimeSpan timeout) { _messages.CompleteAdding(); }
		protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) { OnClose(timeout); return new CompletedAsyncResult(callback, state); }
		protected override void OnEndClose(IAsyncResult result) { }
		protected override void OnOpen(TimeSpan timeout) { }
		protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) { return new CompletedAsyncResult(callback, state); }
		protected override void OnEndOpen(IAsyncResult result) { }
	}
}
