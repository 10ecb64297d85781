/*
 * Socket abstraction for client connect, server bind, listen and accept, buffer send and receive
 * with TimeSpan timeouts, and close. Accept returns another ISocket.
 */
using System;
using System.Net;

namespace Aloha.Automation.Integration.Remoting {
	public interface ISocket {
		void Connect(string host, int port);
		TimeSpan ReceiveTimeout { get; set; }
		TimeSpan SendTimeout { get; set; }
		bool ReuseAddress { get; set; }
		int Send(byte[] buffer, int offset, int size);
		int Receive(byte[] buffer, int offset, int size);
		void Bind(IPEndPoint endPoint);
		void Listen();
		ISocket Accept();
		void Close();
	}
}
