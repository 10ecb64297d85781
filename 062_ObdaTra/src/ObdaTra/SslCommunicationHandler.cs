using System;
using System.Configuration;
using System.IO;
using System.Net;
using TelteBex;

namespace ObdaTra
{
	/// <summary>
	/// Summary description for SslCommunicationHandler.
	/// </summary>
	public class SslCommunicationHandler : ICommunicationHandler, IDisposable
	{
		public SslCommunicationHandler() { }

		#region ICommunicationHandler Members

		public bool Connect(string providerName, int timeout = -1)
		{
			return true;
		}

		public bool Disconnect()
		{
			return true;
		}

        /// <summary>
        /// Builds a 4-byte big-endian length prefix plus the request, sends it once, and returns
        /// true only for a response of 20 or more characters. Every failure path except an empty
        /// request sets SingletonConnStatus.ConnectionFailed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool SendReceive(string requestMsg, ref string responseMsg, out string strError)
		{
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Trace, "Begin SslCommunicationHandler.SendReceive()");
			strError = "";

			EdcSvr.UpiClient.Interop.IHTTPSSLConnection ssl = new EdcSvr.UpiClient.Interop.HTTPSSLConnectionClass();
			// The empty-request check comes after the connection object is created. A null request
			// throws here instead of returning false.
			if (requestMsg.Length == 0)
			{
				strError = "NO REQUEST MSG";
				ssl = null;
				return false;
			}
			// These settings are read outside the try. A missing HostIP or HostPort, or a
			// non-numeric port, throws to the caller without setting the failure flag.
			string ServerIP = ConfigurationManager.AppSettings["HostIP"].ToString();
			int ServerPort = Convert.ToInt32(ConfigurationManager.AppSettings["HostPort"].ToString());

			ssl.Host = ServerIP;
			ssl.IPPort = ServerPort;
			ssl.SetHttpVersion("1", "1");
			ssl.timeout = 60;
			ssl.AddRequestHeader("Content-Type", "text/html");
			ssl.AddRequestHeader("Host", ServerIP);
			ssl.AddRequestHeader("Connection", "Keep-Alive");

			bool bRes = false;
			try
			{
				StringWriter nbw = new StringWriter();
				nbw.Write(requestMsg);
				// The prefix counts the UTF-8 bytes of the payload. Example: 300 ASCII characters
				// give 0x0000012C, which is sent as bytes 00 00 01 2C.
				Int32 length = System.Text.Encoding.UTF8.GetByteCount(nbw.GetStringBuilder().ToString());
				length = IPAddress.HostToNetworkOrder(length);
				byte[] byNetworkOrder = BitConverter.GetBytes(length);
				string xmlpart = nbw.GetStringBuilder().ToString();
				byte[] bytexml = System.Text.Encoding.UTF8.GetBytes(xmlpart);
				byte[] cfm_msg = new byte[byNetworkOrder.Length + bytexml.Length];
				Array.Copy(byNetworkOrder, 0, cfm_msg, 0, byNetworkOrder.Length);
				Array.Copy(bytexml, 0, cfm_msg, byNetworkOrder.Length, bytexml.Length);
				// Latin-1 decoding maps every byte to the character with the same code, so bytes
				// from 0x80 up are kept as well.
				string myMsg = System.Text.Encoding.GetEncoding(28591).GetString(cfm_msg);

				bRes = ssl.DefaultSendReceiveMessage(myMsg, out responseMsg, out strError);
			}
			catch (Exception ex)
			{
				strError = "Loyalty Processor is not available at this time";
				responseMsg = "";
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, ex.Message);
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, ex.StackTrace);
				SingletonConnStatus.ConnectionFailed = true;
			}

			ssl = null;

			if (bRes)
			{
				// A short response is treated as error text. The first character and the last two
				// are dropped, so 10 characters yield characters 1 to 7. Fewer than 3 characters
				// are kept whole.
				if (responseMsg.Length < 20)
				{
					int pos = responseMsg.Length;
					strError = pos >= 3 ? responseMsg.Substring(1, pos-3) : responseMsg;
					global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.LS_ERROR, "SslCommunicationHandler.SendReceive(): TOO short response");
					SingletonConnStatus.ConnectionFailed = true;
					return false;
				}
				return true;
			}
			else
			{
				SingletonConnStatus.ConnectionFailed = true;
				return false;
			}
		}

		/// <summary>
		/// Always false, so callers never get a backup host from this handler.
		/// </summary>
		public bool HasBackup
		{
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get { return false; }
		}

		#endregion

		#region IDisposable Members
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Dispose()
		{
			Dispose(true);
			// tell the GC that the Finalize process no longer needs to be run for this object.
			GC.SuppressFinalize(this);
		}

		bool m_bDisposed;

        /// <summary>
        /// Only records disposal, because the handler holds no resources between calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Dispose(bool disposing)
		{
			if (!m_bDisposed)
			{
				m_bDisposed = true;
			}
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		~SslCommunicationHandler()
		{
			Dispose(false);
		}
		#endregion
	}
}
