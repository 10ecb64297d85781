using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SybeDorGuestIntegratedInterface;
using TelteBex;
using Xunit;

namespace TalteMex.Tests
{
	public class GuestPadServiceTests
	{
		// The GuestPad server is not in the tree: this one on 127.0.0.1 answers each data request
		// with the project's own response message (one table, Smith's party of 4 seated at it) and
		// accepts the update link.
		static string AuthUser;

		static void Answer(HttpListener http)
		{
			while (http.IsListening)
			{
				HttpListenerContext call;
				try { call = http.GetContext(); } catch (HttpListenerException) { return; }
				MemoryStream body = new MemoryStream();
				call.Request.InputStream.CopyTo(body);
				GPRequest request = new GPRequest();
				request.ParseBytes(body.ToArray());
				GPResponse response = new GPResponse { Request = request.Request, DataVersion = request.DataVersion };
				if (request.Request == 1)
				{
					response.BusinessDate = DateTime.Today;
					AuthUser = request.UserId + "/" + request.Password;
				}
				if (request.Request == 500)
					response.FloorUsage = 1;
				if (request.Request == 501)
					response.ItemsList.Add(new GPTable { MainId = 70, Number = 7, Description = "Patio 7" });
				if (request.Request == 100)
					response.ItemsList.Add(new GPWaitlist { MainId = 55, GuestName = "Smith", GuestPhone = "", Pager = "", ConfirmationNumber = "", Notes = "", PartySize = 4, TableId = 70 });
				response.SerializeResponse();
				// the texting usage is not written by the message
				if (request.Request == 400)
					for (int i = 0; i < 5; i++)
						response.Serializer.writeInt32(1);
				call.Response.OutputStream.Write(response.Serializer.OutputBuffer, 0, response.Serializer.OutputLength);
				call.Response.Close();
			}
		}

		// Started as the plug-in starts it, the service loads tables and waiting list from GuestPad;
		// a guest of the list seated at a table is raised as that table's opening.
		[Fact]
		public void GuestSeatedOnGuestPadOpensTheTable()
		{
			TcpListener updates = new TcpListener(IPAddress.Loopback, 5181);
			updates.Start();
			HttpListener http = new HttpListener();
			http.Prefixes.Add("http://127.0.0.1:5180/");
			http.Start();
			new Thread(() => Answer(http)) { IsBackground = true }.Start();
			try
			{
				AtgSetting settings = new AtgSetting(new Dictionary<string, string> { { "SystemId", "site1" }, { "URL", "127.0.0.1" },
					{ "SendPort", "5180" }, { "SendPortSecure", "0" }, { "ReceivePort", "5181" }, { "ReceivePortSecure", "0" } });
				GuestPadService service = new GuestPadService(new NullLogWriter(), settings);
				GuestPadServiceHandler handler = new GuestPadServiceHandler(new NullLogWriter(), service);
				OpenTableEventArgs opened = null;
				ManualResetEvent arrived = new ManualResetEvent(false);
				handler.OpenTableEvent += (s, e) => { opened = e; arrived.Set(); };
				service.OnStart();

				Assert.True(arrived.WaitOne(10000));
				Assert.Equal(7, opened.TableId);
				Assert.Equal("Smith", opened.GuestName);
				Assert.Equal(4, opened.PartySize);
				service.OnStop();
			}
			finally
			{
				http.Stop();
				updates.Stop();
			}
		}

		// The GuestPad account the service logs in with is taken from its settings.
		[Fact]
		public void LogsInWithTheAccountOfItsSettings()
		{
			TcpListener updates = new TcpListener(IPAddress.Loopback, 5183);
			updates.Start();
			HttpListener http = new HttpListener();
			http.Prefixes.Add("http://127.0.0.1:5182/");
			http.Start();
			new Thread(() => Answer(http)) { IsBackground = true }.Start();
			try
			{
				AtgSetting settings = new AtgSetting(new Dictionary<string, string> { { "SystemId", "site1" }, { "URL", "127.0.0.1" },
					{ "SendPort", "5182" }, { "SendPortSecure", "0" }, { "ReceivePort", "5183" }, { "ReceivePortSecure", "0" },
					{ "UserId", "host1" }, { "Password", "pw1" } });
				GuestPadService service = new GuestPadService(new NullLogWriter(), settings);
				AuthUser = null;
				service.OnStart();
				for (int i = 0; i < 100 && AuthUser == null; i++)
					Thread.Sleep(100);
				service.OnStop();
				Assert.Equal("host1/pw1", AuthUser);
			}
			finally
			{
				http.Stop();
				updates.Stop();
			}
		}

		// A texting-usage request and a reservation check-in written by the service read back whole.
		[Fact]
		public void TextingAndReservationRequestsParseBack()
		{
			GPRequest texting = new GPRequest { Request = 400, BusinessDate = DateTime.Today };
			GPRequest checkIn = new GPRequest { Request = 203, Waitlist = new GPWaitlist { MainId = 55, GuestName = "Smith", GuestPhone = "", Pager = "", ConfirmationNumber = "", Notes = "", PartySize = 4 } };
			foreach (GPRequest sent in new[] { texting, checkIn })
			{
				sent.Serialize();
				GPRequest read = new GPRequest();
				read.ParseBytes(sent.Serializer.OutputBuffer.Take(sent.Serializer.OutputLength).ToArray());
				Assert.True(read.ParsedOK);
				Assert.Equal(sent.Request, read.Request);
			}
		}
	}
}
