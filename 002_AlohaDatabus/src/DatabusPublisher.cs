using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.IO;
using Aloha.Platform;
using Aloha.Platform.Discovery;

namespace Aloha.Databus
{
	/// <summary>
	/// A <c>DatabusPublisher</c> instance or <c>Publisher</c> for short implements
	/// the publisher side of a Databus conversation between one or more
	/// publishers and one or more subscribers.
	/// </summary>
	///
	/// The application must periodically call <see cref="ProcessMessages"/>
	/// to ensure prompt handling of both discovery and subscriber connection
	/// commands.
	public class DatabusPublisher
	{
		/// <summary>The default UDP port that the <c>Publisher</c> uses for discovery by default.</summary>
		public const int DefaultDiscoveryPort = 1333;

		/// <summary>
		/// Called to construct a <c>Publisher</c> instance to handle publisher-side processing
		/// of a Databus conversation.
		/// </summary>
		public DatabusPublisher( string conversation, string application, IPAddress ipAddress, int discoveryPort, int connectionPort, DatabusMessageHandler messageHandler )
		{
			Conversation = conversation;
			Application = application;
			IPAddress = ipAddress;
			DiscoveryPort = discoveryPort;
			ConnectionPort = connectionPort;
			ApplicationMessageHandler = messageHandler;

			HostName = Dns.GetHostName();

			// Default settings are used!
			Id = Int32.MaxValue;
			ConflictHandler = null;
			HeartbeatInterval = 1;

			// Recorded but not read anywhere in this class.
			MainThread = Thread.CurrentThread;

			Formatter = new DatabusStandardFormatter();
		}

		/// <summary>
		/// Called to construct a <c>DatabusPublisher</c> instance to handle publisher-side processing
		/// of a Databus conversation.
		/// </summary>
		public DatabusPublisher( string conversation, string application, IPAddress ipAddress, int discoveryPort, int connectionPort, DatabusMessageHandler messageHandler, int id, PublisherConflictHandler conflictHandler, int heartbeatInterval ) : this( conversation, application, ipAddress, discoveryPort, connectionPort, messageHandler )
		{
			Id = id;
			ConflictHandler = conflictHandler;
			HeartbeatInterval = heartbeatInterval;
		}
		/// <summary>Starts the publisher.</summary>
		public void Start()
		{
			if ( IsRunning )
			{
				return;
			}

			try
			{
				// The discovery socket is created first; if the server then fails, Shutdown
				// releases whatever was opened and the exception is rethrown.
				BroadcastManager = new BroadcastManager( DiscoveryPort,
						DiscoveryMulticastAddress,
						DiscoveryMulticastTtl,
						IPAddress != null ? IPAddress.ToString() : null,
						"DatabusPublisher" );

				Server = new DatabusServer( IPAddress, ConnectionPort );
				Server.Start();
			}
			catch ( Exception )
			{
				Shutdown();
				throw;
			}

			// The first heartbeat is due one HeartbeatInterval after start.
			LastDiscoveryMessageTime = Environment.TickCount;

			IsRunning = true;
		}

		/// <summary>
		/// Called to publish a message to all connected <c>DatabusSubscriber</c> instances.
		/// </summary>
		public void Publish( DatabusMessage document )
		{
			// Deliver the message if subscribers exist
			if ( !IsRunning )
			{
				throw new ApplicationException( "DatabusPublisher is not started" );
			}

			Server.Publish( document );
		}

