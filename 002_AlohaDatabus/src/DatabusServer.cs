using System;
using System.Net;
using System.Threading;
using System.Collections.Generic;
using System.Net.Sockets;
using Aloha.Platform;

namespace Aloha.Databus
{
	/// <summary>
	/// Accepts clients on a background thread; all other members are called from the publisher's
	/// thread and share the connection list under lock(this).
	/// </summary>
	internal class DatabusServer
	{
		/// <summary>
		/// Called to construct a <c>DatabusServer</c> instance that will listen for client connections
		/// on the specified TCP/IP host address and port.
		/// </summary>
		public DatabusServer( IPAddress ipAddress, int port )
		{
			if ( ipAddress == null )
			{
				ipAddress = IPAddress.Any;
			}
			Listener = new TcpListener( ipAddress, port );
			Connections = new List<DatabusConnection>();
		}

		/// <summary>
		/// Called to bind the server's listener to the IP address and port.
		/// Once started, the server will dispatch commands to the connection handlers
		/// until <c>Shutdown</c> is called.
		/// </summary>
		public void Start()
		{
			if ( ShutdownInProgress )
			{
				return;
			}

			Listener.Start();
			_listenerThread = new Thread( ListenerThread );
			_listenerThread.Name = "DatabusServerListener";
			_listenerThread.Start();

			// Blocks until the listener thread has logged and set IsRunning, so Publish and Update
			// see a live server.
			while ( !IsRunning )
			{
				Thread.Sleep( 5 );
			}
		}

		/// <summary>
		/// The server's listener thread.
		/// This function accepts connections and creates a new <c>DatabusConnection</c>
		/// to handle each one separately.
		/// </summary>
		private void ListenerThread()
		{
			Logger.Info( "DatabusServer is now listening on {0}", Listener.LocalEndpoint );
			IsRunning = true;

			while ( !ShutdownInProgress )
			{
				try
				{
					TcpClient client = Listener.AcceptTcpClient();
					DatabusConnection connection = new DatabusConnection( client );
					connection.Start();
					AddConnection( connection );
				}
				catch ( Exception ex )
				{
					// Check to see if this is an accept that was aborted.  That is okay.
					SocketException socketException = ex as SocketException;
					// 10004 is WSAEINTR, raised when Stop closes the socket during a blocking
					// accept; only then does the loop exit instead of retrying.
					if ( socketException != null && socketException.ErrorCode == 10004 && ShutdownInProgress )
					{
						// Socket.Accept() inerrupted by Socket.Close()
						break;
					}
					TraceLogger.Error( "DatabusServer.ListenerThread: ", ex );

					ExceptionHandler.RethrowIfCritical( ex );
					// A brief pause keeps a repeating accept failure from spinning the thread.
					Thread.Sleep( 10 );
				}
			}

			IsRunning = false;
			Logger.Info( "DatabusServer: Shutdown complete" );
		}
		public void Update()
		{
			// remove inactive connections
			lock ( this )
			{
				// Iterating backwards lets RemoveAt run without skipping the next entry.
				for ( int connectionIndex = Connections.Count - 1; connectionIndex >= 0; connectionIndex-- )
				{
					DatabusConnection connection = Connections[connectionIndex];
					if ( connection.IsRunning )
						continue;

					connection.Shutdown();
					Connections.RemoveAt( connectionIndex );

					Logger.Info( "Removing inactive connection {0}", connection );
				}
			}
		}

		/// <summary>
		/// Called to shutdown the Databus server and to free any resources
		/// pinned by the server.  Any subsequent commands received will generate
		/// errors.  This function may block for a short time until all connections
		/// have gracefully closed.
		/// </summary>
		public void Shutdown()
		{
			int shutdownTry = 0;

			Logger.Info( "Waiting for DatabusServer to shutdown..." );

			// stop any pending thread operations
			ShutdownInProgress = true;

			// Stopping the listener unblocks AcceptTcpClient so the thread can see
			// ShutdownInProgress.
			Listener.Stop();

			// close down connections cleanly
			while ( Connections.Count > 0 )
			{
				DatabusConnection connection = Connections[0];
				connection.Shutdown();
				RemoveConnection( connection );
			}

			// wait for listener thread to stop
			while ( IsRunning )
			{
				// About 3000 sleeps of 10 ms, so roughly 30 seconds before giving up.
				if ( shutdownTry++ > 3000 )
				{
					// unable to stop the listener; abort its thread
					_listenerThread.Abort();

					throw new ApplicationException( "DatabusServer failed to shut down properly: Timed out." );
				}

				// wait a little more
				Thread.Sleep( 10 );
			}
		}

		/// <summary>Adds a server connection to the pool.</summary>
		private void AddConnection( DatabusConnection connection )
		{
			lock ( this )
			{
				if ( Connections.Contains( connection ) )
					return;

				Connections.Add( connection );
			}
			Logger.Info( "DatabusServer: Added connection {0}", connection );
		}
		/// <summary>Removes a server connection from the pool.</summary>
		private void RemoveConnection( DatabusConnection connection )
		{
			lock ( this )
			{
				if ( Connections.Contains( connection ) )
				{
					Connections.Remove( connection );
				}
			}
		}

		/// <summary>
		/// Called to enqueue a message for delivery to all connections.
		/// </summary>
		public void Publish( DatabusMessage message )
		{
			lock ( this )
			{
				// Each connection's Send is called while holding the lock, so a connection
				// accepted meanwhile waits and does not receive this message.
				for ( int i = 0; i < Connections.Count; i++ )
				{
					DatabusConnection connection = Connections[i];
					connection.Send( message );
				}
			}
		}

		/// <summary>
		/// Called to dequeue the next command message that has been received from
		/// any client.
		/// </summary>
		public DatabusMessage GetNextReceivedMessage()
		{
			lock ( this )
			{
				// Always scans from the first connection, so a busy early connection is served
				// before later ones.
				for ( int i = 0; i < Connections.Count; i++ )
				{
					DatabusConnection connection = Connections[i];
					DatabusMessage msg = connection.GetNextReceivedMessage();
					if ( msg != null )
					{
						return msg;
					}
				}
			}
			return null;
		}

		#region Private Members
		protected static readonly ILogger Logger = TraceLogger.GetNewLogger( "Aloha.Databus" );

		private TcpListener Listener { get; set; }
		private List<DatabusConnection> Connections { get; set; }
		private bool ShutdownInProgress { get; set; }
		private bool IsRunning { get; set; }
		private Thread _listenerThread;
		#endregion
	}
}
