using System;
using System.Net;
using System.Net.Sockets;
using Aloha.Platform;

namespace Aloha.Databus
{
	/// <summary>
	/// Owns at most one DatabusConnection at a time; Connect replaces a stopped connection with a
	/// fresh one rather than reusing it.
	/// </summary>
	internal class DatabusClient
	{
		#region Private Members

		protected static readonly ILogger Logger = TraceLogger.GetNewLogger( "Aloha.Databus" );
		#endregion

		#region Construction
		/// <summary>
		/// Called to construct a <c>DatabusClient</c> instance that will connect
		/// to the specified server end point.
		/// </summary>
		public DatabusClient( IPEndPoint serverEndPoint )
		{
			ServerEndPoint = serverEndPoint;
		}
		#endregion

		/// <summary>
		/// Creates a connection to the server.
		/// </summary>
		/// <returns>true if the connection succeeded.</returns>
		public Boolean Connect()
		{
			if ( IsConnected )
			{
				return true;
			}

			// A connection that exists but is no longer running is shut down and discarded before
			// a new socket is opened.
			if ( Connection != null )
			{
				Connection.Shutdown();
				Connection = null;
			}

			try
			{
				Logger.Info( "DatabusClient: Connecting to {0}...", ServerEndPoint );

				// Matching the endpoint's address family lets an IPv6 endpoint connect as well as
				// IPv4.
				TcpClient _tcpClient = new TcpClient( ServerEndPoint.AddressFamily );
				_tcpClient.Connect( ServerEndPoint );
				Connection = new DatabusConnection( _tcpClient );
				Connection.Start();

				return true;
			}
			catch ( Exception ex )
			{
				Logger.Error( "DatabusClient: Failed to connect to {0}: {1}", ServerEndPoint, ex.Message );
				// Critical exceptions propagate; any other connect failure leaves Connection null
				// and returns false.
				ExceptionHandler.RethrowIfCritical( ex );
				return false;
			}
		}

		/// <summary>
		/// Shuts down any existing client connection to the server.
		/// </summary>
		public void Shutdown()
		{
			if ( Connection != null )
			{
				Logger.Info( "DatabusClient: Shutting down connection to {0}...", ServerEndPoint );

				if ( Connection != null )
				{
					Connection.Shutdown();
					Connection = null;
				}
			}
		}

		/// <summary>
		/// Called to send a Databus message to the message Publisher associated with this instance.
		/// </summary>
		/// <returns><c>True</c> if the send succeeded.</returns>
		public Boolean Send( DatabusMessage message )
		{
			// NOTE: Connection is null if Connect has failed.
			try
			{
				// If Connect never succeeded, Connection is null and the resulting exception is
				// caught below, so Send returns false.
				return Connection.Send( message );
			}
			catch ( Exception e )
			{
				Logger.Error( "DatabusClient: send error: {0}", e.Message );
				if ( e.InnerException is SocketException )
				{
					Logger.Error( "DatabusClient: socket exception: {0}", e.InnerException.Message );
				}
				ExceptionHandler.RethrowIfCritical( e );
				return false;
			}
		}
		/// <summary>
		/// Returns null both when there is no connection and when nothing has been received yet.
		/// </summary>
		public DatabusMessage GetNextReceivedMessage()
		{
			if ( Connection != null )
			{
				return Connection.GetNextReceivedMessage();
			}
			return null;
		}

		#region Private Members
		private DatabusConnection Connection { get; set; }
		#endregion

		#region Public Properties
		public Boolean IsConnected { get { return ( Connection != null && Connection.IsRunning ); } }
		public IPEndPoint ServerEndPoint { get; set; }
		#endregion
	}
}