		/// <summary>Performs internal periodic update operations.</summary>
		///
		/// The application must call this function periodically to ensure
		/// that discovery and inter-publisher conflict reporting proceeds
		/// in a timely manner.
		public void ProcessMessages()
		{
			if ( !IsRunning )
			{
				return;
			}

			// Check for commands from subscribers on the server.
			if ( Server != null )
			{
				Server.Update();

				// Every queued command is drained in one call; handler exceptions are not caught
				// here and propagate to the caller.
				DatabusMessage commandMessage = Server.GetNextReceivedMessage();
				while ( commandMessage != null )
				{
					if ( ApplicationMessageHandler != null )
					{
						DatabusMessage responseMessage = ApplicationMessageHandler( commandMessage );
						if ( responseMessage != null )
						{
							// maintain correlation of request and response as needed
							if ( commandMessage.SourceConnection != null )
							{
								try
								{
									// A request id that is not a valid GUID is logged and the
									// response is sent without one.
									Guid correlationId = commandMessage.GetGuidAttribute( DatabusMessage.ATTRIBUTE_REQUEST_ID );
									if (! ( correlationId == Guid.Empty ))
									{
										responseMessage.SetAttribute( DatabusMessage.ATTRIBUTE_REQUEST_ID, correlationId );
									}
								}
								catch ( Exception ex )
								{
									Logger.Error("DatabusPublisher  bad GUID exception: ", ex );
									ExceptionHandler.RethrowIfCritical( ex );
								}

								// Always return the result to the event originator
								commandMessage.SourceConnection.Send( responseMessage );
							}
						}
					}
					commandMessage = Server.GetNextReceivedMessage();
				}
			}

			// Check for discovery messages in the robust manner due to the nature of multicast
			if ( BroadcastManager != null )
			{
				try
				{
					ReceivedBroadcastMessage receivedMessage;
					// Rechecks BroadcastManager each pass because a handler or shutdown can clear
					// it.
					while ( BroadcastManager != null && BroadcastManager.ReceiveMessage( out receivedMessage ) )
					{
						ProcessBroadcastMessage( receivedMessage );
					}
				}
				catch ( Exception ex )
				{
					Logger.Error("DatabusPublisher discovery exception: ", ex );
					ExceptionHandler.RethrowIfCritical( ex );
				}
			}

			// Should we send out a heartbeat on the discovery port?
			if ( BroadcastManager != null && SecondsSinceLastDiscoveryMessage >= HeartbeatInterval )
			{
				// Every local interface gets a response, and each send resets the heartbeat timer.
				foreach ( IPAddress localAddress in BroadcastManager.AllLocalAddresses )
				{
					SendDiscoveryResponse( localAddress );
				}
			}
		}

		private void ProcessBroadcastMessage( ReceivedBroadcastMessage receivedMessage )
		{
			byte[] buffer = receivedMessage.Data;
			BinaryReader reader = new BinaryReader( new MemoryStream( buffer ) );

			DatabusMessage msg = Formatter.ReadMessage( reader );
			if ( msg.Type != DatabusMessage.TYPE_DISCOVERY )
			{
				return;
			}

			// Check Conversation
			String conversation = msg.GetAttribute( DatabusMessage.ATTRIBUTE_CONVERSATION );
			// Datagrams from other conversations or applications are ignored, so publishers
			// sharing the multicast port do not collide.
			if ( conversation == null || conversation != Conversation )
			{
				return;
			}

			// Check Application
			String application = msg.GetAttribute( DatabusMessage.ATTRIBUTE_APPLICATION );
			if ( application == null || application != Application )
			{
				return;
			}

			// Check Action
			String action = msg.GetAttribute( DatabusMessage.ATTRIBUTE_ACTION );
			if ( action == DatabusMessage.ACTION_REQUEST )
			{
				// Someone wants to Discover Me
				SendDiscoveryResponse( receivedMessage.LocalEndPoint.Address );
				return;
			}
			else if ( action == DatabusMessage.ACTION_RESPONSE )
			{
				// Another publisher has announced itself on the same conversation and application
				int id = msg.GetIntAttribute( DatabusMessage.ATTRIBUTE_ID );
				// Our own heartbeat looped back carries our Id and is ignored; any other Id on the
				// same conversation and application is reported as a conflict.
				if ( id != Id && ConflictHandler != null )
				{
					ConflictHandler( id );							
				}
			}
		}

