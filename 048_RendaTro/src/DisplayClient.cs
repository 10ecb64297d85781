/*
 * Talks to a display device over TCP, keeping one lazily created TcpClient and one cached network
 * stream. Connect opens the link, Close tears both objects down and then waits, and Reconnect
 * calls the two in turn. Every read and write goes through GetStream, which closes and drops the
 * cached stream once the link is seen as down. Text replies are gathered chunk by chunk until a
 * half-second pause brings no more data, while single-byte replies are checked against an expected
 * value. Most failures are logged and returned as false, -1 or an empty string rather than thrown.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TelteBex;

namespace RendaTro
{
	internal sealed class DisplayClient : IClient
	{
		/// <summary>
		/// Parsed once in the constructor; HostAddress keeps the original string for log messages.
		/// </summary>
		private readonly IPAddress _ipAddress;

		/// <summary>
		/// Null until the TCPClient getter first runs; Close sets it back to null, because a closed
		/// TcpClient is disposed and cannot connect again.
		/// </summary>
		private TcpClient			_tcpClient;
		/// <summary>
		/// Filled and cached by GetStream; cleared by Close, or by GetStream when the connection is
		/// found closed.
		/// </summary>
		private Stream				_stream;
		/// <summary>
		/// Size of each chunk Read pulls from the stream; the setter keeps it above 128.
		/// </summary>
		private int					_receiveBufferSize = 1024;
		/// <summary>
		/// Milliseconds Close sleeps after releasing the stream or client.
		/// </summary>
		private int closeDelay = 2000;


	    /// <summary>
	    /// Static, so every instance logs through one writer, and each new DisplayClient replaces
	    /// it for all existing instances.
	    /// </summary>
	    private static ILogWriter debout = new NullLogWriter();

		private static ILogWriter Debout
		{
			get { return debout; }
			set { debout = value; }
		}

		private TcpClient TCPClient
		{
			get
			{
				// Timeouts are set only when a client is created, so after Close any values given
				// through SendTimeout or ReceiveTimeout fall back to 1 s and 60 s.
				if (_tcpClient == null)
				{
					debout.Write(LogSeverityLevel.Debug, "Creating TCP Client");
					_tcpClient = new TcpClient();
					_tcpClient.SendTimeout = 1000; // 1 seconds
					_tcpClient.ReceiveTimeout = 60000; // 60 seconds
					// Disables Nagle batching so small writes, such as single command bytes, go
					// out at once.
					_tcpClient.NoDelay = true;
				}
				return _tcpClient;
			}
		}

		public DisplayClient(string hostAddress, int portNumber, ILogWriter logWriter)
		{
			HostAddress = hostAddress;
			PortNumber = portNumber;
			// Only a literal IP address is accepted; a host name or null makes the constructor
			// throw, since no DNS lookup is done.
			_ipAddress = IPAddress.Parse(hostAddress);
			Debout = logWriter;
		}

		private string hostAddress = string.Empty;
	    public string HostAddress
		{
			get { return hostAddress; }
			private set { hostAddress = value; }
		}

		/// <summary>
		/// The default is always overwritten by the constructor.
		/// </summary>
		private int portNumber = 95;
	    public int PortNumber
		{
			get { return portNumber; }
			private set { portNumber = value; }
		}

	    public int CloseDelay
		{
			get { return closeDelay; }
			// Only an upper bound is enforced: 5000 becomes 3000, while 1500 stays 1500.
			set { closeDelay = Math.Min(value, 3000); }
		}

	    public bool Connected
		{
			// Reading this creates a TcpClient if none exists; the value reflects the socket state
			// as of its last I/O operation.
			get { return TCPClient.Connected; }
		}

		public int ReceiveBufferSize
		{
			get { return _receiveBufferSize; }
			set
			{
				// For example, 128 is rejected and the previous size is kept, while 129 is
				// accepted.
				if(value > 128)
				{
					_receiveBufferSize = value;
				}
				else
				{
					debout.Write(LogSeverityLevel.Warning, "Invalid Rx Buffer Size specified: " + value);
				}
			}
		}

		public int SendTimeout
		{
			get { return TCPClient.SendTimeout; }
			set { TCPClient.SendTimeout = value; }
		}

		public int ReceiveTimeout
		{
			get { return TCPClient.ReceiveTimeout; }
			set { TCPClient.ReceiveTimeout = value; }
		}

		public bool Connect() // Returns true if connection succeeded
		{
			if(Connected)
			{
				// Already connected, so return early
				return true;
			}

			try
			{
				debout.Write(LogSeverityLevel.Debug, "Connecting to Host = {0}:{1}", HostAddress, PortNumber);

				// Blocks until connected or refused; a failure throws a SocketException, which is
				// logged below, and the method then returns false.
				TCPClient.Connect(_ipAddress, PortNumber);

				if(TCPClient.Connected)
				{
					debout.Write(LogSeverityLevel.Debug, "  Successfully connected to Host = {0}:{1}", HostAddress, PortNumber);
				}
				else
				{
					debout.Write(LogSeverityLevel.Error, "  Failed to connect to Host = {0}:{1}", HostAddress, PortNumber);
				}
			}
			catch(Exception e)
			{
				debout.WriteException("Client.Connect(_ipAddress, PortNumber)", e, "Connect", 172);
			}
			return TCPClient.Connected;
		}

		public void Close()
		{
			debout.Write(LogSeverityLevel.Debug, "Closing Connection to Host ={0}:{1}", HostAddress, PortNumber);

			// Evaluated before the teardown, so a second Close in a row skips the sleep.
			bool pause = (_stream != null || _tcpClient != null);

			if (_stream != null)
			{
				debout.Write("Closing Network Stream");
				try
				{
					_stream.Close();
				}
			    catch (IOException e)
			    {
			        debout.Write(LogSeverityLevel.Error, "Stream.Close() IOException: "+e.Message);
			    }
				catch (Exception e)
				{
				    debout.Write(LogSeverityLevel.Error, "Stream.Close() : "+e.Message);
				}

				// Cleared even if Close threw, so the next GetStream asks the client for a fresh
				// stream.
				_stream = null;
			}

			if (_tcpClient != null)
			{
				debout.Write("Closing TCP Client stream");
				try
				{
					_tcpClient.Close();
				}
			    catch (Exception e)
			    {
			        debout.Write(LogSeverityLevel.Error, "TcpClient.Close() : "+e.Message);
			    }

				_tcpClient = null;
			}

            if(pause)
            {
                // Delay in order to downstream equipment has sufficient time to process 
				debout.Write(LogSeverityLevel.Debug, "Close() is Waiting {0} seconds before returning", CloseDelay/1000.0);
                // Blocks the calling thread, for 2 s with the default delay; Reconnect pays this
                // cost too.
                Thread.Sleep(CloseDelay);
            }
		}

		public bool Reconnect()
		{
			bool success = false;
			try
			{
				debout.Write(LogSeverityLevel.Debug, "Reconnecting to Host ={0}:{1}", HostAddress, PortNumber);

				// Close must come first: while the old socket still reports connected, Connect
				// would return early without reconnecting.
				Close();
				success = Connect();

				if (!success)
				{
				    debout.Write(LogSeverityLevel.Error, "Reconnect() : Failed to reconnect to Host");
				}
			}
			catch (Exception e)
			{
			    debout.Write(LogSeverityLevel.Error, "Reconnect() Exception: " + e.Message);
			}

			return success;
		}

		private Stream GetStream()
		{
			if (Connected)
			{
				if (_stream == null)
				{
					try
					{
						// One NetworkStream is taken from the client and reused by all later reads
						// and writes until it is cleared.
						_stream = TCPClient.GetStream();
						if (_stream == null)
						{
							debout.Write("GetStream() : Failed to retrieved network stream");
						}
						else
						{
							debout.Write("GetStream() : Successfully retrieved network stream");
						}
					}
					catch (ObjectDisposedException e)
					{
						debout.Write("Client.GetStream() ObjectDisposedException: "+e.Message);
					}
					catch (InvalidOperationException e)
					{
						debout.Write("Client.GetStream() InvalidOperationException: "+e.Message);
					}
					catch (Exception e)
					{
						debout.WriteException("Client.GetStream()", e, "GetStream", 290);
					}
				}
			}
			else
			{
				// When the link is down, the stale stream is closed and null is returned, so
				// callers report failure instead of using it.
				if (_stream != null)
				{
					debout.Write("GetStream() : TCP Connection is not open : Closing network stream");

					try
					{
						_stream.Close();
					}
					catch (IOException e)
					{
						debout.Write(LogSeverityLevel.Error, "Stream.Close(): "+e.Message);
					}
					catch (Exception e)
					{
						debout.WriteException("Stream.Close()", e, "GetStream", 309);
					}
					_stream = null;
				}
			}

			return _stream;
		}

		public bool Write(byte[] buffer)
		{
			Stream stream = GetStream();
			if (stream == null) { return false; }

			try
			{
				// Sends the whole array in one call; a null buffer fails on buffer.Length and is
				// caught by the general handler.
				stream.Write(buffer, 0, buffer.Length);
				return true;
			}
			catch (ArgumentNullException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.Write ArgumentNullException: "+e.Message);
			}
			catch (ArgumentOutOfRangeException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.Write ArgumentOutOfRangeException: "+e.Message);
			}
			catch (ArgumentException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.Write ArgumentNullException: "+e.Message);
			}
			catch (IOException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.Write IOException: "+e.Message);
			}
			catch (NotSupportedException e) 
			{
				debout.Write(LogSeverityLevel.Error, "Stream.Write NotSupportedException: "+e.Message);
			}
			catch (ObjectDisposedException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.Write ObjectDisposedException: "+e.Message);
			}
			catch (Exception e)
			{
				debout.WriteException("Stream.Write()", e, "Write", 356);
			}
			return false;
		}

		public bool WriteByte(byte value)
		{
			Stream stream = GetStream();
			if (stream == null)
			{
				return false;
			}

			try
			{
				stream.WriteByte(value);
				return true;
			}
			catch (IOException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.WriteByte IOException: "+e.Message);
			}
			catch (NotSupportedException e) 
			{
				debout.Write(LogSeverityLevel.Error, "Stream.WriteByte NotSupportedException: "+e.Message);
			}
			catch (ObjectDisposedException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.WriteByte ObjectDisposedException: "+e.Message);
			}
			catch (Exception e)
			{
				debout.WriteException("Stream.WriteByte()", e, "WriteByte", 389);
			}
			return false;
		}

		/// <summary>
		/// The return value is the length of outString, so 0 means nothing was received or an error
		/// occurred.
		/// </summary>
		public int Read(out string outString)
		{
			outString = string.Empty;

			Stream stream = GetStream();
			if (stream == null)
			{
			    return outString.Length;
			}

			try
			{
				byte[] data = new byte[ReceiveBufferSize];
				// The first read blocks for up to ReceiveTimeout; a timeout surfaces as an
				// IOException below, and a result of 0 bytes means the peer closed the stream.
				int noOfBytes = stream.Read(data, 0, data.Length);

				if(noOfBytes > 0)
				{
// Can have a situation where ZERO bytes are returned. So need a more robust process.

					StringBuilder strBuilder = new StringBuilder();

					int bytesRead = noOfBytes;
					while (bytesRead > 0)
					{
						for (int i = 0; i < bytesRead; i++)
						{
							// Each byte becomes one char with no multi-byte decoding, so byte 0xE9
							// becomes U+00E9.
							strBuilder.Append((char) data[i]);
						}
						try
						{
							// After each chunk the method waits 500 ms and reads again only if
							// bytes are waiting, so a reply arriving in three chunks adds at least
							// 1.5 s. Any exception here ends the loop and keeps the text already
							// gathered.
							Thread.Sleep(500);
							bytesRead = (TCPClient.Available > 0) ? stream.Read(data, 0, data.Length): 0;
						}
						catch (Exception)
						{
							bytesRead = 0;
						}
					}
					
					outString = strBuilder.ToString();

					// Line breaks are made visible only in the log; outString keeps them.
					debout.Write(LogSeverityLevel.Debug, "Received: " + outString.Replace("\n","<NL>").Replace("\r", "<CR>") + "");
				}
				else
				{
					debout.Write(LogSeverityLevel.Warning, "Stream.Read Failed: Received {0} bytes of data", noOfBytes);
				}
			}
			catch (ArgumentNullException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.Read ArgumentNullException: "+e.Message);
			}
			catch (ArgumentOutOfRangeException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.Read ArgumentOutOfRangeException: "+e.Message);
			}
			catch (ArgumentException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.Read ArgumentNullException: "+e.Message);
			}
			catch (IOException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.Read IOException: "+e.Message);
			}
			catch (NotSupportedException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.Read NotSupportedException: "+e.Message);
			}
			catch (ObjectDisposedException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.Read ObjectDisposedException: "+e.Message);
			}
			catch (Exception e)
			{
				debout.WriteException("Stream.Read()", e, "Read", 468);
			}
			return outString.Length;
		}

		public int ReadByte()
		{
			// -1 covers no stream, end of stream and errors alike.
			int result = -1;

			Stream stream = GetStream();
			if (stream == null)
			{
				return result;
			}

			try
			{
				// Blocks for up to ReceiveTimeout waiting for one byte.
				result = stream.ReadByte();
				if (result < 0)
				{
					debout.Write(LogSeverityLevel.Debug, "Stream.ReadByte Reached the end of the stream");
				}
				else if (result == 0x15)
				{
					debout.Write(LogSeverityLevel.Warning, "Received: NAK");
				}
				else if (result == 0x06)
				{
					debout.Write(LogSeverityLevel.Debug, "Received: ACK");
				}
			}
			catch (NotSupportedException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.ReadByte NotSupportedException: "+e.Message);
			}
			catch (ObjectDisposedException e)
			{
				debout.Write(LogSeverityLevel.Error, "Stream.ReadByte ObjectDisposedException: "+e.Message);
			}
			catch (Exception e)
			{
				debout.WriteException("Stream.ReadByte()", e, "ReadByte", 509);
			}
			return result;
		}

		public int FlushReceiveBuffer()
		{
			try
			{
				if (Connected)
				{
					// Counts bytes already received but not yet read, so the read below returns
					// without waiting.
					int noOfBytes = TCPClient.Available;
					if (noOfBytes > 0)
					{
						Stream stream = GetStream();
						if (stream != null)
						{
							byte[] flushBuffer = new byte[noOfBytes];

							// A single read may return fewer bytes than were counted; any
							// remainder stays in the receive buffer.
							int amountDiscarded = stream.Read(flushBuffer, 0, flushBuffer.Length);

							if (amountDiscarded == flushBuffer.Length)
							{
								debout.Write(LogSeverityLevel.Debug, "FlushReceiveBuffer : Flushed {0} bytes from receive buffer", amountDiscarded);
							}
							else if (amountDiscarded > 0)
							{
								debout.Write(LogSeverityLevel.Warning, "FlushReceiveBuffer : Flushed only {0} bytes out of {1} from receive buffer", amountDiscarded, flushBuffer.Length);
							}
							// The caller gets the number of bytes discarded; nothing pending or an
							// error gives 0.
							return amountDiscarded;
						}
					}
				}
			}
			catch (ArgumentNullException e)
			{
				debout.Write(LogSeverityLevel.Error, "FlushReceiveBuffer ArgumentNullException: "+e.Message);
			}
			catch (ArgumentOutOfRangeException e)
			{
				debout.Write(LogSeverityLevel.Error, "FlushReceiveBuffer ArgumentOutOfRangeException: "+e.Message);
			}
			catch (ArgumentException e)
			{
				debout.Write(LogSeverityLevel.Error, "FlushReceiveBuffer ArgumentNullException: "+e.Message);
			}
			catch (IOException e)
			{
				debout.Write(LogSeverityLevel.Error, "FlushReceiveBuffer IOException: "+e.Message);
			}
			catch (NotSupportedException e)
			{
				debout.Write(LogSeverityLevel.Error, "FlushReceiveBuffer NotSupportedException: "+e.Message);
			}
			catch (ObjectDisposedException e)
			{
				debout.Write(LogSeverityLevel.Error, "FlushReceiveBuffer ObjectDisposedException: "+e.Message);
			}
			catch (Exception e)
			{
				debout.WriteException("FlushReceiveBuffer()", e, "FlushReceiveBuffer", 575);
			}
			return 0;
		}

		public bool SendReceive(byte[] data, out string outString)
		{
			outString = string.Empty;

			// Discards stale input first so the reply read next belongs to this request.
			FlushReceiveBuffer();

			if (!Write(data)){return false;}

			int result = Read(out outString);
			if (result <= 0){debout.Write(LogSeverityLevel.Warning, "SendReceive(string, string) : Read result failed", result);}

			// Success means at least one character of reply text was read.
			return (result > 0);
		}

		public bool SendReceive(byte[] data, byte successByte)
		{
			int value;

			FlushReceiveBuffer();

			if (!Write(data)){return false;}

			value = ReadByte();

			if (value >= 0)
			{
				// For example, with successByte 0x06, a reply of 0x06 returns true, 0x15 returns
				// false with a NAK message, and 0x41 falls through to the generic message.
				if (value == successByte)
				{
					return true; // Sent successfully
				}
				if (value == 0x15)
				{
					if (successByte == 0x06)
					{
						debout.Write(LogSeverityLevel.Error, "SendReceive(string, byte) : Received <NAK> instead of <ACK>");
					}
					else
					{
						debout.Write(LogSeverityLevel.Error, "SendReceive(string, byte) : Received <NAK> instead of Success byte value ({0})", (char)successByte);
					}
					return false;
				}
// Received something else, so we'll carry on down as this is the default output message.
			}
			else // value < 0
			{
				debout.Write(LogSeverityLevel.Error, "SendReceive(string, byte) Failed : ReadByte() returned {0}", value);
				return false;
			}
			debout.Write(LogSeverityLevel.Error, "SendReceive(string, byte) : Received byte value ({0}) instead of expected Success byte value ({1})", value, successByte);
			// Any matching byte has already returned above, so this always yields false.
			return (value == successByte);
		}

		public bool SendObject(string messageType, object data)
		{
			// This method cannot be called from anywhere because the client should
			// not be passing the parameters required to build up an object
			// For OCDs, this will never happen because the SendObject is never called.
			// However, the interface requires this, so here is it.

			debout.Write(LogSeverityLevel.Warning, "RendaTro.DisplayClient.SendObject: This method should not have been called, because it is not used for communicating with TCP/IP connected OCDs.");
			// Always false, with a warning logged.
			return false;

		}
	}
}