		private void SendDiscoveryResponse( IPAddress localAddress )
		{
			DatabusMessage msg = new DatabusMessage( DatabusMessage.TYPE_DISCOVERY );
			msg.SetAttribute( DatabusMessage.ATTRIBUTE_CONVERSATION, Conversation );
			msg.SetAttribute( DatabusMessage.ATTRIBUTE_ACTION, DatabusMessage.ACTION_RESPONSE );
			msg.SetAttribute( DatabusMessage.ATTRIBUTE_APPLICATION, Application );
			msg.SetAttribute( DatabusMessage.ATTRIBUTE_NAME, HostName );
			msg.SetAttribute( DatabusMessage.ATTRIBUTE_IP_ADDRESS, localAddress.ToString() );
			msg.SetAttribute( DatabusMessage.ATTRIBUTE_PORT, ConnectionPort );
			msg.SetAttribute( DatabusMessage.ATTRIBUTE_ID, Id );

			// The discovery message identifies the plugin; the explicit port number
			// used by this publisher's TCP/IP server; the hostname of the publisher;
			// and the local IP address on the network interface bound to this
			// discovery port.

			// Encode the message
			MemoryStream stream = new MemoryStream( m_sendBuffer );
			BinaryWriter writer = new BinaryWriter( stream );
			Formatter.WriteMessage( writer, msg );

			// Only the bytes written this time are broadcast, not the whole buffer.
			BroadcastManager.BroadcastMessage( (int)stream.Position, m_sendBuffer, localAddress );

			LastDiscoveryMessageTime = Environment.TickCount;
		}

		/// <summary>
		/// Finalizer.  Ensures that the publisher is shut down.
		/// </summary>
		~DatabusPublisher()
		{
			// Runs on the finalizer thread, where the server may already be partly torn down.
			Shutdown();
		}

		/// <summary>Shuts down the publisher.</summary>
		public void Shutdown()
		{
			if ( BroadcastManager != null )
			{
				BroadcastManager.Shutdown();
				BroadcastManager = null;
			}

			if ( Server != null )
			{
				try
				{
					// A listener that fails to stop throws ApplicationException; it is logged and
					// the server is still dropped.
					Server.Shutdown();
				}
				catch ( ApplicationException e )
				{
					Logger.Error( e.Message );
				}
				finally
				{
					Server = null;
				}
			}

			IsRunning = false;
		}

		#region MulticastAddress

		private String _discoveryMulticastAddress;
		/// <summary>
		/// The multicast group address to use.
		/// </summary>
		public String DiscoveryMulticastAddress
		{
			get { return _discoveryMulticastAddress; }
			set
			{
				if ( IsRunning )
					throw new InvalidOperationException( "Cannot change property while running." );

				_discoveryMulticastAddress = value;
			}
		}
		#endregion

		#region MulticastTtl

		/// <summary>
		/// -1 is passed through unchanged to BroadcastManager.
		/// </summary>
		private Int32 _discoveryMulticastTtl = -1;
		/// <summary>
		/// Gets or sets the multicast Time To Live (TTL) to use.
		/// </summary>
		public Int32 DiscoveryMulticastTtl
		{
			get { return _discoveryMulticastTtl; }
			set
			{
				if ( IsRunning )
					throw new InvalidOperationException( "Cannot change property while running." );

				_discoveryMulticastTtl = value;
			}
		}
		#endregion

		#region Private Members
		protected static readonly ILogger Logger = TraceLogger.GetNewLogger( "Aloha.Databus" );

		private bool IsRunning { get; set; }

		private string Conversation { get; set; }
		private string Application { get; set; }
		private IPAddress IPAddress { get; set; }
		private int DiscoveryPort { get; set; }
		private int ConnectionPort { get; set; }
		private BroadcastManager BroadcastManager { get; set; }
		private DatabusServer Server { get; set; }
		private Thread MainThread { get; set; }
		private DatabusMessageHandler ApplicationMessageHandler { get; set; }
		private string HostName { get; set; }
		private readonly byte[] m_sendBuffer = new byte[1024]; // could reduce this as required
		private DatabusStandardFormatter Formatter { get; set; }

		private int LastDiscoveryMessageTime { get; set; }
		/// <summary>
		/// TickCount wraps, but the int subtraction still gives the right elapsed time across the
		/// wrap; integer division means 1999 ms counts as 1 second.
		/// </summary>
		private int SecondsSinceLastDiscoveryMessage { get { return ( Environment.TickCount - LastDiscoveryMessageTime ) / 1000; } }

		private int Id { get; set; }
		private PublisherConflictHandler ConflictHandler { get; set; }
		private int HeartbeatInterval { get; set; }

		#endregion
	}
}
